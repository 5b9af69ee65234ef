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
            ToolStrip toolbar = Ui.Get(() => Ui.Main.Controls.OfType<ToolStrip>().First(t => !(t is MenuStrip)));
            Assert.Contains(Ui.Get(() => toolbar.Items.Cast<ToolStripItem>().Select(i => i.Text).ToList()), t => t == "Izhod iz programa");
            Assert.Equal(ToolStripManager.Renderer.GetType(), typeof(CustomRenderer));
            var file = Ui.Get(() => Ui.MenuItem("Datoteka").DropDownItems.Cast<ToolStripItem>().ToList());
            Assert.IsType<ToolStripSeparator>(file[file.Count - 2]);
            Assert.Equal("IZHOD", file.Last().Text);
        }

        [Fact]
        public void BrandingPluginSetsTitleAndLogo()
        {
            Assert.StartsWith("SelneVel - MOBOS QUANEVEL d.o.o.", Ui.Get(() => Ui.Main.Text));
            Assert.Equal(367, Ui.Get(() => Ui.Find<PictureBox>(Ui.Main).Image.Width));
        }
    }
}
