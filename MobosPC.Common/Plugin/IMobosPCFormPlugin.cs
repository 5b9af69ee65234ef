using System.Collections.Generic;
using System.Windows.Forms;

namespace MobosPC.Common.Plugin
{
    /// <summary>
    /// A plug-in that gives the main window a form, its toolbar button and its menu entry.
    /// </summary>
    public interface IMobosPCFormPlugin
    {
        string FormTypeFullName { get; }
        string FormTitle { get; }
        bool ModalWindow { get; }
        bool ShowInToolbar { get; }
        object PluginButtonImage { get; }
        /// <summary>A path of menu texts; the last one opens the form.</summary>
        List<string> FormMainMenuLocation { get; }
        string MOBOSConnString { set; }
        Form GetForm();
        void RefreshFormData();
        void ShowPrintDialog();
        void ShowPrintPreview();
        void ShowPageSetupDialog();
    }
}
