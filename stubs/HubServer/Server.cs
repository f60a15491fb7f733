// Stands in for a Hub password server: an HttpListener on 127.0.0.1 that keeps vaults, their
// folders, entries and handbook pages in memory and answers the routes the Hub library calls,
// with the library's own sign-in and session-key encryption.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace HubServer
{
    public class Server : IDisposable
    {
        private const string RoutePrefix = "/api/hub/v1/";

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// The one user holds the master key and so every right on every vault and its folder.
        /// </summary>
        private static readonly string[] OwnerRights = { "View", "Add", "Edit", "Delete" };

        private readonly Dictionary<Guid, AssetEntry> entries = new Dictionary<Guid, AssetEntry>();
        private readonly HttpListener listener = new HttpListener();
        private readonly string masterKey;
        private readonly RSAParameters publicKey;
        private readonly RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
        private readonly Dictionary<Guid, Session> sessions = new Dictionary<Guid, Session>();
        private readonly List<AssetRepository> vaults;

        /// <summary>
        /// The named vaults, in their order, then the user's personal vault.
        /// </summary>
        public Server(int port, string masterKey, IEnumerable<string> vaultNames)
        {
            this.masterKey = masterKey;

            // Mono makes the key pair on its first use, which takes seconds: it is made here, not
            // while the first caller waits for the server information.
            this.publicKey = this.rsa.ExportParameters(false);
            this.Url = string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/", port);
            this.vaults = vaultNames.Select(name => NewVault(name, AssetRepositoryType.Default))
                .Concat(new[] { NewVault("Personal", AssetRepositoryType.Personal) })
                .ToList();
            this.listener.Prefixes.Add(this.Url);
        }

        public string Url { get; private set; }

        /// <summary>
        /// The handbook pages, by the ID of the entry they document.
        /// </summary>
        public Dictionary<Guid, AssetHandbookPage> HandbookPages { get; } = new Dictionary<Guid, AssetHandbookPage>();

        /// <summary>
        /// The entries, by their ID, as they are stored.
        /// </summary>
        public Dictionary<Guid, AssetEntry> Entries
        {
            get { return this.entries; }
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the listener first: Mono's Close alone leaves IsListening true, and Listen would
        /// then not end on the GetContext that fails.
        /// </summary>
        public void Dispose()
        {
            this.listener.Stop();
            this.listener.Close();
            this.rsa.Dispose();
        }

        private static InfoDataEntity<T> Data<T>(T data)
        {
            return new InfoDataEntity<T> { Data = data };
        }

        private static T Failure<T>(string message) where T : BaseResultEntity, new()
        {
            return new T { Result = SaveResult.Failure, ErrorMessage = message };
        }

        private static AssetRepository NewVault(string name, AssetRepositoryType type)
        {
            return new AssetRepository { ID = Guid.NewGuid(), Name = name, RepositoryTypeID = type, SecurityRightKeys = OwnerRights };
        }

        /// <summary>
        /// The entry as a caller gets it: its secret parts encrypted with the caller's session
        /// key, and without its password, which the caller resolves through credentials-result.
        /// </summary>
        private static AssetEntry Outgoing(AssetEntry entry, Session session)
        {
            var copy = entry.CloneForSerialization(false);
            copy.DocumentWithContent = entry.DocumentWithContent;
            if (copy.Credentials != null)
            {
                copy.Credentials.Password = null;
            }

            copy.Encrypt(session);
            return copy;
        }

        private static T Read<T>(HttpListenerRequest request)
        {
            using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// A new entry comes as JSON, or as multipart with the entry's JSON in the part "entry"
        /// and its document in the part "document-content"; it is kept decrypted.
        /// </summary>
        private static AssetEntry ReadEntry(HttpListenerRequest request, Session session)
        {
            AssetEntry entry;
            if (request.ContentType != null && request.ContentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                var content = new StreamContent(request.InputStream);
                content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
                var parts = content.ReadAsMultipartAsync().Result.Contents;
                Func<string, HttpContent> part = name => parts.First(p => p.Headers.ContentDisposition.Name.Trim('"') == name);
                entry = JsonConvert.DeserializeObject<AssetEntry>(part("entry").ReadAsStringAsync().Result);
                var document = part("document-content");
                entry.DocumentWithContent = new AssetDocumentWithContent
                {
                    Content = document.ReadAsByteArrayAsync().Result,
                    MediaType = document.Headers.ContentType.MediaType,
                    Filename = (document.Headers.ContentDisposition.FileName ?? document.Headers.ContentDisposition.FileNameStar).Trim('"')
                };
            }
            else
            {
                entry = Read<AssetEntry>(request);
            }

            entry.Decrypt(session);
            return entry;
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception) when (!this.listener.IsListening)
                {
                    return;
                }

                this.Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            object body;
            try
            {
                body = this.Route(context.Request);
            }
            catch (UnauthorizedAccessException ex)
            {
                response.StatusCode = (int)HttpStatusCode.Unauthorized;
                body = Failure<BaseResultEntity>(ex.Message);
            }
            catch (NotSupportedException ex)
            {
                response.StatusCode = (int)HttpStatusCode.NotFound;
                body = Failure<BaseResultEntity>(ex.Message);
            }
            catch (Exception ex)
            {
                response.StatusCode = (int)HttpStatusCode.InternalServerError;
                body = new BaseResultEntity { Result = SaveResult.Error, ErrorMessage = ex.Message };
            }

            Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, context.Request.Url.PathAndQuery, response.StatusCode);
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body, JsonSettings));
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        /// <summary>
        /// Routes "METHOD resource[/{id}[/action]]" below /api/hub/v1. Every route but the server
        /// information needs a bearer token, and every one after sign-in a known token ID.
        /// </summary>
        private object Route(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var parts = path.StartsWith(RoutePrefix, StringComparison.Ordinal) ? path.Substring(RoutePrefix.Length).Split('/') : new[] { path };
            var route = request.HttpMethod + " " + parts[0] + (parts.Length > 1 ? "/{id}" : string.Empty) + (parts.Length > 2 ? "/" + parts[2] : string.Empty);
            var id = parts.Length > 1 ? Guid.Parse(parts[1]) : Guid.Empty;

            if (route == "GET server-information")
            {
                return Data(new AssetServerInformation { PublicKey = new PublicKey { Exponent = StringUtils.ByteArrayToHexString(this.publicKey.Exponent), Modulus = StringUtils.ByteArrayToHexString(this.publicKey.Modulus) } });
            }

            var authorization = request.Headers["Authorization"] ?? string.Empty;
            if (!authorization.StartsWith("Bearer", StringComparison.Ordinal) || authorization.Substring(6).Trim().Length == 0)
            {
                throw new UnauthorizedAccessException("No access token");
            }

            if (route == "POST tokens")
            {
                return this.SignIn(Read<AssetLogin>(request));
            }

            Guid tokenID;
            Session session;
            if (!Guid.TryParse(request.Headers["tokenId"], out tokenID) || !this.sessions.TryGetValue(tokenID, out session))
            {
                throw new UnauthorizedAccessException("Not signed in");
            }

            var vault = this.vaults.FirstOrDefault(v => v.ID == id);
            AssetEntry entry;
            this.entries.TryGetValue(id, out entry);
            switch (route)
            {
                case "GET repositories":
                    return new InfoMultipleDataEntity<AssetRepositorySummary> { Data = this.vaults.ToArray() };
                case "GET repositories/{id}":
                    return vault == null ? Failure<InfoDataEntity<AssetRepository>>("No such vault") : Data(vault);
                case "GET folders/{id}":
                    return vault == null ? Failure<InfoDataEntity<AssetFolder>>("No such folder") : Data(new AssetFolder { ID = vault.ID, Name = vault.Name, Description = vault.Description, SecurityRightKeys = vault.SecurityRightKeys });
                case "GET folders/{id}/child-elements":
                    return vault == null ? Failure<InfoMultipleDataEntity<AssetElementSummary>>("No such folder") : new InfoMultipleDataEntity<AssetElementSummary>
                    {
                        Data = this.entries.Values.Where(e => e.ParentFolderID == id).Select(e => new AssetElementSummary
                        {
                            Entry = new AssetEntrySummary { ID = e.ID, ParentFolderID = e.ParentFolderID, EntryDefinitionKey = e.EntryDefinitionKey, Name = e.Name, Description = e.Description, Tags = e.Tags }
                        }).ToArray()
                    };
                case "POST folders/{id}/child-entries":
                    if (vault == null)
                    {
                        return Failure<InfoDataEntity<AssetEntry>>("No such folder");
                    }

                    entry = ReadEntry(request, session);
                    entry.ID = Guid.NewGuid();
                    entry.ParentFolderID = id;
                    this.entries[entry.ID] = entry;
                    return Data(Outgoing(entry, session));
                case "GET entries/{id}/rdm":
                    return entry == null ? Failure<InfoDataEntity<AssetEntry>>("No such entry") : Data(Outgoing(entry, session));
                case "GET entries/{id}/credentials-result":
                    return this.ResolveCredentials(entry, session);
                case "DELETE entries/{id}":
                    if (!this.entries.Remove(id))
                    {
                        return Failure<DeleteInfoEntity>("No such entry");
                    }

                    this.HandbookPages.Remove(id);
                    return new DeleteInfoEntity();
                case "PUT handbook-pages/{id}":
                    if (entry == null)
                    {
                        return Failure<InfoDataEntity<AssetHandbookPage>>("No such entry");
                    }

                    var page = Read<AssetHandbookPage>(request);
                    page.ID = id;
                    this.HandbookPages[id] = page;
                    return Data(page);
                default:
                    throw new NotSupportedException("No route " + route);
            }
        }

        /// <summary>
        /// The password of the entry, or of the entry its credentials link to, encrypted with the
        /// caller's session key.
        /// </summary>
        private InfoDataEntity<AssetCredentialsResolved> ResolveCredentials(AssetEntry entry, Session session)
        {
            var source = entry?.Credentials?.SourceEntry;
            if (entry == null || (source != null && !this.entries.TryGetValue(source.ID, out entry)))
            {
                return Failure<InfoDataEntity<AssetCredentialsResolved>>("No such entry");
            }

            var password = entry.Credentials?.Password;
            return Data(new AssetCredentialsResolved
            {
                Password = password == null ? null : StringUtils.ByteArrayToHexString(session.Encrypt(Encoding.UTF8.GetBytes(password)))
            });
        }

        /// <summary>
        /// Unwraps the session key with the server's private key and checks the master key sent
        /// under it; a wrong master key is denied and opens no session.
        /// </summary>
        private InfoDataEntity<AssetToken> SignIn(AssetLogin login)
        {
            var sessionKeyHex = Encoding.ASCII.GetString(this.rsa.Decrypt(StringUtils.HexStringToByteArray(login.SafeSessionKey), false));
            var session = new Session(StringUtils.HexStringToByteArray(sessionKeyHex));
            var sentMasterKey = Encoding.UTF8.GetString(session.Decrypt(StringUtils.HexStringToByteArray(login.SafePassword)));
            if (sentMasterKey != this.masterKey)
            {
                var denied = Failure<InfoDataEntity<AssetToken>>("The master key is wrong");
                denied.Data = new AssetToken { LoginResult = ServerLoginResult.Deny, Repositories = new AssetRepository[0] };
                return denied;
            }

            var tokenID = Guid.NewGuid();
            this.sessions[tokenID] = session;
            return Data(new AssetToken { ID = tokenID, LoginResult = ServerLoginResult.Success, Repositories = this.vaults.ToArray() });
        }
    }
}
