using System;
using Daldevel.Utils;
using Newtonsoft.Json;

namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// A whole entry: its summary with rights, credentials, properties and document.
    /// </summary>
    public class AssetEntry : AssetEntrySummary
    {
        public string[] SecurityRightKeys { get; set; }

        public AssetCredentials Credentials { get; set; } = new AssetCredentials();

        public AssetProperty[] Properties { get; set; }

        /// <summary>
        /// The document of a document entry; it is sent beside the entry, never inside it.
        /// </summary>
        public AssetDocumentWithContent DocumentWithContent { get; set; }

        /// <summary>
        /// A deep copy to send, without the document; with omitID the ID is left out.
        /// </summary>
        public AssetEntry CloneForSerialization(bool omitID)
        {
            var clone = JsonConvert.DeserializeObject<AssetEntry>(JsonConvert.SerializeObject(this));
            clone.DocumentWithContent = null;
            if (omitID)
            {
                clone.ID = Guid.Empty;
            }

            return clone;
        }

        /// <summary>
        /// Encrypts the secret parts in place: the credential password and the secret property
        /// values.
        /// </summary>
        public void Encrypt(IEncrypter encrypter)
        {
            if (this.Credentials != null)
            {
                this.Credentials.Password = SessionSecret.Encrypt(this.Credentials.Password, encrypter);
            }

            this.Properties?.ForEach(property => property.Encrypt(encrypter));
        }

        public void Decrypt(IDecrypter decrypter)
        {
            if (this.Credentials != null)
            {
                this.Credentials.Password = SessionSecret.Decrypt(this.Credentials.Password, decrypter);
            }

            this.Properties?.ForEach(property => property.Decrypt(decrypter));
        }
    }
}
