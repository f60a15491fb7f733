namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Sets up the services of the core library.
    /// </summary>
    public static class ServiceInitializer
    {
        public static void Initialize()
        {
            RegistrationService.Initialize();
        }
    }
}
