/*
 * Wraps a list of AI chat messages in one List_Data property.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CTalk_AI_List
    {
        public List<CTalk_AI> List_Data { get; set; }
    }
}
