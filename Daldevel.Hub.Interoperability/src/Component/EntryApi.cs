/*
 * Entry endpoints, addressed by entry id under /hub/v1/entries. Get and ResolveCredentials hand
 * any returned Data to its own Decrypt method with the shared RestClient, so the caller receives
 * the decrypted object. Delete returns the server's DeleteInfoEntity unchanged.
 */
using System;
using System.Globalization;
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Component
{
    public class EntryApi
    {
        private const string RoutePrefix = "/hub/v1/entries/{0}";

        public EntryApi(RestClient restClient)
        {
            this.RestClient = restClient;
        }

        private RestClient RestClient { get; set; }

        public DeleteInfoEntity Delete(Guid entryID)
        {
            string url = string.Format(CultureInfo.InvariantCulture, RoutePrefix, entryID);
            return this.RestClient.DeleteRequest(url);
        }

        public InfoDataEntity<AssetEntry> Get(Guid entryID, GetEntryQueryArguments args = null)
        {
            string queryString = QueryArguments.ToQueryString(args);
            // Builds the /rdm route for the entry, with any query string from args appended at the
            // end.
            string apiUrl = string.Format(CultureInfo.InvariantCulture, "/hub/v1/entries/{0}/rdm{1}", entryID, queryString);
            var entry = this.RestClient.GetInfoDataRequest<AssetEntry>(apiUrl);

            if (entry?.Data != null)
            {
                // Decryption goes through the shared client, whose Encrypt and Decrypt throw when
                // no session key is set.
                entry.Data.Decrypt(this.RestClient);
            }

            return entry;
        }

        public InfoDataEntity<AssetCredentialsResolved> ResolveCredentials(Guid entryID)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "/hub/v1/entries/{0}/credentials-result", entryID);
            // Reads the credentials-result route and decrypts its Data the same way as Get.
            var credentialsResolved = this.RestClient.GetInfoDataRequest<AssetCredentialsResolved>(url);

            if (credentialsResolved?.Data != null)
            {
                credentialsResolved.Data.Decrypt(this.RestClient);
            }

            return credentialsResolved;
        }
    }
}
