namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// How a website entry matches a page; the values are the server's integer codes.
    /// </summary>
    public enum MatchDetectionType
    {
    }
}
