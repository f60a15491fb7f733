// Replacement for the RTF library that RtfHelper uses: a group of an RTF document.
using System.Collections.Generic;

namespace Itenso.Rtf
{
    /// <summary>
    /// A braced group; its contents are, in order, text (string), control words (RtfTag) and
    /// nested groups (IRtfGroup).
    /// </summary>
    public interface IRtfGroup
    {
        IList<object> Contents { get; }
    }
}
