/*
 * Keeps one process-wide hub connection in static fields and wraps server calls into
 * HubRequestResult objects. ConnectToHub must run first: it resets that state, builds the REST
 * client with a fresh session key and the bearer token, fetches the server's RSA key, logs in with
 * the encrypted master key and keeps the first repository. Each data method returns a "HubClient
 * is not set" result while the API component is missing; otherwise it copies Result and messages
 * from the server entity, and where a second call follows, that call's failure overwrites the
 * message and clears Success. Server entries become HubEntry subclasses chosen by their
 * EntryDefinitionKey attribute.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Hub.Interoperability.Component;
using Daldevel.Hub.Interoperability.Entries;
using Daldevel.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using HubEntry = Daldevel.Hub.Interoperability.Entities.Entries.HubEntry;

namespace Daldevel.Hub.Interoperability.Manager
{
    public static class HubManager
    {
        /// <summary>
        /// Used by GetResponse when deserializing; with NullValueHandling.Ignore, JSON nulls do not
        /// overwrite property initializers.
        /// </summary>
        private static readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
			ContractResolver = new DefaultContractResolver(),
			DefaultValueHandling = DefaultValueHandling.Ignore,
			Formatting = Formatting.Indented
		};

		private static AssetLogin assetLogin;

		/// <summary>
		/// Host without a trailing slash; both the RestClient and CreateRequest append "/api" to
		/// it.
		/// </summary>
		private static string baseAddress;

		/// <summary>
		/// Assigned before the login request is sent, so a login that fails afterwards can leave it
		/// non-null and data calls will still reach the server.
		/// </summary>
		private static InteroperabilityApi interoperabilityComponent;

		/// <summary>
		/// Sent as the tokenId header by CreateRequest; ConnectToHub resets it to Guid.Empty.
		/// </summary>
		private static Guid tokenID;

		/// <summary>
		/// Built from the first repository of a successful token response; AddEntry uses its ID as
		/// the default parent folder.
		/// </summary>
		private static HubVault FirstRepository { get; set; } = null;

        /// <summary>
        /// Null until the first ConnectToHub, so RefreshAccessToken throws NullReferenceException
        /// if it is called before connecting.
        /// </summary>
        private static RestClient RestClient { get; set; } = null;

		/// <summary>
		/// Order matters: the server's public key is needed before the session key can be
		/// encrypted, and both encrypted values must exist before the token request. Any exception,
		/// including a null host or missing server information, becomes a Deny result with
		/// SaveResult.Error.
		/// </summary>
		public static HubRequestResult<ServerLoginResult?> ConnectToHub(string host, string masterkey, string accessToken)
        {
            try
            {
                // Clearing first means that a failed reconnect never leaves the previous
                // connection's login or first repository in place.
                interoperabilityComponent = null;
                assetLogin = null;
                tokenID = Guid.Empty;
                FirstRepository = null;

                // For example "host/" becomes "host", so the appended "/api" does not produce a
                // double slash.
                baseAddress = host.TrimEnd('/');

                // The 32 random bytes serve as the AES key for the master key and are also sent
                // RSA-encrypted, so the server can decrypt the password.
                var sessionKey = GenerateRandomKey(32);

                RestClient = new RestClient($"{baseAddress}/api", sessionKey, accessToken);

                interoperabilityComponent = new InteroperabilityApi(RestClient);

                // This call goes through CreateRequest and HttpWebRequest, not through the
                // RestClient; if Data is null, reading PublicKey below throws and the catch
                // handles it.
                var serverInformation = GetServerInformation().Data;

                assetLogin = new AssetLogin
                {
                    SafePassword = StringUtils.ByteArrayToHexString(EncryptionUtils.AesWithIVEncrypt(Encoding.UTF8.GetBytes(masterkey), sessionKey)),
                    SafeSessionKey = EncryptSessionKey(serverInformation.PublicKey, sessionKey)
                };

                var result = interoperabilityComponent.Tokens.Create(assetLogin);

                if (result.Data != null)
                {
                    // First() throws on an empty repository list, and the catch then turns that
                    // into a Deny result. FirstRepository was cleared above, so after a failed
                    // login there is none.
                    FirstRepository = new HubVault(result.Data.Repositories.First());
                }

                // Success needs both a successful request and LoginResult.Success, so an answered
                // but refused login still reports false.
                return new HubRequestResult<ServerLoginResult?>()
                {
                    Message = result.ErrorMessage,
                    DetailedMessage = result.DetailedErrorMessage,
                    Success = result.Result == SaveResult.Success && result.Data?.LoginResult == ServerLoginResult.Success,
                    Data = result.Data?.LoginResult,
                    Result = result.Result
                };
            }
            catch (Exception ex)
            {
                return new HubRequestResult<ServerLoginResult?> { Message = ex.Message, Success = false, Data = ServerLoginResult.Deny, Result = SaveResult.Error };
            }
        }
        /// <summary>
        /// Data keeps its default false; only Success and Result report the outcome.
        /// </summary>
        public static HubRequestResult<bool> DeleteEntry(Guid hubEntryID)
        {
            if (interoperabilityComponent == null) { return HandleNoHubClientError<bool>(); }

            DeleteInfoEntity deleteInfo = interoperabilityComponent.Entry.Delete(hubEntryID);

            return new HubRequestResult<bool>
            {
                Message = deleteInfo.ErrorMessage,
                DetailedMessage = deleteInfo.DetailedErrorMessage,
                Success = deleteInfo.Result == SaveResult.Success,
                Result = deleteInfo.Result
            };
        }

        /// <summary>
        /// When getPassword is set and the lookup succeeds, a second server call resolves the
        /// credentials. If that call fails, Success becomes false but Data still holds the entry,
        /// without a password.
        /// </summary>
        public static HubRequestResult<HubEntry> GetEntry(Guid id, bool getPassword = false)
        {
            if (interoperabilityComponent == null) { return HandleNoHubClientError<HubEntry>(); }

            HubRequestResult<HubEntry> result = new HubRequestResult<HubEntry>();

            InfoDataEntity<AssetEntry> entry = interoperabilityComponent.Entry.Get(id);

            result.Message = entry.ErrorMessage;
            result.DetailedMessage = entry.DetailedErrorMessage;
            result.Success = entry.Result == SaveResult.Success;
            result.Result = entry.Result;
            // This is null for a missing entry or an unknown definition key, so Success can be
            // true while Data is null.
            result.Data = ConvertAssetEntryToHubEntry(entry.Data);


            if (entry.Result == SaveResult.Success && getPassword)
            {
                InfoDataEntity<AssetCredentialsResolved> credential = interoperabilityComponent.Entry.ResolveCredentials(entry.Data.ID);

                if (credential.Result != SaveResult.Success)
                {
                    result.Message = credential.ErrorMessage;
                    result.DetailedMessage = credential.DetailedErrorMessage;
                    result.Success = false;
                    result.Result = credential.Result;
                }
                else
                {
                    // Data is null when no class matches the definition key; there is nothing to
                    // put the password into then.
                    if (result.Data != null) { result.Data.Credential.Password = credential.Data.Password; }
                }
            }

            return result;
        }

        /// <summary>
        /// The vault ID is passed as a folder ID, because a vault's root folder shares its ID.
        /// </summary>
        public static HubRequestResult<HubEntry[]> GetEntrySummaries(Guid vaultId)
        {
            if (interoperabilityComponent == null) { return HandleNoHubClientError<HubEntry[]>(); }

            InfoMultipleDataEntity<AssetElementSummary> entries = interoperabilityComponent.Folder.GetChildElements(vaultId);

            // Elements without an Entry, or with an unknown key, become null items, so the array
            // keeps one slot per child. If the server returns no list, Data is null.
            HubEntry[] hubEntries = entries.Data?.Select(assetElementSummary => ConvertAssetEntrySummaryToHubEntry(assetElementSummary.Entry)).ToArray();

            return new HubRequestResult<HubEntry[]>
            {
                Message = entries.ErrorMessage,
                DetailedMessage = entries.DetailedErrorMessage,
                Success = entries.Result == SaveResult.Success,
                Data = hubEntries,
                Result = entries.Result
            };
        }

        /// <summary>
        /// No server call is made; before a successful login Success is false and Message is empty.
        /// </summary>
        public static HubRequestResult<HubVault> GetFirstRepository()
        {
            return new HubRequestResult<HubVault> { Success = FirstRepository != null, Data = FirstRepository };
        }

        /// <summary>
        /// Personal repositories are dropped, then each remaining vault's folder is fetched to fill
        /// FolderSecurityRightKeys. For example, with three vaults where the second folder lookup
        /// fails, the loop stops: the first vault has keys, the second and third do not, and
        /// Success is false while Data still holds all three.
        /// </summary>
        public static HubRequestResult<HubVault[]> GetVaults()
        {
            if (interoperabilityComponent == null) { return HandleNoHubClientError<HubVault[]>(); }

            HubRequestResult<HubVault[]> result = new HubRequestResult<HubVault[]>();

            InfoMultipleDataEntity<AssetRepositorySummary> repositories = interoperabilityComponent.Repositories.Get();

            result.Message = repositories.ErrorMessage;
            result.DetailedMessage = repositories.DetailedErrorMessage;
            result.Success = repositories.Result == SaveResult.Success;
            result.Result = repositories.Result;
            result.Data = repositories.Data?.Where(assetRepositorySummary => assetRepositorySummary.RepositoryTypeID != AssetRepositoryType.Personal).Select(assetRepositorySummary => new HubVault(assetRepositorySummary)).ToArray();

            // An empty vault list skips the loop and stays successful.
            if (!result.Success || result.Data == null) { return result; }
            foreach (HubVault hubVault in result.Data)
            {
                InfoDataEntity<AssetFolder> folder = interoperabilityComponent.Folder.Get(hubVault.ID);

                if (folder.Result != SaveResult.Success || folder.Data == null)
                {
                    result.Message = folder.ErrorMessage;
                    result.DetailedMessage = folder.DetailedErrorMessage;
                    result.Success = false;
                    result.Result = folder.Result;
                    break;
                }

                hubVault.FolderSecurityRightKeys = folder.Data.SecurityRightKeys;
            }

            return result;
        }

        /// <summary>
        /// Unlike GetVaults, this does not filter out Personal repositories.
        /// </summary>
        public static HubRequestResult<HubVault> GetVault(Guid id)
        {
            if (interoperabilityComponent == null) { return HandleNoHubClientError<HubVault>(); }

            HubRequestResult<HubVault> result = new HubRequestResult<HubVault>();

            InfoDataEntity<AssetRepository> repository = interoperabilityComponent.Repository.Get(id);

            result.Message = repository.ErrorMessage;
            result.DetailedMessage = repository.DetailedErrorMessage;
            result.Success = repository.Result == SaveResult.Success;
            result.Result = repository.Result;
            // HubVault accepts a null repository, so a failed lookup still yields a non-null Data
            // with Guid.Empty as its ID; callers must check Success.
            result.Data = new HubVault(repository.Data);
            if (!result.Success || result.Data == null) { return result; }

            InfoDataEntity<AssetFolder> folder = interoperabilityComponent.Folder.Get(result.Data.ID);

            if (folder.Result != SaveResult.Success || folder.Data == null)
            {
                result.Message = folder.ErrorMessage;
                result.DetailedMessage = folder.DetailedErrorMessage;
                result.Success = false;
                result.Result = folder.Result;
            }
            else
            {
                result.Data.FolderSecurityRightKeys = folder.Data.SecurityRightKeys;
            }

            return result;
        }

        /// <summary>
        /// The API component shares this RestClient, so later calls send the new bearer token
        /// without reconnecting.
        /// </summary>
        public static void RefreshAccessToken(string accessToken)
        {
            RestClient.BearerToken = accessToken;
        }

        /// <summary>
        /// The passed entry is modified when it has no parent folder: it then gets the first
        /// repository's ID. The entry is created with IgnoreWarnings, then a non-empty description
        /// is written as a Markdown "Homepage" handbook page under the entry's ID. If only the page
        /// fails, the entry already exists on the server, yet the result reports failure with Data
        /// set.
        /// </summary>
        internal static HubRequestResult<HubEntry> AddEntry(AssetEntry entry, string descriptionContent)
        {
            if (interoperabilityComponent == null) { return HandleNoHubClientError<HubEntry>(); }

            HubRequestResult<HubEntry> hubRequestResult = new HubRequestResult<HubEntry>();

            if (!entry.ParentFolderID.HasValue)
            {
                var firstVault = FirstRepository;
                if (firstVault == null)
                {
                    return new HubRequestResult<HubEntry> { Message = "No vault available", Success = false };
                }
                entry.ParentFolderID = firstVault.ID;
            }

            InfoDataEntity<AssetEntry> resultData = interoperabilityComponent.Folder.CreateEntry(entry.ParentFolderID.Value, entry, new CreateEntryQueryArguments { IgnoreWarnings = true });

            hubRequestResult.Message = resultData.ErrorMessage;
            hubRequestResult.DetailedMessage = resultData.DetailedErrorMessage;
            hubRequestResult.Success = resultData.Result == SaveResult.Success;
            hubRequestResult.Result = resultData.Result;
            hubRequestResult.Data = ConvertAssetEntryToHubEntry(resultData.Data);

            if (hubRequestResult.Success && !string.IsNullOrEmpty(descriptionContent))
            {
                var resultHandbookPage = interoperabilityComponent.HandbookPage.Update(new AssetHandbookPage { ID = resultData.Data.ID, Title = "Homepage", Content = descriptionContent, Format = AssetHandbookPageFormat.Markdown });

                if (resultHandbookPage.Result != SaveResult.Success || resultHandbookPage.Data == null)
                {
                    hubRequestResult.Message = resultHandbookPage.ErrorMessage;
                    hubRequestResult.DetailedMessage = resultHandbookPage.DetailedErrorMessage;
                    hubRequestResult.Success = false;
                    hubRequestResult.Result = resultHandbookPage.Result;
                }
            }



            return hubRequestResult;
        }

        /// <summary>
        /// The chosen type must have a public constructor that takes an AssetEntry; otherwise
        /// Activator.CreateInstance throws MissingMethodException.
        /// </summary>
        internal static HubEntry ConvertAssetEntryToHubEntry(AssetEntry assetEntry)
        {
            if (assetEntry == null) { return null; }

            var type = GetTypeFromEntryDefinitionKey(assetEntry.EntryDefinitionKey);
            if (type == null) { return null; }

            var hubEntry = (HubEntry)Activator.CreateInstance(type, assetEntry);
            return hubEntry;
        }

        /// <summary>
        /// Same lookup as for full entries, but the chosen type needs a constructor that takes an
        /// AssetEntrySummary.
        /// </summary>
        internal static HubEntry ConvertAssetEntrySummaryToHubEntry(AssetEntrySummary assetEntrySummary)
        {
            if (assetEntrySummary == null) { return null; }

            var type = GetTypeFromEntryDefinitionKey(assetEntrySummary.EntryDefinitionKey);
            if (type == null) { return null; }

            var hubEntry = (HubEntry)Activator.CreateInstance(type, assetEntrySummary);
            return hubEntry;
        }


        /// <summary>
        /// Scans every type of the executing assembly on each call and returns the first one whose
        /// attribute key equals the given key by ordinal comparison, or null if none does.
        /// </summary>
        private static Type GetTypeFromEntryDefinitionKey(string entryDefinitionKey)
        {
            return Assembly.GetExecutingAssembly().GetTypes().FirstOrDefault(w => w.GetCustomAttributes().OfType<EntryDefinitionKeyAttribute>().Any() && w.GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey == entryDefinitionKey);
        }


        /// <summary>
        /// apiUrl must begin with "/": "/hub/v1/server-information" becomes the base address plus
        /// "/api/hub/v1/server-information". Requests time out after 5000 ms, accept gzip or
        /// deflate and send the default credentials and the tokenId header.
        /// </summary>
        private static HttpWebRequest CreateRequest(string apiUrl, string verb)
        {
            apiUrl = $"{baseAddress}/api{apiUrl}";

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(apiUrl);
            httpWebRequest.ContentType = "text/json";
            httpWebRequest.Accept = "application/json";
            httpWebRequest.Method = verb;

            httpWebRequest.Headers.Add("tokenId", tokenID.ToString());

            httpWebRequest.Timeout = 5000;
            httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;


            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;

            return httpWebRequest;
        }

        private static byte[] GenerateRandomKey(int size)
        {
            var sessionKey = new byte[size];
            var provider = new RNGCryptoServiceProvider();

            provider.GetBytes(sessionKey);

            return sessionKey;
        }

        /// <summary>
        /// The server supplies the exponent and modulus as hex. The 32-byte key is hex-encoded to
        /// 64 ASCII bytes before PKCS#1 v1.5 encryption (fOAEP false), so the modulus must be at
        /// least 75 bytes (64 plus 11 bytes of padding). The ciphertext is returned as hex.
        /// </summary>
        private static string EncryptSessionKey(PublicKey publicKey, byte[] sessionKey)
        {
            var RSAKeyInfo = new RSAParameters
            {
                Exponent = StringUtils.HexStringToByteArray(publicKey.Exponent),
                Modulus = StringUtils.HexStringToByteArray(publicKey.Modulus)
            };

            using (var rsaObject = new RSACryptoServiceProvider())
            {
                rsaObject.ImportParameters(RSAKeyInfo);

                var sessionKeyString = StringUtils.ByteArrayToHexString(sessionKey);
                var sessionKeyStringBytes = Encoding.ASCII.GetBytes(sessionKeyString);
                
                return StringUtils.ByteArrayToHexString(rsaObject.Encrypt(sessionKeyStringBytes, false));
            }
        }

        private static InfoDataEntity<T> GetInfoDataRequest<T>(string apiUrl)
        {
            return GetResponse<InfoDataEntity<T>>(CreateRequest(apiUrl, "GET"));
        }

        /// <summary>
        /// HttpWebRequest.GetResponse throws WebException for error status codes, and those
        /// exceptions propagate. A missing stream yields Error with the status text, a body
        /// containing "Unexpected exception" is rethrown as WebException, and malformed JSON yields
        /// ErrorParsingResult; the new() constraint allows building these fallback entities.
        /// </summary>
        private static T GetResponse<T>(HttpWebRequest request) where T : BaseResultEntity, new()
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var stream = response.GetResponseStream();

                if (stream == null)
                {
                    var customResultEntity = new T { Result = SaveResult.Error, ErrorMessage = response.StatusDescription };
                    return customResultEntity;
                }

                var responseString = ReadResponse(stream);
                if (responseString != null && responseString.Contains("Unexpected exception"))
                {
                    throw new WebException("Unexpected exception");
                }
				try
				{
					T resultEntity = JsonConvert.DeserializeObject<T>(responseString, serializerSettings);
					return resultEntity;
				}
				catch (JsonReaderException)
				{
					T resultEntity = new T { Result = SaveResult.ErrorParsingResult };
					return resultEntity;
				}
			}
        }

        /// <summary>
        /// Provides the RSA public key that ConnectToHub needs before it can log in.
        /// </summary>
        private static InfoDataEntity<AssetServerInformation> GetServerInformation()
        {
            return GetInfoDataRequest<AssetServerInformation>("/hub/v1/server-information");
        }

        /// <summary>
        /// Result stays at its default value; the message alone identifies this case.
        /// </summary>
        private static HubRequestResult<T> HandleNoHubClientError<T>()
        {
            return new HubRequestResult<T> { Message = "HubClient is not set", Success = false };
        }

        private static HubRequestResult<T> HandleNoVaultError<T>()
        {
            return new HubRequestResult<T> { Message = "No vault available", Success = false };
        }

        /// <summary>
        /// Disposing the reader also closes the response stream, which the caller's using block
        /// then disposes again.
        /// </summary>
        private static string ReadResponse(Stream stream)
        {
            using (StreamReader streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }
	}
}
