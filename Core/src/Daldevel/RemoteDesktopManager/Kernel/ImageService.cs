using Daldevel.Core.Graphics;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The images of the kinds of entry. The program has no art of its own: each is a blank image
    /// named after its kind.
    /// </summary>
    public static class ImageService
    {
        public static IImage GetDefaultLargeImage(VPNApplication application, string subType)
        {
            return new PlaceholderImage("VPN" + application + subType + "Large");
        }

        public static IImage GetDefaultLargeImage(ConnectionType type, string subType)
        {
            return new PlaceholderImage(type + subType + "Large");
        }
    }
}
