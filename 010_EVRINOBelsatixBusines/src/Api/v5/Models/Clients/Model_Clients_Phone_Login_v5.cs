/*
 * Request body pairing a phone number with a code string, for phone login.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Clients
{
    public class Model_Clients_Phone_Login_v5
    {
        public string Phone { get; set; }
        public string Code { get; set; }
    }
}
