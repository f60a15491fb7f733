namespace System.Windows.Forms
{
    /// <summary>
    /// How a dialog was closed.
    /// </summary>
    public enum DialogResult
    {
        OK = 1,
        Cancel = 2,
    }
}
