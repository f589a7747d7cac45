/*
 * Fixed values: the sign-in redirect address and a challenge method name.
 */
namespace EVRINO.Belsatix.Business_Apple.Const
{
    public class Apple_Const
    {
        public const string Redirect_Uri = "https://signin.example/apple_signin";
        public const string Code_Challenge_Method = "S256";
    }
}
