namespace Daldevel.RemoteDesktopManager.Business
{
    public enum ConnectionEditMode
    {
        Normal,
        Template,
        RelatedPopup
    }
}
