/*
 * Values parsed from the sign-in redirect query: code, identity token, state.
 */
namespace EVRINO.Belsatix.Business_Apple.Models
{
    public class Apple_Redirect_Responce
    {
        public string Code { get; set; }
        public string Id_Token { get; set; }
        public string State { get; set; }
    }
}
