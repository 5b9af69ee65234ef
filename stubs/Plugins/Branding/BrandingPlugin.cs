// Stand-in for the firm's branding plug-in: the main window's title and a blank placeholder logo.
using System.Drawing;
using MobosPC.Common.Plugin;

namespace SelneVel.Branding
{
    [MobosPCBrandingPlugin]
    public class BrandingPlugin : IMobosPCBrandingPlugin
    {
        public string MainFormTitle => "SelneVel - MOBOS QUANEVEL d.o.o.";

        public Image GetTopRightLogo()
        {
            return new Bitmap(367, 64);
        }
    }
}
