// Replacement for the RTF library that RtfHelper uses: collects the plain text of a document.
using System;
using System.Text;

namespace Itenso.Rtf.Converter.Text
{
    public class RtfTextConverter : IRtfInterpreterListener
    {
        private readonly StringBuilder text = new StringBuilder();

        private readonly RtfTextConvertSettings settings;

        public RtfTextConverter(RtfTextConvertSettings settings)
        {
            this.settings = settings;
        }

        public string PlainText
        {
            get { return this.text.ToString(); }
        }

        public void InsertText(string text, bool isHidden)
        {
            if (!isHidden || this.settings.IsShowHiddenText)
            {
                this.text.Append(text);
            }
        }

        public void InsertBreak(bool isHidden)
        {
            this.InsertText(Environment.NewLine, isHidden);
        }
    }
}
