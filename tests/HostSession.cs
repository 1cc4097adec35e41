using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Atv32FactorySettingsExample;
using DD.FM.Architecture;
using GUILibraryInterfaces.DialogBox;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Atv32FactorySettings.Tests
{
    /// <summary>
    /// The start's host with a connected drive, and a user who answers each dialog the functions
    /// manager shows: "S" or "OEM" picks that option and confirms, "OK" confirms as shown, "Cancel"
    /// refuses. Every dialog shown is recorded with the text it shows.
    /// </summary>
    public class HostSession
    {
        public readonly Host Host = new Host();
        public readonly List<string> Dialogs = new List<string>();
        public readonly List<string> Texts = new List<string>();
        private readonly Queue<string> answers = new Queue<string>();

        public HostSession()
        {
            Host.Drive.Connected = true;
            Host.FunctionsManager.DialogBoxShown += Answer;
        }

        /// <summary>Queues the answers to the next dialogs.</summary>
        public void Expect(params string[] dialogAnswers)
        {
            foreach (string answer in dialogAnswers)
            {
                answers.Enqueue(answer);
            }
        }

        /// <summary>Runs the function once, answering its dialogs in order.</summary>
        public void Run(params string[] dialogAnswers)
        {
            Expect(dialogAnswers);
            Host.Service.Run();
            Assert.Empty(answers);
        }

        private void Answer(string id, PSDialogBoxStandard dialog)
        {
            Dialogs.Add(id);
            Label text = dialog is ErrorMessageDisplayPanel ? null : dialog.Controls.OfType<Label>().First();
            Texts.Add(text == null ? ((ErrorMessageDisplayPanel)dialog).Message : text.Text);
            string answer = answers.Count > 0 ? answers.Dequeue() : "Cancel";
            if (answer == "S" || answer == "OEM")
            {
                ((RadioButton)dialog.Controls.Find(answer == "S" ? "rbSchFactorySettings" : "rbOEMFactorySettings", true)[0]).Checked = true;
            }
            (answer == "Cancel" ? dialog.CommandBar.buttonCancel : dialog.CommandBar.buttonOK).PerformClick();
        }
    }
}
