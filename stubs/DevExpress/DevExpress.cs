// Stand-in for DevExpress WinForms (XtraEditors, LookAndFeel, Skins, XtraPrinting): only the
// members SelneVel and its plug-ins call. Forms and message boxes hand on to Windows Forms;
// skins and the print renderer are not rebuilt.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>Stand-in: a plain Windows Forms form.</summary>
    public class XtraForm : Form
    {
    }

    /// <summary>Stand-in: hands on to MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Stand-in: skins are not rendered.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public void SetSkinStyle(string skinName)
        {
        }
    }
}

namespace DevExpress.Skins
{
    /// <summary>Stand-in: form skins are not rendered.</summary>
    public static class SkinManager
    {
        public static void EnableFormSkins()
        {
        }
    }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>Stand-in: a document to preview; the renderer is not rebuilt.</summary>
    public class PrintingSystem
    {
    }
}

namespace DevExpress.XtraPrinting.Control
{
    /// <summary>Stand-in for the preview control: shows an empty page area for its printing system.</summary>
    public class PrintControl : System.Windows.Forms.Control
    {
        public XtraPrinting.PrintingSystem PrintingSystem { get; set; }
    }
}

namespace DevExpress.XtraPrintingLinks
{
    /// <summary>Stand-in: the links namespace MainForm imports; no link is rebuilt.</summary>
    internal static class NamespaceDoc
    {
    }
}
