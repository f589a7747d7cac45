/*
 * Wrapper object carrying a single string; AddMessage sends its chat text in it.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models._Common
{
    public class Model_Common_String_v5
    {
        public string Data_Str { get; set; }
    }
}
