/*
 * Checks that the first start encrypts the DatabaseUID and DatabasePWD settings in
 * SelneVel.exe.config, a second start leaves the file unchanged, and the hub still gets plain
 * values. Each start runs in a new AppDomain based on a temp copy of the test output folder, so
 * the program reads and rewrites that copy's config. StartProbe derives from MarshalByRefObject,
 * so Start runs inside that domain and only its result string crosses back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MobosPC.Common;
using Xunit;

namespace SelneVel.Tests
{
    public class StartTests
    {
        /// <summary>Starts the program in the application domain it is made in, and ends it by IZHOD once its window is up.</summary>
        public class StartProbe : MarshalByRefObject
        {
            /// <summary>
            /// Returns the hub's DSN, UID and PWD joined by semicolons, "did not start" if the
            /// program ended without a visible main window, or "did not end" if it ran past 60
            /// seconds.
            /// </summary>
            public string Start()
            {
                string hub = "did not start";
                Thread thread = new Thread(() =>
                {
                    // Set to null first so the lambda can refer to itself and unsubscribe.
                    EventHandler idle = null;
                    idle = (sender, e) =>
                    {
                        MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
                        if (form == null)
                            return;
                        // Unsubscribes on the first idle with a visible window, so exit is clicked
                        // only once.
                        Application.Idle -= idle;
                        InterFormCommunication h = InterFormCommunication.Singleton;
                        hub = h.DatabaseDSN + ";" + h.DatabaseUID + ";" + h.DatabasePWD;
                        // Ui is static per domain, so Main must be set here for Ui.MenuItem to
                        // find the menu.
                        Ui.Main = form;
                        Ui.MenuItem("Datoteka", "IZHOD").PerformClick();
                    };
                    Application.Idle += idle;
                    // Blocks until the program exits, which the IZHOD click causes.
                    AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location);
                });
                // Windows Forms needs a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                if (!thread.Join(60000))
                    return "did not end";
                // The print worker ends after its sleep; the domain is unloaded after it.
                Thread.Sleep(3500);
                return hub;
            }
        }

        private static string StartIn(string dir)
        {
            AppDomain domain = AppDomain.CreateDomain("start", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = Path.Combine(dir, "SelneVel.exe.config") });
            try
            {
                // Loads the test assembly from the copy into the new domain and returns a proxy to
                // the probe there.
                return ((StartProbe)domain.CreateInstanceFromAndUnwrap(Path.Combine(dir, "SelneVel.Tests.dll"), typeof(StartProbe).FullName)).Start();
            }
            finally
            {
                // Unloaded in finally so a failed start does not leave the domain behind.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void StartEncryptsLoginOnceAndHandsPlainValuesToHub()
        {
            string dir = Path.Combine(Path.GetTempPath(), "selnevel-start-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            string config = Path.Combine(dir, "SelneVel.exe.config");
            XmlDocument xml = new XmlDocument();
            xml.Load(config);
            // Both settings start as plain text "selnevel".
            foreach (string name in new[] { "DatabaseUID", "DatabasePWD" })
                xml.SelectSingleNode("//setting[@name='" + name + "']/value").InnerText = "selnevel";
            xml.Save(config);
            // The default config keeps the print worker idle during both starts.
            PajekConfig.Write();

            Assert.Equal("SelneVel;selnevel;selnevel", StartIn(dir));
            string encrypted = File.ReadAllText(config);
            // Exactly two values must now start with [cryptData] followed by text with no [ or <.
            Assert.Equal(2, Regex.Matches(encrypted, @"<value>\[cryptData\][^\[<]+</value>").Count);

            // The second start must decrypt the same values and leave the file byte for byte
            // unchanged, so values that are already encrypted are not encrypted again.
            Assert.Equal("SelneVel;selnevel;selnevel", StartIn(dir));
            Assert.Equal(encrypted, File.ReadAllText(config));
            Directory.Delete(dir, true);
        }
    }
}
