/*
 * Updates a handbook page by PUTting a serialization clone of it to the page's id route; the reply
 * is returned as received.
 */
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Common;
using System;
using System.Globalization;

namespace Daldevel.Hub.Interoperability.Component
{
    internal class HandbookPageApi
    {
        private const string RoutePrefix = "/hub/v1/handbook-pages/{0}";

        public HandbookPageApi(RestClient restClient)
        {
            this.RestClient = restClient;
        }

        private RestClient RestClient { get; set; }

        public InfoDataEntity<AssetHandbookPage> Update(AssetHandbookPage page)
        {
            if (page is null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            // The id is read from the caller's page before page is replaced by its clone, so the
            // URL always uses the caller's id.
            var pageId = page.ID;
            var url = string.Format(CultureInfo.InvariantCulture, RoutePrefix, pageId);

            page = page.CloneForSerialization(true);

            return this.RestClient.PutRequest<AssetHandbookPage, InfoDataEntity<AssetHandbookPage>>(url, page);
        }
    }
}
