using Client;

namespace Daldevel.RemoteDesktopManager
{
    public class RemoteDesktopManagerDescriptor : ApplicationDescriptor
    {
        public override string Name
        {
            get { return "RemoteDesktopManager"; }
        }
    }
}
