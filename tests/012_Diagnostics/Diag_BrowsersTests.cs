using EVRINO.BelsaTix.Infos.Corrections;
using EVRINO.BelsaTix.Infos.Diagnostics;
using Microsoft.Data.Sqlite;

namespace EVRINO.Belsatix.Tests.Diagnostics;

/// <summary>
/// The diagnostic counts a browser's history, the cleaning run clears it, and the count is 0 then.
/// The code joins its Windows paths to the application data folders with backslashes, so here each
/// file it looks for is one file name holding those backslashes, inside the folders that
/// XDG_DATA_HOME (local) and XDG_CONFIG_HOME (roaming) point at.
/// </summary>
[Collection("Process environment")]
public class Diag_BrowsersTests : IDisposable
{
    private readonly DirectoryInfo _root = Directory.CreateTempSubdirectory("diag_browsers_");
    private readonly EnvScope _env = new();
    private readonly string _local, _roaming;

    public Diag_BrowsersTests()
    {
        _local = Directory.CreateDirectory(Path.Combine(_root.FullName, "local")).FullName;
        _roaming = Directory.CreateDirectory(Path.Combine(_root.FullName, "roaming")).FullName;
        _env.Set("XDG_DATA_HOME", _local).Set("XDG_CONFIG_HOME", _roaming);
    }

    public void Dispose()
    {
        _env.Dispose();
        _root.Delete(true);
    }

    private static void Sql(string db, params string[] commands)
    {
        using var connection = new SqliteConnection($"Data Source={db};Pooling=False");
        connection.Open();
        foreach (string text in commands)
            new SqliteCommand(text, connection).ExecuteNonQuery();
    }

    [Fact]
    public void Chrome_history_is_counted_then_cleared()
    {
        string profile = _local + @"\Google\Chrome\User Data\Default\";
        string[] tables = ["content_annotations", "context_annotations", "urls", "visit_source", "visits", "visited_links",
            "segment_usage", "segments", "keyword_search_terms", "downloads_url_chains", "downloads"];
        Sql(profile + "History", [.. tables.Select(t => $"CREATE TABLE {t} (id INTEGER)"),
            "INSERT INTO urls VALUES (1), (2)", "INSERT INTO visits VALUES (1), (2), (3)"]);
        Directory.CreateDirectory(profile + "Sessions");
        File.WriteAllText(Path.Combine(profile + "Sessions", "Session_1"), "s");

        Assert.Equal(6, Diag_Browsers_Chrome.Chrome_History_Get());
        Assert.True(Corr_Browsers_Chrome.Chrome_History_Del());
        Assert.Equal(0, Diag_Browsers_Chrome.Chrome_History_Get());
        Assert.False(Directory.Exists(profile + "Sessions"));
    }

    [Fact]
    public void Firefox_history_of_the_installs_ini_profile_is_counted_then_cleared()
    {
        File.WriteAllText(_roaming + @"\Mozilla\Firefox\installs.ini", "[308046B0AF4A39CB]\nDefault=Profiles/t1.default-release\nLocked=1\n");
        string profile = _roaming + @"\Mozilla\Firefox\Profiles\t1.default-release\";
        Sql(profile + "places.sqlite",
            "CREATE TABLE moz_places (id INTEGER)", "CREATE TABLE moz_origins (id INTEGER)",
            "CREATE TABLE moz_historyvisits (id INTEGER)", "CREATE TABLE moz_inputhistory (id INTEGER)",
            "INSERT INTO moz_places VALUES (1), (2)", "INSERT INTO moz_origins VALUES (1)", "INSERT INTO moz_historyvisits VALUES (1), (2), (3)");
        File.WriteAllText(profile + "sessionstore.jsonlz4", "s");

        Assert.Equal(6, Diag_Browsers_Firefox.Firefox_History_Get());
        Assert.True(Corr_Browsers_Firefox.Firefox_History_Del());
        Assert.Equal(0, Diag_Browsers_Firefox.Firefox_History_Get());
        Assert.False(File.Exists(profile + "sessionstore.jsonlz4"));
    }

    [Fact]
    public void Firefox_cache_counts_each_file_of_a_nested_profile_once()
    {
        string profile = Path.Combine(_roaming, @"Mozilla\Firefox\Profiles", "t1.default-release");
        Directory.CreateDirectory(Path.Combine(profile, "cache2", "entries"));
        File.WriteAllText(Path.Combine(profile, "prefs.js"), "a");
        File.WriteAllText(Path.Combine(profile, "cache2", "index"), "bb");
        File.WriteAllText(Path.Combine(profile, "cache2", "entries", "E1"), "ccc");

        Assert.Equal(3, Diag_Browsers_Firefox.Firefox_Cache_Get());
        Assert.Equal(6, Diag_Browsers_Firefox.Firefox_Cache_GetBytes());
    }
}
