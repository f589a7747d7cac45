/*
 * Fixed redirect address and PKCE challenge method for authorization requests.
 */
namespace EVRINO.Belsatix.Business_Yandex.Const
{
    public class Yandex_Const
    {
        public const string Redirect_Uri = "https://portal.example";
        public const string Code_Challenge_Method = "S256";
    }
}
