using EVRINO.Belsatix.Busines.Helpers;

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
}
