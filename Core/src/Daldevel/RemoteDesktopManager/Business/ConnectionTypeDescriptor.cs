using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionTypeDescriptor : IConnectionTypeDescriptor
    {
        public ConnectionTypeDescriptor(object typeValue, string subType, string name)
        {
            this.TypeValue = typeValue;
            this.SubType = subType;
            this.Name = name;
        }

        public object TypeValue { get; }

        public string SubType { get; }

        public string Name { get; }

        /// <summary>
        /// The kind of entry that keeps the type: VPN applications, sync types, data entry types and
        /// credential types (named by text) have entries of their own kind.
        /// </summary>
        public static ConnectionType ToConnectionType(object typeValue)
        {
            if (typeValue is ConnectionType)
            {
                return (ConnectionType)typeValue;
            }

            if (typeValue is VPNApplication)
            {
                return ConnectionType.VPN;
            }

            if (typeValue is SyncConnectionType)
            {
                return ConnectionType.Sync;
            }

            if (typeValue is DataEntryConnectionType)
            {
                return ConnectionType.DataEntry;
            }

            if (typeValue is string)
            {
                return ConnectionType.Credential;
            }

            throw new ArgumentException("Not a type of entry: " + typeValue, nameof(typeValue));
        }

        /// <summary>
        /// A new entry of the type, the type kept where such entries keep it.
        /// </summary>
        public static Connection CreateConnection(IConnectionTypeDescriptor descriptor)
        {
            var connection = new Connection { ConnectionType = ToConnectionType(descriptor.TypeValue), ConnectionSubType = descriptor.SubType };
            if (descriptor.TypeValue is VPNApplication)
            {
                connection.VPN.Application = (VPNApplication)descriptor.TypeValue;
                connection.VPN.ApplicationSubType = descriptor.SubType;
            }
            else if (descriptor.TypeValue is SyncConnectionType)
            {
                connection.Sync.SyncType = (SyncConnectionType)descriptor.TypeValue;
                connection.Sync.ConnectionSubType = descriptor.SubType;
            }
            else if (descriptor.TypeValue is DataEntryConnectionType)
            {
                connection.DataEntry.ConnectionType = (DataEntryConnectionType)descriptor.TypeValue;
            }
            else if (descriptor.TypeValue is string)
            {
                connection.Credentials.CredentialType = (string)descriptor.TypeValue;
            }

            return connection;
        }
    }
}
