using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Definitions;

namespace EVRINO.Belsatix.Database.Opers
{
    /// <summary>
    /// Класс хранит и отвечает за работу с таблицей [Talks_Image] - таблица Отчетов
    /// </summary>
    public class Talk_Image_oper 
    {
        private readonly ILogger _log;
        private readonly DBContext _db;

        /// <summary>
        /// Конструктор объекта
        /// </summary>
        public Talk_Image_oper()
        {
            // Each instance opens its own DBContext. Changes are not shared with a Talk_AI_oper.
            _log = AppLog.CreateLogger(GetType());
            _db = new DBContext();
        }

        /// <summary>
        /// Запрос записей в таблице
        /// </summary>
        ///<returns>Запрос</returns>
        public IQueryable<Talk_Image> GetQuery()
        {
            // Untracked results, so edits to them are never saved. Use Get_Edit for changes.
            return _db.Talks_Images
                .AsNoTracking()
                .Select(p => p);
        }
        
        /// <summary>
        /// Ищет запись по идентификатору (READ ONLY) для запроса
        /// </summary>
        /// <param name="ID">Идентификатор</param>
        /// <returns>Определённая запись (или пустышка)</returns>
        public Talk_Image? Get(int ID)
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
        public Talk_Image? Get_Edit(int ID)
        {
            // Tracked lookup, needed so Delete can remove the returned row.
            return _db.Talks_Images
                .Where(p => p.ID == ID)
                .FirstOrDefault();
        }

        /// <summary>
        /// Добавление нового
        /// </summary>
        /// <param name="ID">Уникальный номер</param>
        /// <param name="Json_Data">Содержимое документа</param>
        /// <returns>Целое значение</returns>        
        public int Add(int ID, string Json_Data)
        {
            // Only the length of Json_Data is logged, to keep large payloads out of the log. A
            // null Json_Data throws here, before the try block.
            string lparams = $"ReportTypeID='{ID}' Json_Data.Length='{Json_Data.Length}' ";
            _log.LogDebug(lparams);
            Talk_Image new_birka = new Talk_Image()
            {
                ID = ID,
                Json_Data = Json_Data
            };            
            // A row that fails to save is detached from this context, so later SaveChanges calls
            // on this instance do not retry it.
            _db.Talks_Images.Add(new_birka);            
            try
            {
                _db.SaveChanges();
                _log.LogDebug("OK # " + lparams);
                // On success the caller's own ID is returned. On failure the return value is the
                // InsertError code, so callers must compare against that value.
                return new_birka.ID;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Err # Error='{ErrorCodes.InsertError.GetDescription()}' ## " + lparams);
                _db.Entry(new_birka).State = EntityState.Detached;
                return (int)ErrorCodes.InsertError;
            }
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
            // A missing ID returns false without any database write.
            Talk_Image? item = Get_Edit(ID);
            if (item == null)
            {
                _log.LogError($"Err # ErrorCode={(int)ErrorCodes.NoRecordExists} ~ Error={ErrorCodes.NoRecordExists.GetDescription()} ### {lparams}");
                return false;
            }

            _db.Talks_Images.Remove(item);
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
                // The delete executes at once, outside the change tracker. It returns true
                // whenever no exception occurs, even if no rows existed.
                return _db.Talks_Images.ExecuteDelete() >= 0;
            }
            catch (Exception err)
            {
                _log.LogCritical(err, "Не удалось очистить все записи в таблице");
                return false;
            };
        }
    }
}
