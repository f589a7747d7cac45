/*
 * Adds, reads and deletes rows of the Reports table through a DBContext that each instance owns. A
 * report carries a type, a JSON payload and a timestamp taken at insertion; there is no edit
 * method. GetQuery and Get give untracked copies, and Get_Edit returns a tracked row so Delete can
 * remove it. Add, Delete and DeleteAll save at once and return an ID, an error code or a boolean.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;

using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Enums;
using EVRINO.Belsatix.Database.Definitions;

namespace EVRINO.Belsatix.Database.Opers
{
    /// <summary>
    /// Report_oper
    /// </summary>
    public class Report_oper
    {
        private readonly Microsoft.Extensions.Logging.ILogger _log;
        private readonly DBContext _db;

        #region .   Конструктор   .

        /// <summary>
        /// Report_oper
        /// </summary>
        public Report_oper()
        {
            _log = AppLog.CreateLogger(GetType());
            _db = new DBContext();
        }

        #endregion

        #region        .        CRUD        .    

        #region            .            Load            .        

        public IQueryable<Report> GetQuery()
        {
            // Untracked reads, so changes made to the returned reports are not saved.
            return _db.Reports

                .AsNoTracking()

                .Select(p => p);
        }

        /// <summary>
        /// Запись
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Report Get(int ID)
        {
            // Returns null when no report has this ID.
            return GetQuery()
                .Where(p => p.ID == ID).FirstOrDefault();
        }

        /// <summary>
        /// Запись на редактировании
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Report Get_Edit(int ID)
        {
            // Tracked read used by Delete; null when the ID is absent.
            return _db.Reports
                .Where(p => p.ID == ID).FirstOrDefault();
        }

        #endregion

        #region            .            Add            .        

        /// <summary>
        /// Добавление
        /// </summary>
        /// <param name="ReportTypeID"></param>
        /// <param name="Json_Data"></param>
        /// <returns></returns>
        public int Add(EReportType ReportTypeID, string Json_Data)

        {
            // Json_Data must not be null. Its Length is read here, so a null throws before any row
            // is staged.
            var debug_info =

                $"ReportTypeID='{ReportTypeID}' Json_Data.Length='{Json_Data.Length}' ";

            _log.LogDebug(debug_info);           

            // Date_Report takes local time at the moment of insertion. ID is left unset, so the
            // value returned after the save is whatever the save writes back into it.
            var obj = new Report()
            {
                Date_Report = DateTime.Now,
                ReportTypeID = ReportTypeID,
                Json_Data = Json_Data
            };

            _db.Reports.Add(obj);

            try
            {
                _db.SaveChanges();

                _log.LogDebug("OK # " + debug_info);

                return obj.ID;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Err # Error='" +
                    Tools.Errors.RS_ERR_202_ADD_RECORD_DB_MSG + "' ## " + debug_info);

                return Tools.Errors.RS_ERR_202_ADD_RECORD_DB;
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
            _db.Reports.Remove(obj);

            try
            {
                // Remove above only marked the row; the DELETE is sent here.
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
                // One DELETE over the whole table, outside the change tracker. A count of 0
                // deleted rows still gives true, and only an exception gives false.
                var rez_sql = _db.Reports.ExecuteDelete();              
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
