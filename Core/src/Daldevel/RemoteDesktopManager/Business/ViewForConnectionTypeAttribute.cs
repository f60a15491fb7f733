using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Names a connection type that the view controller it is put on edits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ViewForConnectionTypeAttribute : Attribute
    {
        public ViewForConnectionTypeAttribute(ConnectionType type)
        {
            this.Type = type;
        }

        public ConnectionType Type { get; }
    }
}
