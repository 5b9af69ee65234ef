using System.Text;
using System.Windows.Forms;

namespace MobosPC.Common
{
    /// <summary>
    /// Collects the characters a barcode scanner types. Enter ends a code, which is handed on
    /// through the hub's BarcodeScanned. The keys still reach the focused control.
    /// </summary>
    public class BarcodeScannerFilter : IMessageFilter
    {
        private const int WM_CHAR = 0x0102;
        private readonly StringBuilder _code = new StringBuilder();

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_CHAR)
            {
                char c = (char)m.WParam.ToInt32();
                if (c == '\r')
                {
                    if (_code.Length > 0)
                        InterFormCommunication.Singleton.RaiseBarcodeScanned(_code.ToString());
                    _code.Clear();
                }
                else
                {
                    _code.Append(c);
                }
            }
            return false;
        }
    }
}
