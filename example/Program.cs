/*
 * Starts the example program through an application proxy and, once the proxy raises Startup,
 * shows one message box listing what the library read: start command, module, directories,
 * database, cultures and product version. Main only builds and runs the proxy; OnStartup does all
 * the work and then asks the proxy to shut down.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Telbetra.Framework.ApplicationServices.Configuration;
using Telbetra.Framework.ApplicationServices.Resources;
using Telbetra.Framework.ApplicationServices.Windows;

namespace Telbetra.Framework.ApplicationServices.Example
{
    /// <summary>
    /// A Windows Forms program that starts through the application proxy and shows what the library read from
    /// its start command and db.ini.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Passed to the proxy at construction and read back through proxy.ModuleKey to pick the
        /// database connection.
        /// </summary>
        private const String ModuleKey = "kbs";

        /// <summary>
        /// Windows Forms needs the main thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            using (ApplicationProxy proxy = new ApplicationProxy(ApplicationProxyType.Forms, ModuleKey))
            {
                // Subscribed before Run, so the handler is registered before the proxy begins
                // running.
                proxy.Startup += Program.OnStartup;
                proxy.Run();
            }
        }

        private static void OnStartup(Object sender, EventArgs e)
        {
            // The handler assumes it is attached only to an ApplicationProxy's Startup; any other
            // sender throws InvalidCastException here.
            ApplicationProxy proxy = (ApplicationProxy)sender;
            StartInfo startInfo = StartInfo.Instance;
            // The connection is chosen by the module key together with the mandator of the start
            // command.
            DataConnection connection = proxy.DataSettings.GetConnection((String)proxy.ModuleKey, startInfo.Mandator);

            String[] details = new String[]
            {
                "Start command: " + startInfo,
                "Module: " + proxy.ModuleName.FullName + " (" + proxy.ModuleKey + ")",
                "Mandator directory: " + Paths.GetDirectory(ApplicationDirectory.Mandator),
                "User temp directory: " + Paths.GetDirectory(ApplicationDirectory.UserTemp),
                "Temp directory: " + Paths.GetDirectory(ApplicationDirectory.Temp),
                "Database: " + connection.DatabaseName.Resolve() + " on " + connection.ServerName.Resolve(),
                "UI culture: " + Thread.CurrentThread.CurrentUICulture.Name,
                "Data culture: " + proxy.DataSettings.Culture + " (" + Thread.CurrentThread.CurrentCulture.Name + ")",
                "Product version: " + ProductVersion.GetComplete() + ", hotfix " + ProductVersion.GetHotfixStatus(),
            };
            // The welcome line comes from the SYS_WELCOME resource with the user name as its
            // argument.
            DetailMessageBox.Show(proxy.ModuleDescription, ResourceManager.Default.GetString("SYS_WELCOME", startInfo.UserName),
                details, MessageBoxIcon.Information, DetailMessageBoxOptions.StartExpanded);

            // Called after the message box call returns, so the example does nothing beyond
            // showing these details.
            proxy.Shutdown();
        }
    }
}
