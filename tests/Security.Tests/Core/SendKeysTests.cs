using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CoreGraphics;
using Xunit;
using LogService = Daldevel.RemoteDesktopManager.Kernel.LogService;

namespace Security.Tests.Core
{
    public class SendKeysTests
    {
        private static (ushort, bool)[] PostedSince(int count)
        {
            return CGEvent.PostedEvents.Skip(count).Select(e => (e.VirtualKey, e.KeyDown)).ToArray();
        }

        [Fact]
        public void EnterPressesAndReleasesReturn()
        {
            int before = CGEvent.PostedEvents.Length;

            SendKeys.Send("{Enter}");

            Assert.Equal(new[] { ((ushort)0x24, true), ((ushort)0x24, false) }, PostedSince(before));
        }

        [Theory]
        [InlineData("bs", 0x33)]
        [InlineData("{DEL}", 0x75)]
        [InlineData("CAPITALLOCK", 0x39)]
        [InlineData("{F16}", 0x6A)]
        [InlineData("{tab}", 0x30)]
        public void NamedKeyPressesAndReleasesItsMacKey(string keys, int macKeyCode)
        {
            int before = CGEvent.PostedEvents.Length;

            SendKeys.Send(keys);

            Assert.Equal(new[] { ((ushort)macKeyCode, true), ((ushort)macKeyCode, false) }, PostedSince(before));
        }

        [Fact]
        public void CombinedKeysPressNothingAndAreLogged()
        {
            string oldPath = LogService.LogFilePath;
            LogService.LogFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                int before = CGEvent.PostedEvents.Length;

                SendKeys.Send("{Tab}{Enter}");

                Assert.Empty(PostedSince(before));
                Assert.Contains("Missing Mac sendkey for {Tab}{Enter}", File.ReadAllText(LogService.LogFilePath));
            }
            finally
            {
                File.Delete(LogService.LogFilePath);
                LogService.LogFilePath = oldPath;
            }
        }
    }
}
