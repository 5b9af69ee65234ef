/*
 * Checks that the main window opens the plug-in form at index 0, sends print menu items to it, and
 * handles requests raised through InterFormCommunication.Singleton. Each test drives the program
 * shared by the "program" collection, running UI steps on its UI thread through Ui.Do, Ui.Get and
 * Ui.Post. Tests seed documents through Db.Run and call Ui.CloseChildren so no MDI child carries
 * over into the next test.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using MobosPC.Common;
using MobosPC.Common.Printing;
using Xunit;

namespace SelneVel.Tests
{
    /// <summary>The stand-in form plug-in from the Plugins folder, loaded by the main window as plug-in 0.</summary>
    [Collection("program")]
    public class PluginTests
    {
        private const string PluginForm = "MobosPC.SubForm.DocExportErrLog.DocExportErrLogForm";

        /// <summary>
        /// Matches plug-in forms by full type name and skips disposed ones, so a closed form that
        /// is still listed is not counted.
        /// </summary>
        private static Form[] PluginForms()
        {
            return Ui.Get(() => Ui.Main.MdiChildren.Where(f => f.GetType().FullName == PluginForm && !f.IsDisposed).ToArray());
        }

        [Fact]
        public void ButtonAndMenuEntryOpenThePluginFormOnceAndRefreshIt()
        {
            // Only the status 8 row is expected in the grid, so the count below is 1 (D1), not 2.
            Db.Run(Db.Main, "DELETE FROM Head");
            Db.Run(Db.Main, "INSERT INTO Head (Head, Firm, Status) VALUES ('D1', 1, 8), ('D2', 1, 3)");
            Ui.Do(() => InterFormCommunication.Singleton.PluginsSubFormsButtons[0].PerformClick());
            Form form = PluginForms().Single();
            // The plug-in form's caption is appended to the main window title.
            Assert.Equal("SelneVel - MOBOS QUANEVEL d.o.o. - Dokumenti v čakalnici", Ui.Get(() => Ui.Main.Text));
            Assert.Equal(DockStyle.Fill, Ui.Get(() => form.Dock));
            DataGridView grid = Ui.Get(() => Ui.Find<DataGridView>(form));
            // The placeholder row for new entries is excluded, so only data rows are counted.
            Assert.Equal(1, Ui.Get(() => grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow)));

            // Adds a second status 8 document, so after the menu entry runs, the same grid's table
            // should hold 2 rows (D1 and D3).
            Db.Run(Db.Main, "INSERT INTO Head (Head, Firm, Status) VALUES ('D3', 1, 8)");
            Ui.Do(() => Ui.MenuItem("Dokumenti", "Dokumenti v čakalnici").PerformClick());
            // Assert.Same proves the menu entry reuses and refreshes the open form rather than
            // creating another one.
            Assert.Same(form, PluginForms().Single());
            Assert.Equal(2, Ui.Get(() => ((System.Data.DataTable)grid.DataSource).Rows.Count));
            Ui.CloseChildren();
        }

        [Fact]
        public void PrintItemsReachTheActivePluginFormOnly()
        {
            // With no child open, Print and Print preview must open nothing besides the main
            // window.
            Ui.CloseChildren();
            Ui.Do(() => Ui.MenuItem("Datoteka", "Natisni").PerformClick());
            Ui.Do(() => Ui.MenuItem("Datoteka", "Predogled tiska").PerformClick());
            Assert.Empty(Ui.Get(() => Application.OpenForms.Cast<Form>().Where(f => f != Ui.Main && f.Visible).ToArray()));

            Ui.Do(() => InterFormCommunication.Singleton.PluginsSubFormsButtons[0].PerformClick());
            // Posted, not invoked, because it opens a modal preview that would block Invoke until
            // it closed.
            Ui.Post(() => Ui.MenuItem("Datoteka", "Natisni").PerformClick());
            Assert.NotNull(Ui.CloseDialog("FullscreenPrintPreview"));
            Ui.Do(() => Ui.MenuItem("Datoteka", "Predogled tiska").PerformClick());
            Assert.Single(Ui.Get(() => Ui.Main.MdiChildren.OfType<PrintPreviewForm>().ToArray()));
            Ui.Do(() => Ui.Main.MdiChildren.OfType<PrintPreviewForm>().Single().Close());
            // Reactivates the remaining plug-in form so that Page setup goes to it and not to the
            // closed preview.
            Ui.Do(() => Ui.Main.MdiChildren.Single().Activate());
            Ui.Post(() => Ui.MenuItem("Datoteka", "Priprava strani").PerformClick());
            Assert.NotNull(Ui.CloseDialog("DialogForm"));
            Ui.CloseChildren();
        }

        [Fact]
        public void PluginRequestsOpenItsFormAndOnePreviewWithToolbarsHidden()
        {
            Ui.CloseChildren();
            Ui.Do(() => InterFormCommunication.Singleton.RaiseCreateSubForm(0, true));
            Assert.True(Ui.Get(() => PluginForms().Single().Visible));

            ToolStrip toolbar = Ui.Get(() => Ui.Named<ToolStrip>("_mainToolStrip"));
            // The preview is requested twice, and Single over undisposed forms proves only one
            // preview stays open.
            Ui.Do(() => InterFormCommunication.Singleton.RaiseRequestPrintPreview(new PrintingSystem()));
            Ui.Do(() => InterFormCommunication.Singleton.RaiseRequestPrintPreview(new PrintingSystem()));
            PrintPreviewForm preview = Ui.Get(() => Ui.Main.MdiChildren.OfType<PrintPreviewForm>().Single(f => !f.IsDisposed));
            Assert.False(Ui.Get(() => toolbar.Visible));
            Ui.Do(() => preview.Close());
            // Wait polls because the toolbar may come back only after the close has been
            // processed; it returns false on timeout.
            Assert.True(Ui.Wait(() => toolbar.Visible));
            Ui.CloseChildren();
        }
    }
}
