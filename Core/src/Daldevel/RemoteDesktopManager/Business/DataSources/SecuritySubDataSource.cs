namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The users and rights of a data source.
    /// </summary>
    public abstract class SecuritySubDataSource
    {
        public abstract bool IsSupported { get; }
    }
}
