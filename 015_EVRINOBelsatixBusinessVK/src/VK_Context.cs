/*
 * Holds the values for one login attempt, which are created once in the constructor and shared by
 * the link and the redirect handling.
 */
namespace EVRINO.Belsatix.Business_VK
{
    internal class VK_Context
    {
        public string Device_Id { get; set; }
        public string Code_Verifier { get; private set; }
        public string State { get; private set; }
        public DateTime Access_Date { get; private set; }
        public string Prompt { get; set; }
        public readonly string Client_Id = "YOUR_VK_CLIENT_ID";

        /// <summary>
        /// Prompt defaults to "consent", which goes into the authorization link unchanged.
        /// </summary>
        public VK_Context(string prompt = "consent")
        {
            Prompt = prompt;
            // Two GUIDs without hyphens make a 64-character hex verifier.
            Code_Verifier = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            // A fresh random value that the redirect must echo back exactly.
            State = Guid.NewGuid().ToString();
            Access_Date = DateTime.Now;
        }
    }
}
