/*
 * Keeps one shared instance through which the main window, its plug-ins and the scanner filter
 * exchange settings, plug-in tables and look values. A sender calls a Raise method, which invokes
 * whatever handlers are attached to the matching event at that moment, or does nothing when none
 * are. ConnectionString is rebuilt from the three database properties on every read, so they must
 * be set before any form opens a connection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using MobosPC.Common.Plugin;

namespace MobosPC.Common
{
    public delegate void CreateSubFormEventHandler(int iIndex, bool bActivate);
    public delegate void RequestPrintPreviewEventHandler(PrintingSystem printSystem);
    public delegate void BarcodeScannedEventHandler(string code);

    /// <summary>
    /// The hub shared by the main window and its plug-ins: connection settings, the loaded
    /// plug-ins, the standard colours and the events a plug-in raises to the main window.
    /// </summary>
    public class InterFormCommunication
    {
        /// <summary>
        /// Created once, when the class is first used, so every caller reads and writes the same
        /// settings and subscribes to the same events.
        /// </summary>
        public static InterFormCommunication Singleton { get; } = new InterFormCommunication();

        public string PollBaseName { get; set; }
        public string ScriptAnketaName { get; set; }
        public string DatabaseDSN { get; set; }
        public string DatabaseUID { get; set; }
        public string DatabasePWD { get; set; }
        /// <summary>The program's folder, ending in a backslash.</summary>
        public string ProgramLocation { get; set; }

        /// <summary>
        /// A null part becomes empty: DSN "SelneVel" with UID and PWD unset gives
        /// "DSN=SelneVel;UID=;PWD=".
        /// </summary>
        public string ConnectionString => "DSN=" + DatabaseDSN + ";UID=" + DatabaseUID + ";PWD=" + DatabasePWD;
        public string PluginsSubFolderName => "\\Plugins\\";

        public Dictionary<int, IMobosPCFormPlugin> PluginsSubForms { get; } = new Dictionary<int, IMobosPCFormPlugin>();
        public Dictionary<int, ToolStripButton> PluginsSubFormsButtons { get; } = new Dictionary<int, ToolStripButton>();
        public Dictionary<string, int> PluginsSubFormsMainMenuMapping { get; } = new Dictionary<string, int>();

        public Color StandardBackGroundColor { get; } = Color.FromArgb(104, 189, 227);
        public Color StandardBackGroundAlternateColor { get; } = Color.FromArgb(216, 228, 248);
        /// <summary>
        /// These are the shared instances from Brushes, so a caller must not dispose them.
        /// </summary>
        public Brush StandardListBoxSelectedColor { get; } = Brushes.LightSkyBlue;
        public Brush StandardListBoxSelectedGroupColor { get; } = Brushes.SteelBlue;
        public Brush StandardListBoxGroupTypeColor { get; } = Brushes.LightGray;
        /// <summary>
        /// One Font object is kept for the life of the process and shared by every caller, so none
        /// may dispose it.
        /// </summary>
        public Font StandardGrupaFont { get; } = new Font("Tahoma", 8f, FontStyle.Bold);

        public event CreateSubFormEventHandler CreateSubForm;
        public event RequestPrintPreviewEventHandler RequestPrintPreview;
        public event BarcodeScannedEventHandler BarcodeScanned;

        public void RaiseCreateSubForm(int iIndex, bool bActivate)
        {
            // ?.Invoke reads the delegate once, so a handler removed meanwhile cannot turn this
            // into a null call.
            CreateSubForm?.Invoke(iIndex, bActivate);
        }

        public void RaiseRequestPrintPreview(PrintingSystem printSystem)
        {
            RequestPrintPreview?.Invoke(printSystem);
        }

        public void RaiseBarcodeScanned(string code)
        {
            BarcodeScanned?.Invoke(code);
        }

        /// <summary>
        /// Shows the help page Help\formName.txt from the program's folder.
        /// </summary>
        public void HelpRequest(string formName)
        {
            // The path depends on ProgramLocation ending in a backslash: "C:\App\" with
            // "ListsEdit" gives "C:\App\Help\ListsEdit.txt".
            string fileName = ProgramLocation + "Help\\" + formName + ".txt";
            // A missing file shows the path that was looked for instead of throwing.
            if (File.Exists(fileName))
                XtraMessageBox.Show(File.ReadAllText(fileName), formName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                XtraMessageBox.Show("Pomoč ni na voljo: " + fileName);
        }
    }
}
