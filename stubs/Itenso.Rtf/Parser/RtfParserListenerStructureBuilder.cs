// Replacement for the RTF library that RtfHelper uses: builds the group tree of a parsed document.
using System.Collections.Generic;

namespace Itenso.Rtf.Parser
{
    public sealed class RtfParserListenerStructureBuilder : IRtfParserListener
    {
        private readonly Stack<RtfGroup> openGroups = new Stack<RtfGroup>();

        public IRtfGroup StructureRoot { get; private set; }

        public void GroupBegin()
        {
            var group = new RtfGroup();
            if (this.openGroups.Count > 0)
            {
                this.openGroups.Peek().Contents.Add(group);
            }

            this.openGroups.Push(group);
        }

        public void TagFound(RtfTag tag)
        {
            this.openGroups.Peek().Contents.Add(tag);
        }

        public void TextFound(string text)
        {
            this.openGroups.Peek().Contents.Add(text);
        }

        public void GroupEnd()
        {
            var group = this.openGroups.Pop();
            if (this.openGroups.Count == 0)
            {
                this.StructureRoot = group;
            }
        }

        private sealed class RtfGroup : IRtfGroup
        {
            public IList<object> Contents { get; } = new List<object>();
        }
    }
}
