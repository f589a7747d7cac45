using Microsoft.EntityFrameworkCore;

namespace EVRINO.Belsatix.Database_Logs
{
    /// <summary>
    /// Log_oper
    /// </summary>
    public class Log_oper : IDisposable
    {
        private readonly DBContext_Logs _db;

        /// <summary>
        /// Log_oper
        /// </summary>
        public Log_oper()
        {
            _db = new DBContext_Logs();
        }

        /// <summary>
        /// Untracked reads of the log table.
        /// </summary>
        public IQueryable<Log> GetQuery()
        {
            return _db.Logs

                .AsNoTracking()

                .Select(p => p);
        }

        public void Dispose()
        {
            _db.Database.CloseConnection();
            _db.Dispose();
        }
    }
}
