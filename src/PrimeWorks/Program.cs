/*
 * Starts the application only when no other process with the same name is running. It runs the
 * main form from PWMain.Singleton until that form closes, then asks the plug-in host to save the
 * database. Any exception in that sequence ends in a message box showing only its message.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using PrimeWorks.PlugIn;
using PrimeWorks.CommonLib;
using Valmebex.Utilities;
using System.Diagnostics;

namespace PrimeWorks
{
    public class Program
    {
        public static ResourceManagerEx resourceManager = new ResourceManagerEx("PrimeWorks.Language", Assembly.GetExecutingAssembly());
        private const string DEV_MODE_COMMAND_PARAM = "-DEV";

        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.ToUpper() == DEV_MODE_COMMAND_PARAM)
                {
                }
            }

            Process currentProcess = Process.GetCurrentProcess();

            // The count includes this process, so 1 means no other instance is running; otherwise
            // the user is told so and Main returns.
            if (Process.GetProcessesByName(currentProcess.ProcessName).Length == 1)
            {
                Application.EnableVisualStyles();
                PlugCmd l_plugCmdSaveDatabase = null;

                try
                {
                    SystemSettings.Instance.Application = SystemSettings.AppType.primeWorks;

                    Valmebex.Utilities.ErrorLogger.Open();
                    PWMain.Singleton.Instance.FormTop.ShowSplash();
                    Application.Run(new ApplicationContext(PWMain.Singleton.Instance.FormTop));
                    // Application.Run blocks until the main form closes, so this command, built
                    // with the DataBase and savedatabase arguments, is issued only at shutdown.
                    l_plugCmdSaveDatabase = new PlugCmd(null, "DataBase", "savedatabase", null);
                    PWMain.Singleton.Instance.Host.Execute(l_plugCmdSaveDatabase);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, resourceManager.GetString("srPrimeWorks"));
                }
            }
            else
            {
                MessageBox.Show(currentProcess.ProcessName + resourceManager.GetString("srIsAlreadyRunning"), currentProcess.ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
