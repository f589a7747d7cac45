using DnsManager;
using DnsManager.Configurators;

namespace EVRINO.Belsatix.Tests.DnsManagerTests;

[Collection("Process environment")]
public class FirefoxConfiguratorTests
{
    [Fact]
    public void Disable_then_enable_rewrites_user_js_of_the_default_profile()
    {
        // The configurator finds the profiles under the user's application-data folder,
        // which on this machine is read from XDG_CONFIG_HOME.
        var root = Directory.CreateTempSubdirectory().FullName;
        var old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
        try
        {
            var profile = Path.Combine(root, Consts.FirefoxUserDefaultProfilePath, "abcd.default-release");
            Directory.CreateDirectory(profile);
            var userJs = Path.Combine(profile, Consts.UserJs);
            File.WriteAllLines(userJs, ["user_pref(\"browser.startup.page\", 3);", "user_pref(\"network.trr.mode\", 2);"]);

            Assert.True(new FirefoxConfigurator().DisableDnsOverHttps());
            var lines = File.ReadAllLines(userJs);
            Assert.Contains("user_pref(\"browser.startup.page\", 3);", lines);
            Assert.Contains(Consts.FirefoxNetworkTrrMode, lines);
            Assert.DoesNotContain(Consts.FirefoxNetworkTrrModeOn, lines);
            Assert.Single(lines, l => l.Contains("\"network.trr.mode\""));

            Assert.True(new FirefoxConfigurator().EnableDnsOverHttps());
            lines = File.ReadAllLines(userJs);
            Assert.Contains(Consts.FirefoxNetworkTrrModeOn, lines);
            Assert.DoesNotContain(Consts.FirefoxNetworkTrrMode, lines);
            Assert.Contains("user_pref(\"browser.startup.page\", 3);", lines);
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void Without_a_profiles_folder_nothing_is_written()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        var old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
        try
        {
            Assert.False(new FirefoxConfigurator().DisableDnsOverHttps());
            Assert.Empty(Directory.GetFileSystemEntries(root));
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
            Directory.Delete(root, true);
        }
    }
}
