using AppKit;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Client
{
    /// <summary>
    /// The start of a Mac client: Startup creates the client, lets it register its services and
    /// runs the application until it has nothing left to do.
    /// </summary>
    public abstract class BaseMacClient
    {
        /// <summary>
        /// The running client, set by Startup before the services are registered.
        /// </summary>
        public static BaseMacClient Current { get; private set; }

        public abstract ApplicationDescriptor ApplicationDescriptor { get; }

        public abstract string ClientID { get; }

        protected virtual void OnRegisterServices()
        {
            LogService.LogDebug(this.ClientID + ": services registered");
        }

        protected static void Startup<T>(string[] args) where T : BaseMacClient, new()
        {
            Current = new T();
            Current.OnRegisterServices();
            NSApplication.Main(args);
        }
    }
}
