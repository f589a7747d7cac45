/*
 * Wraps a list of chat messages in one List_Data property.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CTalk_List
    {
        public List<CTalk> List_Data { get; set; }
    }
}
