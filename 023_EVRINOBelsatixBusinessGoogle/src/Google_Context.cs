namespace EVRINO.Belsatix.Business_Google
{
    /// <summary>
    /// One instance per sign-in: State and Code_Verifier are fixed at construction, so the link and
    /// the token exchange must share it.
    /// </summary>
    internal class Google_Context
    {
        public string Code_Verifier { get; private set; }
        public string State { get; private set; }
        public string Prompt { get; set; }
        public readonly string Client_Id = "YOUR_GOOGLE_CLIENT_ID";
        public readonly string Client_Secret = "YOUR_GOOGLE_CLIENT_SECRET";

        public Google_Context(string prompt = "consent")
        {
            Prompt = prompt;
            // Google wants a verifier of 43 to 128 characters, so two GUIDs without dashes (64).
            Code_Verifier = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            State = Guid.NewGuid().ToString();
        }
    }
}
