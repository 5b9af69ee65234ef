using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelneVel.Tests
{
    /// <summary>
    /// Starts the program as a user does, through Program.Main on its own UI thread, and runs
    /// the tests' steps on that thread. It ends the program through the exit menu item.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        private readonly Thread _program;

        public ProgramFixture()
        {
            PajekConfig.Write();
            _program = new Thread(() => AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location));
            _program.SetApartmentState(ApartmentState.STA);
            _program.Start();
            Ui.Main = Ui.Wait(() => Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.IsHandleCreated && f.Visible), 60);
        }

        /// <summary>Ends the program by IZHOD and waits for its print worker's last pass.</summary>
        public void Dispose()
        {
            Ui.Post(() => Ui.MenuItem("Datoteka", "IZHOD").PerformClick());
            _program.Join(30000);
            Ui.Main = null;
            Thread.Sleep(3500);
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }

    internal static class Ui
    {
        public static MainForm Main;

        public static T Get<T>(Func<T> func)
        {
            return (T)Main.Invoke(func);
        }

        public static void Do(Action action)
        {
            Main.Invoke(action);
        }

        /// <summary>Runs a step that may open a modal dialog, without waiting for it.</summary>
        public static void Post(Action action)
        {
            Main.BeginInvoke(action);
        }

        /// <summary>Polls the function on the UI thread until it gives a value, or the time is up.</summary>
        public static T Wait<T>(Func<T> func, int seconds = 15)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                T value = Main == null ? func() : Get(func);
                if (!EqualityComparer<T>.Default.Equals(value, default(T)) || DateTime.Now > until)
                    return value;
                Thread.Sleep(100);
            }
        }

        public static void CloseChildren()
        {
            Do(() =>
            {
                foreach (Form child in Main.MdiChildren)
                    child.Close();
            });
        }

        /// <summary>A control of the main window by its designer name.</summary>
        public static T Named<T>(string name) where T : Control
        {
            return (T)Main.Controls.Find(name, true)[0];
        }

        public static ToolStripMenuItem MenuItem(params string[] path)
        {
            ToolStripItemCollection items = Named<MenuStrip>("_toolStripMainMenu").Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Waits for an open form of the given type name, closes it and gives it back.</summary>
        public static Form CloseDialog(string typeName, int seconds = 15)
        {
            Form form = Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible), seconds);
            if (form != null)
                Do(() => form.Close());
            return form;
        }

        /// <summary>Waits for a message box, closes it and gives its text.</summary>
        public static string CloseMessageBox(int seconds = 15)
        {
            Form box = CloseDialog("MessageBoxForm", seconds);
            return box == null ? null : (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }
    }

    /// <summary>
    /// Writes the PAJEK Config.xml that the print worker reads on every pass. With
    /// PRINTDevicesReports off, a pass does not touch the window, so the program can end at any time.
    /// </summary>
    internal static class PajekConfig
    {
        public const string FileName = "/usr/share/PAJEK/Config.xml";

        public static void Write(bool printDevicesReports = false, bool bigPrinter = true)
        {
            System.IO.File.WriteAllText(FileName + ".new", "<NewDataSet><ProgramSettings>"
                + (bigPrinter ? "<BigPrinter>BigPrinter</BigPrinter>" : "")
                + "<DatabasePajekConnectionString>" + System.Security.SecurityElement.Escape(Db.Pajek) + "</DatabasePajekConnectionString>"
                + "<PRINTDevicesReports>" + printDevicesReports + "</PRINTDevicesReports></ProgramSettings></NewDataSet>");
            System.IO.File.Replace(FileName + ".new", FileName, null);
        }
    }

    /// <summary>The stand-in MariaDB databases that stubs/db/setup.sh creates.</summary>
    internal static class Db
    {
        public const string Main = "DSN=SelneVel;UID=selnevel;PWD=selnevel";
        public const string Pajek = "Driver={MariaDB Unicode};Server=localhost;Database=pajek;UID=selnevel;PWD=selnevel";

        public static object Run(string connectionString, string sql, params object[] values)
        {
            using (OdbcConnection connection = new OdbcConnection(connectionString))
            using (OdbcCommand command = new OdbcCommand(sql, connection))
            {
                connection.Open();
                foreach (object value in values)
                    command.Parameters.AddWithValue("?", value);
                return command.ExecuteScalar();
            }
        }
    }
}
