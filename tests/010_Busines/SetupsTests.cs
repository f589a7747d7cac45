using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Tests.Database;

namespace EVRINO.Belsatix.Tests.Busines;

[Collection("AppConfig.ConnectionString")]
public class SetupsTests
{
    [Fact]
    public void Setups_values_round_trip_and_a_key_read_before_it_exists_reads_as_empty()
    {
        using var db = new TempDatabases();
        var date = new DateTime(2024, 5, 6, 7, 8, 9);

        var setups = new Setups();
        Assert.Null(setups.GetIntVal("MainWindow_Width"));
        Assert.Null(setups.GetStrVal("Test_Str"));
        Assert.True(setups.SetIntVal("MainWindow_Width", 1280));
        Assert.True(setups.SetStrVal("ClientGuid", "guid-1"));
        Assert.True(setups.SetDateTimeVal("UI_NotifyWindow1_DateStart", date));

        var again = new Setups();
        Assert.Equal(1280, again.GetIntVal("MainWindow_Width"));
        Assert.Equal("guid-1", again.GetStrVal("ClientGuid"));
        Assert.Equal(date, again.GetDateTimeVal("UI_NotifyWindow1_DateStart"));
        Assert.Null(again.GetStrVal("Test_Str"));
    }

    [Fact]
    public void Setups_Typed_round_trip_and_a_key_read_before_it_exists_reads_as_default()
    {
        using var db = new TempDatabases();

        Assert.Null(new Setups_Typed<byte[]>().GetVal("Servers_Crypto"));
        Assert.True(new Setups_Typed<byte[]>().SetVal("Servers_Crypto", [1, 2, 250]));

        Assert.Equal([1, 2, 250], new Setups_Typed<byte[]>().GetVal("Servers_Crypto"));
    }
}
