// Stand-in for the host's dialog library. The real library cannot be had: PSDialogBoxStandard is
// a plain Windows Forms dialog with a command bar of OK / Cancel / Help buttons, calling
// SetUserData, ValidateDialog and CancelOrCloseDialog as the host's dialogs do.
using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.GUIComponents.BaseContainer;

namespace GUILibraryInterfaces.Common
{
    /// <summary>Binds a widget property to a model attribute; kept, not used, here.</summary>
    public class PropertyModel
    {
        public enum OperationValue { None, SET }

        public string AttributeName { get; set; }
        public string AttributeType { get; set; }
        public OperationValue Operation { get; set; }
    }
}

namespace GUILibraryInterfaces.GUIComponents.BaseContainer
{
    public class CommandBar : FlowLayoutPanel
    {
        public readonly Button buttonOK = new Button { Name = "buttonOK", Text = "OK", AutoSize = true };
        public readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", AutoSize = true };
        public readonly Button buttonHelp = new Button { Name = "buttonHelp", Text = "Help", AutoSize = true };

        public CommandBar()
        {
            FlowDirection = FlowDirection.RightToLeft;
            AutoSize = true;
            Padding = new Padding(6);
            Controls.AddRange(new Control[] { buttonHelp, buttonCancel, buttonOK });
        }
    }
}

namespace GUILibraryInterfaces.DialogBox
{
    public enum DialogBoxStyle { OKCancel, OKOnly }

    public class PSDialogBoxStandard : Form
    {
        private DialogBoxStyle dialogBoxStyle;

        public PSDialogBoxStandard()
        {
            CommandBar = new CommandBar { Dock = DockStyle.Bottom };
            Controls.Add(CommandBar);
            PSBackColor = new PropertyModel();
            PSVisible = new PropertyModel();
            PSWidgetIdentifer = new PropertyModel();
            Result = new object[] { (int)DialogResult.None };
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            AcceptButton = CommandBar.buttonOK;
            CancelButton = CommandBar.buttonCancel;
            CommandBar.buttonOK.Click += delegate
            {
                Result[0] = (int)DialogResult.OK;
                if (ValidateDialog())
                {
                    DialogResult = DialogResult.OK;
                }
            };
        }

        public CommandBar CommandBar { get; private set; }
        /// <summary>What the dialog answers; element 0 is its modal result.</summary>
        public object[] Result { get; private set; }
        public PropertyModel PSBackColor { get; private set; }
        public PropertyModel PSVisible { get; private set; }
        public PropertyModel PSWidgetIdentifer { get; private set; }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public DialogBoxStyle DialogBoxStyle
        {
            get { return dialogBoxStyle; }
            set
            {
                dialogBoxStyle = value;
                CommandBar.buttonCancel.Visible = value != DialogBoxStyle.OKOnly;
            }
        }

        public virtual void SetUserData(params object[] userData)
        {
            Result = new object[] { (int)DialogResult.None };
        }

        protected virtual bool ValidateDialog()
        {
            return true;
        }

        protected virtual void CancelOrCloseDialog()
        {
            Result[0] = (int)DialogResult.Cancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                CancelOrCloseDialog();
            }
            base.OnFormClosing(e);
        }
    }
}
