/*
 * Holds a vault's identity, type and two sets of security right keys, and maps between that view
 * and the server's repository and folder records. A vault and its root folder share one ID, so the
 * same object converts to either record. FolderSecurityRightKeys is not set by the constructors;
 * HubManager fills it from a separate folder lookup.
 */
using Daldevel.Hub.Interoperability.Common;
using System;

namespace Daldevel.Hub.Interoperability.Entries
{
    public class HubVault
    {
        public string Description { get; set; }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public string[] VaultSecurityRightKeys { get; set; }

        public string[] FolderSecurityRightKeys { get; set; }

        public AssetRepositoryType Type { get; set; }

        public HubVault() { }

        public HubVault(AssetRepository assetRepository)
        {
            // A null source leaves every property at its default, so the object is still created,
            // with Guid.Empty as its ID.
            if (assetRepository == null) { return; }

            ID = assetRepository.ID;
            Name = assetRepository.Name;
            Type = assetRepository.RepositoryTypeID;
            Description = assetRepository.Description;
            VaultSecurityRightKeys = assetRepository.SecurityRightKeys;
        }

        public HubVault(AssetRepositorySummary assetRepositorySummary)
        {
            if (assetRepositorySummary == null) { return; }

            ID = assetRepositorySummary.ID;
            Name = assetRepositorySummary.Name;
            Type = assetRepositorySummary.RepositoryTypeID;
            Description = assetRepositorySummary.Description;
            VaultSecurityRightKeys = assetRepositorySummary.SecurityRightKeys;
        }

        public AssetRepository ToAssetRepository()
        {
            return new AssetRepository { ID = ID, Name = Name, Description = Description, RepositoryTypeID = Type, SecurityRightKeys = VaultSecurityRightKeys };
        }

        /// <summary>
        /// Reuses the vault's ID as the folder ID and carries the folder keys, not the vault keys.
        /// </summary>
        public AssetFolder ToAssetFolder()
        {
            return new AssetFolder { ID = ID, Name = Name, Description = Description, SecurityRightKeys = FolderSecurityRightKeys };
        }
    }
}
