using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Definitions;

namespace EVRINO.Belsatix.Database.Opers
{
    /// <summary>
    /// Класс хранит и отвечает за работу с таблицей [Talks_AI] - история сообщений пользователей боту
    /// </summary>
    public class Talk_AI_oper 
    {
        /// <summary>
        /// Each instance owns its own DBContext. Rows queued by Add_NoCommit are visible only to
        /// Commit on this same instance.
        /// </summary>
        private readonly ILogger _log;
        private readonly DBContext _db;

        /// <summary>
        /// Конструктор объекта
        /// </summary>
        public Talk_AI_oper()
        {
            _log = AppLog.CreateLogger(GetType());
            _db = new DBContext();
        }

        /// <summary>
        /// Выполняет сохранение изменений БД
        /// </summary>
        ///<returns>ДА - операция проведена успешно (иначе - НЕТ)</returns>
        public bool Commit()
        {
            try
            {
                // All pending adds and removes are saved together. On failure the change tracker
                // is left as it was, so the same changes are retried on the next save.
                _db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, $"Err ErrorCode='-205' Error='{ErrorCodes.InsertError.GetDescription()}' ");
                return false;
            }
        }

        /// <summary>
        /// Запрос записей в таблице
        /// </summary>
        ///<returns>Запрос</returns>
        public IQueryable<Talk_AI> GetQuery()
        {
            // Rows from this query are not tracked, so changing them and calling Commit saves
            // nothing. Use Get_Edit for rows that will be modified.
            return _db.Talks_AI
                .AsNoTracking()
                .Select(p => p);
        }

        /// <summary>
        /// Определяет максимальный идентификатор в таблице только существующих
        /// </summary>
        ///<returns>Максимальное значение</returns>
        public int? GetMaxID()
        {
            // The cast to int? makes an empty table return null instead of throwing on Max.
            return GetQuery().Select(p => (int?)p.ID).Max();
        }

        /// <summary>
        /// Ищет запись по идентификатору (READ ONLY) для запроса
        /// </summary>
        /// <param name="ID">Идентификатор</param>
        /// <returns>Определённая запись (или пустышка)</returns>
        public Talk_AI? Get(int ID)
        {
            return GetQuery()
                .Where(p => p.ID == ID)
                .FirstOrDefault();
        }

        /// <summary>
        /// Ищет запись по идентификатору (EDIT)
        /// </summary>
        /// <param name="ID">Идентификатор</param>
        /// <returns>Определённая запись (или пустышка)</returns>
        public Talk_AI? Get_Edit(int ID)
        {
            // Tracked lookup, so changes to the returned row are written by the next SaveChanges
            // or Commit on this instance.
            return _db.Talks_AI
                .Where(p => p.ID == ID)
                .FirstOrDefault();
        }

        /// <summary>
        /// Добавление нового
        /// </summary>
        /// <param name="ID">Уникальный номер</param>
        /// <param name="Date_Send">Дата-время отправки</param>
        /// <param name="TopicID">Ссылка на TopicID</param>
        /// <param name="Message">Сообщение</param>
        /// <param name="Flag_Assistant">Действия: True - Сообщения OpenAI, False - Сообщения пользователя</param>
        /// <param name="Flag_IsStimulation">Действия: True - Программное сообщение, False - Сообщения пользователя</param>
        /// <param name="Flag_Fail">Действия: True - Сообщение с ошибкой, False - Успешное сообщение</param>
        /// <param name="FileName">Ссылка на точный полный путь к файлу</param>
        /// <param name="FileId">Файл-идентификатор</param>
        /// <param name="File_Data">Содержимое документа</param>
        /// <returns>Новый отчет или NULL в случае ошибки</returns>
        public Talk_AI? Add(int ID, DateTime Date_Send, int? TopicID, string Message, bool Flag_Assistant, bool Flag_IsStimulation, bool Flag_Fail, string FileName, int? FileId, string File_Data) 
        {
            // Both log lines include the full message text. Logging happens before the save, so a
            // failed insert still leaves its parameters in the debug log.
            string lparams = $"ID='{ID}' Date_Send='{Date_Send}' TopicID='{TopicID}' Message='{Message}' Flag_Assistant='{Flag_Assistant}' Flag_IsStimulation='{Flag_IsStimulation}' ";
            lparams += $"Flag_Fail='{Flag_Fail}' FileName='{FileName}' FileId='{FileId}' ";
            _log.LogDebug(lparams);
            Talk_AI new_row = new Talk_AI()
            {
                ID = ID,
                Date_Send = Date_Send,
                TopicID = TopicID,
                Message = Message, 
                Flag_Assistant = Flag_Assistant,
                Flag_IsStimulation = Flag_IsStimulation,
                Flag_Fail = Flag_Fail, 
                FileName = FileName, 
                FileId = FileId                
            };
            // If SaveChanges throws, the row is detached from this context, so a later Commit or
            // Add on the same instance does not try to insert it again.
            _db.Talks_AI.Add(new_row);
            try
            {
                // The ID is supplied by the caller rather than generated here. A duplicate ID
                // makes this throw, and the method then returns null.
                _db.SaveChanges();
                _log.LogDebug("OK # " + lparams);
                return new_row;
            }
            catch (Exception ex)
            {
                _db.Entry(new_row).State = EntityState.Detached;
                _log.LogError(ex, $"Err # Error='{ErrorCodes.InsertError.GetDescription()}' ## " + lparams);
                return null;
            }
        }
        
        /// <summary>
        /// Добавление нового (БЕЗ СОХРАНЕНИЯ ИЗМЕНЕНИЙ)
        /// </summary>
        /// <param name="ID">Уникальный номер</param>
        /// <param name="Date_Send">Дата-время отправки</param>
        /// <param name="TopicID">Ссылка на TopicID</param>
        /// <param name="Message">Сообщение</param>
        /// <param name="Flag_Assistant">Действия: True - Сообщения OpenAI, False - Сообщения пользователя</param>
        /// <param name="Flag_IsStimulation">Действия: True - Программное сообщение, False - Сообщения пользователя</param>
        /// <param name="Flag_Fail">Действия: True - Сообщение с ошибкой, False - Успешное сообщение</param>
        /// <param name="FileName">Ссылка на точный полный путь к файлу</param>
        /// <param name="FileID">Файл-идентификатор</param>        
        public void Add_NoCommit(int ID, DateTime Date_Send, int? TopicID, string Message, bool Flag_Assistant, bool Flag_IsStimulation, bool Flag_Fail, string FileName, int? FileID)
        {
            string lparams = $"ID='{ID}' Date_Send='{Date_Send}' TopicID='{TopicID}' Message='{Message}' Flag_Assistant='{Flag_Assistant}' Flag_IsStimulation='{Flag_IsStimulation}' ";
            lparams += $"Flag_Fail='{Flag_Fail}' FileName='{FileName}' FileId='{FileID}' ";
            _log.LogDebug(lparams);
            Talk_AI new_row = new Talk_AI()
            {
                ID = ID,
                Date_Send = Date_Send,
                TopicID = TopicID,
                Message = Message,
                Flag_Assistant = Flag_Assistant,
                Flag_IsStimulation = Flag_IsStimulation,
                Flag_Fail = Flag_Fail,
                FileName = FileName,
                FileId = FileID
            };
            // Only queued here. Nothing reaches the database until Commit is called, and a failed
            // Commit reports no row-level detail.
            _db.Talks_AI.Add(new_row);            
        }

        /// <summary>
        /// Удаление записи из таблицы
        /// </summary>
        /// <param name="ID">Идентификатор записи</param>
        ///<returns>ДА - операция проведена успешно (иначе - НЕТ)</returns>
        public bool Delete(int ID)
        {
            string lparams = $"ID='{ID}' ";
            _log.LogDebug(lparams);
            // A tracked instance is required, because Remove on the untracked row from Get would
            // attach it instead.
            Talk_AI? item = Get_Edit(ID);
            // A missing ID is logged and returns false without touching the database.
            if (item == null)
            {
                _log.LogError($"Err # ErrorCode={(int)ErrorCodes.NoRecordExists} ~ Error={ErrorCodes.NoRecordExists.GetDescription()} ### {lparams}");
                return false;
            }

            _db.Talks_AI.Remove(item);
            try
            {
                _db.SaveChanges();
                _log.LogDebug("OK # " + lparams);
                return true;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, $"Err # {ErrorCodes.UpdateError.GetDescription()} ## " + lparams);
                return false;
            }
        }

        /// <summary>
        /// Удаление всех записи из таблицы
        /// </summary>        
        ///<returns>ДА - операция проведена успешно (иначе - НЕТ)</returns>
        public bool DeleteAll()
        {
            try
            {
                // ExecuteDelete runs immediately as a single statement and bypasses the change
                // tracker. Rows still pending or tracked in this context are not affected. The
                // count is never negative, so any run that does not throw returns true, including
                // on an empty table.
                return _db.Talks_AI.ExecuteDelete() >= 0;
            }
            catch (Exception err)
            {
                _log.LogCritical(err, "Не удалось очистить все записи в таблице");
                return false;
            };
        }
    }
}
