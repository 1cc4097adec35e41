using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Atv32FactorySettings
{
    /// <summary>
    /// Dialog asking the user to confirm that the OEM factory settings already in place are
    /// overwritten. Same contract as ConfirmOEMFactorySettingsScreen, whose answers it keeps; it is
    /// shown through the function manager under cModifyOEMFactorySettingsId, with its own question.
    /// </summary>
    public class ModifyOEMFactorySettingsScreen : ConfirmOEMFactorySettingsScreen
    {
        private const string cFunctionManagerBrickPath = "ATV32#FunctionModule#FunctionModule.DD.UserFunctions";
        public const string cModifyOEMFactorySettingsId = "ModifyOEMFactorySettingsId";

        /// <summary>
        /// Same contract as ConfirmOEMFactorySettingsScreen.ShowModal, under this dialog's id.
        /// </summary>
        public static new ModalResult ShowModal(ArchitectureLayer.Architecture.IKernel kernel, object[] userData)
        {
            ModalResult result = ModalResult.mrNone;

            try
            {
                DD.FM.Architecture.FunctionsManagerBrick functionsManager = kernel.ElementsProvider.GetElement<DD.FM.Architecture.FunctionsManagerBrick>(cFunctionManagerBrickPath);

                if (functionsManager != null)
                {
                    object[] modalResults = functionsManager.DisplayComplexDialogBox(cModifyOEMFactorySettingsId, userData);

                    if (modalResults != null && modalResults.Length > 0)
                    {
                        result = (ModalResult)modalResults[0];
                    }
                }
            }
            catch (Exception)
            {
                result = ModalResult.mrError;
            }
            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyOEMFactorySettingsScreen"/> class: the
        /// confirmation screen with this dialog's own question and size.
        /// </summary>
        public ModifyOEMFactorySettingsScreen()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModifyOEMFactorySettingsScreen));
            resources.ApplyResources(this.Controls["lblConfirmFactorySettings"], "lblConfirmFactorySettings");
            resources.ApplyResources(this, "$this");
            this.Name = "ModifyOEMFactorySettingsScreen";
        }
    }
}
