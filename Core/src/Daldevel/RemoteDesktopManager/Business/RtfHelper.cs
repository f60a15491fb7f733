/*
 * Converts RTF markup to plain text in two stages: a parser feeds a structure-builder listener
 * that yields a group tree, then an interpreter walks that tree into a text converter. A malformed
 * RTF structure makes ToText return the input unchanged, while other failures are logged and give
 * an empty string (parsing) or null (conversion).
 */
using System;
using Itenso.Rtf;
using Itenso.Rtf.Converter.Text;
using Itenso.Rtf.Parser;
using Itenso.Rtf.Support;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    public static class RtfHelper
    {
        public static string ToText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                return string.Empty;
            }

            bool fail;
            IRtfGroup group = ParseRtfTextSafe(rtf, out fail);

            // Input that fails as RTF structure passes through as-is; other parse errors leave
            // fail false with a null group, which becomes an empty string.
            if (fail)
            {
                return rtf;
            }

            return RtfGroupToString(group);
        }

        private static string RtfGroupToString(IRtfGroup group)
        {
            if (group == null)
            {
                return string.Empty;
            }

            try
            {
                // Hidden text is excluded from the output.
                RtfTextConverter converter = new RtfTextConverter(new RtfTextConvertSettings
                {
                    IsShowHiddenText = false
                });

                // Only the text converter collects output.
                RtfInterpreterTool.Interpret(group, new IRtfInterpreterListener[] { converter });

                return converter.PlainText;
            }
            catch (Exception ex)
            {
                // Returns null here, unlike the empty string for a null group, so ToText can
                // return null.
                LogManager.LogDebug(ex, false);
                return null;
            }
        }

        private static IRtfGroup ParseRtfTextSafe(string rtfText, out bool fail)
        {
            IRtfGroup group;

            try
            {
                RtfParserListenerStructureBuilder structureBuilder = new RtfParserListenerStructureBuilder();
                RtfParser parser = new RtfParser(new IRtfParserListener[] { structureBuilder });
                // Content after the root group's closing brace is skipped rather than parsed.
                parser.IgnoreContentAfterRootGroup = true;

                if (!string.IsNullOrEmpty(rtfText))
                {
                    IRtfSource source = new RtfSource(rtfText);
                    parser.Parse(source);
                }

                group = structureBuilder.StructureRoot;
            }
            catch (RtfStructureException)
            {
                // Only this exception sets fail, and it is not logged.
                fail = true;
                return null;
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex, false);
                fail = false;
                return null;
            }

            fail = false;
            return group;
        }
    }
}
