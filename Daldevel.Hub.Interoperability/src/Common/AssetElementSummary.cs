namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// One child of a folder; Entry is set when the child is an entry.
    /// </summary>
    public class AssetElementSummary
    {
        public AssetEntrySummary Entry { get; set; }
    }
}
