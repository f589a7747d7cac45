using Microsoft.EntityFrameworkCore;

namespace EVRINO.Belsatix.Database_Logs
{
    /// <summary>
    /// EF Core context over the logs SQLite file (AppConfig.ConnectionString_Logs).
    /// </summary>
    public class DBContext_Logs : DbContext
    {
        public DbSet<Log> Logs { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            base.OnConfiguring(optionsBuilder);

            if (string.IsNullOrWhiteSpace(Common.AppConfig.ConnectionString_Logs))
                Common.AppConfig.ConnectionString_Logs = @"Data Source=DatasWork.dat";

            optionsBuilder.UseSqlite(Common.AppConfig.ConnectionString_Logs);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // Releases pooled handles so the file can be deleted and restored at once.
            if (this.Database.GetDbConnection() is Microsoft.Data.Sqlite.SqliteConnection sqliteConnection)
            {
                Microsoft.Data.Sqlite.SqliteConnection.ClearPool(sqliteConnection);
            }

            base.Dispose();
        }
    }
}
