/*
 * Pairs an ID with a payload held as a JSON string.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CTalk_Images
    {
        public int ID { get; set; }
        public string? Json_Data { get; set; }
    }
}
