/*
 * Contract for switching a browser's DNS over HTTPS off or on, reporting success.
 */
namespace DnsManager;

public interface IConfigurator
{
    public bool DisableDnsOverHttps();

    public bool EnableDnsOverHttps();
}
