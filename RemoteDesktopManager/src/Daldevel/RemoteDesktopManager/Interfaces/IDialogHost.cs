using AppKit;

namespace Daldevel.RemoteDesktopManager.Interfaces
{
    /// <summary>
    /// The dialog that shows a view controller, with the OK button the controller enables.
    /// </summary>
    public interface IDialogHost
    {
        NSButton OKButton { get; }
    }
}
