// Replacement for the RTF library that RtfHelper uses: the text is not an RTF group structure.
using System;

namespace Itenso.Rtf
{
    public class RtfStructureException : Exception
    {
        public RtfStructureException(string message)
            : base(message)
        {
        }
    }
}
