namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionEvents
    {
        /// <summary>
        /// Keys typed into the session once it is open.
        /// </summary>
        public string AfterConnectionTypingMacro { get; set; }
    }
}
