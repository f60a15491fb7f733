namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The value picked from a credential that offers several: Result is false when the person
    /// cancelled.
    /// </summary>
    public class CredentialDynamicParameterBrowseResult
    {
        public bool Result { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }
    }
}
