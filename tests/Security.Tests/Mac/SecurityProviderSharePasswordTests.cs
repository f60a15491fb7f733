using System.Linq;
using AppKit;
using Client;
using Client.Controls;
using Daldevel.RemoteDesktopManager;
using Xunit;

namespace Security.Tests.Mac
{
    [Collection(MacClientCollection.Name)]
    public class SecurityProviderSharePasswordTests
    {
        public SecurityProviderSharePasswordTests()
        {
            Person.StartsAfresh();
        }

        [Fact]
        public void MatchingPassphraseAndConfirmationEnableOKAndTheQualityFollowsThePassphrase()
        {
            var controller = new SecurityProviderSharePasswordViewController();
            using (var dialog = new DialogWindowController(controller))
            {
                var passphrase = controller.View.Subviews.OfType<RDMPasswordView>().Single().TextField;
                var confirmation = controller.View.Subviews.OfType<NSSecureTextField>().Single(t => t.Identifier == "txtPasswordConfirmation");
                var quality = controller.View.Subviews.OfType<PasswordQualityView>().Single();
                Assert.False(dialog.OKButton.Enabled);

                Person.Types(passphrase, "blue");
                var weak = quality.Strength;
                Person.Types(passphrase, "Blue-Horse-42");
                Assert.False(dialog.OKButton.Enabled);
                Assert.True(quality.Strength > weak && weak > 0);
                Assert.Equal("Blue-Horse-42", quality.Password);

                Person.Types(confirmation, "Blue-Horse-4");
                Assert.False(dialog.OKButton.Enabled);
                Person.Types(confirmation, "Blue-Horse-42");
                Assert.True(dialog.OKButton.Enabled);

                Person.Does(dialog.Window, () => dialog.OKButton.PerformClick(null));
                Assert.Equal((long)NSModalResponse.OK, dialog.RunModal());
                Assert.Equal("Blue-Horse-42", controller.Password);
            }
        }

        [Fact]
        public void OKRefusesAMismatchAndADisabledOKLeavesTheDialogOpen()
        {
            var controller = new SecurityProviderSharePasswordViewController();
            using (var dialog = new DialogWindowController(controller))
            {
                var passphrase = controller.View.Subviews.OfType<RDMPasswordView>().Single().TextField;
                var confirmation = controller.View.Subviews.OfType<NSSecureTextField>().Single(t => t.Identifier == "txtPasswordConfirmation");
                Person.Types(passphrase, "first");
                Person.Types(confirmation, "first");
                Person.Types(passphrase, "second");

                Assert.False(controller.OnBeforeOKClick());
                Assert.Equal("second", passphrase.StringValue);
                Person.Does(dialog.Window, () => dialog.OKButton.PerformClick(null));
                Assert.Equal((long)NSModalResponse.Cancel, dialog.RunModal());
            }
        }
    }
}
