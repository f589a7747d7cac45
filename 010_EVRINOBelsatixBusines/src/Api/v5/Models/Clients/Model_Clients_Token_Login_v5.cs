/*
 * Login request body holding a token plus email and phone strings.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Clients
{
    public class Model_Clients_Token_Login_v5
    {
        public string Token { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
