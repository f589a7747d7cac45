namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// A name and traffic text pair, both null by default.
/// </summary>
public class NetworkTraffic
{
    public string? Name { get; set; } = null;
    public string? Traffic { get; set; } = null;
}
