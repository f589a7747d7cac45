/*
 * Create, read, update and delete operations for the Devices table; each instance creates its own
 * pooled DBContext in the constructor. Reads come in two forms. GetQuery and Get return untracked
 * rows, while Get_Edit returns a tracked row that Edit and Delete modify before saving. Add, Edit
 * and Delete each save at once and report failure through an error code or false. Add_NoCommit
 * only stages a row, which is written by a later Commit or by any other saving call on the same
 * instance. DeleteAll issues one bulk delete that bypasses the change tracker.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;

using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Definitions;

namespace EVRINO.Belsatix.Database.Opers
{
    /// <summary>
    /// Device_oper
    /// </summary>
    public class Device_oper
    {
        private readonly Microsoft.Extensions.Logging.ILogger _log;
        /// <summary>
        /// Kept for the instance's lifetime. Rows staged by Add_NoCommit and entities returned by
        /// Get_Edit belong to this context only, so they are saved only through this instance.
        /// </summary>
        private readonly DBContext _db;

        #region .   Конструктор   .

        /// <summary>
        /// Device_oper
        /// </summary>
        public Device_oper() 
        {
            _log = AppLog.CreateLogger(GetType()); 
            _db = new DBContext();
        }

        #endregion

        #region .   Commit  .

        /// <summary>
        /// Фиксация изменений
        /// </summary>
        /// <returns></returns>
        public bool Commit()
        {
            // Writes everything pending in this instance's context, including rows staged by
            // Add_NoCommit. It returns false after logging when the save throws.
            try
            {
                _db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, $"Err ErrorCode='{-205}' Error='{Tools.Errors.RS_ERR_202_ADD_RECORD_DB_MSG}' ");
                return false;
            }
        }

        #endregion

        #region        .        CRUD        .    

        #region            .            Load            .        

        public IQueryable<Device> GetQuery()
        {
            // With AsNoTracking, changes made to the returned devices are never saved by this
            // context; Get_Edit must be used when a row is to be changed.
            return _db.Devices

                .AsNoTracking()

                .Select(p => p);
        }

        /// <summary>
        /// Запись
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Device Get(int ID)
        {
            // Returns null when no device has this ID.
            return GetQuery()
                .Where(p => p.ID == ID).FirstOrDefault();
        }

        /// <summary>
        /// Запись на редактировании
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Device Get_Edit(int ID)
        {
            // Tracked query. The context watches the returned device, so property changes on it
            // are written by the next SaveChanges on this instance. Returns null when the ID is
            // absent.
            return _db.Devices
                .Where(p => p.ID == ID).FirstOrDefault();
        }

        #endregion

        #region            .            Add            .        

        /// <summary>
        /// Добавление
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Client_Device_TypeID"></param>
        /// <param name="Client_Device_Type"></param>
        /// <param name="DeviceID"></param>
        /// <param name="Name"></param>
        /// <param name="Date_LastEvent"></param>
        /// <param name="Version"></param>        
        /// <returns></returns>
        public int Add(int ID, int Client_Device_TypeID, string Client_Device_Type, string DeviceID, string Name, DateTime Date_LastEvent, string Version)
                  
        {
            // The debug text is built once and reused for the start, success and failure log
            // entries.
            var debug_info =

                $"ID='{ID}' Client_Device_TypeID='{Client_Device_TypeID}' Client_Device_Type='{Client_Device_Type}' DeviceID='{DeviceID}' " +
                $"Name='{Name}' Date_LastEvent='{Date_LastEvent}' Version='{Version}' ";

            _log.LogDebug(debug_info);

            // The caller supplies ID rather than leaving it for the store to generate.
            var obj = new Device()
            {
                ID = ID,
                Client_Device_TypeID = Client_Device_TypeID,
                Client_Device_Type = Client_Device_Type,                
                DeviceID = DeviceID,
                Name = Name,
                Date_LastEvent = Date_LastEvent,
                Version = Version
            };

            // This only stages the row. Any rows left pending by Add_NoCommit are saved together
            // with it in the call below, and a failing staged row makes this Add fail too.
            _db.Devices.Add(obj);

            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                // On success the caller gets back the same ID it passed in. On failure it gets the
                // add error code instead, so callers must tell that code apart from a real ID.
                return obj.ID;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Err # Error='" +
                    Tools.Errors.RS_ERR_202_ADD_RECORD_DB_MSG + "' ## " + debug_info);

                // The failed entity is detached, so later saves in this instance do not retry it.
                _db.Entry(obj).State = EntityState.Detached;

                return Tools.Errors.RS_ERR_202_ADD_RECORD_DB;
            }
        }

        /// <summary>
        /// Добавление (без фиксации в БД)
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Client_Device_TypeID"></param>
        /// <param name="Client_Device_Type"></param>
        /// <param name="DeviceID"></param>
        /// <param name="Name"></param>
        /// <param name="Date_LastEvent"></param>
        /// <param name="Version"></param>        
        public void Add_NoCommit(int ID, int Client_Device_TypeID, string Client_Device_Type, string DeviceID, string Name, DateTime Date_LastEvent, string Version)

        {
            // Nothing is written here and no error can be reported. The row stays pending until
            // Commit saves the context, or until the next Add, Edit or Delete on this instance
            // does.
            var debug_info =

                $"ID='{ID}' Client_Device_TypeID='{Client_Device_TypeID}' Client_Device_Type='{Client_Device_Type}' DeviceID='{DeviceID}' " +
                $"Name='{Name}' Date_LastEvent='{Date_LastEvent}' Version='{Version}' ";

            _log.LogDebug(debug_info);

            var obj = new Device()
            {
                ID = ID,
                Client_Device_TypeID = Client_Device_TypeID,
                Client_Device_Type = Client_Device_Type,
                DeviceID = DeviceID,
                Name = Name,
                Date_LastEvent = Date_LastEvent,
                Version = Version
            };

            _db.Devices.Add(obj);
        }

        #endregion

        #region            .            Edit            .        

        /// <summary>
        /// Редактирование
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Client_Device_TypeID"></param>
        /// <param name="Client_Device_Type"></param>
        /// <param name="DeviceID"></param>
        /// <param name="Name"></param>
        /// <param name="Date_LastEvent"></param>
        /// <param name="Version"></param>        
        /// <returns></returns>
        public int Edit(int ID, int Client_Device_TypeID, string Client_Device_Type, string DeviceID,
            string Name, DateTime Date_LastEvent, string Version)
        {
            var debug_info =

                $"ID='{ID}' Client_Device_TypeID='{Client_Device_TypeID}' Client_Device_Type='{Client_Device_Type}' DeviceID='{DeviceID}' " +
                $"Name='{Name}' Date_LastEvent='{Date_LastEvent}' Version='{Version}' ";

            _log.LogDebug(debug_info);

            ///--------

            var obj = Get_Edit(ID);

            // A missing ID is logged and reported with the no-ID code; nothing is saved.
            if (obj == null)
            {
                _log.LogError($"Err # ErrorCode={Tools.Errors.RS_ERR_200_NO_ID} ~ Error={Tools.Errors.RS_ERR_200_NO_ID_MSG} ### {debug_info}");

                return Tools.Errors.RS_ERR_200_NO_ID;
            }

            //--------       

            obj.Client_Device_TypeID = Client_Device_TypeID;
            obj.Client_Device_Type = Client_Device_Type;
            obj.DeviceID = DeviceID;
            obj.Name = Name;
            obj.Date_LastEvent = Date_LastEvent;
            obj.Version = Version;

            // Until this save, the values set above exist only in the tracked entity. Every column
            // except ID is overwritten with the arguments, with no merge of old values, and
            // pending rows from Add_NoCommit are saved here as well.
            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                // Returns the unchanged ID on success.
                return obj.ID;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, "Err # " + Tools.Errors.RS_ERR_203_EDIT_RECORD_DB_MSG + " ## " +
                    debug_info);

                return Tools.Errors.RS_ERR_203_EDIT_RECORD_DB;
            }
        }

        #endregion

        #region            .            Delete            .        

        /// <summary>
        /// Удаление
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool Delete(int ID)
        {
            var debug_info =

                $"ID='{ID}' ";

            _log.LogDebug(debug_info);

            ///--------

            var obj = Get_Edit(ID);

            // False covers both a missing row and a failed save; only the log entry tells them
            // apart.
            if (obj == null)
            {
                _log.LogError($"Err # ErrorCode={Tools.Errors.RS_ERR_200_NO_ID} ~ Error={Tools.Errors.RS_ERR_200_NO_ID_MSG} ### {debug_info}");

                return false;
            };

            //--------
            _db.Devices.Remove(obj);

            // Remove only marks the tracked row as deleted; the DELETE reaches the database in
            // this save.
            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                return true;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, "Err # " + Tools.Errors.RS_ERR_203_EDIT_RECORD_DB_MSG + " ## " +
                    debug_info);

                return false;
            }
        }

        /// <summary>
        /// Удаление
        /// *
        /// Очистка таблицы
        /// *
        /// </summary>
        /// <returns></returns>
        public bool DeleteAll()
        {
            try
            {
                // ExecuteDelete sends a single DELETE for the whole table straight to the database
                // and ignores the change tracker. Entities already tracked or staged in this
                // context are not affected.
                var rez_sql = _db.Devices.ExecuteDelete();
                // The row count is never negative, so an empty table with 0 rows deleted also
                // yields true; only an exception gives false.
                return rez_sql >= 0;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, "Не удалось очистить все записи в таблице");
                return false;
            }
        }

        #endregion      

        #endregion 
    }
}
