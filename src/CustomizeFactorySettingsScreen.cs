/*
 * Three modal dialogs for the factory-settings service: a choice between the standard and OEM
 * sets, and two confirmation prompts. Each class has a static ShowModal that finds the function
 * manager brick in the kernel, asks it to display the dialog registered under the class's id
 * constant, and unboxes the first element of the returned array as its own ModalResult. Inside
 * each dialog, SetUserData takes the input, and ValidateDialog or CancelOrCloseDialog write the
 * answer into the first slot of Result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GUILibraryInterfaces.Common;
using Atv32FactorySettings.Properties;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using GUILibraryInterfaces.GUIComponents.BaseContainer;
using ATV32FunctionsTools;

namespace Atv32FactorySettings
{
    /// <summary>
    /// Summary description for ConfirmFactorySettings.
    /// </summary>
    public class ConfirmOEMFactorySettingsScreen : PSDialogBoxStandard
    {
	    #region Constant Declaration

        /// <summary>
        /// Path of the function manager brick in the kernel; all three dialogs look up this same
        /// path.
        /// </summary>
        private const string cFunctionManagerBrickPath = "ATV32#FunctionModule#FunctionModule.DD.UserFunctions";
        /// <summary>
        /// Key under which the function manager displays this dialog; ShowModal passes it to
        /// DisplayComplexDialogBox.
        /// </summary>
        public const string cConfirmFactorySettingsId = "ConfirmOEMFactorySettingsId";
		
	    #endregion

        /// <summary>
        /// Returns mrNone when the function manager is missing or answers with null or an empty
        /// array, and mrError on any exception, including a first element that cannot be unboxed.
        /// Otherwise it returns the first element; the service takes only mrOk as consent.
        /// </summary>
        public static ModalResult ShowModal(ArchitectureLayer.Architecture.IKernel kernel, object[] userData)
        {
            ModalResult result = ModalResult.mrNone;

            try
            {
                DD.FM.Architecture.FunctionsManagerBrick functionsManager = kernel.ElementsProvider.GetElement<DD.FM.Architecture.FunctionsManagerBrick>(cFunctionManagerBrickPath);

                if (functionsManager != null)
                {
                    object[] modalResults = functionsManager.DisplayComplexDialogBox(cConfirmFactorySettingsId, userData);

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

        #region	Constructors and Destructor
		
		/// <summary>
		/// mrNone and mrError come only from ShowModal; the dialog's own methods write mrOk or
		/// mrCancel.
		/// </summary>
		public enum ModalResult { mrCancel, mrOk, mrNone , mrError}

	    /// <summary>
	    /// Initializes a new instance of the <see cref="ConfirmOEMFactorySettingsScreen"/> class.
	    /// </summary>
        public ConfirmOEMFactorySettingsScreen()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            CommandBar.buttonHelp.Enabled = false;
		}
		#endregion

        #region Overriden Methods

        /// <summary>
        /// Initialisation des données de la dialoge box
        /// </summary>
        /// <param name="userData"></param>
        public override void SetUserData(params object[] userData)
        {
            // The OK button is relabelled on every call; a string in userData[0] replaces the
            // label text, and any other input keeps the text from resources.
            base.SetUserData(userData);                        
            CommandBar.buttonOK.Text = Atv32FactorySettings.Properties.Resources.Confirm;
            this.Cursor = Cursors.Default;

            if (userData != null && userData.Length > 0 && userData[0] is string)
            {                
                lblConfirmFactorySettings.Text = userData[0] as string;
            }
        }

        /// <summary>
        /// Validates the dialog.
        /// </summary>
        /// <returns></returns>
        protected override bool ValidateDialog()
        {
            System.Windows.Forms.DialogResult result = DialogResult.None;

            if (result == DialogResult.OK)
            {
                ((object[])this.Result)[0] = ModalResult.mrOk;
            }
            else if (result == DialogResult.Cancel)
            {
                ((object[])this.Result)[0] = ModalResult.mrCancel;
            }

            return true;
        }

        /// <summary>
        /// Cancels the or close dialog.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
            ((object[])this.Result)[0] = ModalResult.mrCancel;
        }

        #endregion

        #region	Disposing

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit Dispose call, not on the
            // finalizer path, then lets the base class clean up.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the non client area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmOEMFactorySettingsScreen)); 

            this.lblConfirmFactorySettings = new System.Windows.Forms.Label();
            this.SuspendLayout(); 

            resources.ApplyResources(this.lblConfirmFactorySettings, "lblConfirmFactorySettings");
            this.lblConfirmFactorySettings.Image = Atv32FactorySettings.Properties.Resources.info;
            this.lblConfirmFactorySettings.Name = "lblConfirmFactorySettings";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblConfirmFactorySettings);
            this.Name = "ConfirmOEMFactorySettingsScreen";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Title = "FactorySettings";
            this.Controls.SetChildIndex(this.lblConfirmFactorySettings, 0);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its text and image come from resources; SetUserData may replace the text.
        /// </summary>
        private System.Windows.Forms.Label lblConfirmFactorySettings;


        #endregion
    }

    /// <summary>
    /// Summary description for ConfirmFactorySettings.
    /// </summary>
    public class ConfirmSchFactorySettingsScreen : PSDialogBoxStandard
    {
        #region Constant Declaration

        /// <summary>
        /// Key under which the function manager displays this dialog; ShowModal passes it to
        /// DisplayComplexDialogBox.
        /// </summary>
        public const string cschConfirmFactorySettingsId = "ConfirmSchFactorySettingsId";
        private const string cFunctionManagerBrickPath = "ATV32#FunctionModule#FunctionModule.DD.UserFunctions";			
        #endregion

        
        /// <summary>
        /// Follows the same lookup and result rules as ConfirmOEMFactorySettingsScreen.ShowModal:
        /// mrNone when nothing usable comes back, mrError on an exception.
        /// </summary>
        public static ModalResult ShowModal(ArchitectureLayer.Architecture.IKernel kernel, object[] userData)
        {
            ModalResult result = ModalResult.mrNone;

            try
            {
                DD.FM.Architecture.FunctionsManagerBrick functionsManager = kernel.ElementsProvider.GetElement<DD.FM.Architecture.FunctionsManagerBrick>(cFunctionManagerBrickPath);

                if (functionsManager != null)
                {
                    object[] modalResults = functionsManager.DisplayComplexDialogBox(cschConfirmFactorySettingsId, userData);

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

        #region	Constructors and Destructor

        public enum ModalResult { mrCancel, mrOk, mrNone , mrError}

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmSchFactorySettingsScreen"/> class.
        /// </summary>
        public ConfirmSchFactorySettingsScreen()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // The OK label is set here and set again in SetUserData.
            CommandBar.buttonOK.Text = Atv32FactorySettings.Properties.Resources.Confirm;
            CommandBar.buttonHelp.Enabled = false;
        }
        #endregion

        #region Overriden Methods


        /// <summary>
        /// Initialisation des données de la dialoge box
        /// </summary>
        /// <param name="userData"></param>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);                        
            CommandBar.buttonOK.Text = Atv32FactorySettings.Properties.Resources.Confirm;
            this.Cursor = Cursors.Default;

            // Only a string first element changes the label; the service calls ShowModal with an
            // empty array, so the text from resources stays.
            if (userData != null && userData.Length > 0 && userData[0] is string)
            {                
                lblConfirmFactorySettings.Text = userData[0] as string;
            }
        }

        /// <summary>
        /// Validates the dialog.
        /// </summary>
        /// <returns></returns>
        protected override bool ValidateDialog()
        {
            System.Windows.Forms.DialogResult result = DialogResult.None;

            if (result == DialogResult.OK)
            {
                ((object[])this.Result)[0] = ModalResult.mrOk;
            }
            else if (result == DialogResult.Cancel)
            {
                ((object[])this.Result)[0] = ModalResult.mrCancel;
            }

            return true;
        }

        /// <summary>
        /// Cancels the or close dialog.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
            ((object[])this.Result)[0] = ModalResult.mrCancel;
        }

        #endregion

        #region	Disposing

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the base class always gets its own
            // cleanup.
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the non client area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmSchFactorySettingsScreen)); 

            this.lblConfirmFactorySettings = new System.Windows.Forms.Label();
            this.SuspendLayout(); 

            resources.ApplyResources(this.lblConfirmFactorySettings, "lblConfirmFactorySettings");
            this.lblConfirmFactorySettings.Image = Atv32FactorySettings.Properties.Resources.info;
            this.lblConfirmFactorySettings.Name = "lblConfirmFactorySettings";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblConfirmFactorySettings);
            this.Name = "ConfirmSchFactorySettingsScreen";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Controls.SetChildIndex(this.lblConfirmFactorySettings, 0);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblConfirmFactorySettings;


        #endregion
    }

    /// <summary>
    /// Dialog in which the user chooses the factory-settings set the drive uses: the standard one
    /// (=S=) or the machine builder's one (OEM). It is shown through the function manager under
    /// cCustomizeFactorySettingsId.
    /// </summary>
    public class CustomizeFactorySettingsScreen : PSDialogBoxStandard
    {
        #region Constant Declaration

        /// <summary>
        /// Same brick path the other two dialogs use.
        /// </summary>
        private const string cFunctionManagerBrickPath = "ATV32#FunctionModule#FunctionModule.DD.UserFunctions";
        public const string cCustomizeFactorySettingsId = "CustomizeFactorySettingsId";

        #endregion

        /// <summary>
        /// Follows the same lookup and error rules as the confirmation dialogs. The service treats
        /// only mrOkS and mrOkOem as a choice, so mrNone, mrError and mrCancel all end the run
        /// without changes.
        /// </summary>
        public static ModalResult ShowModal(ArchitectureLayer.Architecture.IKernel kernel, object[] userData)
        {
            ModalResult result = ModalResult.mrNone;

            try
            {
                DD.FM.Architecture.FunctionsManagerBrick functionsManager = kernel.ElementsProvider.GetElement<DD.FM.Architecture.FunctionsManagerBrick>(cFunctionManagerBrickPath);

                if (functionsManager != null)
                {
                    object[] modalResults = functionsManager.DisplayComplexDialogBox(cCustomizeFactorySettingsId, userData);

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

        #region Constructors and Destructor

        /// <summary>
        /// mrOkS and mrOkOem are the two confirmed choices; the others are refusals.
        /// </summary>
        public enum ModalResult { mrCancel, mrOkS, mrOkOem, mrNone, mrError }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizeFactorySettingsScreen"/> class.
        /// </summary>
        public CustomizeFactorySettingsScreen()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            CommandBar.buttonHelp.Enabled = false;
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// userData[0] is the ModalResult whose option is preselected; mrOkOem selects the OEM
        /// option, anything else the standard one.
        /// </summary>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);
            this.Cursor = Cursors.Default;

            // Input that is not a ModalResult leaves the designer default, with the standard
            // option checked; e.g. userData[0] = mrOkS checks the standard option, and mrOkOem
            // checks the OEM one.
            if (userData != null && userData.Length > 0 && userData[0] is ModalResult)
            {
                rbOEMFactorySettings.Checked = ((ModalResult)userData[0] == ModalResult.mrOkOem);
                // Setting both buttons explicitly leaves exactly one option checked, whatever the
                // earlier state was.
                rbSchFactorySettings.Checked = !rbOEMFactorySettings.Checked;
            }
        }

        /// <summary>
        /// Answers the chosen option.
        /// </summary>
        protected override bool ValidateDialog()
        {
            // Reads the OEM radio button alone, so any state where it is unchecked answers mrOkS.
            this.Result[0] = rbOEMFactorySettings.Checked ? ModalResult.mrOkOem : ModalResult.mrOkS;
            return true;
        }

        /// <summary>
        /// Cancels the or close dialog.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
            // Cancel and close both answer mrCancel, which ShowCustomizeScreen treats as a
            // refusal.
            this.Result[0] = ModalResult.mrCancel;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the non client area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomizeFactorySettingsScreen));

            this.lblCustomizeFactorySettings = new System.Windows.Forms.Label();
            this.rbSchFactorySettings = new System.Windows.Forms.RadioButton();
            this.rbOEMFactorySettings = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();

            resources.ApplyResources(this.lblCustomizeFactorySettings, "lblCustomizeFactorySettings");
            this.lblCustomizeFactorySettings.Name = "lblCustomizeFactorySettings";
            resources.ApplyResources(this.rbSchFactorySettings, "rbSchFactorySettings");
            this.rbSchFactorySettings.Checked = true;
            this.rbSchFactorySettings.Name = "rbSchFactorySettings";
            resources.ApplyResources(this.rbOEMFactorySettings, "rbOEMFactorySettings");
            this.rbOEMFactorySettings.Name = "rbOEMFactorySettings";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCustomizeFactorySettings);
            this.Controls.Add(this.rbSchFactorySettings);
            this.Controls.Add(this.rbOEMFactorySettings);
            this.Name = "CustomizeFactorySettingsScreen";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Title = Atv32FactorySettings.Properties.Resources.FACTORY_SETTINGS_TITLE_DIALOGBOX;
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Label lblCustomizeFactorySettings;
        /// <summary>
        /// The standard option is checked in the designer, so the dialog opens with a choice made
        /// even without userData; ValidateDialog reads only rbOEMFactorySettings.
        /// </summary>
        private System.Windows.Forms.RadioButton rbSchFactorySettings;
        private System.Windows.Forms.RadioButton rbOEMFactorySettings;


        #endregion
    }
}
