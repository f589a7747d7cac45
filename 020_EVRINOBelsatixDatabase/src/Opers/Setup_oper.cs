/*
 * Key-value operations on the Setups table through a pooled DBContext that each instance owns.
 * GetQuery and Get return untracked rows. Get_Edit returns a tracked row; it catches any query
 * exception and returns null, which Edit and Delete then treat the same as a missing key. Add,
 * Edit and Delete save at once and signal failure with null or false, and DeleteAll empties the
 * table in one statement. Dispose is implemented explicitly, so it runs only through an
 * IDisposable reference such as a using statement.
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
    /// Setup_oper
    /// </summary>
    public class Setup_oper : IDisposable
    {
        private readonly Microsoft.Extensions.Logging.ILogger _log;
        private readonly DBContext _db;

        #region .   Конструктор   .

        /// <summary>
        /// Setup_oper
        /// </summary>
        public Setup_oper()
        {
            _log = AppLog.CreateLogger(GetType());
            // The parameterless constructor keeps pooling on, unlike the unpooled context in
            // SetupCheck_oper.
            _db = new DBContext();
        }

        #endregion

        #region        .        CRUD        .    

        #region            .            Load            .        

        public IQueryable<Setup> GetQuery()
        {
            return _db.Setups

                .AsNoTracking()

                .Select(p => p);
        }

        /// <summary>
        /// Запись
        /// </summary>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public Setup? Get(string KeyName)
        {
            // Null when no row has this key.
            return GetQuery()
                .Where(p => p.KeyName == KeyName).FirstOrDefault();
        }

        /// <summary>
        /// Запись на редактировании
        /// </summary>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public Setup? Get_Edit(string KeyName)
        {
            // Unlike Get, this method logs and swallows errors, so callers receive null both for
            // an absent key and for a failed query.
            try
            {
                return _db.Setups
                .Where(p => p.KeyName == KeyName).FirstOrDefault();
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, "Не удалось получить данные для редактирования");

                return null;
            }
        }

        #endregion

        #region            .            Add            .        

        /// <summary>
        /// Добавление
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="KeyValue"></param>
        /// <returns></returns>
        public Setup? Add(string KeyName, string? KeyValue = null)

        {
            // KeyValue defaults to null, so Add(key) creates a row with a null value, like the
            // rows seeded in DBContext.
            var debug_info =

                $"KeyName='{KeyName}' KeyValue='{KeyValue}' ";

            _log.LogDebug(debug_info);

            var obj = new Setup()
            {
                KeyName = KeyName,
                KeyValue = KeyValue
            };

            _db.Setups.Add(obj);

            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                return obj;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Err # Error='" +
                    Tools.Errors.RS_ERR_202_ADD_RECORD_DB_MSG + "' ## " + debug_info);

                // Detached so later saves on this instance do not send the failed row again; the
                // null return tells the caller nothing was added.
                _db.Entry(obj).State = EntityState.Detached;

                return null;
            }
        }

        #endregion

        #region            .            Edit            .        

        /// <summary>
        /// Редактирование
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="KeyValue"></param>        
        /// <returns></returns>
        public string? Edit(string KeyName, string? KeyValue)
        {
            var debug_info =

                $"KeyName='{KeyName}' KeyValue='{KeyValue}' ";

            _log.LogDebug(debug_info);

            ///--------

            var obj = Get_Edit(KeyName);

            // Null here may mean the key is absent or that Get_Edit caught a query error; only the
            // log tells them apart.
            if (obj == null)
            {
                _log.LogError($"Err # ErrorCode={Tools.Errors.RS_ERR_200_NO_ID} ~ Error={Tools.Errors.RS_ERR_200_NO_ID_MSG} ### {debug_info}");

                return null;
            }

            //--------                   
            obj.KeyValue = KeyValue;

            // KeyValue may be null, which clears the stored value but keeps the row.
            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                return obj.KeyName;
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, "Err # " + Tools.Errors.RS_ERR_203_EDIT_RECORD_DB_MSG + " ## " +
                    debug_info);

                return null;
            }
        }

        #endregion

        #region            .            Delete            .        

        /// <summary>
        /// Удаление
        /// </summary>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public bool Delete(string KeyName)
        {
            var debug_info =

                $"KeyNameID='{KeyName}' ";

            _log.LogDebug(debug_info);

            ///--------

            var obj = Get_Edit(KeyName);

            // False covers a missing key, a query error caught in Get_Edit, and a failed save.
            if (obj == null)
            {
                _log.LogError($"Err # ErrorCode={Tools.Errors.RS_ERR_200_NO_ID} ~ Error={Tools.Errors.RS_ERR_200_NO_ID_MSG} ### {debug_info}");

                return false;
            };

            //--------
            _db.Setups.Remove(obj);

            try
            {
                // Remove above only marked the tracked row; the DELETE is sent here.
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
                // Removes every row, including the keys seeded by DBContext, outside the change
                // tracker. After this, Edit on a seeded key returns null until Add recreates the
                // key. A count of 0 deleted rows still yields true.
                var rez_sql = _db.Setups.ExecuteDelete();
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

        /// <summary>
        /// Explicit interface implementation: code holding a Setup_oper variable cannot call
        /// Dispose directly, but a using statement still invokes it. The connection is closed
        /// first, then DBContext.Dispose clears the SQLite pool for it.
        /// </summary>
        void IDisposable.Dispose()
        {
            _db.Database.CloseConnection();
            _db.Dispose();
        }
    }
}
