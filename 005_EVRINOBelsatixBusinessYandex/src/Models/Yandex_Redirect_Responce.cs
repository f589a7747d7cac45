/*
 * Carries the code and state parsed from the redirect query.
 */
namespace EVRINO.Belsatix.Business_Yandex.Models
{
    public class Yandex_Redirect_Responce
    {
        public string Code { get; set; }
        public string State { get; set; }
    }
}
