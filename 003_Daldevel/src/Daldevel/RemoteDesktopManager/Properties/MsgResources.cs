namespace Daldevel.RemoteDesktopManager.Properties
{
    public static class MsgResources
    {
        public static string InvalidCertificateThumbprintSpecified
        {
            get { return "No certificate with the specified thumbprint was found."; }
        }

        public static string InvalidCertificateNoPrivateKeyFound
        {
            get { return "No private key was found for the certificate."; }
        }
    }
}
