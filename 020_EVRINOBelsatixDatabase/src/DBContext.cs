/*
 * Entity Framework Core context over a SQLite database. It exposes five tables and seeds a fixed
 * set of setup keys. OnConfiguring enables lazy-loading proxies and takes the connection string
 * from the shared application config. If that setting is blank it falls back to a local file, and
 * it can turn pooling off. IsValidConnection probes the database through GetDateTime. Dispose
 * clears the SQLite connection pool before the base disposal, so pooled handles to the file are
 * released. Each operation class creates its own instance of this context.
 */
using Microsoft.EntityFrameworkCore;
using Castle.Core.Logging;

using System.Data.Common;
using System.Transactions;

using EVRINO.Belsatix.Database.Definitions;

namespace EVRINO.Belsatix.Database
{
    public class DBContext : DbContext
    {
        private ILogger _log;
        /// <summary>
        /// Set only by the bool constructor. When true, OnConfiguring appends Pooling=false, so
        /// connections from this context are not kept in the SQLite pool.
        /// </summary>
        private readonly bool _tmp_connect = false;

        public DbSet<Device> Devices { get; set; }

        public DbSet<Report> Reports { get; set; }

        public DbSet<Talk_Image> Talks_Images { get; set; }

        public DbSet<Setup> Setups { get; set; }

        public DbSet<Talk_AI> Talks_AI { get; set; }

        public DBContext() : base() { }

        public DBContext(bool IsTmpConnection) : base() { _tmp_connect = IsTmpConnection; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            base.OnConfiguring(optionsBuilder);

            // Lazy-loading proxies load navigation properties on first access. EF Core requires
            // those navigations to be virtual for proxies, or model validation fails.
            optionsBuilder.
                UseLazyLoadingProxies(true);

            // A blank or whitespace setting is replaced inside the shared config itself, so every
            // later context and any other reader of the config see the default file path.
            if (string.IsNullOrWhiteSpace(Common.AppConfig.ConnectionString))
                Common.AppConfig.ConnectionString = @"Data Source=EntityDatas.dat";

            var _con_string = Common.AppConfig.ConnectionString;

            if (_tmp_connect)
            {
                // Example: with the default string, the result is Data
                // Source=EntityDatas.dat;Pooling=false.
                _con_string += ";Pooling=false";
            }

            optionsBuilder.UseSqlite(_con_string);
        }

        //// Тестирование подключения к БД
        public bool IsValidConnection()
        {
            try
            {
                // Any exception from the probe query is turned into false, whether the file cannot
                // be opened or the SQL fails. The warning is written only when a logger is
                // present.
                GetDateTime();

                return true;
            }
            catch
            {
                _log?.Warn("Соединение c БД не валидно");

                return false;
            }
        }

        internal DateTime GetDateTime()
        {
            // Asks SQLite for current_timestamp and takes the first row. First throws if no row
            // comes back, which IsValidConnection treats as an invalid connection.
            var tmptime = Database.SqlQueryRaw<DateTime>("select current_timestamp;").AsEnumerable().First();

            return tmptime;
        }

        #region .   Dispose   .

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // ClearPool drops the pooled connections that match this connection's string, so the
            // database file is not held open after disposal. A non-SQLite connection skips this
            // step.
            if (this.Database.GetDbConnection() is Microsoft.Data.Sqlite.SqliteConnection sqliteConnection)
            {
                Microsoft.Data.Sqlite.SqliteConnection.ClearPool(sqliteConnection);
            }

            base.Dispose();
        }

        #endregion

        #region .   Database config   .

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Each HasData call below adds one seed row, 14 keys in all, each with a null value.
            // They are written when the schema is created or migrated, so the Edit methods in the
            // operation classes find these keys without an Add first.
            base.OnModelCreating(modelBuilder);

            // seed
            Setup setupDefinition = new Setup()
            {
                KeyName = "AppVersion",
                KeyValue = null
            };

            // A new Setup object is built for every key before it is passed to HasData, so
            // reassigning the variable does not alter the rows already seeded.
            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "OnBoardingStartCount",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "ClientID",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "ClientGuid",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DeviceID_ID",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DeviceID",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "Subscribe_FlagVpn",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "Subscribe_FlagAi",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DateLast_Subscriptions",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DateLast_Notifications",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DateLast_Chat",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DateLast_Servers",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "DateLast_Devices",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

            setupDefinition = new Setup()
            {
                KeyName = "ClientData_Json",
                KeyValue = null
            };

            modelBuilder.Entity<Setup>().HasData(setupDefinition);

        }

        #endregion    
    }
}
