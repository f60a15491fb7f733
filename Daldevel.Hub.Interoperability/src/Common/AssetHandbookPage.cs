using System;
using Newtonsoft.Json;

namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetHandbookPage
    {
        public Guid ID { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public AssetHandbookPageFormat Format { get; set; }

        /// <summary>
        /// A copy to send; with omitID the ID is left out, as the URL carries it.
        /// </summary>
        public AssetHandbookPage CloneForSerialization(bool omitID)
        {
            var clone = JsonConvert.DeserializeObject<AssetHandbookPage>(JsonConvert.SerializeObject(this));
            if (omitID)
            {
                clone.ID = Guid.Empty;
            }

            return clone;
        }
    }
}
