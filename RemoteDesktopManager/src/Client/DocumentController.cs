using AppKit;

namespace Client
{
    /// <summary>
    /// Made before the application starts, so that it is the application's shared document controller.
    /// </summary>
    public class DocumentController : NSDocumentController
    {
    }
}
