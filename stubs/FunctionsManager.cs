// Stand-in for the host's functions manager, its function-service base and its wait dialog. The
// real host cannot be had: dialogs are registered under an id and shown modally by that id, and
// the host's own "ErrorMessageDisplayPanel" shows an error message.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using DD.SysDev.Device;
using GUILibraryInterfaces.DialogBox;

namespace DD.FM.Architecture
{
    public class FunctionsManagerBrick
    {
        public const string ErrorMessageDisplayPanelId = "ErrorMessageDisplayPanel";

        private readonly Dictionary<string, Func<PSDialogBoxStandard>> dialogBoxes = new Dictionary<string, Func<PSDialogBoxStandard>>();

        public FunctionsManagerBrick()
        {
            RegisterDialogBox(ErrorMessageDisplayPanelId, () => new ErrorMessageDisplayPanel());
        }

        /// <summary>Raised once a dialog is on screen, with its id; an automated user answers it here.</summary>
        public event Action<string, PSDialogBoxStandard> DialogBoxShown;

        public void RegisterDialogBox(string id, Func<PSDialogBoxStandard> create)
        {
            dialogBoxes[id] = create;
        }

        public object[] DisplayComplexDialogBox(string id, object[] userData)
        {
            return Display(id, userData, FormBorderStyle.FixedDialog);
        }

        public object[] DisplayComplexDialogBoxNoBorder(string id, object[] userData)
        {
            return Display(id, userData, FormBorderStyle.None);
        }

        private object[] Display(string id, object[] userData, FormBorderStyle border)
        {
            using (PSDialogBoxStandard dialog = dialogBoxes[id]())
            {
                dialog.FormBorderStyle = border;
                dialog.SetUserData(userData);
                dialog.Shown += delegate
                {
                    if (DialogBoxShown != null)
                    {
                        DialogBoxShown(id, dialog);
                    }
                };
                Console.WriteLine("[functions manager] dialog " + id);
                dialog.ShowDialog();
                Console.WriteLine("[functions manager] dialog " + id + " answered " + dialog.Result[0]);
                return dialog.Result;
            }
        }
    }

    /// <summary>The host's panel for an error message: userData[0] is the message.</summary>
    public class ErrorMessageDisplayPanel : PSDialogBoxStandard
    {
        private readonly Label message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.DarkRed };

        public ErrorMessageDisplayPanel()
        {
            Controls.Add(message);
            ClientSize = new Size(320, 110);
            DialogBoxStyle = DialogBoxStyle.OKOnly;
        }

        public string Message { get { return message.Text; } }

        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);
            message.Text = userData != null && userData.Length > 0 ? Convert.ToString(userData[0]) : "";
            Console.WriteLine("[error panel] " + message.Text);
        }
    }

    /// <summary>A function the host runs from its menu: Run calls BeforeRun, then ExecuteFunction.</summary>
    public abstract class FunctionService
    {
        protected IKernel kernel;
        protected string functionModelId;

        protected FunctionService(string serviceId, string functionModelId, IArchitectureElement serviceOwner)
        {
            this.functionModelId = functionModelId;
            kernel = serviceOwner.Kernel;
        }

        public virtual bool BeforeRun(params object[] arguments)
        {
            return true;
        }

        protected abstract bool ExecuteFunction();

        public bool Run(params object[] arguments)
        {
            return BeforeRun(arguments) && ExecuteFunction();
        }
    }
}

namespace ATV32FunctionsTools
{
    /// <summary>The host's "please wait" window, shown while a function works on a device.</summary>
    public class PleaseDialogBoxManager
    {
        private readonly DeviceBrick device;
        private Form waitDialog;

        public PleaseDialogBoxManager(DeviceBrick device)
        {
            this.device = device;
        }

        public void LaunchWaitDialogBox()
        {
            waitDialog = new Form { Text = device.Name, FormBorderStyle = FormBorderStyle.FixedToolWindow, ControlBox = false,
                StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(240, 60), ShowInTaskbar = false };
            waitDialog.Controls.Add(new Label { Text = "Please wait...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            waitDialog.Show();
            waitDialog.Refresh();
            Console.WriteLine("[wait dialog] shown");
        }

        public void CloseWaitDialogBox()
        {
            if (waitDialog != null)
            {
                waitDialog.Close();
                waitDialog.Dispose();
                waitDialog = null;
                Console.WriteLine("[wait dialog] closed");
            }
        }
    }
}
