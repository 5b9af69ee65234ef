/*
 * Drives FullscreenPrintPreview through the Ui helpers. One test pages through a three-page
 * document with the toolbar buttons and checks the page counter and the 100% zoom. The other lists
 * one waiting document, prints from its preview and waits for a new PDF to appear. ShowDialog is
 * modal, so it is started with Ui.Post, and the test then polls with Ui.Wait until the dialog's
 * controls exist.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MobosPC.Common;
using SelneVel.SubForms;
using Xunit;

namespace SelneVel.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, not in parallel, so these never share
    /// the running program with other tests in it at the same moment.
    /// </summary>
    [Collection("program")]
    public class FullscreenPrintPreviewTests
    {
        [Fact]
        public void PreviewPagesThroughThreePageDocumentAt100Percent()
        {
            PrintDocument document = new PrintDocument();
            int page = 0;
            document.BeginPrint += (s, e) => page = 0;
            // BeginPrint resets the counter, so every rendering gives three pages: pages 1 and 2
            // set HasMorePages, and page 3 clears it when ++page reaches 3.
            document.PrintPage += (s, e) => e.HasMorePages = ++page < 3;
            FullscreenPrintPreview preview = null;
            Ui.Post(() =>
            {
                preview = new FullscreenPrintPreview { Document = document };
                preview.ShowDialog();
            });
            ToolStrip bar = Ui.Wait(() => preview?.Controls.Find("_toolStripMain", true).OfType<ToolStrip>().FirstOrDefault());
            ToolStripItem pageNum = bar.Items["_tbPageNum"];
            // The counter is filled only after the preview has rendered, so it is polled instead
            // of being read once.
            Assert.Equal("1/3", Ui.Wait(() => pageNum.Text == "1/3" ? pageNum.Text : null));
            Assert.Equal("100%", Ui.Get(() => bar.Items["_cmbZoom"].Text));
            Assert.Equal(1.0, Ui.Get(() => preview.Controls.Find("_ppControl", true).OfType<PrintPreviewControl>().First().Zoom));
            // Clicks and reads the counter in the same UI call, so the text returned belongs to
            // that click.
            string Click(string button)
            {
                return Ui.Get(() =>
                {
                    bar.Items[button].PerformClick();
                    return pageNum.Text;
                });
            }
            Assert.Equal("2/3", Click("_btnPageNext"));
            Assert.Equal("3/3", Click("_btnPageEnd"));
            Assert.Equal("2/3", Click("_btnPageBack"));
            Assert.Equal("1/3", Click("_btnPageStart"));
            Ui.Do(() => bar.Items["_btnClose"].PerformClick());
            Assert.False(Ui.Get(() => preview.Visible));
        }

        [Fact]
        public void PrintButtonSendsThePreviewedDocumentToTheDefaultPrinter()
        {
            // A single Head row with Status 8 is what the waiting-documents query lists, so the
            // preview should show one page, 1/1.
            Db.Run(Db.Main, "DELETE FROM Head");
            Db.Run(Db.Main, "INSERT INTO Head (Head, Firm, Status) VALUES ('D1', 1, 8)");
            Ui.CloseChildren();
            Ui.Do(() => InterFormCommunication.Singleton.PluginsSubFormsButtons[0].PerformClick());
            // Posted because the print item opens the preview modally and would otherwise block
            // the test.
            Ui.Post(() => Ui.MenuItem("Datoteka", "Natisni").PerformClick());
            Form preview = Ui.Wait(() => Application.OpenForms.OfType<FullscreenPrintPreview>().FirstOrDefault(f => f.Visible));
            ToolStrip bar = Ui.Get(() => preview.Controls.Find("_toolStripMain", true).OfType<ToolStrip>().First());
            Assert.Equal("1/1", Ui.Wait(() => bar.Items["_tbPageNum"].Text == "1/1" ? "1/1" : null));

            // CUPS-PDF, the default printer here, writes each job into the user's PDF folder.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Counts the PDFs in the folder, giving 0 while it does not exist yet, so a new job
            // shows as a rise in the count.
            Func<int> printed = () => Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Length : 0;
            int before = printed();
            Ui.Do(() => bar.Items["_btnPrint"].PerformClick());
            Assert.True(Ui.Wait(() => printed() > before, 30));
            Ui.CloseChildren();
        }
    }
}
