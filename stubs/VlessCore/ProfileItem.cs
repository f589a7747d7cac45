// Stand-in (see VlessKernel.cs): the profile read from a link.
namespace VlessCore.Models
{
    public class ProfileItem
    {
        public string ConfigType { get; set; } = "";
        public string Id { get; set; } = "";
        public string Address { get; set; } = "";
        public int Port { get; set; }
        public string Remarks { get; set; } = "";
    }
}
