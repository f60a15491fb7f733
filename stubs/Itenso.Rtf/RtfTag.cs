// Replacement for the RTF library that RtfHelper uses: a control word or control symbol.
namespace Itenso.Rtf
{
    public sealed class RtfTag
    {
        public RtfTag(string name, int? parameter)
        {
            this.Name = name;
            this.Parameter = parameter;
        }

        public string Name { get; }

        public int? Parameter { get; }
    }
}
