/*
 * Logs in by POSTing an AssetLogin to /hub/v1/tokens and records the returned token id on the
 * shared RestClient.
 */
using System;
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Component
{
    public class TokensApi
    {
        private const string RoutePrefix = "/hub/v1/tokens";

        public TokensApi(RestClient restClient)
        {
            this.RestClient = restClient;
        }

        private RestClient RestClient { get; set; }

        public InfoDataEntity<AssetToken> Create(AssetLogin login)
        {
            if (login is null)
            {
                throw new ArgumentNullException(nameof(login));
            }

            var result = this.RestClient.PostRequest<AssetLogin, InfoDataEntity<AssetToken>>(RoutePrefix, login);

            // TokenID is set only once: when it is still empty, the result is Success and the
            // returned id is non-empty. A later login does not replace an existing TokenID.
            if (this.RestClient.TokenID == Guid.Empty && 
                result?.Data != null && 
                result.Result == SaveResult.Success && 
                result.Data.ID != Guid.Empty)
            {
                this.RestClient.TokenID = result.Data.ID;
            }

            return result;
        }
    }
}
