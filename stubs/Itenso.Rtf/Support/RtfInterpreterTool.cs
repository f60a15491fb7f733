// Replacement for the RTF library that RtfHelper uses: walks a parsed document and hands its text,
// tabs, special characters and breaks to the listeners. Destinations that hold no document text
// (font, colour and style tables, document info, pictures, headers and footers, \* groups) are left
// out; text under \v is passed on as hidden.
using System;
using System.Collections.Generic;

namespace Itenso.Rtf.Support
{
    public static class RtfInterpreterTool
    {
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "*", "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "headerl",
            "headerr", "headerf", "footer", "footerl", "footerr", "footerf", "listtable",
            "listoverridetable", "revtbl", "rsidtbl", "filetbl", "generator", "fldinst", "themedata",
            "colorschememapping", "latentstyles", "datastore", "xmlnstbl",
        };

        private static readonly HashSet<string> BreakTags = new HashSet<string> { "par", "line", "row", "sect", "page" };

        private static readonly Dictionary<string, string> SpecialCharacters = new Dictionary<string, string>
        {
            { "tab", "\t" }, { "cell", "\t" }, { "emdash", "\u2014" }, { "endash", "\u2013" },
            { "bullet", "\u2022" }, { "lquote", "\u2018" }, { "rquote", "\u2019" },
            { "ldblquote", "\u201C" }, { "rdblquote", "\u201D" }, { "~", "\u00A0" }, { "_", "\u2011" },
        };

        public static void Interpret(IRtfGroup rtfDocument, params IRtfInterpreterListener[] listeners)
        {
            if (rtfDocument == null)
            {
                throw new ArgumentNullException(nameof(rtfDocument));
            }

            Interpret(rtfDocument, false, listeners);
        }

        private static void Interpret(IRtfGroup group, bool isHidden, IRtfInterpreterListener[] listeners)
        {
            for (int i = 0; i < group.Contents.Count; i++)
            {
                object element = group.Contents[i];
                RtfTag tag = element as RtfTag;
                IRtfGroup subGroup = element as IRtfGroup;
                string text = element as string;
                if (subGroup != null)
                {
                    Interpret(subGroup, isHidden, listeners);
                }
                else if (text != null)
                {
                    InsertText(listeners, text, isHidden);
                }
                else if (i == 0 && SkippedDestinations.Contains(tag.Name))
                {
                    return;
                }
                else if (tag.Name == "v" || tag.Name == "plain")
                {
                    isHidden = tag.Name == "v" && tag.Parameter != 0;
                }
                else if (BreakTags.Contains(tag.Name))
                {
                    foreach (IRtfInterpreterListener listener in listeners)
                    {
                        listener.InsertBreak(isHidden);
                    }
                }
                else if (SpecialCharacters.TryGetValue(tag.Name, out text))
                {
                    InsertText(listeners, text, isHidden);
                }
            }
        }

        private static void InsertText(IRtfInterpreterListener[] listeners, string text, bool isHidden)
        {
            foreach (IRtfInterpreterListener listener in listeners)
            {
                listener.InsertText(text, isHidden);
            }
        }
    }
}
