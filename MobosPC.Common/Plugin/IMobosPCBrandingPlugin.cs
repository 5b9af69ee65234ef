using System.Drawing;

namespace MobosPC.Common.Plugin
{
    /// <summary>
    /// A plug-in that gives the main window its logo and title.
    /// </summary>
    public interface IMobosPCBrandingPlugin
    {
        Image GetTopRightLogo();
        string MainFormTitle { get; }
    }
}
