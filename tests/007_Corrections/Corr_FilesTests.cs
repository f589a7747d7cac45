using EVRINO.BelsaTix.Infos.Corrections;
using static EVRINO.BelsaTix.Infos.Corrections.Corr_Files;

namespace EVRINO.Belsatix.Tests.Corrections;

public class Corr_FilesTests
{
    [Fact]
    public void Delete_removes_a_file_and_reports_a_missing_one_as_not_deleted()
    {
        var dir = Directory.CreateTempSubdirectory("corr_files_");
        try
        {
            string file = Path.Combine(dir.FullName, "garbage.tmp");
            File.WriteAllText(file, "x");

            Assert.Equal(EFileDeleteState.Deleted, Corr_Files.Delete(file));
            Assert.False(File.Exists(file));
            Assert.NotEqual(EFileDeleteState.Deleted, Corr_Files.Delete(file));
        }
        finally { dir.Delete(true); }
    }
}
