/*
 * Shows each factory-settings dialog straight through the kernel, with the answers queued on a
 * HostSession in the order the dialogs appear. It then checks the modal result each dialog returns
 * and the text it displayed: a dialog's own question when its arguments are empty, or the given
 * text.
 */
using ArchitectureLayer.Architecture;
using Xunit;

namespace Atv32FactorySettings.Tests
{
    public class DialogTests
    {
        [Fact]
        public void DialogsShownByIdAskTheirOwnQuestionOrTheGivenText()
        {
            HostSession session = new HostSession();
            IKernel kernel = session.Host.Kernel;
            // Each ShowModal call below uses up one answer, in order. The fourth answer, Cancel,
            // is why ConfirmSchFactorySettingsScreen returns mrCancel.
            session.Expect("OK", "OK", "OK", "Cancel", "OK");

            Assert.Equal(ConfirmOEMFactorySettingsScreen.ModalResult.mrOk, ConfirmOEMFactorySettingsScreen.ShowModal(kernel, new object[0]));
            Assert.Equal(ModifyOEMFactorySettingsScreen.ModalResult.mrOk, ModifyOEMFactorySettingsScreen.ShowModal(kernel, new object[0]));
            Assert.Equal(ConfirmOEMFactorySettingsScreen.ModalResult.mrOk, ConfirmOEMFactorySettingsScreen.ShowModal(kernel, new object[] { "Overwrite?" }));
            Assert.Equal(ConfirmSchFactorySettingsScreen.ModalResult.mrCancel, ConfirmSchFactorySettingsScreen.ShowModal(kernel, new object[0]));
            // No result is asserted for this dialog. Its shown text, the first element of its
            // arguments, is checked at Texts[4].
            ResultFromFactorySettingsScreen.ShowModal(kernel, new object[] { "Error1027", DialogMessageType.Warning });

            // Texts holds one entry per dialog in the order shown, so each index here matches a
            // ShowModal call above.
            Assert.Contains("become its OEM factory settings", session.Texts[0]);
            Assert.Contains("already active", session.Texts[1]);
            Assert.Equal("Overwrite?", session.Texts[2]);
            Assert.Contains("standard (=S=)", session.Texts[3]);
            Assert.Equal("Error1027", session.Texts[4]);
        }
    }
}
