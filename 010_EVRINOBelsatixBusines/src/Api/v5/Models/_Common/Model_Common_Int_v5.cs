/*
 * Wrapper object carrying a single integer in the Data_Int field.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models._Common
{
    public class Model_Common_Int_v5
    {
        public int Data_Int { get; set; }
    }
}
