namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The edition and licence of the running product.
    /// </summary>
    public static class RegistrationService
    {
        /// <summary>
        /// Set by the client of the free edition once its services are registered.
        /// </summary>
        public static bool IsFreeEdition { get; set; }

        /// <summary>
        /// The free edition does not expire; another edition would need a registration, and none is held.
        /// </summary>
        public static bool LicenseNotExpired
        {
            get { return IsFreeEdition; }
        }

        /// <summary>
        /// Starts with no edition and no registration.
        /// </summary>
        public static void Initialize()
        {
            IsFreeEdition = false;
        }
    }
}
