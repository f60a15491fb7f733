using System;

namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetRepositorySummary
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public AssetRepositoryType RepositoryTypeID { get; set; }

        public string[] SecurityRightKeys { get; set; }
    }
}
