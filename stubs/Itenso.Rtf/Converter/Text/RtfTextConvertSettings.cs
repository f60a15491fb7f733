// Replacement for the RTF library that RtfHelper uses: options of the plain-text converter.
namespace Itenso.Rtf.Converter.Text
{
    public class RtfTextConvertSettings
    {
        public bool IsShowHiddenText { get; set; }
    }
}
