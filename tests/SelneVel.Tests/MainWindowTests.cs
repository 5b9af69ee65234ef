using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelneVel.Tests
{
    [Collection("program")]
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowShowsToolbarAndFileMenu()
        {
            ToolStrip toolbar = Ui.Get(() => Ui.Named<ToolStrip>("_mainToolStrip"));
            Assert.Contains(Ui.Get(() => toolbar.Items.Cast<ToolStripItem>().Select(i => i.Text).ToList()), t => t == "Izhod iz programa");
            Assert.IsType<CustomRenderer>(ToolStripManager.Renderer);
            var file = Ui.Get(() => Ui.MenuItem("Datoteka").DropDownItems.Cast<ToolStripItem>().ToList());
            Assert.IsType<ToolStripSeparator>(file[file.Count - 2]);
            Assert.Equal("IZHOD", file.Last().Text);
        }

        [Fact]
        public void BrandingPluginSetsTitleAndLogo()
        {
            Assert.StartsWith("SelneVel - MOBOS QUANEVEL d.o.o.", Ui.Get(() => Ui.Main.Text));
            Assert.Equal(367, Ui.Get(() => Ui.Named<PictureBox>("_pbLogo").Image.Width));
        }

        [Fact]
        public void F1ShowsMainWindowHelp()
        {
            // A real key press on the X display, as a user's, with the main window focused.
            Ui.CloseChildren();
            Ui.Do(() => Ui.Main.Focus());
            // xdotool's search does not match letters such as "č" that an opened plug-in form's
            // title may have added, so the title is matched up to the first of them.
            string title = new string(Ui.Get(() => Ui.Main.Text).TakeWhile(c => c < 128).ToArray());
            System.Diagnostics.Process.Start("xdotool", "search --name \"^" + title + "\" windowfocus --sync mousemove --window %1 300 300 key F1").WaitForExit();
            Assert.Equal(System.IO.File.ReadAllText("Help/MainForm.txt"), Ui.CloseMessageBox());
        }
    }
}
