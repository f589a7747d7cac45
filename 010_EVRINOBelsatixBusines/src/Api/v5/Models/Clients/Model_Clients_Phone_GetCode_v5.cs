/*
 * Request body holding a single phone number for the code request.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Clients
{
    public class Model_Clients_Phone_GetCode_v5
    {
        public string Phone { get; set; }
    }
}
