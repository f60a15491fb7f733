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

        public static string GettingCredentialsFromDaldevelPasswordServer
        {
            get { return "Getting the credentials from the password server..."; }
        }

        public static string NoPasswordsFound
        {
            get { return "No passwords were found."; }
        }

        public static string TheSessionNameIsRequired
        {
            get { return "The session name is required."; }
        }

        public static string TheTemplateNameIsRequired
        {
            get { return "The template name is required."; }
        }

        public static string UnableToFindTheCredentialsSessionThisSettingWillBeLost
        {
            get { return "Unable to find the credentials session. This setting will be lost."; }
        }

        public static string YouAreNotAllowedToSaveInThisGroup
        {
            get { return "You are not allowed to save the entry in this group."; }
        }
    }
}
