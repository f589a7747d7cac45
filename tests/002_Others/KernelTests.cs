using System.Diagnostics;
using System.Reflection;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Others.Sing_Box;

namespace EVRINO.Belsatix.Tests.Others;

/// <summary>
/// The kernels keep their process in static state and look for the executable beside the program:
/// the test project puts the stand-in kernel (stubs/SingBoxKernel/sing-box) there.
/// </summary>
[Collection("Kernels")]
public class KernelTests
{
    private const string TrojanLink = "trojan://pw@203.0.113.30:443?security=tls&sni=t.example.com";

    /// <summary>
    /// The test project copies the stand-in to both places; only its mode is set here, so no test
    /// writes an executable that another test's child process could still hold open.
    /// </summary>
    private static string StandIn(string folder, string file)
    {
        string exe = Path.Combine(AppContext.BaseDirectory, folder, file);
        if (!OperatingSystem.IsWindows())
            File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return exe;
    }

    private static T? Field<T>(Type type, string name) =>
        (T?)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null);

    private static bool Exited(int pid)
    {
        try { return Process.GetProcessById(pid).HasExited; }
        catch (ArgumentException) { return true; }
    }

    [Fact]
    public async Task Start_Trojan_runs_the_kernel_on_a_written_config_and_Stop_ends_it()
    {
        StandIn("sing-box-trojan", "sing-box-trojan.exe");
        var started = new TaskCompletionSource<string>();
        Action<string> onConnected = link => started.TrySetResult(link);
        SingBox_Kernel.OnConnected += onConnected;
        try
        {
            Assert.True(SingBox_Kernel.Start_Trojan(TrojanLink, ["https://api.example.org/x"], ["192.0.2.1"]));

            string config = Field<string>(typeof(SingBox_Kernel), "configPath")!;
            Assert.Contains("\"203.0.113.30\"", File.ReadAllText(config));
            Assert.Contains("\"api.example.org\"", File.ReadAllText(config));
            Assert.Equal(TrojanLink, await started.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.True(SingBox_Kernel.CheckConnection());
            int pid = Field<Process>(typeof(SingBox_Kernel), "_singBoxProcess")!.Id;

            Assert.True(SingBox_Kernel.Stop());

            Assert.False(SingBox_Kernel.CheckConnection());
            Assert.True(Exited(pid));
            Assert.False(Directory.Exists(Path.GetDirectoryName(config)));
        }
        finally
        {
            SingBox_Kernel.OnConnected -= onConnected;
            SingBox_Kernel.Stop();
        }
    }

    [Fact]
    public void Start_Trojan_fails_without_a_kernel_and_leaves_no_file_from_the_blank_resource()
    {
        string exe = StandIn("sing-box-trojan", "sing-box-trojan.exe");
        File.Move(exe, exe + ".away");
        try
        {
            Assert.False(SingBox_Kernel.Start_Trojan(TrojanLink));

            Assert.False(File.Exists(exe));
            Assert.False(SingBox_Kernel.CheckConnection());
            Assert.Null(Field<string>(typeof(SingBox_Kernel), "configPath"));
        }
        finally
        {
            File.Move(exe + ".away", exe);
        }
    }

    [Fact]
    public void Start_that_cannot_launch_the_kernel_leaves_no_process_that_blocks_the_next_start()
    {
        string exe = StandIn("sing-box", "sing-box.exe");
        File.Move(exe, exe + ".away");
        try
        {
            Assert.False(SingBox_Kernel.Start(TrojanLink));

            Assert.False(SingBox_Kernel.CheckConnection());
            Assert.True(SingBox_Kernel.Stop());
        }
        finally
        {
            File.Move(exe + ".away", exe);
            SingBox_Kernel.Stop();
        }
    }

    [Fact]
    public void ShadowSocks_kernel_starts_on_a_link_and_stops()
    {
        StandIn("sing-box", "sing-box.exe");
        try
        {
            Assert.False(ShadowSocks_Kernel.Start("ss://not-a-link"));
            Assert.False(ShadowSocks_Kernel.CheckConnection());

            Assert.True(ShadowSocks_Kernel.Start("ss://Y2hhY2hhMjAtaWV0Zi1wb2x5MTMwNTpzM2NyZXQ@203.0.113.10:8388"));
            string config = Field<string>(typeof(ShadowSocks_Kernel), "configPath")!;
            Assert.Contains("\"shadowsocks\"", File.ReadAllText(config));
            Assert.True(ShadowSocks_Kernel.CheckConnection());

            Assert.True(ShadowSocks_Kernel.Stop());

            Assert.False(ShadowSocks_Kernel.CheckConnection());
            Assert.False(Directory.Exists(Path.GetDirectoryName(config)));
        }
        finally
        {
            ShadowSocks_Kernel.Stop();
        }
    }
}
