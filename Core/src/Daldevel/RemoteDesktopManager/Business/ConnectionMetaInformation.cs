namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What is known of the host, and the entry's custom fields.
    /// </summary>
    public class ConnectionMetaInformation
    {
        public bool IsHyperVServer { get; set; }

        public bool IsXenServer { get; set; }

        public bool IsVMwareServer { get; set; }

        public string CustomField1Title { get; set; }

        public string CustomField1Value { get; set; }

        public string CustomField2Title { get; set; }

        public string CustomField2Value { get; set; }

        public string CustomField3Title { get; set; }

        public string CustomField3Value { get; set; }
    }
}
