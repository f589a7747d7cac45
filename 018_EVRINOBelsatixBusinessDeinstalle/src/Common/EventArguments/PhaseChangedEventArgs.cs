/*
 * Data carried by PhaseChanged: a phase name, a message, and an optional description that defaults
 * to an empty string.
 */
namespace EVRINO.Belsatix.Business_Deinstaller.Common.EventArguments
{
    public class PhaseChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The parameterless constructor leaves all three strings null.
        /// </summary>
        public PhaseChangedEventArgs() { }
        public PhaseChangedEventArgs(string PhaseName, string PhaseMessage, string PhaseDescription = "")
        {
            this.PhaseName = PhaseName;
            this.PhaseMessage = PhaseMessage;
            this.PhaseDescription = PhaseDescription;
        }
        public string PhaseName { get; set; }
        public string PhaseMessage { get; set; }
        public string PhaseDescription { get; set; }
    }
}
