namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The session log and entry history of a data source.
    /// </summary>
    public abstract class LogSubDataSource
    {
        public abstract bool IsSupported { get; }

        public abstract bool IsVersionHistorySupported { get; }
    }
}
