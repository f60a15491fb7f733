using System;

namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetEntrySummary
    {
        public Guid ID { get; set; }

        public Guid? ParentFolderID { get; set; }

        public string EntryDefinitionKey { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string[] Tags { get; set; }
    }
}
