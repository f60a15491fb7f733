using AppKit;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ImageResources
    {
        public static NSImage RibbonSecurityProviderLarge
        {
            get { return NSImage.ImageNamed("RibbonSecurityProviderLarge.png"); }
        }
    }
}
