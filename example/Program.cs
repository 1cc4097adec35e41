// Starts the plug-in as the host would: a window whose button runs "Customize factory settings"
// on the same service instance each time, and whose check box connects or disconnects the drive.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Atv32FactorySettingsExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Host host = new Host();
            host.Drive.Connected = true;
            host.Progress.Changed += delegate { Console.WriteLine("[status bar] progress " + host.Progress.Value); };
            host.CurrentOperation.Changed += delegate { Console.WriteLine("[status bar] operation \"" + host.CurrentOperation.Value + "\""); };

            Form window = new Form { Text = "Drive configuration", ClientSize = new Size(300, 100) };
            Button run = new Button { Text = "Customize factory settings", Location = new Point(16, 16), AutoSize = true };
            CheckBox connected = new CheckBox { Text = "Drive connected", Checked = true, Location = new Point(16, 60), AutoSize = true };
            run.Click += delegate
            {
                host.Service.Run();
                Console.WriteLine("[model] CGTY = " + host.Cgty.AsString());
            };
            connected.CheckedChanged += delegate
            {
                host.Drive.Connected = connected.Checked;
                Console.WriteLine("[drive] " + (connected.Checked ? "connected" : "disconnected"));
            };
            window.Controls.Add(run);
            window.Controls.Add(connected);
            Application.Run(window);
        }
    }
}
