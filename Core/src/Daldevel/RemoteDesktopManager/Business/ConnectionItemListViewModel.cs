using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the window that adds entries offers.
    /// </summary>
    public class ConnectionItemListViewModel
    {
        public bool AddOnly { get; set; }

        public bool CanLoadContactTypes { get; set; }

        public bool CanLoadCredentialTypes { get; set; }

        public bool CanLoadDataEntryTemplates { get; set; }

        public bool CanLoadDataEntryTypes { get; set; }

        public bool CanLoadDocumentTypes { get; set; }

        public bool CanLoadGroupTypes { get; set; }

        public bool CanLoadImportTypes { get; set; }

        public bool CanLoadSessionScriptToolTypes { get; set; }

        public bool CanLoadSessionTypes { get; set; }

        public bool CanLoadSyncTypes { get; set; }

        public bool CanLoadTemplates { get; set; }

        public bool CanLoadVPNTypes { get; set; }

        public bool CanShowGeneral { get; set; }

        public bool ImportOnly { get; set; }

        public bool IsChild { get; set; }

        /// <summary>
        /// The types offered, in the order of the kinds above: sessions, VPN applications, sync
        /// types, data entries, documents, contacts, groups, session tools, credentials.
        /// </summary>
        public IConnectionTypeDescriptor[] GetTypeDescriptors()
        {
            var types = new List<IConnectionTypeDescriptor>();
            if (this.CanLoadSessionTypes)
            {
                types.AddRange(Values<ConnectionType>().Where(ConnectionTypeService.IsSessionType).Select(t => new ConnectionTypeDescriptor(t, null, t.ToString())));
            }

            if (this.CanLoadVPNTypes)
            {
                types.AddRange(Values<VPNApplication>().Where(a => a != VPNApplication.None).Select(a => new ConnectionTypeDescriptor(a, null, "VPN " + a)));
            }

            if (this.CanLoadSyncTypes)
            {
                types.AddRange(Values<SyncConnectionType>().Where(s => s != SyncConnectionType.None).Select(s => new ConnectionTypeDescriptor(s, null, "Sync " + s)));
            }

            if (this.CanLoadDataEntryTypes)
            {
                types.AddRange(Values<DataEntryConnectionType>().Select(d => new ConnectionTypeDescriptor(d, null, "Data entry " + d)));
            }

            var kinds = new[]
            {
                Tuple.Create(this.CanLoadDocumentTypes, ConnectionType.Document),
                Tuple.Create(this.CanLoadContactTypes, ConnectionType.Contact),
                Tuple.Create(this.CanLoadGroupTypes, ConnectionType.Group),
                Tuple.Create(this.CanLoadSessionScriptToolTypes, ConnectionType.SessionTool),
            };
            types.AddRange(kinds.Where(k => k.Item1).Select(k => new ConnectionTypeDescriptor(k.Item2, null, k.Item2.ToString())));

            if (this.CanLoadCredentialTypes)
            {
                types.AddRange(CredentialTypeService.CredentialTypes.Select(c => new ConnectionTypeDescriptor(c, null, "Credential " + c)));
            }

            return types.ToArray();
        }

        private static IEnumerable<T> Values<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
