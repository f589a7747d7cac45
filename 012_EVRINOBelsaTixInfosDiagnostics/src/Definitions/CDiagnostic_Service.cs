/*
 * Holds a service's name and display name and also acts as an equality comparer for its own type,
 * so Distinct or a HashSet can drop entries whose two strings both match.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Definitions
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceProcess;

    public class CDiagnostic_Service : EqualityComparer<CDiagnostic_Service>
    {
        public string ServiceName { get; set; }
        public string ServiceDisplayName { get; set; }

        public override bool Equals(CDiagnostic_Service? x, CDiagnostic_Service? y)
        {
            // Any null argument, even when both are null, gives false.
            if (x == null || y == null)
            {
                return false;
            }
            if (x.ServiceName == y.ServiceName && x.ServiceDisplayName == y.ServiceDisplayName)
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode([DisallowNull] CDiagnostic_Service obj)
        {
            // Throws if either name is null; swapping the two names gives the same hash.
            int hcode1 = obj.ServiceName.GetHashCode();
            int hcode2 = obj.ServiceDisplayName.GetHashCode();
            return (hcode1 ^ hcode2);
        }
    }
}
