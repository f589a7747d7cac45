/*
 * Request body pairing an email address with a code string, for email login.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Clients
{
    public class Model_Clients_Email_Login_v5
    {
        public string Email { get; set; }
        public string Code { get; set; }
    }
}
