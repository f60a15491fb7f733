/*
 * Reads a single repository by id and returns the reply without decrypting it.
 */
using System;
using System.Globalization;
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Component
{
    internal class RepositoryApi
    {
        private const string RoutePrefix = "/hub/v1/repositories/{0}";

        public RepositoryApi(RestClient restClient)
        {
            this.RestClient = restClient;
        }

        private RestClient RestClient { get; set; }

        public InfoDataEntity<AssetRepository> Get(Guid repositoryID)
        {
            string url = string.Format(CultureInfo.InvariantCulture, RoutePrefix, repositoryID);
            return this.RestClient.GetInfoDataRequest<AssetRepository>(url);
        }
    }
}
