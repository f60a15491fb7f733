/*
 * Builds one of each per-resource API object on a single RestClient. They share its base address,
 * bearer token, cookies and session key, and a TokenID set by Tokens.Create is sent with the
 * others' later requests.
 */
using Daldevel.Hub.Interoperability.Api;

namespace Daldevel.Hub.Interoperability.Component
{
    internal class InteroperabilityApi
    {
        public InteroperabilityApi(RestClient restClient)
        {
            this.Entry = new EntryApi(restClient);
            this.Tokens = new TokensApi(restClient);
            this.Folder = new FolderApi(restClient);
            this.Repository = new RepositoryApi(restClient);
            this.Repositories = new RepositoriesApi(restClient);
            this.HandbookPage = new HandbookPageApi(restClient);
        }

        public EntryApi Entry { get; set; }
        public TokensApi Tokens { get; set; }
        public FolderApi Folder { get; set; }        
        public RepositoriesApi Repositories { get; set; }
        public RepositoryApi Repository { get; set; }
        public HandbookPageApi HandbookPage { get; set; }
    }
}
