/*
 * Shows a PrintDocument in a borderless preview with page navigation, zoom and a print button. The
 * caller stores the document through the write-only Document property before the form loads. Load
 * hooks the document's PrintPage event to count pages as the preview renders them, then fills the
 * zoom list, which selects 100% and applies it. Navigation buttons move the preview's zero-based
 * StartPage and write "current/total" into the page box from the shared page count. Printing swaps
 * in a status-dialog controller, prints to the default printer if it is valid, and then closes the
 * form.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MobosPC.Common;

namespace SelneVel.SubForms
{
    public partial class FullscreenPrintPreview : Form
	{
		/// <summary>
		/// Counts PrintPage events; it starts at 0 and grows by one for each page the document
		/// renders.
		/// </summary>
		private int _totalPages;
		/// <summary>
		/// Backs the zoom combo box and is kept in a field so Dispose can release it.
		/// </summary>
		private DataTable _tableZoomOp;

		/// <summary>
		/// Background colours come from the shared singleton and replace the tool strip colour set
		/// in the designer.
		/// </summary>
		public FullscreenPrintPreview()
		{
			InitializeComponent();
            this.BackColor = InterFormCommunication.Singleton.StandardBackGroundColor;
            _toolStripMain.BackColor = this.BackColor;
		}
		/// <summary>
		/// Load previews whatever is stored here, replacing the designer's empty document, so this
		/// must be set before the form is shown.
		/// </summary>
		public PrintDocument Document
		{
			set { _printDoc = value; }
		}
		public void OnFullscreenPrintPreview_Load(object sender, EventArgs e)
		{
            try
            {
                // Handlers added earlier run first, so by the time this one runs, HasMorePages
                // reflects what the document's own page handler set.
                _printDoc.PrintPage += new PrintPageEventHandler(OnPrintDoc_PrintPage);
                // The control stays hidden while its document and zoom are set and is shown once
                // both are in place.
                _ppControl.Hide();
                _ppControl.Document = _printDoc;
                LoadZoomComboBox();
                _ppControl.Show();
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->Load(): " + ex.Message); }
		}
		private void OnPrintDoc_PrintPage(object sender, PrintPageEventArgs e)
		{
            try
            {
                _totalPages++;
                // After the last page renders, the box shows the first page against the total,
                // e.g. 1/4 for a four-page document.
                if (!e.HasMorePages) _tbPageNum.Text = "1/" + _totalPages.ToString();
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->OnPrintDoc_PrintPage(): " + ex.Message); }
		}
		private void OnBtnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void OnBtnPageNext_Click(object sender, EventArgs e)
		{
            try
            {
                // StartPage is zero-based while the text is one-based: with 3 pages and StartPage
                // 0, one click gives StartPage 1 and the text 2/3.
                if (_ppControl.StartPage < _totalPages)
                {
                    _ppControl.StartPage++;
                    _tbPageNum.Text = (_ppControl.StartPage + 1).ToString() + "/" + _totalPages.ToString();
                }
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->OnBtnPageNext_Click(): " + ex.Message); }
		}
		private void OnBtnPageBack_Click(object sender, EventArgs e)
		{
            try
            {
                // Stops at the first page; from StartPage 1 with 3 pages, a click gives StartPage
                // 0 and the text 1/3.
                if (_ppControl.StartPage > 0)
                {
                    _ppControl.StartPage--;
                    _tbPageNum.Text = (_ppControl.StartPage + 1).ToString() + "/" + _totalPages.ToString();
                }
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->OnBtnPageBack_Click(): " + ex.Message); }
		}
		private void OnBtnPageStart_Click(object sender, EventArgs e)
		{
            try
            {
                _ppControl.StartPage = 0;
                _tbPageNum.Text = (_ppControl.StartPage + 1).ToString() + "/" + _totalPages.ToString();
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->OnBtnPageStart_Click(): " + ex.Message); }
		}
		private void OnBtnPageEnd_Click(object sender, EventArgs e)
		{
            try
            {
                // The last page is one below the count: with 5 pages, StartPage becomes 4 and the
                // text 5/5.
                _ppControl.StartPage = _totalPages - 1;
                _tbPageNum.Text = (_ppControl.StartPage + 1).ToString() + "/" + _totalPages.ToString();
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->OnBtnPageEnd_Click(): " + ex.Message); }
		}
		private void OnCmbZoom_SelectedValueChanged(object sender, EventArgs e)
		{
            try
            {
                // The index check skips the moment the list has no selection, and the row's Value
                // column holds the factor, e.g. the 125% row gives 1.25.
                if (_cmbZoom.SelectedIndex >= 0 && _ppControl.Document != null)
                    _ppControl.Zoom = (double)((DataRowView)_cmbZoom.SelectedItem)["Value"];
            }
            catch (Exception ex) { XtraMessageBox.Show("FullscreenPreview->OnCmbZoom_SelectedValueChanged(): " + ex.Message); }
		}
		private void OnBtnPrint_Click(object sender, EventArgs e)
		{
            try
            {
                // Mono's preview leaves its own controller on the document, which would render
                // preview pages again instead of printing, so a printing controller is set first.
                _printDoc.PrintController = new PrintControllerWithStatusDialog(new StandardPrintController());
                // The form closes after either branch, including when no valid printer is found;
                // if an exception is thrown, the form stays open and shows the error.
                if (_printDoc.PrinterSettings.IsValid) _printDoc.Print();
                else XtraMessageBox.Show("Privzetega tiskalnika ni mogoče najti. Prosimo, nastavite prevzeti tiskalnik v sistemu!");
                OnBtnClose_Click(sender, e);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Med tiskom dokumenta je prišlo do napake: " + ex.Message);
            }
		}
		private void LoadZoomComboBox()
		{
			// Each row pairs a display text with its zoom factor; the combo box shows Desc and
			// reads Value.
			_tableZoomOp = new DataTable("ZoomOptions");
			_tableZoomOp.Columns.Add("Desc", typeof (string));
			_tableZoomOp.Columns.Add("Value", typeof (double));
			DataRow row = _tableZoomOp.NewRow();
			row["Desc"] = "30%";
			row["Value"] = 0.3;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "50%";
			row["Value"] = 0.5;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "60%";
			row["Value"] = 0.6;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "70%";
			row["Value"] = 0.7;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "80%";
			row["Value"] = 0.8;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "85%";
			row["Value"] = 0.85;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "90%";
			row["Value"] = 0.9;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "95%";
			row["Value"] = 0.95;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "100%";
			row["Value"] = 1.0;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "125%";
			row["Value"] = 1.25;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "150%";
			row["Value"] = 1.5;
			_tableZoomOp.Rows.Add(row);
			row = _tableZoomOp.NewRow();
			row["Desc"] = "200%";
			row["Value"] = 2.0;
			_tableZoomOp.Rows.Add(row);
			_cmbZoom.ComboBox.DisplayMember = "Desc";
			_cmbZoom.ComboBox.ValueMember = "Value";
			_cmbZoom.ComboBox.DataSource = _tableZoomOp;
			// The handler is attached after binding, so filling the list does not fire it. Setting
			// index 8, the 100% row, then fires it once and replaces the designer's 1.3 zoom.
			_cmbZoom.ComboBox.SelectedValueChanged += new EventHandler(OnCmbZoom_SelectedValueChanged);
			_cmbZoom.SelectedIndex = 8;
		}
		/// <summary>
		/// Releases the designer components and the zoom table; the print document passed in
		/// through Document is not disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				if (_tableZoomOp != null)
					_tableZoomOp.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
