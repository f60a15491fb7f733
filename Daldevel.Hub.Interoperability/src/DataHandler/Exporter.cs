/*
 * Static read helpers that pass an entry lookup, with its password flag, or a vault listing on to
 * HubManager and return its HubRequestResult unchanged.
 */
using System;
using Daldevel.Hub.Interoperability.Entities.Entries;
using Daldevel.Hub.Interoperability.Entries;
using Daldevel.Hub.Interoperability.Manager;

namespace Daldevel.Hub.Interoperability.DataHandler
{
    public static class Exporter
    {
        public static HubRequestResult<HubEntry> GetEntry(Guid hubEntryID, string output = null, bool getPassword = false)
        {
            return HubManager.GetEntry(hubEntryID, getPassword);
        }

        public static HubRequestResult<HubVault[]> GetVaults(string output = null)
        {
            return HubManager.GetVaults();
        }
    }
}
