/*
 * Folder endpoints under /hub/v1/folders. CreateEntry encrypts a serialization clone of the entry
 * and then chooses between a JSON POST and a multipart POST that also uploads the attached
 * document. Get decrypts a returned folder; GetChildElements returns summaries without decrypting
 * them.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Utils;

namespace Daldevel.Hub.Interoperability.Component
{
    public class FolderApi
    {
        private const string RoutePrefix = "/hub/v1/folders/{0}";

        public FolderApi(RestClient restClient)
        {
            this.RestClient = restClient;
        }

        private RestClient RestClient { get; set; }

        /// <summary>
        /// A null args is passed straight to QueryArguments.ToQueryString.
        /// </summary>
        public InfoDataEntity<AssetEntry> CreateEntry(Guid folderID, AssetEntry entry, CreateEntryQueryArguments args = null)
        {
            if (entry is null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            var queryString = QueryArguments.ToQueryString(args);
            var apiUrl = string.Format(CultureInfo.InvariantCulture, "/hub/v1/folders/{0}/child-entries{1}", folderID, queryString);
            // This writes the folder id into the caller's own entry object, so the caller sees
            // ParentFolderID changed, and then the clone is taken.
            entry.ParentFolderID = folderID;
            var entryClone = entry.CloneForSerialization(false);
            // Encryption is applied to the clone, not to entry, and it needs the client's session
            // key.
            entryClone.Encrypt(this.RestClient);

            InfoDataEntity<AssetEntry> result;
            // The multipart path is used only when all of Content, MediaType and Filename are
            // present. For example, content with an empty MediaType goes through the JSON path,
            // and the document bytes are not sent.
            if (entry.DocumentWithContent is null ||
                ArrayUtils.IsNullOrEmpty(entry.DocumentWithContent.Content) ||
                string.IsNullOrEmpty(entry.DocumentWithContent.MediaType) ||
                string.IsNullOrEmpty(entry.DocumentWithContent.Filename))
            {
                result = this.RestClient.PostRequest<AssetEntry, InfoDataEntity<AssetEntry>>(apiUrl, entryClone);
            }
            else
            {
                var bodyString = this.RestClient.SerializeObject(entryClone);

                var byteArrayContent = new ByteArrayContent(entry.DocumentWithContent.Content);
                byteArrayContent.Headers.ContentType = new MediaTypeHeaderValue(entry.DocumentWithContent.MediaType);

                // The encrypted entry JSON goes in the "entry" part, and the unencrypted document
                // bytes go in the "document-content" part with their file name and media type.
                var content = new MultipartFormDataContent
                {
                    { new StringContent(bodyString, Encoding.UTF8, "application/json"), "entry" },
                    { byteArrayContent, "document-content", entry.DocumentWithContent.Filename }
                };

                result = this.RestClient.PostRequest<InfoDataEntity<AssetEntry>>(apiUrl, content);
            }

            if (result?.Data != null)
            {
                // The reply Data is decrypted in place before it is returned, the same as in Get.
                result.Data.Decrypt(this.RestClient);
            }

            return result;
        }

        public InfoDataEntity<AssetFolder> Get(Guid folderID, GetFolderQueryArguments args = null)
        {
            string queryString = QueryArguments.ToQueryString(args);
            string url = string.Format(CultureInfo.InvariantCulture, "/hub/v1/folders/{0}{1}", folderID, queryString);
            var folder = this.RestClient.GetInfoDataRequest<AssetFolder>(url);

            if(folder?.Data != null)
            {
                folder.Data.Decrypt(this.RestClient);
            }

            return folder;
        }

        public InfoMultipleDataEntity<AssetElementSummary> GetChildElements(Guid folderID, GetChildElementsQueryArguments args = null)
        {
            string queryString = QueryArguments.ToQueryString(args);
            string apiUrl = string.Format(CultureInfo.InvariantCulture, "/hub/v1/folders/{0}/child-elements{1}", folderID, queryString);
            return this.RestClient.GetInfoMultipleDataRequest<AssetElementSummary>(apiUrl);
        }
    }
}
