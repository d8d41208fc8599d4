/*
 * Exercises ApplicationProxy from a test runner. Each test writes a db.ini into the base
 * directory, creates a proxy for the "kbs" module and checks what the proxy sets up: the current
 * proxy, thread cultures, resources, error dialogs, startup and exit events, statistics logging
 * and directory paths. Dispose restores the thread cultures, disposes any proxy still current and
 * removes the files the tests write, so each test starts without a proxy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Telbetra.Framework.ApplicationServices.Globalization;
using Telbetra.Framework.ApplicationServices.Resources;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    /// <summary>
    /// Runs the proxy on a db.ini for the mandator of the test process's start command ("default").
    /// </summary>
    public class ApplicationProxyTests : IDisposable
    {
        private const String DbIni = "[version]\nversionproductid=7.15\ndatalang=en\ndatacountry=USA\ndefaultmandant=default\n\n" +
            "[MANDANTEN]\ndefault=Default\n\n[kbs@default]\ndatabase=KBS\nadminexe=Admin\ndatapath=<alluser>/telbetra/default\n";

        private static readonly String BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        private readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo m_UICulture = Thread.CurrentThread.CurrentUICulture;

        public ApplicationProxyTests()
        {
            // Written before each test because the proxy reads its data settings from this file
            // when it is constructed.
            File.WriteAllText(Path.Combine(BaseDirectory, "db.ini"), DbIni);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = this.m_Culture;
            Thread.CurrentThread.CurrentUICulture = this.m_UICulture;
            if (ApplicationProxy.Current != null)
                ApplicationProxy.Current.Dispose();
            // File.Delete does nothing for a file that is not there, so tests that write no
            // statistics files still clean up.
            foreach (String file in new[] { "db.ini", "Statistics.ini", "Statistics.log" })
                File.Delete(Path.Combine(BaseDirectory, file));
        }

        [Fact]
        public void OneProxyAtATimeSetsCulturesAndResources()
        {
            ApplicationProxy proxy = new ApplicationProxy(ApplicationProxyType.Forms, "kbs");

            Assert.Same(proxy, ApplicationProxy.Current);
            Assert.Equal("KBS", proxy.ModuleKey.Value);
            // The description comes from the running process, so this expectation holds under the
            // xunit console runner.
            Assert.Equal("xunit.console", proxy.ModuleDescription);
            // The UI culture is German, while the culture and data culture follow datalang and
            // datacountry from db.ini, giving "en" and "USA-en".
            Assert.Equal("de", ((SpecialCulture)Thread.CurrentThread.CurrentUICulture).ToString());
            Assert.Equal("en", ((SpecialCulture)Thread.CurrentThread.CurrentCulture).ToString());
            Assert.Equal("USA-en", proxy.DataSettings.Culture.ToString());
            Assert.Equal("Hilfe", ResourceManager.Default.GetString("HILFE"));
            // Only one proxy may exist at a time, so a second one throws while the first is
            // current.
            Assert.Throws<InvalidOperationException>(() => new ApplicationProxy(ApplicationProxyType.Forms, "kbs"));
            // Forcing a collection and running pending finalizers checks that nothing finalized
            // here, such as the instance whose constructor threw, clears Current while the first
            // proxy is still alive.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Same(proxy, ApplicationProxy.Current);

            proxy.Dispose();
            Assert.Null(ApplicationProxy.Current);
            using (ApplicationProxy again = new ApplicationProxy(ApplicationProxyType.Forms, "kbs"))
            {
                Assert.Same(again, ApplicationProxy.Current);
                // The disposed proxy has let go of the error handlers, so an error is shown once.
                Assert.Single(DetailMessageBoxTests.AnswerDialogs(() => Application.OnThreadException(new Exception("Once")), dialog => { }));
            }
        }

        [Fact]
        public void StartupShutdownAndExitWithStatistics()
        {
            // StatisticsActive=1 turns statistics on, so running the proxy writes a log line that
            // starts with the module description and a tab.
            File.WriteAllText(Path.Combine(BaseDirectory, "Statistics.ini"), "[Settings]\nStatisticsActive=1\n");
            Int32 exits = 0;
            using (ApplicationProxy proxy = new ApplicationProxy(ApplicationProxyType.Forms, "kbs"))
            {
                // Shutting down from the Startup handler makes Run return at once, and Exit must
                // still fire exactly once.
                proxy.Startup += (sender, e) => ((ApplicationProxy)sender).Shutdown();
                proxy.Exit += (sender, e) => exits++;
                proxy.Run();
            }

            Assert.Equal(1, exits);
            Assert.StartsWith("xunit.console\t", File.ReadAllText(Path.Combine(BaseDirectory, "Statistics.log")));
        }

        [Fact]
        public void RunShowsUnhandledExceptionsInTheDetailMessageBoxUntilTheFormCloses()
        {
            using (ApplicationProxy proxy = new ApplicationProxy(ApplicationProxyType.Forms, "kbs"))
            using (Form form = new Form())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                String message = null, details = null;
                // Painting throws until a dialog has been inspected, so the first paint raises an
                // unhandled exception for the proxy to show and later paints pass.
                form.Paint += (sender, e) => { if (message == null) throw new InvalidOperationException("Broken on purpose"); };
                // This timer closes the form only after the dialog's details have been read, which
                // ends Run. Both timers tick inside the message loop that Run pumps.
                closer.Tick += (sender, e) => { if (details != null) form.Close(); };
                closer.Start();
                List<String> captions = DetailMessageBoxTests.AnswerDialogs(() => proxy.Run(form), dialog =>
                {
                    message = DetailMessageBoxTests.Find(dialog, "m_LabelMessage").Text;
                    details = DetailMessageBoxTests.Find(dialog, "m_TextBoxDetails").Text;
                });

                Assert.Contains("xunit.console", captions);
                Assert.Equal("Broken on purpose", message);
                Assert.Contains("System.InvalidOperationException: Broken on purpose", details);
                // Closing a form shown this way disposes it.
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void PathsNameTheMandatorAndTempDirectoriesOfTheModule()
        {
            String temp = Path.Combine(Path.GetTempPath(), "proxy-temp");
            // TEMP is pointed at a known folder so the expected temporary directory can be built
            // here.
            Environment.SetEnvironmentVariable("TEMP", temp);
            using (new ApplicationProxy(ApplicationProxyType.Forms, "kbs"))
            {
                // The <alluser> placeholder in the data path resolves to the common application
                // data folder, and the rest of the path is kept as written.
                String mandator = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/telbetra/default";
                Assert.Equal(mandator, Paths.GetDirectory(ApplicationDirectory.Mandator));
                Assert.Equal(Path.Combine(mandator, "UserTemp"), Paths.GetDirectory(ApplicationDirectory.UserTemp));
                // The temp directory nests, under TEMP, a fixed folder, the product version 7.15
                // from db.ini, the mandator, the module key and an empty process chain.
                Assert.Equal(Path.Combine(temp, "Telbetra", "7.15", "default", "KBS", ProcessChain.Empty.ToString()), Paths.GetDirectory(ApplicationDirectory.Temp));
            }
        }
    }
}
