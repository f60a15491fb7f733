// Replacement for the RTF library that RtfHelper uses: reads RTF text into groups, control words
// and text. \'hh escapes are decoded with the document's code page (\ansicpg, 1252 by default) and
// \uN gives the Unicode character, skipping the \ucN fallback characters that follow it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Itenso.Rtf.Parser
{
    public sealed class RtfParser
    {
        private readonly IRtfParserListener[] listeners;

        private readonly StringBuilder text = new StringBuilder();

        private readonly List<byte> hexBytes = new List<byte>();

        private readonly Stack<int> groupFallbackCounts = new Stack<int>();

        private Encoding encoding;

        private int fallbackCount;

        private int fallbackToSkip;

        private bool rtfTagPending;

        public RtfParser(params IRtfParserListener[] listeners)
        {
            this.listeners = listeners;
        }

        public bool IgnoreContentAfterRootGroup { get; set; }

        public void Parse(IRtfSource rtfTextSource)
        {
            TextReader reader = rtfTextSource.Reader;
            this.encoding = Encoding.GetEncoding(1252);
            this.fallbackCount = 1;
            int depth = 0;
            bool rootDone = false;
            int c;
            while ((c = reader.Read()) != -1)
            {
                char ch = (char)c;
                if (ch == '\r' || ch == '\n')
                {
                    continue;
                }

                if (rootDone && this.IgnoreContentAfterRootGroup)
                {
                    break;
                }

                if (depth == 0 && (rootDone || ch != '{'))
                {
                    if (char.IsWhiteSpace(ch))
                    {
                        continue;
                    }

                    throw new RtfStructureException(rootDone ? "Content after the root group" : "Missing group for text");
                }

                switch (ch)
                {
                    case '{':
                        this.FlushText();
                        if (depth == 0)
                        {
                            this.rtfTagPending = true;
                        }
                        else
                        {
                            this.CheckRtfTag(null);
                        }

                        depth++;
                        this.groupFallbackCounts.Push(this.fallbackCount);
                        this.fallbackToSkip = 0;
                        this.Notify(l => l.GroupBegin());
                        break;
                    case '}':
                        this.FlushText();
                        this.CheckRtfTag(null);
                        depth--;
                        this.fallbackCount = this.groupFallbackCounts.Pop();
                        this.fallbackToSkip = 0;
                        this.Notify(l => l.GroupEnd());
                        rootDone = depth == 0;
                        break;
                    case '\\':
                        this.ReadEscape(reader);
                        break;
                    default:
                        this.AddText(ch);
                        break;
                }
            }

            if (depth > 0)
            {
                throw new RtfStructureException("Unclosed group");
            }

            if (!rootDone)
            {
                throw new RtfStructureException("Empty document");
            }
        }

        private void ReadEscape(TextReader reader)
        {
            char ch = (char)reader.Read();
            if (ch < 128 && char.IsLetter(ch))
            {
                var name = new StringBuilder().Append(ch);
                while (reader.Peek() < 128 && char.IsLetter((char)reader.Peek()))
                {
                    name.Append((char)reader.Read());
                }

                var number = new StringBuilder();
                if (reader.Peek() == '-')
                {
                    number.Append((char)reader.Read());
                }

                while (char.IsDigit((char)reader.Peek()))
                {
                    number.Append((char)reader.Read());
                }

                if (reader.Peek() == ' ')
                {
                    reader.Read();
                }

                int? parameter = number.Length > 0 ? int.Parse(number.ToString(), CultureInfo.InvariantCulture) : (int?)null;
                this.HandleTag(name.ToString(), parameter);
            }
            else if (ch == '\'')
            {
                string hex = new string(new[] { (char)reader.Read(), (char)reader.Read() });
                byte value = byte.Parse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                if (this.fallbackToSkip > 0)
                {
                    this.fallbackToSkip--;
                }
                else
                {
                    this.hexBytes.Add(value);
                }
            }
            else if (ch == '\\' || ch == '{' || ch == '}')
            {
                this.AddText(ch);
            }
            else if (ch == '\r' || ch == '\n')
            {
                this.HandleTag("par", null);
            }
            else
            {
                this.HandleTag(ch.ToString(), null);
            }
        }

        private void HandleTag(string name, int? parameter)
        {
            if (name == "u" && parameter.HasValue)
            {
                this.FlushHex();
                this.text.Append((char)(parameter.Value < 0 ? parameter.Value + 65536 : parameter.Value));
                this.fallbackToSkip = this.fallbackCount;
                return;
            }

            this.FlushText();
            this.fallbackToSkip = 0;
            if (name == "uc")
            {
                this.fallbackCount = parameter ?? 1;
            }
            else if (name == "ansicpg" && parameter.HasValue)
            {
                this.encoding = Encoding.GetEncoding(parameter.Value);
            }

            var tag = new RtfTag(name, parameter);
            this.CheckRtfTag(tag);
            this.Notify(l => l.TagFound(tag));
        }

        private void AddText(char ch)
        {
            if (this.fallbackToSkip > 0)
            {
                this.fallbackToSkip--;
                return;
            }

            this.FlushHex();
            this.text.Append(ch);
        }

        private void FlushHex()
        {
            if (this.hexBytes.Count > 0)
            {
                this.text.Append(this.encoding.GetString(this.hexBytes.ToArray()));
                this.hexBytes.Clear();
            }
        }

        private void FlushText()
        {
            this.FlushHex();
            if (this.text.Length > 0)
            {
                string found = this.text.ToString();
                this.text.Clear();
                this.CheckRtfTag(null);
                this.Notify(l => l.TextFound(found));
            }
        }

        // The first element of the root group must be the \rtf control word.
        private void CheckRtfTag(RtfTag tag)
        {
            if (this.rtfTagPending)
            {
                if (tag == null || tag.Name != "rtf")
                {
                    throw new RtfStructureException("Missing rtf tag in the root group");
                }

                this.rtfTagPending = false;
            }
        }

        private void Notify(Action<IRtfParserListener> notification)
        {
            foreach (IRtfParserListener listener in this.listeners)
            {
                notification(listener);
            }
        }
    }
}
