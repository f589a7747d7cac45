/*
 * Wraps a list of subscriptions in one List_Data property.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CSubscribeClient_List
    {
        public List<CSubscribeClient> List_Data { get; set; }
    }
}
