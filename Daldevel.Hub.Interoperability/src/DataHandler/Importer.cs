/*
 * Adds an entry to the hub by converting it with ToAsset and passing it, with its Documentation
 * text, to HubManager.AddEntry.
 */
using Daldevel.Hub.Interoperability.Entities.Entries;
using Daldevel.Hub.Interoperability.Entries;
using Daldevel.Hub.Interoperability.Manager;

namespace Daldevel.Hub.Interoperability.DataHandler
{
    public static class Importer
    {
        public static HubRequestResult<HubEntry> AddEntry(HubEntry hubEntry)
        {
            return HubManager.AddEntry(hubEntry.ToAsset(), hubEntry.Documentation);
        }
    }
}
