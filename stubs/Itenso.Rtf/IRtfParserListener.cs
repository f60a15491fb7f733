// Replacement for the RTF library that RtfHelper uses: receives what the parser reads.
namespace Itenso.Rtf
{
    public interface IRtfParserListener
    {
        void GroupBegin();

        void TagFound(RtfTag tag);

        void TextFound(string text);

        void GroupEnd();
    }
}
