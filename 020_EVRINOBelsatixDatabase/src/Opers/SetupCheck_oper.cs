/*
 * Reads, adds and edits key-value setup rows through a DBContext opened with pooling turned off.
 * Each instance owns that context. Dispose closes the connection and disposes the context, whose
 * own Dispose clears the SQLite pool, so no connection to the file is kept. Get and GetQuery
 * return untracked rows, and Get_Edit returns a tracked row that Edit changes and saves. Add and
 * Edit report failure by returning null.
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
    /// IDisposable is implemented publicly, so an instance can sit in a using block that releases
    /// its unpooled connection.
    /// </summary>
    public class SetupCheck_oper : IDisposable
    {
        private readonly Microsoft.Extensions.Logging.ILogger _log;
        private readonly DBContext _db;
        public SetupCheck_oper() 
        {
            _log = AppLog.CreateLogger(GetType());
            // Passing true makes DBContext.OnConfiguring append Pooling=false.
            _db = new DBContext(true);
        }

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
            // Tracked, so the KeyValue change made in Edit is written by SaveChanges.
            return _db.Setups
                .Where(p => p.KeyName == KeyName).FirstOrDefault();
        }

        #endregion

        #region            .            Add            .        

        /// <summary>
        /// Добавление
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="KeyValue"></param>
        /// <returns></returns>
        public Setup? Add(string KeyName, string? KeyValue)

        {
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

                // Returns the saved entity itself, which stays tracked by this context.
                return obj;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Err # Error='" +
                    Tools.Errors.RS_ERR_202_ADD_RECORD_DB_MSG + "' ## " + debug_info);

                // Detaching keeps the failed row out of later saves on this instance. The null
                // return tells the caller nothing was added.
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
        public string? Edit(string KeyName, string KeyValue)
        {
            var debug_info =

                $"KeyName='{KeyName}' KeyValue='{KeyValue}' ";

            _log.LogDebug(debug_info);

            ///--------

            var obj = Get_Edit(KeyName);

            // Edit never creates a row; a missing key gives null. The keys seeded in DBContext
            // exist once the schema is created, so they can be edited directly.
            if (obj == null)
            {
                _log.LogError($"Err # ErrorCode={Tools.Errors.RS_ERR_200_NO_ID} ~ Error={Tools.Errors.RS_ERR_200_NO_ID_MSG} ### {debug_info}");

                return null;
            }

            //--------                   
            obj.KeyValue = KeyValue;

            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                // Returns the key on success, so null alone signals failure.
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

        #endregion    

        public void Dispose()
        {            
            // The connection is closed first. DBContext.Dispose then clears any SQLite pool
            // entries for this connection string.
            _db.Database.CloseConnection();
            _db.Dispose();
        }
    }
}
