namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// Where an entry's credentials come from; Default is the entry's own values.
    /// </summary>
    public enum AssetCredentialsSource
    {
        Default,
        Vault,
        ExternalEntry
    }
}
