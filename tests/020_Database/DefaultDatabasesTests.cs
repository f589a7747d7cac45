using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Database.Opers;

namespace EVRINO.Belsatix.Tests.Database;

[Collection("AppConfig.ConnectionString")]
public class DefaultDatabasesTests
{
    [Fact]
    public void The_shipped_databases_pass_the_start_check_and_files_without_tables_fail_it()
    {
        using (new TempDatabases())
        {
            Assert.True(H_Setups_Check.CheckDbCorrect());
            Assert.True(H_Setups_Check.CheckDbCorrect_Logs());
        }

        // A broken file is found wrong, so the program deletes it and restores the default one.
        using (new TempDatabases(Empty: true))
        {
            Assert.False(H_Setups_Check.CheckDbCorrect());
            Assert.False(H_Setups_Check.CheckDbCorrect_Logs());
        }
    }

    [Fact]
    public void A_chat_message_add_that_fails_on_a_taken_ID_does_not_block_the_next_add()
    {
        using var db = new TempDatabases();

        // The taken ID is stored through another instance, as another screen or pass would.
        Assert.NotNull(new Talk_AI_oper().Add(1, DateTime.Now, null, "a", false, false, false, "", null, ""));
        var talks = new Talk_AI_oper();
        Assert.Null(talks.Add(1, DateTime.Now, null, "b", false, false, false, "", null, ""));
        Assert.NotNull(talks.Add(2, DateTime.Now, null, "c", false, false, false, "", null, ""));
    }

    [Fact]
    public void A_chat_image_add_that_fails_on_a_taken_ID_does_not_block_the_next_add()
    {
        using var db = new TempDatabases();

        Assert.Equal(1, new Talk_Image_oper().Add(1, "{}"));
        var images = new Talk_Image_oper();
        Assert.NotEqual(1, images.Add(1, "{}"));
        Assert.Equal(2, images.Add(2, "{}"));
    }

    [Fact]
    public void A_failed_add_of_an_existing_key_does_not_block_later_edits_and_deletes()
    {
        using (new TempDatabases())
        {
            using (var setups = new Setup_oper())
            {
                Assert.Null(setups.Add("AppVersion"));
                Assert.Equal("AppVersion", setups.Edit("AppVersion", "1.0"));
            }

            var date = new DateTime(2024, 5, 6);
            Assert.Equal(1, new Device_oper().Add(1, 1, "PC", "dev-1", "Home", date, "1.0"));
            var devices = new Device_oper();
            Assert.NotEqual(1, devices.Add(1, 1, "PC", "dev-2", "Work", date, "1.0"));
            Assert.Equal(1, devices.Edit(1, 1, "PC", "dev-1", "Work", date, "1.1"));
            Assert.True(devices.Delete(1));
        }
    }
}
