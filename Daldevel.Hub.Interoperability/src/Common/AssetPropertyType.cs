namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// The value type of a property as the server defines it. PrivateString, ConcealedString,
    /// StringProtected and TextPasswordStr values are secret and travel encrypted.
    /// </summary>
    public enum AssetPropertyType
    {
        String,
        PublicString,
        PrivateString,
        ConcealedString,
        StringProtected,
        StringSecurePromptOnConnect,
        TextStr,
        TextPasswordStr,
        Url,
        Integer,
        TextInt,
        WholeNumberSecurePromptOnConnect,
        Enumeration,
        EnumList,
        DropMenu,
        RDPMethod,
        ProxyType,
        ProxyTypeDropMenu,
        ProxyModeDropMenu,
        ProxyDnsLookup,
        ProxyDnsLookupDropMenu,
        Bool,
        Boolean,
        Date
    }
}
