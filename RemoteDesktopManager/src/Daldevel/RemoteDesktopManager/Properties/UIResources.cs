namespace Daldevel.RemoteDesktopManager.Properties
{
    public static class UIResources
    {
        public static string FrmSecurityProviderCertificate_WizardTitle
        {
            get { return "Certificate Security Provider"; }
        }

        public static string FrmSecurityProviderSharePassword_WizardTitle
        {
            get { return "Shared Passphrase Security Provider"; }
        }

        public static string lblName
        {
            get { return "Name"; }
        }

        public static string lblTemplateName
        {
            get { return "Template name"; }
        }
    }
}
