using AppKit;

namespace Client
{
    public static class MessageDialog
    {
        /// <summary>
        /// Shows the message in an alert with an OK button and waits until it is closed.
        /// </summary>
        public static void Show(string message)
        {
            using (var alert = new NSAlert { MessageText = message })
            {
                alert.RunModal();
            }
        }
    }
}
