using System;
using Newtonsoft.Json;

namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetRepository : AssetRepositorySummary
    {
        /// <summary>
        /// A copy to send; with omitID the ID is left out.
        /// </summary>
        public AssetRepository CloneForSerialization(bool omitID)
        {
            var clone = JsonConvert.DeserializeObject<AssetRepository>(JsonConvert.SerializeObject(this));
            if (omitID)
            {
                clone.ID = Guid.Empty;
            }

            return clone;
        }
    }
}
