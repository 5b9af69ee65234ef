// Stand-in for the firm's waiting-documents plug-in: a form listing the main database's Head
// rows with Status 8, with the print, preview and page-setup calls the main window makes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using MobosPC.Common;
using MobosPC.Common.Plugin;
using SelneVel.SubForms;

namespace MobosPC.SubForm.DocExportErrLog
{
    public class DocExportErrLogForm : XtraForm
    {
        private readonly string _connString;
        private readonly DataGridView _grid = new DataGridView();

        public DocExportErrLogForm(string connString)
        {
            _connString = connString;
            Text = "Dokumenti v čakalnici";
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            Controls.Add(_grid);
            LoadRows();
        }

        public DataTable Rows { get; private set; }

        public void LoadRows()
        {
            Rows = new DataTable("Head");
            using (OdbcConnection odbcConnection = new OdbcConnection(_connString))
            using (OdbcCommand odbcCommand = new OdbcCommand("SELECT Head, Firm, AddParam3 FROM Head WHERE Status = ? ORDER BY Head", odbcConnection))
            {
                odbcCommand.Parameters.AddWithValue("@Status", 8);
                new OdbcDataAdapter(odbcCommand).Fill(Rows);
            }
            _grid.DataSource = Rows;
        }
    }

    [MobosPCFormPlugin]
    public class DocExportErrLogPlugin : IMobosPCFormPlugin, IDisposable
    {
        private readonly List<string> _menuLocation = new List<string> { "Dokumenti", "Dokumenti v čakalnici" };
        private string _connString;
        private DocExportErrLogForm _form;

        public string FormTypeFullName => typeof(DocExportErrLogForm).FullName;
        public string FormTitle => "Dokumenti v čakalnici";
        public bool ModalWindow => false;
        public bool ShowInToolbar => true;
        public object PluginButtonImage => new Bitmap(48, 48);
        public List<string> FormMainMenuLocation => _menuLocation;
        public string MOBOSConnString { set { _connString = value; } }

        public Form GetForm()
        {
            _form = new DocExportErrLogForm(_connString);
            return _form;
        }

        public void RefreshFormData()
        {
            _form?.LoadRows();
        }

        public void ShowPrintDialog()
        {
            using (FullscreenPrintPreview preview = new FullscreenPrintPreview())
            {
                preview.Document = CreateDocument();
                preview.WindowState = FormWindowState.Maximized;
                preview.ShowDialog();
            }
        }

        public void ShowPrintPreview()
        {
            InterFormCommunication.Singleton.RaiseRequestPrintPreview(new PrintingSystem());
        }

        public void ShowPageSetupDialog()
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.Document = CreateDocument();
                dialog.ShowDialog();
            }
        }

        /// <summary>A document of the listed rows, one line a row, as many pages as they fill.</summary>
        private PrintDocument CreateDocument()
        {
            PrintDocument document = new PrintDocument();
            int next = 0;
            document.BeginPrint += (s, e) => next = 0;
            document.PrintPage += (s, e) =>
            {
                float y = e.MarginBounds.Top;
                e.Graphics.DrawString("Dokumenti v čakalnici", SystemFonts.CaptionFont, Brushes.Black, e.MarginBounds.Left, y);
                y += 2 * SystemFonts.DefaultFont.GetHeight(e.Graphics);
                for (; _form != null && next < _form.Rows.Rows.Count && y < e.MarginBounds.Bottom; next++)
                {
                    DataRow row = _form.Rows.Rows[next];
                    e.Graphics.DrawString(row["Head"] + "    " + row["Firm"] + "    " + row["AddParam3"], SystemFonts.DefaultFont, Brushes.Black, e.MarginBounds.Left, y);
                    y += SystemFonts.DefaultFont.GetHeight(e.Graphics);
                }
                e.HasMorePages = _form != null && next < _form.Rows.Rows.Count;
            };
            return document;
        }

        public void Dispose()
        {
            _form?.Dispose();
        }
    }
}
