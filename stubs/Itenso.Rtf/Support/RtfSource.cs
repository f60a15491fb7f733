// Replacement for the RTF library that RtfHelper uses: RTF text to parse.
using System.IO;

namespace Itenso.Rtf.Support
{
    public class RtfSource : IRtfSource
    {
        public RtfSource(string rtf)
        {
            this.Reader = new StringReader(rtf);
        }

        public TextReader Reader { get; }
    }
}
