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
    }
}
