namespace DnsManager;

// cnst
public class Consts
{
    // Политики Microsoft Edge через реестр
    public const string EdgePolicyPath = @"Software\Policies\Microsoft\Edge";
    // Политики Google Chrome через реестр
    public const string ChromePolicyPath = @"Software\Policies\Google\Chrome";

    /// <summary>
    /// Edge reads this policy as a DWORD; the Disable path writes 0 to turn the built-in DNS
    /// client, and with it DoH, off.
    /// </summary>
    public const string EdgePolicyDnsOverHttpsSetting = "BuiltInDnsClientEnabled";
    /// <summary>
    /// Chrome reads this policy as a string; Disable writes the "off" value, while Enable deletes
    /// the value instead of writing "automatic".
    /// </summary>
    public const string ChromePolicyDnsOverHttpsSetting = "DnsOverHttpsMode";

    public const string ChromePolicyDnsOverHttpsValueOff = "off";
    /// <summary>
    /// Not referenced by the configurators shown; enabling works by deleting the policy value.
    /// </summary>
    public const string ChromePolicyDnsOverHttpsValueOn = "automatic";

    /// <summary>
    /// Relative to the roaming AppData folder; the Firefox configurator combines it with
    /// Environment.SpecialFolder.ApplicationData.
    /// </summary>
    public const string FirefoxUserDefaultProfilePath =  @"Mozilla\Firefox\Profiles";
    public const string Firefox = "Firefox";
    public const string Profiles = "Profiles";
    /// <summary>
    /// Matched as a plain substring of the full directory path, not as a suffix of the folder name.
    /// </summary>
    public const string DefaultRelease = ".default-release";
    public const string UserJs = "user.js";
    /// <summary>
    /// Matches every subfolder; the narrowing to the default profile is done by the DefaultRelease
    /// filter.
    /// </summary>
    public const string SearchPatternFirefoxDefaultProfile = "*.*";
    
    // Фиксированные параметры настроек параметров (doh-rollout.mode) для файла user.js в Firefox:
    public const string FirefoxDohRolloutModeSettingLine = "user_pref(\"doh-rollout.mode\", 0);";

    // Фиксированные параметры настроек параметров (doh-rollout.self-enabled) для файла user.js в Firefox:
    public const string FirefoxDohRolloutSelfEnabled = "user_pref(\"doh-rollout.self-enabled\", false);";

    // Фиксированные параметры настроек параметров (doh-rollout.uri) для файла user.js в Firefox:
    public const string FirefoxDohRolloutUri = "user_pref(\"doh-rollout.uri\", \"\");";

    // Фиксированные параметры настроек параметров (network.trr.custom_uri) для файла user.js в Firefox:
    public const string FirefoxNetworkTrrCustomUri = "user_pref(\"network.trr.custom_uri\", \"\");";

    // Фиксированные параметры настроек параметров (network.trr.uri) для файла user.js в Firefox:
    public const string FirefoxNetworkTrrUri = "user_pref(\"network.trr.uri\", \"\");";

    // Фиксированные параметры настроек параметров (network.trr.bootstrapAddress) для файла user.js в Firefox:
    public const string FirefoxNetworkTrrBootstrapAddress = "user_pref(\"network.trr.bootstrapAddress\", \"\");";

    // Фиксированные параметры настроек параметров (network.trr.mode) для файла user.js в Firefox:
    public const string FirefoxNetworkTrrMode = "user_pref(\"network.trr.mode\", 5);";
    
    // Фиксированные параметры настроек параметров (network.trr.mode) для файла user.js в Firefox:
    public const string FirefoxNetworkTrrModeOn = "user_pref(\"network.trr.mode\", 2);";
    
    // Фиксированные параметры настроек параметров (network.trr.uri) для файла user.js в Firefox:
    public const string FirefoxNetworkTrrUriOn = "user_pref(\"network.trr.uri\", \"https://mozilla.cloudflare-dns.com/dns-query\");";

    // Фиксированные параметры настроек параметров (doh-rollout.self-enabled) для файла user.js в Firefox:
    public const string FirefoxDohRolloutSelfEnabledOn = "user_pref(\"doh-rollout.self-enabled\", true);";

    // Фиксированные параметры настроек параметров (doh-rollout.mode) для файла user.js в Firefox:
    public const string FirefoxDohRolloutModeSettingLineOn = "user_pref(\"doh-rollout.mode\", 1);";

}
