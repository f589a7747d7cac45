namespace EVRINO.Belsatix.Business_Google.Const
{
    public class Google_Const
    {
        /// <summary>
        /// Sent both in the link and in the token exchange; the two must be equal.
        /// </summary>
        public const string Redirect_Uri = "https://signin.example/google_signin";
        public const string Code_Challenge_Method = "S256";
        public const string Scope = "openid email profile";
    }
}
