/*
 * Creates repositories and lists repository summaries under /hub/v1/repositories; neither reply is
 * decrypted.
 */
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Common;
using System;

namespace Daldevel.Hub.Interoperability.Component
{
    internal class RepositoriesApi
    {
        private const string RoutePrefix = "/hub/v1/repositories";

        public RepositoriesApi(RestClient restClient)
        {
            this.RestClient = restClient;
        }

        private RestClient RestClient { get; set; }

        public InfoDataEntity<AssetRepository> Create(AssetRepository repository)
        {
            if (repository is null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            // Don't encrypt the data for this one!
            repository = repository.CloneForSerialization(false);

            // RoutePrefix has no placeholder, so it is used directly as the URL for the POST here
            // and for the GET below.
            return this.RestClient.PostRequest<AssetRepository, InfoDataEntity<AssetRepository>>(RoutePrefix, repository);
        }

        public InfoMultipleDataEntity<AssetRepositorySummary> Get()
        {
            return this.RestClient.GetInfoMultipleDataRequest<AssetRepositorySummary>(RoutePrefix);
        }
    }
}
