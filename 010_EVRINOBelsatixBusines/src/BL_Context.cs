/*
 * Bundles one instance of each business-area class into a single context object. All thirteen
 * properties are created when a BL_Context is constructed, so building it runs every one of their
 * constructors. The public setters allow any of them to be replaced afterwards.
 */
namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Класс BL контекста
/// </summary>
public class BL_Context
{
    public Apis Apis { get; set; } = new Apis();

    public Clients Clients { get; set; } = new Clients();

    public Devices Devices { get; set; } = new Devices();

    public Notifications Notifications { get; set; } = new Notifications();

    public Reports Reports { get; set; } = new Reports();

    public Talks_Images Talks_Images { get; set; } = new Talks_Images();

    public UpdateApp UpdateApp { get; set; } = new UpdateApp();

    public Setups Setups { get; set; } = new Setups();

    public SubscribeClients SubscribeClients { get; set; } = new SubscribeClients();

    public Talks Talks { get; set; } = new Talks();

    public Talks_AI Talks_AI { get; set; } = new Talks_AI();

    public VpnServers VpnServers { get; set; } = new VpnServers();

    public Versions Versions { get; set; } = new Versions();
}
