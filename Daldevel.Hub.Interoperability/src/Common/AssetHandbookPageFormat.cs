namespace Daldevel.Hub.Interoperability.Common
{
    public enum AssetHandbookPageFormat
    {
        Markdown
    }
}
