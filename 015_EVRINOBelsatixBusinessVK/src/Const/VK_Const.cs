/*
 * Fixed redirect address, PKCE method and scope used by the VK authorization requests.
 */
namespace EVRINO.Belsatix.Business_VK.Const
{
    public class VK_Const
    {
        /// <summary>
        /// Sent both in the authorization link and in the token request.
        /// </summary>
        public const string Redirect_Uri = "https://auth-portal.example";
        public const string Code_Challenge_Method = "S256";
        public const string Scope = "email phone";
    }
}
