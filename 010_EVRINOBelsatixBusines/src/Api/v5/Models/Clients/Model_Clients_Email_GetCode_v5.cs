/*
 * Request body holding a single email address for the code request.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Clients
{
    public class Model_Clients_Email_GetCode_v5
    {
        public string Email { get; set; }
    }
}
