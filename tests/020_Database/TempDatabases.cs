using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Tests.Database;

/// <summary>
/// Copies of the default databases that 001 ships (Res/_DB), or empty files, in a temp folder,
/// set as the program's databases until disposed.
/// </summary>
public sealed class TempDatabases : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("evrino-db-").FullName;
    private readonly string? _old = AppConfig.ConnectionString;
    private readonly string? _old_logs = AppConfig.ConnectionString_Logs;

    public TempDatabases(bool Empty = false)
    {
        foreach (var name in new[] { "EntityDatas.dat", "DatasWork.dat" })
        {
            var file = Path.Combine(_dir, name);
            if (Empty) File.WriteAllBytes(file, []);
            else File.Copy(Path.Combine(AppContext.BaseDirectory, "_DB", name), file);
        }
        AppConfig.ConnectionString = $"Data Source={Path.Combine(_dir, "EntityDatas.dat")}";
        AppConfig.ConnectionString_Logs = $"Data Source={Path.Combine(_dir, "DatasWork.dat")}";
    }

    public void Dispose()
    {
        AppConfig.ConnectionString = _old;
        AppConfig.ConnectionString_Logs = _old_logs;
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_dir, true);
    }
}

/// <summary>Tests that point AppConfig.ConnectionString(_Logs) at their own files.</summary>
[CollectionDefinition("AppConfig.ConnectionString")]
public class ConnectionStringCollection { }
