// Stand-in for the WiX bootstrapper API's enums (the package is not served): the values the
// installer reads or passes.
namespace WixToolset.BootstrapperApplicationApi
{
    public enum LogLevel { Standard, Verbose, Error }

    public enum LaunchAction { Unknown, Install, Uninstall, Repair }

    /// <summary>How much UI the bundle was started with: /quiet or /silent give None, /passive Passive.</summary>
    public enum Display { None, Passive, Full }
}
