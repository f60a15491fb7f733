namespace Daldevel.Hub.Interoperability.Common
{
    public enum SaveResult
    {
        Success,
        Failure,
        Error,
        InstanceError,
        ErrorParsingResult
    }
}
