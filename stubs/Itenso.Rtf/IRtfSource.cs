// Replacement for the RTF library that RtfHelper uses: the text that a parser reads.
using System.IO;

namespace Itenso.Rtf
{
    public interface IRtfSource
    {
        TextReader Reader { get; }
    }
}
