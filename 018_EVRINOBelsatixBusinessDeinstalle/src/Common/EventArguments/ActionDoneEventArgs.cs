/*
 * Data carried by ActionDone: a step name, a message, and an optional description that defaults to
 * an empty string.
 */
namespace EVRINO.Belsatix.Business_Deinstaller.Common.EventArguments
{
    public class ActionDoneEventArgs : EventArgs
    {
        /// <summary>
        /// The parameterless constructor leaves all three strings null.
        /// </summary>
        public ActionDoneEventArgs() { }
        public ActionDoneEventArgs(string ActionName, string ActionMessage, string ActionDescription = "")
        {
            this.ActionName = ActionName;
            this.ActionMessage = ActionMessage;
            this.ActionDescription = ActionDescription;
        }
        public string ActionName { get; set; }
        public string ActionMessage { get; set; }
        public string ActionDescription { get; set; }
    }
}
