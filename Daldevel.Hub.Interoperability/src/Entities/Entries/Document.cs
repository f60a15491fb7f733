/*
 * Maps a Hub document entry between this class and AssetEntry. The AssetEntry constructor copies
 * content, media type and filename out of DocumentWithContent. ToAsset builds a fresh
 * DocumentWithContent from the three properties and attaches it to whatever base.ToAsset returns.
 */
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!Document")]
    public class Document : HubEntry
    {
        #region Constructor

        public Document()
        {
            // The key is read from this type's EntryDefinitionKey attribute, so editing the
            // attribute string changes the key new documents carry.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntrySummary received from Hub.
        /// </summary>
        /// <param name="assetEntrySummary"></param>
        public Document(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntry received from Hub.
        /// </summary>
        /// <param name="assetEntry"></param>
        public Document(AssetEntry assetEntry) : base(assetEntry)
        {
            // With no DocumentWithContent the three properties stay null, and ToAsset will still
            // send a DocumentWithContent whose fields are all null.
            if (assetEntry.DocumentWithContent == null)
            {
                return;
            }

            File = assetEntry.DocumentWithContent.Content;
            MediaType = assetEntry.DocumentWithContent.MediaType;
            Filename = assetEntry.DocumentWithContent.Filename;
        }

        #endregion

        #region Properties

        public byte[] File { get; set; }
        public string MediaType { get; set; }
        public string Filename { get; set; }

        #endregion

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            assetEntry.DocumentWithContent = new AssetDocumentWithContent
            {
                Content = File,
                MediaType = MediaType,
                Filename = Filename
            };

            return assetEntry;
        }
    }
}
