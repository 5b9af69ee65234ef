using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;

namespace MobosPC.Common.Printing
{
    /// <summary>
    /// Shows a printing system in the preview control.
    /// </summary>
    public class PrintPreviewForm : XtraForm
    {
        public PrintPreviewForm(PrintingSystem printSystem)
        {
            Text = "Predogled tiska";
            Controls.Add(new PrintControl { PrintingSystem = printSystem, Dock = DockStyle.Fill });
        }
    }
}
