namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A type that an entry can take: a ConnectionType, a VPN application, a sync type or a
    /// credential type, with its sub-type.
    /// </summary>
    public interface IConnectionTypeDescriptor
    {
        object TypeValue { get; }

        string SubType { get; }

        string Name { get; }
    }
}
