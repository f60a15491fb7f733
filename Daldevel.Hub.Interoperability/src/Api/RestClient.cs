/*
 * Sends synchronous HttpWebRequest calls to a JSON web API rooted at one base address, and
 * encrypts or decrypts byte arrays with a per-session AES key for entity code that is handed this
 * client. Each JSON call goes through CreateRequest, which builds the full URL and attaches the
 * tokenId header, the bearer Authorization header, a shared cookie container and default
 * credentials. The call then writes its body, if any, as JSON through PrepareBodyObject, as raw
 * bytes, or as buffered multipart content. GetResponse then reads the reply and turns it into a
 * result entity. BearerToken and TokenID are read when each request is created, so changing them
 * affects only requests created afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Daldevel.Hub.Interoperability.Api
{
    /// <summary>
    /// Implements both IEncrypter and IDecrypter, so entity Encrypt and Decrypt methods can be
    /// given this client and will use its session key.
    /// </summary>
    public class RestClient : IEncrypter, IDecrypter
    {
        private const string Accept = "application/json";
        private const string Authorization_Header = "Authorization";
        private const string Bearer_Prefix = "Bearer ";
        /// <summary>
        /// Default content type set by CreateRequest; the multipart calls overwrite it with their
        /// own multipart header.
        /// </summary>
        private const string ContentType = "text/json";
        private const string DeleteVerb = "DELETE";
        private const string GetVerb = "GET";
        private const string PostVerb = "POST";
        private const string PutVerb = "PUT";
        private const string TokenId_Header = "tokenId";

        /// <summary>
        /// One container is shared by every request from this instance, so cookies set by one
        /// response are sent with later calls.
        /// </summary>
        private CookieContainer Cookie { get; set; }

        /// <summary>
        /// Lazy, so the settings object is built on the first SerializeObject call and then reused.
        /// </summary>
        private Lazy<JsonSerializerSettings> JsonSerializerSettings { get; set; }

        private string BaseAddress { get; set; }

        public string BearerToken { get; set; }

        /// <summary>
        /// Sent as the tokenId header on every request; TokensApi.Create fills it in after the
        /// first successful login if it is still Guid.Empty.
        /// </summary>
        public Guid TokenID { get; set; }

        /// <summary>
        /// When null or empty, Encrypt and Decrypt throw InvalidOperationException instead of
        /// calling EncryptionUtils.
        /// </summary>
        private byte[] SessionKey { get; set; }

        public RestClient(string baseAddress, byte[] sessionKey, string bearerToken)
        {
            this.Cookie = new CookieContainer();
            this.JsonSerializerSettings = new Lazy<JsonSerializerSettings>(GetJsonSerializerSettings);
            this.BaseAddress = baseAddress.TrimEnd('/');
            this.SessionKey = sessionKey;
            this.BearerToken = bearerToken;
        }

        /// <summary>
        /// Checks for a session key and then passes the data and key to
        /// EncryptionUtils.AesWithIVDecrypt.
        /// </summary>
        public byte[] Decrypt(byte[] cipherData)
        {
            var key = this.SessionKey;

            if (ArrayUtils.IsNullOrEmpty(key))
            {
                throw new InvalidOperationException("No session key");
            }

            return EncryptionUtils.AesWithIVDecrypt(cipherData, key);
        }

        /// <summary>
        /// The explicit interface member reports this client as a session decrypter to code that
        /// holds it as IDecrypter.
        /// </summary>
        bool IDecrypter.IsSessionDecrypter => true;

        /// <summary>
        /// Sends a DELETE with no body and reads the reply as a DeleteInfoEntity through
        /// GetResponse.
        /// </summary>
        public DeleteInfoEntity DeleteRequest(string apiUrl)
        {
            var request = CreateRequest(apiUrl, DeleteVerb);
            return GetResponse<DeleteInfoEntity>(request);
        }

        /// <summary>
        /// Uses JsonConvert defaults, not the camel-case settings; Newtonsoft matches JSON names to
        /// properties case-insensitively by default, so camel-case replies still bind.
        /// </summary>
        public T DeserializeObject<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }

        /// <summary>
        /// Mirror of Decrypt: it has the same session-key check and calls AesWithIVEncrypt.
        /// </summary>
        public byte[] Encrypt(byte[] plainData)
        {
            var key = this.SessionKey;

            if (ArrayUtils.IsNullOrEmpty(key))
            {
                throw new InvalidOperationException("No session key");
            }

            return EncryptionUtils.AesWithIVEncrypt(plainData, key);
        }

        bool IEncrypter.IsSessionEncrypter => true;

        /// <summary>
        /// POSTs postObject as JSON and reads the reply as an InfoDataEntity of K, which can differ
        /// from the posted type.
        /// </summary>
        public InfoDataEntity<K> GetInfoDataFromBodyRequest<T, K>(string apiUrl, T postObject) where T : class
        {
            var request = CreateRequest(apiUrl, PostVerb);
            // Disposing the writer closes the request stream, and HttpWebRequest needs that before
            // GetResponse is called. A null postObject writes nothing, so the POST has an empty
            // body.
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                PrepareBodyObject(postObject, streamWriter);
            }
            return GetResponse<InfoDataEntity<K>>(request);
        }

        public InfoDataEntity<T> GetInfoDataRequest<T>(string apiUrl)
        {
            var request = CreateRequest(apiUrl, GetVerb);
            return GetResponse<InfoDataEntity<T>>(request);
        }

        public InfoMultipleDataEntity<T> GetInfoMultipleDataRequest<T>(string apiUrl)
        {
            var request = CreateRequest(apiUrl, GetVerb);
            return GetResponse<InfoMultipleDataEntity<T>>(request);
        }

        public InfoMultipleDataEntity<K> GetInfoMultipleFromBodyDataRequest<T, K>(string apiUrl, T postObject) where T : class
        {
            var request = CreateRequest(apiUrl, PostVerb);
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                PrepareBodyObject(postObject, streamWriter);
            }
            return GetResponse<InfoMultipleDataEntity<K>>(request);
        }

        /// <summary>
        /// Skips GetResponse, so the body comes back as raw bytes with no JSON parsing or error
        /// mapping; the result is null when there is no response stream.
        /// </summary>
        public byte[] GetRawData(string apiUrl)
        {
            using (var response = CreateRequest(apiUrl, GetVerb).GetResponse())
            {
                return ReadCompleteStream(response.GetResponseStream());
            }
        }

        /// <summary>
        /// A null content is replaced by an empty array, so the POST is still sent, with a
        /// zero-length body.
        /// </summary>
        public T PostRawData<T>(string apiUrl, byte[] content, string fileName = null) where T: SaveInfoEntity, new()
        {
            if (content == null)
            {
                content = new byte[0];
            }

            var request = CreateRequest(apiUrl, PostVerb);

            if (!string.IsNullOrEmpty(fileName))
            {
                // The file name goes into a Content-Disposition header. For example, fileName
                // "a.pdf" gives "inline; filename=a.pdf"; a null or empty name adds no header.
                request.Headers.Add("Content-Disposition", string.Format(
                    CultureInfo.InvariantCulture, 
                    "inline; filename={0}", fileName
                    ));
            }

            // BinaryWriter.Write(byte[]) writes the bytes with no length prefix, so the body is
            // exactly content.
            using (var binaryWriter = new BinaryWriter(request.GetRequestStream()))
            {
                binaryWriter.Write(content);
            }

            return GetResponse<T>(request);
        }

        /// <summary>
        /// Shortcut for the two-type overload when the reply only needs the SaveInfoEntity fields.
        /// </summary>
        public SaveInfoEntity PostRequest<T>(string apiUrl, T postObject) where T : class
        {
            return PostRequest<T, SaveInfoEntity>(apiUrl, postObject);
        }

        /// <summary>
        /// Sends prebuilt multipart content. The whole body is buffered into bytes first, blocking
        /// on .Result, so its length is known before the request stream is opened.
        /// </summary>
        public T PostRequest<T>(string apiUrl, MultipartFormDataContent multipartFormDataContent) where T : SaveInfoEntity, new()
        {
            var request = CreateRequest(apiUrl, PostVerb);

            var bodyBytes = multipartFormDataContent.ReadAsByteArrayAsync().Result;
            // The multipart content type carries the boundary that separates the parts, and it
            // replaces the text/json set by CreateRequest.
            request.ContentType = multipartFormDataContent.Headers.ContentType.ToString();
            // ContentLength has to be set before GetRequestStream is called; after that
            // HttpWebRequest no longer accepts it.
            request.ContentLength = bodyBytes.Length;

            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(bodyBytes, 0, bodyBytes.Length);
            }

            return GetResponse<T>(request);
        }

        // Warning: this is a weird method, because the T postObject returns a U which is a BaseResultEntity
        public U PostRequest<T, U>(string apiUrl, T postObject) where T : class where U : SaveInfoEntity, new()
        {
            // Same flow as GetInfoDataFromBodyRequest, but the reply type U is constrained to
            // SaveInfoEntity.
            var request = CreateRequest(apiUrl, PostVerb);
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                PrepareBodyObject(postObject, streamWriter);
            }
            return GetResponse<U>(request);
        }

        /// <summary>
        /// Same as the multipart PostRequest except for the PUT verb.
        /// </summary>
        public T PutRequest<T>(string apiUrl, MultipartFormDataContent multipartFormDataContent) where T : SaveInfoEntity, new()
        {
            var request = CreateRequest(apiUrl, PutVerb);

            var bodyBytes = multipartFormDataContent.ReadAsByteArrayAsync().Result;
            request.ContentType = multipartFormDataContent.Headers.ContentType.ToString();
            request.ContentLength = bodyBytes.Length;

            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(bodyBytes, 0, bodyBytes.Length);
            }

            return GetResponse<T>(request);
        }


        // Warning: this is a weird method, because the T putObject returns a U which is a BaseResultEntity
        public U PutRequest<T, U>(string apiUrl, T putObject) where T : class where U : SaveInfoEntity, new()
        {
            // JSON-body PUT; the reply is read as U.
            var request = CreateRequest(apiUrl, PutVerb);
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                PrepareBodyObject(putObject, streamWriter);
            }
            return GetResponse<U>(request);
        }


        /// <summary>
        /// Shortcut that reads the PUT reply as a plain SaveInfoEntity.
        /// </summary>
        public SaveInfoEntity PutRequest<T>(string apiUrl, T putObject) where T : class
        {
            return PutRequest<T, SaveInfoEntity>(apiUrl, putObject);
        }

        /// <summary>
        /// Camel-cases property names and omits nulls and default values. For example, an object
        /// with Count = 0 and Name = "x" serializes as {"name":"x"}, so zero or false values are
        /// not sent at all.
        /// </summary>
        public string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value, this.JsonSerializerSettings.Value);
        }

        private static JsonSerializerSettings GetJsonSerializerSettings()
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DefaultValueHandling = DefaultValueHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
            };
        }

        /// <summary>
        /// Copies the stream in 16 KB chunks until Read returns 0; a 40 KB body is read as 16 + 16
        /// + 8 KB. A null stream gives null instead of an empty array.
        /// </summary>
        private static byte[] ReadCompleteStream(Stream input)
        {
            if(input == null)
            {
                return null;
            }

            var buffer = new byte[16 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads the whole body as text; disposing the reader also disposes the response stream.
        /// </summary>
        private static string ReadResponse(Stream stream)
        {
            string value;
            using (var responseReader = new StreamReader(stream))
            {
                value = responseReader.ReadToEnd();
            }
            return value;
        }

        /// <summary>
        /// Only configures the request; no network traffic happens until GetRequestStream or
        /// GetResponse is called. A null or empty BearerToken still sends the header, as "Bearer ".
        /// </summary>
        private HttpWebRequest CreateRequest(string apiUrl, string verb)
        {
            apiUrl = FormatUrl(apiUrl);
            var request = (HttpWebRequest)WebRequest.Create(apiUrl);
            request.ContentType = ContentType;
            request.Accept = Accept;
            request.Method = verb;
            request.Headers.Add(TokenId_Header, this.TokenID.ToString());
            request.Headers.Add(Authorization_Header, Bearer_Prefix + this.BearerToken);
            // Gzip and deflate replies are decoded before they reach ReadResponse or
            // ReadCompleteStream.
            request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            request.CookieContainer = this.Cookie;
            request.Credentials = CredentialCache.DefaultCredentials;
            return request;
        }

        private string FormatUrl(string url)
        {
            if(string.IsNullOrEmpty(url))
            {
                return this.BaseAddress;
            }

            url = url.TrimEnd('/');
            if (url.Length > 0 && url[0] != '/')
            {
                url = "/" + url;
            }

            return this.BaseAddress + url;
        }

        /// <summary>
        /// HttpWebRequest.GetResponse throws WebException for HTTP error statuses, so the fallback
        /// entities built below only cover replies with a success status.
        /// </summary>
        private T GetResponse<T>(HttpWebRequest request) where T : BaseResultEntity, new()
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var stream = response.GetResponseStream();

                // With no body stream, the result is a Failure entity that carries the HTTP status
                // description instead of throwing.
                if (stream == null)
                {
                    var failEntity = new T
                    {
                        Result = SaveResult.Failure,
                        ErrorMessage = response.StatusDescription
                    };
                    return failEntity;
                }

                // A body containing the server's generic "Unexpected exception." errorMessage
                // becomes a thrown WebException, not a result entity. Its DetailedErrorMessage is
                // appended on a new line when it can be parsed.
                var responseString = ReadResponse(stream);

                // Bugfix for Unexpected exception error.
                // No way other than parsing the responseString ...
                if (responseString != null && responseString.Contains("\"errorMessage\":\"Unexpected exception."))
                {
                    // The final exception message to show
                    string exceptionMessage = "Unexpected exception";

                    try
                    {
                        // Deserialize the generic exception
                        var exceptionEntity = this.DeserializeObject<BaseResultEntity>(responseString);
                        // If parsing fails, the catch below keeps the plain message.
                        if ((exceptionEntity != null) && string.IsNullOrEmpty(exceptionEntity.DetailedErrorMessage) != true)
                        {
                            // Update the final message with the detailed exception
                            exceptionMessage += "\r\n" + exceptionEntity.DetailedErrorMessage;
                        }
                    }
                    catch
                    {
                        // Ignored, will throw the previous generic exception
                    }

                    // Throw back the exception with a detailed exception description
                    throw new WebException(exceptionMessage);
                }

                T entity;

                // Only JsonReaderException, meaning malformed JSON, is turned into an
                // InstanceError entity; other deserialization exceptions propagate to the caller.
                try
                {
                    entity = this.DeserializeObject<T>(responseString);
                }
                catch (JsonReaderException)
                {
                    entity = new T
                    {
                        Result = SaveResult.InstanceError
                        // I don't have any way of knowing the actual error if the string cannot be deserialized.
                    };
                }

                return entity;
            }
        }
        
        /// <summary>
        /// Writes, flushes and closes the writer itself; the caller's using block then disposes the
        /// already closed writer, which has no further effect. A null body writes nothing.
        /// </summary>
        private void PrepareBodyObject<T>(T bodyObject, StreamWriter streamWriter) where T : class
        {
            if(bodyObject == null)
            {
                return;
            }

            var json = SerializeObject(bodyObject);

            streamWriter.Write(json);
            streamWriter.Flush();
            streamWriter.Close();
        }
    }
}
