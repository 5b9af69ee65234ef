namespace SelneVel.SubForms
{
    partial class FullscreenPrintPreview
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullscreenPrintPreview));
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._ppControl = new System.Windows.Forms.PrintPreviewControl();
            this._toolStripMain = new System.Windows.Forms.ToolStrip();
            this._btnClose = new System.Windows.Forms.ToolStripButton();
            this._btnPrint = new System.Windows.Forms.ToolStripButton();
            this._tsSeperator1 = new System.Windows.Forms.ToolStripSeparator();
            this._tsPageLabel = new System.Windows.Forms.ToolStripLabel();
            this._btnPageStart = new System.Windows.Forms.ToolStripButton();
            this._btnPageBack = new System.Windows.Forms.ToolStripButton();
            this._tbPageNum = new System.Windows.Forms.ToolStripTextBox();
            this._btnPageNext = new System.Windows.Forms.ToolStripButton();
            this._btnPageEnd = new System.Windows.Forms.ToolStripButton();
            this._tsSeperator2 = new System.Windows.Forms.ToolStripSeparator();
            this._tsZoomLabel = new System.Windows.Forms.ToolStripLabel();
            this._cmbZoom = new System.Windows.Forms.ToolStripComboBox();
            this._printDoc = new System.Drawing.Printing.PrintDocument();
            this._tlpMain.SuspendLayout();
            this._toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tlpMain
            // 
            this._tlpMain.ColumnCount = 1;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpMain.Controls.Add(this._ppControl, 0, 1);
            this._tlpMain.Controls.Add(this._toolStripMain, 0, 0);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 0);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 2;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.Size = new System.Drawing.Size(718, 420);
            this._tlpMain.TabIndex = 0;
            // 
            // _ppControl
            // 
            this._ppControl.AutoZoom = false;
            this._ppControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ppControl.Location = new System.Drawing.Point(3, 33);
            this._ppControl.Name = "_ppControl";
            this._ppControl.Size = new System.Drawing.Size(712, 384);
            this._ppControl.TabIndex = 0;
            this._ppControl.Zoom = 1.3D;
            // 
            // _toolStripMain
            // 
            this._toolStripMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(189)))), ((int)(((byte)(227)))));
            this._toolStripMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnClose,
            this._btnPrint,
            this._tsSeperator1,
            this._tsPageLabel,
            this._btnPageStart,
            this._btnPageBack,
            this._tbPageNum,
            this._btnPageNext,
            this._btnPageEnd,
            this._tsSeperator2,
            this._tsZoomLabel,
            this._cmbZoom});
            this._toolStripMain.Location = new System.Drawing.Point(0, 0);
            this._toolStripMain.Name = "_toolStripMain";
            this._toolStripMain.Padding = new System.Windows.Forms.Padding(0);
            this._toolStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this._toolStripMain.Size = new System.Drawing.Size(718, 30);
            this._toolStripMain.Stretch = true;
            this._toolStripMain.TabIndex = 2;
            this._toolStripMain.Text = "toolStrip1";
            // 
            // _btnClose
            // 
            this._btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._btnClose.Image = ((System.Drawing.Image)(resources.GetObject("_btnClose.Image")));
            this._btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnClose.Name = "_btnClose";
            this._btnClose.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this._btnClose.Size = new System.Drawing.Size(38, 27);
            this._btnClose.Text = "Zapri";
            this._btnClose.Click += new System.EventHandler(this.OnBtnClose_Click);
            // 
            // _btnPrint
            // 
            this._btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnPrint.Name = "_btnPrint";
            this._btnPrint.Size = new System.Drawing.Size(48, 27);
            this._btnPrint.Text = "Natisni";
            this._btnPrint.Click += new System.EventHandler(this.OnBtnPrint_Click);
            // 
            // _tsSeperator1
            // 
            this._tsSeperator1.Name = "_tsSeperator1";
            this._tsSeperator1.Size = new System.Drawing.Size(6, 30);
            // 
            // _tsPageLabel
            // 
            this._tsPageLabel.Name = "_tsPageLabel";
            this._tsPageLabel.Size = new System.Drawing.Size(37, 27);
            this._tsPageLabel.Text = "Stran:";
            // 
            // _btnPageStart
            // 
            this._btnPageStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnPageStart.Image = global::SelneVel.Properties.Resources.whiteArrowStart;
            this._btnPageStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnPageStart.Name = "_btnPageStart";
            this._btnPageStart.Size = new System.Drawing.Size(23, 27);
            this._btnPageStart.Text = "Prva stran";
            this._btnPageStart.Click += new System.EventHandler(this.OnBtnPageStart_Click);
            // 
            // _btnPageBack
            // 
            this._btnPageBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnPageBack.Image = global::SelneVel.Properties.Resources.whiteArrowLeft;
            this._btnPageBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnPageBack.Name = "_btnPageBack";
            this._btnPageBack.Size = new System.Drawing.Size(23, 27);
            this._btnPageBack.Text = "Prejšnja stran";
            this._btnPageBack.Click += new System.EventHandler(this.OnBtnPageBack_Click);
            // 
            // _tbPageNum
            // 
            this._tbPageNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._tbPageNum.Name = "_tbPageNum";
            this._tbPageNum.Size = new System.Drawing.Size(50, 30);
            this._tbPageNum.Text = "1";
            this._tbPageNum.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // _btnPageNext
            // 
            this._btnPageNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnPageNext.Image = global::SelneVel.Properties.Resources.whiteArrowRight;
            this._btnPageNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnPageNext.Name = "_btnPageNext";
            this._btnPageNext.Size = new System.Drawing.Size(23, 27);
            this._btnPageNext.Text = "Naslednja stran";
            this._btnPageNext.Click += new System.EventHandler(this.OnBtnPageNext_Click);
            // 
            // _btnPageEnd
            // 
            this._btnPageEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._btnPageEnd.Image = global::SelneVel.Properties.Resources.whiteArrowEnd;
            this._btnPageEnd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnPageEnd.Name = "_btnPageEnd";
            this._btnPageEnd.Size = new System.Drawing.Size(23, 27);
            this._btnPageEnd.Text = "Zadnja stran";
            this._btnPageEnd.Click += new System.EventHandler(this.OnBtnPageEnd_Click);
            // 
            // _tsSeperator2
            // 
            this._tsSeperator2.Name = "_tsSeperator2";
            this._tsSeperator2.Size = new System.Drawing.Size(6, 30);
            // 
            // _tsZoomLabel
            // 
            this._tsZoomLabel.Name = "_tsZoomLabel";
            this._tsZoomLabel.Size = new System.Drawing.Size(60, 27);
            this._tsZoomLabel.Text = "Povečava:";
            // 
            // _cmbZoom
            // 
            this._cmbZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbZoom.Name = "_cmbZoom";
            this._cmbZoom.Size = new System.Drawing.Size(121, 30);
            // 
            // FullscreenPrintPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(718, 420);
            this.Controls.Add(this._tlpMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FullscreenPrintPreview";
            this.Text = "Predogled tiska";
            this.Load += new System.EventHandler(this.OnFullscreenPrintPreview_Load);
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            this._toolStripMain.ResumeLayout(false);
            this._toolStripMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private System.Windows.Forms.PrintPreviewControl _ppControl;
        private System.Drawing.Printing.PrintDocument _printDoc;
        private System.Windows.Forms.ToolStrip _toolStripMain;
        private System.Windows.Forms.ToolStripButton _btnClose;
        private System.Windows.Forms.ToolStripButton _btnPrint;
        private System.Windows.Forms.ToolStripButton _btnPageStart;
        private System.Windows.Forms.ToolStripButton _btnPageBack;
        private System.Windows.Forms.ToolStripTextBox _tbPageNum;
        private System.Windows.Forms.ToolStripButton _btnPageNext;
        private System.Windows.Forms.ToolStripButton _btnPageEnd;
        private System.Windows.Forms.ToolStripLabel _tsPageLabel;
        private System.Windows.Forms.ToolStripSeparator _tsSeperator1;
        private System.Windows.Forms.ToolStripSeparator _tsSeperator2;
        private System.Windows.Forms.ToolStripLabel _tsZoomLabel;
        private System.Windows.Forms.ToolStripComboBox _cmbZoom;
    }
}
