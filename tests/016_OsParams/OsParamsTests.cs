using System.Diagnostics;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.Belsatix.Tests.OsParams;

public class Programms_ProcessesTests
{
    [Fact]
    public void List_holds_this_test_process()
    {
        using var self = Process.GetCurrentProcess();

        var list = Programms_Processes.GetList();

        var own = Assert.Single(list, p => p.ID == Environment.ProcessId);
        Assert.Equal(self.ProcessName, own.Name);
        Assert.True(own.Ram > 0);
    }
}

public class Sysinfo_DiskTests
{
    [Fact]
    public void Root_drive_is_listed_with_sizes_that_add_up()
    {
        var root = Path.GetPathRoot(AppContext.BaseDirectory);

        var disk = Assert.Single(Sysinfo_Disk.GetDisks(), d => d.Name == root);

        Assert.True(disk.Size > 0);
        Assert.Equal(disk.Size, disk.Size_Uzed + disk.Size_Free);
        Assert.InRange(disk.Size_Free_Quota, 0, disk.Size_Free);
        Assert.InRange(disk.Size_Free_Persent, 0, 100);
        Assert.Equal(Math.Round(disk.Size_Free / disk.Size * 100), Math.Round(disk.Size_Free_Persent), 0);
    }
}
