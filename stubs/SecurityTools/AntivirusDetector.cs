// Stand-in for the outside antivirus detector, which is not served. It asks Windows Security
// Center (WMI root\SecurityCenter2, AntiVirusProduct) which antivirus products are registered.
// Only the member the program calls.
using System.Management;

namespace SecurityTools.AntivirusDetector
{
    public class AntivirusDetector
    {
        /// <summary>
        /// True when a registered antivirus product's name contains the given name (case ignored).
        /// Where Security Center can't be asked (Windows Server, no WMI) the answer is false.
        /// </summary>
        public bool IsSpecificAntivirusInstalled(string antivirusName)
        {
            try
            {
                using var searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT displayName FROM AntiVirusProduct");
                foreach (var product in searcher.Get())
                {
                    using (product)
                    {
                        var displayName = product["displayName"]?.ToString();
                        if (displayName != null && displayName.Contains(antivirusName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Security Center is not there to ask.
            }
            return false;
        }
    }
}
