using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using AppKit;
using Client;
using Daldevel.NativeHelper;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Properties;
using Xunit;

namespace Security.Tests.Mac
{
    /// <summary>
    /// The user's store gets an identity (a certificate with its private key) and a certificate
    /// without one for each test, and loses them afterwards.
    /// </summary>
    [Collection(MacClientCollection.Name)]
    public class SecurityProviderCertificateTests : IDisposable
    {
        private readonly X509Certificate2 identity = new X509Certificate2(DataFile("identity.pfx"), "test", X509KeyStorageFlags.Exportable);

        private readonly X509Certificate2 certificateOnly = new X509Certificate2(DataFile("certificate.cer"));

        private readonly RSACryptoServiceProvider privateKey;

        static SecurityProviderCertificateTests()
        {
            // The user's store and key containers live under the configuration folder: a folder of
            // the test run's own keeps other runs' certificates out of what is offered.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "security-tests-" + Guid.NewGuid().ToString("N")));
        }

        public SecurityProviderCertificateTests()
        {
            Person.StartsAfresh();
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(this.identity);
                store.Add(this.certificateOnly);
            }
            // Mono's store keeps a certificate's private key in the user's key container named after
            // the certificate's thumbprint.
            this.privateKey = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = this.identity.Thumbprint }) { PersistKeyInCsp = true };
            this.privateKey.ImportParameters(((RSA)this.identity.PrivateKey).ExportParameters(true));
        }

        public void Dispose()
        {
            this.RemoveIdentity();
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(this.certificateOnly);
            }
        }

        [Fact]
        public void ChoosingAnOfferedIdentitySetsTheThumbprintAndOKAccepts()
        {
            var controller = new SecurityProviderCertificateViewController();
            using (var dialog = new DialogWindowController(controller))
            {
                var panel = ChooseIdentityPanel.SharedChooseIdentityPanel;
                string[] offered = null;
                var okEnabledAfterChoice = false;
                Assert.False(dialog.OKButton.Enabled);

                Person.Does(dialog.Window, () => SelectCertificateButton(controller).PerformClick(null));
                Person.Does(panel, () =>
                {
                    offered = panel.Identities.Select(Thumbprint).ToArray();
                    panel.Choose(panel.Identities.Single(i => Thumbprint(i) == this.identity.Thumbprint));
                    okEnabledAfterChoice = dialog.OKButton.Enabled;
                });
                Person.Does(dialog.Window, () => dialog.OKButton.PerformClick(null));

                Assert.Equal((long)NSModalResponse.OK, dialog.RunModal());
                Assert.Contains(this.identity.Thumbprint, offered);
                Assert.DoesNotContain(this.certificateOnly.Thumbprint, offered);
                Assert.Equal(this.identity.Thumbprint, controller.Thumbprint);
                Assert.True(okEnabledAfterChoice);
            }
        }

        [Fact]
        public void CancellingThePanelKeepsTheThumbprint()
        {
            var controller = new SecurityProviderCertificateViewController();
            using (var dialog = new DialogWindowController(controller))
            {
                Person.Does(dialog.Window, () => SelectCertificateButton(controller).PerformClick(null));
                Person.Does(ChooseIdentityPanel.SharedChooseIdentityPanel, () => ChooseIdentityPanel.SharedChooseIdentityPanel.Cancel());

                Assert.Equal((long)NSModalResponse.Cancel, dialog.RunModal());
                Assert.Equal(string.Empty, controller.Thumbprint);
                Assert.False(dialog.OKButton.Enabled);
            }
        }

        [Theory]
        [InlineData("certificate without private key")]
        [InlineData("removed identity")]
        [InlineData("unknown")]
        public void OKRefusesWithAMessageAThumbprintTheStoreCannotBackUp(string thumbprintOf)
        {
            var thumbprint = thumbprintOf == "unknown" ? new string('A', 40) : thumbprintOf == "removed identity" ? this.identity.Thumbprint : this.certificateOnly.Thumbprint;
            var expected = thumbprintOf == "certificate without private key" ? MsgResources.InvalidCertificateNoPrivateKeyFound : MsgResources.InvalidCertificateThumbprintSpecified;
            if (thumbprintOf == "removed identity")
            {
                this.RemoveIdentity();
            }
            var controller = new SecurityProviderCertificateViewController();
            using (var dialog = new DialogWindowController(controller))
            {
                string message = null;
                Person.Types(controller.View.Subviews.OfType<NSTextField>().Single(t => t.Identifier == "txtThumbprint"), thumbprint);
                Person.Does(dialog.Window, () => dialog.OKButton.PerformClick(null));
                Person.Does(null, () =>
                {
                    message = Person.Reads(NSApplication.SharedApplication.ModalWindow);
                    Person.ClicksButton(NSApplication.SharedApplication.ModalWindow, "OK");
                });
                Person.Does(dialog.Window, () => dialog.CancelButton.PerformClick(null));

                Assert.Equal((long)NSModalResponse.Cancel, dialog.RunModal());
                Assert.Equal(thumbprint, controller.Thumbprint);
                Assert.Contains(expected, message);
            }
        }

        [Fact]
        public void NoIdentityOffersNothing()
        {
            // The user's store holds no identity besides the test's own.
            this.RemoveIdentity();
            var controller = new SecurityProviderCertificateViewController();
            using (var dialog = new DialogWindowController(controller))
            {
                SelectCertificateButton(controller).PerformClick(null);

                Assert.Null(KeychainHelper.AllIdentitites);
                Assert.False(ChooseIdentityPanel.SharedChooseIdentityPanel.IsVisible);
            }
        }

        private static NSButton SelectCertificateButton(SecurityProviderCertificateViewController controller)
        {
            return controller.View.Subviews.OfType<NSButton>().Single(b => b.Identifier == "butSelectCertificate");
        }

        private static string Thumbprint(IntPtr identity)
        {
            return KeychainCertificate.FromIdentity(identity).X509Certificate2.Thumbprint;
        }

        private static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Mac", "Data", name);
        }

        private void RemoveIdentity()
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(this.identity);
            }
            this.privateKey.PersistKeyInCsp = false;
            this.privateKey.Clear();
        }
    }
}
