using System;
using System.Linq;
using Daldevel.Hub.Interoperability.DataHandler;
using Daldevel.Hub.Interoperability.Entities.Entries;
using Daldevel.Hub.Interoperability.Manager;

namespace HubExample
{
    /// <summary>
    /// Signs in to a Hub server, lists its vaults, adds a website entry with documentation to the
    /// first one, lists that vault's entries, reads the entry back with its password and deletes it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: HubExample.exe SERVER_URL MASTERKEY ACCESS_TOKEN");
                return 1;
            }

            var login = HubManager.ConnectToHub(args[0], args[1], args[2]);
            Console.WriteLine("Sign-in: {0} {1}", login.Data, login.Message);
            if (!login.Success)
            {
                return 1;
            }

            var vaults = Exporter.GetVaults().Data;
            foreach (var vault in vaults)
            {
                Console.WriteLine("Vault {0} ({1}), rights: {2}", vault.Name, vault.ID, string.Join(", ", vault.FolderSecurityRightKeys));
            }

            var website = new Website
            {
                Name = "Intranet",
                Url = "https://intranet.invalid/",
                VaultID = vaults.First().ID,
                Documentation = "# Intranet\nThe team's shared account.",
                Credential = { Username = "team", Password = "s3cret" }
            };
            var added = Importer.AddEntry(website);
            Console.WriteLine("Added: {0} {1}", added.Data?.ID, added.Message);
            if (!added.Success)
            {
                return 1;
            }

            foreach (var entry in HubManager.GetEntrySummaries(website.VaultID.Value).Data)
            {
                Console.WriteLine("Entry {0}: {1} ({2})", entry.Name, entry.Description, entry.GetType().Name);
            }

            var read = Exporter.GetEntry(added.Data.ID, getPassword: true).Data;
            Console.WriteLine("Read back: {0} {1} / {2}", read.Name, read.Credential.Username, read.Credential.Password);

            var deleted = HubManager.DeleteEntry(added.Data.ID);
            Console.WriteLine("Deleted: {0}", deleted.Success);
            return deleted.Success ? 0 : 1;
        }
    }
}
