// The console host stand-in: plays the part of the management console that loads the extension
// (GUIDE "The stand-ins, decided", point 2), and nothing more.
using System;
using System.IO;
using System.Windows.Forms;

namespace PasswordManagerConsoleHost
{
    /// <summary>
    /// Starts the console: PasswordManagerConsole.exe [folder]. The folder holds the saved console
    /// state (console.state); it is the user's application-data folder's
    /// Obrotro/PasswordManagerConsole unless given. It is also handed to the extension as the
    /// application's "DataDirectory", under which the configuration pages propose the store folder.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The name of the state file in the console's folder.
        /// </summary>
        private const string c_stateFileName = "console.state";

        [STAThread]
        private static int Main(string[] args)
        {
            string folder = (args.Length > 0)
                ? Path.GetFullPath(args[0])
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Path.Combine("Obrotro", "PasswordManagerConsole"));
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ConsoleHost host = new ConsoleHost(Path.Combine(folder, c_stateFileName));
            return host.Run() ? 0 : 1;
        }
    }
}
