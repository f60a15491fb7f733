using System;
using Daldevel.RemoteDesktopManager.Business;
using Xunit;

namespace Security.Tests.Core
{
    public class RtfHelperTests
    {
        [Fact]
        public void RtfNoteGivesItsPlainText()
        {
            const string note = "{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0\\fswiss Helvetica;}{\\f1 Courier;}}"
                + "{\\colortbl;\\red255\\green0\\blue0;}\r\n\\f0\\pard Caf\\'e9 menu\\par\r\n\\b Soup\\b0\\tab 4.50\\par\r\n}";

            Assert.Equal("Café menu" + Environment.NewLine + "Soup\t4.50" + Environment.NewLine, RtfHelper.ToText(note));
        }

        [Theory]
        [InlineData("Call me at 5 {or 6}", "Call me at 5 {or 6}")]
        [InlineData("{\\rtf1 never closed", "{\\rtf1 never closed")]
        [InlineData("{not rtf}", "{not rtf}")]
        [InlineData("a {\\rtf1 b}", "a {\\rtf1 b}")]
        [InlineData(null, "")]
        [InlineData("", "")]
        public void TextThatIsNotRtfComesBackUnchanged(string text, string expected)
        {
            Assert.Equal(expected, RtfHelper.ToText(text));
        }

        [Theory]
        [InlineData("{\\rtf1\\uc1 Euro \\u8364? sign\\uc0 \\u8364 x}", "Euro € sign€x")]
        [InlineData("{\\rtf1 a{\\v secret}b\\v c\\v0 d}", "abd")]
        [InlineData("{\\rtf1{\\stylesheet{\\s0 Normal;}}{\\info{\\title T}}{\\*\\generator W;}{\\*\\unknown x}Text}", "Text")]
        [InlineData("{\\rtf1 a\\\\b\\{c\\}\\line \\ldblquote d\\rdblquote\\emdash e}", "a\\b{c}\n“d”—e")]
        [InlineData("{\\rtf1 x} trailing", "x")]
        public void RtfRulesGiveThePlainText(string rtf, string expected)
        {
            Assert.Equal(expected.Replace("\n", Environment.NewLine), RtfHelper.ToText(rtf));
        }

        [Fact]
        public void BadHexEscapeGivesEmptyText()
        {
            Assert.Equal(string.Empty, RtfHelper.ToText("{\\rtf1 caf\\'zz}"));
        }
    }
}
