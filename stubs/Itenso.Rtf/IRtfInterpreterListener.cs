// Replacement for the RTF library that RtfHelper uses: receives the visible content of a document.
namespace Itenso.Rtf
{
    public interface IRtfInterpreterListener
    {
        void InsertText(string text, bool isHidden);

        void InsertBreak(bool isHidden);
    }
}
