/*
 * Runs the program's main MDI window. At start-up it loads form plug-ins from the plug-in folder
 * and a branding plug-in from the start-up folder. It gives every plug-in a toolbar button and
 * menu entries that open its form as a docked MDI child, and it sends print, preview and
 * page-setup commands to the plug-in behind the active child. The plug-in list, buttons, menu
 * mapping, connection string and the CreateSubForm and RequestPrintPreview events all live on the
 * shared InterFormCommunication.Singleton. A UI timer, started only for one particular plug-in,
 * polls a document count, while a background thread polls a print queue table every 3 s, prints
 * Crystal Reports to a configured printer and moves each queue row through status values; both
 * write into the same red status box at the top. Closing the window sets the flag that ends that
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Data;
using System.Data.Odbc;
using DevExpress.XtraEditors;
using MobosPC.Common.Plugin;
using MobosPC.Common;
using MobosPC.Common.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using System.Runtime.InteropServices;
using CrystalDecisions.CrystalReports.Engine;
using SelneVel.CrystalReport;
using SelneVel.SubForms;
using CrystalDecisions.ReportAppServer.Controllers;


namespace SelneVel
{
    public class MainForm : XtraForm
    {
        private LocalizationHelper _locHelper;
        private IMobosPCBrandingPlugin _pluginBranding;
        /// <summary>
        /// The only print preview window, or null when none is open.
        /// OnInterFormCommunication_RequestPrintPreview replaces it, OnPrintPrevDialog_FormClosed
        /// clears it, and Dispose closes it.
        /// </summary>
        private PrintPreviewForm _printPrevDialog;
        /// <summary>
        /// Drives TimerDocExportErrLog_Tick. The constructor starts it only when one particular
        /// plug-in form is loaded; otherwise it never ticks. The public TimerDocExportErrLog
        /// property exposes it.
        /// </summary>
        private System.Windows.Forms.Timer _timerDocExportErrLog = new System.Windows.Forms.Timer();
        private List<ToolStripMenuItem> _printingMenuItemsList;
        protected LocalizationHelper LocHelper => _locHelper;
        protected PrintingPreferences CachedPrintingPreferences { get; set; }
        /// <summary>
        /// Title after branding is applied. Each opened plug-in form sets the title to this text
        /// plus " - " and its own title, so suffixes do not pile up. Example: with "X", opening
        /// form A and then form B gives "X - B", not "X - A - B".
        /// </summary>
        private string _originalTitle = string.Empty;

        private System.ComponentModel.IContainer components;
        private ToolStrip _mainToolStrip;
        private Panel _advertisingPanel;
        private ToolStripButton _btnExit;
        private ToolStripButton _btnRutes;
        private PictureBox _pbLogo;
        private MenuStrip _toolStripMainMenu;
        private TextBox _lblDocExportErrLogCount;
        private Button btnClearPrintQueue;

        public MainForm()
        {
            _locHelper = new LocalizationHelper(GetType().Assembly);
            // Registered before any plug-in is loaded, so dependencies pulled in by assemblies
            // loaded with LoadFile can be found in the plug-in or start-up folder.
            AppDomain.CurrentDomain.AssemblyResolve += OnCurrentDomain_AssemblyResolve;
            InitializeComponent();
            // F1 raises HelpRequested on the focused MDI client, which Mono does not pass on to
            // the main window.
            foreach (MdiClient mdiClient in Controls.OfType<MdiClient>())
                mdiClient.HelpRequested += MainForm_HelpRequested;
            // These localized texts replace the ones set by InitializeComponent, which is why they
            // come after it.
            _mainToolStrip.Text = LocHelper.GetString("label_7", "Orodna vrstica");
            _btnExit.Text = LocHelper.GetString("label_8", "Izhod iz programa");
            Text = LocHelper.GetString("label_9", "MOBOS QUANEVEL d.o.o.");
            _pbLogo.BackColor = InterFormCommunication.Singleton.StandardBackGroundColor;
            _mainToolStrip.BackColor = InterFormCommunication.Singleton.StandardBackGroundColor;
            _advertisingPanel.BackColor = InterFormCommunication.Singleton.StandardBackGroundColor;
            _lblDocExportErrLogCount.BackColor = InterFormCommunication.Singleton.StandardBackGroundColor;
            // Order matters. Plug-ins must be loaded before LoadButtonsForSubForms reads the
            // plug-in list, and LoadStaticPartOfMainMenu runs after it, so the print and exit
            // entries land below any entries that plug-ins place under the same top menu.
            LoadFormsFromPlugins(Application.StartupPath + InterFormCommunication.Singleton.PluginsSubFolderName);
            LoadBrandingPlugin(Application.StartupPath + "\\");
            LoadButtonsForSubForms();
            LoadStaticPartOfMainMenu();
            // From here on, other code can ask the main window to open a plug-in form by its key.
            InterFormCommunication.Singleton.CreateSubForm += OnInterFormCommunication_CreateSubForm;
            // Cleared because InitializeComponent sets "0". From now on both the timer and the
            // print worker write into this box.
            _lblDocExportErrLogCount.Text = "";
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(_lblDocExportErrLogCount, "Število dokumentov v čakalnici");
            // The 30-second count poll runs only when a plug-in whose form type has exactly this
            // full name was loaded. The loop stops at the first match.
            for (int i = 0; i < InterFormCommunication.Singleton.PluginsSubForms.Count; i++)
            {
                if (InterFormCommunication.Singleton.PluginsSubForms[i].FormTypeFullName.Equals("MobosPC.SubForm.DocExportErrLog.DocExportErrLogForm"))
                {
                    _timerDocExportErrLog = new System.Windows.Forms.Timer();
                    _timerDocExportErrLog.Interval = 30000;
                    _timerDocExportErrLog.Start();
                    _timerDocExportErrLog.Tick += TimerDocExportErrLog_Tick;
                    break;
                }
            }
            // A branding plug-in, when one was found, overrides the localized title and the
            // designer logo; without one, the values above stay.
            if (_pluginBranding != null)
            {
                _pbLogo.Image = _pluginBranding.GetTopRightLogo();
                Text = _pluginBranding.MainFormTitle;
            }
            _originalTitle = Text;
            Cursor = Cursors.Default;
            // Created with default settings, so this is a foreground thread and the process does
            // not end until PrintWorkerThread leaves its loop after RequestStop. It runs for the
            // window's whole life, independent of the timer.
            new Thread(new ThreadStart(PrintWorkerThread)).Start();
            InterFormCommunication.Singleton.RequestPrintPreview += OnInterFormCommunication_RequestPrintPreview;
        }

        /// <summary>
        /// Runs on the UI thread every 30 s, opening and disposing a new connection each time. It
        /// shows the number of Head rows with Status 8 in the red status box, and empties the box
        /// when the count is zero, negative, null or DBNull.
        /// </summary>
        private void TimerDocExportErrLog_Tick(object sender, EventArgs e)
        {
            try
            {
                using (OdbcConnection odbcConnection = new OdbcConnection(InterFormCommunication.Singleton.ConnectionString))
                {
                    odbcConnection.Open();
                    using (OdbcCommand odbcCommand = new OdbcCommand("", odbcConnection))
                    {
                        odbcCommand.CommandText = " SELECT COUNT(*) FROM Head WHERE Status = ? ";
                        odbcCommand.Parameters.Clear();
                        // ODBC binds "?" placeholders by position, so the parameter name is
                        // ignored and only the order of the Add calls counts.
                        odbcCommand.Parameters.AddWithValue("@Status", 8);
                        object count = odbcCommand.ExecuteScalar();
                        if (count != null && count != DBNull.Value)
                        {
                            if (Convert.ToInt32(count) <= 0)
                            {
                                _lblDocExportErrLogCount.Text = "";
                                return;
                            }
                            _lblDocExportErrLogCount.Text = count.ToString();
                            return;
                        }
                        _lblDocExportErrLogCount.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreachable database, stops the timer for good, and only
                // a restart brings the count back. The message appears once because the timer no
                // longer ticks.
                _timerDocExportErrLog.Stop();
                XtraMessageBox.Show("Preverjanje dokumentov v čakalnici se do ponovnega zagona programa ne bo izvajalo zaradi napake: " + ex.Message);
            }
        }

        /// <summary>
        /// Only one preview is kept. An existing one is closed and disposed before a new MDI child
        /// is created for the given printing system; its FormClosed handler is detached first, so its
        /// closing neither shows the toolbars nor clears the field. The toolbars are hidden while a
        /// preview is open.
        /// </summary>
        private void OnInterFormCommunication_RequestPrintPreview(PrintingSystem printSystem)
        {
            try
            {
                if (printSystem == null)
                    return;
                if (_printPrevDialog != null)
                {
                    _printPrevDialog.FormClosed -= OnPrintPrevDialog_FormClosed;
                    _printPrevDialog.Close();
                    _printPrevDialog.Dispose();
                }
                _printPrevDialog = new PrintPreviewForm(printSystem);
                _printPrevDialog.MdiParent = this;
                _printPrevDialog.Dock = DockStyle.Fill;
                _printPrevDialog.Location = new Point(0, 0);
                _printPrevDialog.FormClosed += OnPrintPrevDialog_FormClosed;
                ToggleAllToolbars(true);
                _printPrevDialog.Show();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(LocHelper.GetString("message_1", "Med pripravo predogleda tiska dokumenta je prišlo do napake.") + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Fires only for the current preview, because a preview being replaced has this handler
        /// removed first. It brings the toolbars back and drops the reference, so the next request
        /// builds a new window.
        /// </summary>
        private void OnPrintPrevDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ToggleAllToolbars(false);
                _printPrevDialog.Dispose();
                _printPrevDialog = null;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(LocHelper.GetString("message_2", "MainForm->OnPrintPrevDialog_FormClosed():") + " " + ex.Message, LocHelper.GetString("label_1", "Napaka"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The argument means hidden: true hides the top panel (menu, status box, logo) and the
        /// left toolbar, and false shows them again.
        /// </summary>
        protected void ToggleAllToolbars(bool hidden)
        {
            _advertisingPanel.Visible = !hidden;
            _mainToolStrip.Visible = !hidden;
        }

        /// <summary>
        /// Resolves dependencies by simple name, taken from the part of the full name before the
        /// first comma. The plug-in folder is tried first, then the start-up folder, then a normal
        /// Load by simple name. A name without a comma, as that Load asks for, is left unresolved.
        /// </summary>
        private System.Reflection.Assembly OnCurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyPath = string.Empty;
            System.Reflection.Assembly assembly = null;
            if (args.Name.IndexOf(",") < 0)
                return null;
            if (File.Exists(Application.StartupPath + InterFormCommunication.Singleton.PluginsSubFolderName + args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll"))
                assemblyPath = Application.StartupPath + InterFormCommunication.Singleton.PluginsSubFolderName + args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
            else if (File.Exists(Application.StartupPath + "\\" + args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll"))
                assemblyPath = Application.StartupPath + "\\" + args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";
            if (assemblyPath.Length > 0)
                assembly = System.Reflection.Assembly.LoadFrom(assemblyPath);
            else
                assembly = System.Reflection.Assembly.Load(args.Name.Substring(0, args.Name.IndexOf(",")));
            return assembly;
        }

        /// <summary>
        /// Handles InterFormCommunication.CreateSubForm, where iIndex is a key into
        /// PluginsSubForms. An open child of the plug-in's form type is reused: it is refreshed
        /// and, if bActivate is set, brought to front. Otherwise a new form from GetForm is
        /// attached as a docked MDI child, and with bActivate false it is parented but not shown.
        /// Unlike ToolStripButton_Click, this path leaves the title alone and does not treat modal
        /// plug-ins differently.
        /// </summary>
        private void OnInterFormCommunication_CreateSubForm(int iIndex, bool bActivate)
        {
            bool isOpened = false;
            Cursor = Cursors.WaitCursor;
            foreach (Control child in base.MdiChildren)
            {
                if (child.GetType().FullName == InterFormCommunication.Singleton.PluginsSubForms[iIndex].FormTypeFullName)
                {
                    if (bActivate)
                        child.BringToFront();
                    InterFormCommunication.Singleton.PluginsSubForms[iIndex].RefreshFormData();
                    isOpened = true;
                    break;
                }
            }
            if (!isOpened)
            {
                Form form = InterFormCommunication.Singleton.PluginsSubForms[iIndex].GetForm();
                form.MdiParent = this;
                form.Dock = DockStyle.Fill;
                form.Location = new Point(0, 0);
                form.Refresh();
                if (bActivate)
                    form.Show();
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shared by every plug-in toolbar button and, through OnToolStripMenuItem_Click, by the
        /// plug-in menu entries. The sender's key in PluginsSubFormsButtons is also the plug-in
        /// key, because buttons and plug-ins are stored under the same numbers.
        /// </summary>
        private void ToolStripButton_Click(object sender, EventArgs e)
        {
            int index = 0;
            bool found = false;
            bool isOpened = false;
            try
            {
                Cursor = Cursors.WaitCursor;
                // Compares references, so sender must be the exact button object stored in the
                // list. Any other sender leaves found false and nothing happens.
                while (index < InterFormCommunication.Singleton.PluginsSubFormsButtons.Count && !found)
                {
                    if (InterFormCommunication.Singleton.PluginsSubFormsButtons[index] == sender)
                    {
                        found = true;
                    }
                    else
                    {
                        index++;
                    }
                }
                if (found)
                {
                    // Matches by type full name, so a plug-in whose window is already open gets
                    // that window back and refreshed through RefreshFormData instead of a new one
                    // from GetForm.
                    foreach (Form child in base.MdiChildren)
                    {
                        if (child.GetType().FullName == InterFormCommunication.Singleton.PluginsSubForms[index].FormTypeFullName)
                        {
                            child.Visible = true;
                            child.BringToFront();
                            child.Activate();
                            Text = _originalTitle + " - " + InterFormCommunication.Singleton.PluginsSubForms[index].FormTitle;
                            InterFormCommunication.Singleton.PluginsSubForms[index].RefreshFormData();
                            isOpened = true;
                            break;
                        }
                    }
                    if (!isOpened)
                    {
                        Form form = InterFormCommunication.Singleton.PluginsSubForms[index].GetForm();
                        if (form != null)
                        {
                            // Modal plug-ins are shown centred and blocking. They are not made MDI
                            // children and do not change the title, so they never appear in
                            // MdiChildren and a new form is requested from GetForm on every click.
                            if (InterFormCommunication.Singleton.PluginsSubForms[index].ModalWindow)
                            {
                                form.StartPosition = FormStartPosition.CenterParent;
                                form.ShowDialog();
                            }
                            else
                            {
                                // MdiParent is set before Show so the form opens inside the client
                                // area, and Dock Fill makes it cover that area.
                                form.MdiParent = this;
                                Text = _originalTitle + " - " + InterFormCommunication.Singleton.PluginsSubForms[index].FormTitle;
                                form.Dock = DockStyle.Fill;
                                form.Activate();
                                form.Show();
                                form.Location = new Point(0, 0);
                                form.Refresh();
                            }
                        }
                    }
                }
                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                XtraMessageBox.Show(string.Format(LocHelper.GetString("message_3", "Ob poizkusu uporabe vtiča {0} je prišlo do kritične napake. Vtič ne deluje. Napaka:"), InterFormCommunication.Singleton.PluginsSubForms[index].FormTypeFullName) + Environment.NewLine + ex.Message, LocHelper.GetString("label_1", "Napaka"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Scans only the top level of the folder. A missing folder, or a failure while listing it,
        /// leaves the plug-in list empty; LoadSubFormAssembly handles failures of single files.
        /// </summary>
        private void LoadFormsFromPlugins(string strDirectory)
        {
            try
            {
                if (Directory.Exists(strDirectory))
                {
                    string[] files = Directory.GetFiles(strDirectory, "*.dll", SearchOption.TopDirectoryOnly);
                    if (files != null && files.Length != 0)
                    {
                        foreach (string strFileName in files)
                        {
                            LoadSubFormAssembly(strFileName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called with the start-up folder, so every DLL there, including the program's own
        /// libraries, is loaded and scanned for the branding attribute. If several DLLs carry it,
        /// the last one scanned wins, since each match overwrites _pluginBranding.
        /// </summary>
        private void LoadBrandingPlugin(string strDirectory)
        {
            try
            {
                if (Directory.Exists(strDirectory))
                {
                    string[] files = Directory.GetFiles(strDirectory, "*.dll", SearchOption.TopDirectoryOnly);
                    if (files != null && files.Length != 0)
                    {
                        foreach (string strFileName in files)
                        {
                            LoadBrandingAssembly(strFileName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ensures a "Datoteka" top menu exists, then appends the print items, a separator and the
        /// exit item to every top item with that text.
        /// </summary>
        private void LoadStaticPartOfMainMenu()
        {
            // Compares against the localized text, so a plug-in menu path whose first element
            // equals the localized "Datoteka" shares this menu.
            ToolStripMenuItem fileMenuItem = null;
            foreach (ToolStripMenuItem item in _toolStripMainMenu.Items)
            {
                if (item.Text == LocHelper.GetString("label_2", "Datoteka"))
                {
                    fileMenuItem = item;
                    break;
                }
            }
            if (fileMenuItem == null)
            {
                ToolStripMenuItem newFileMenuItem = new ToolStripMenuItem();
                newFileMenuItem.Text = LocHelper.GetString("label_2", "Datoteka");
                _toolStripMainMenu.Items.Add(newFileMenuItem);
            }
            fileMenuItem = null;
            foreach (ToolStripMenuItem item in _toolStripMainMenu.Items)
            {
                if (item.Text == LocHelper.GetString("label_2", "Datoteka"))
                {
                    ToolStripMenuItem printMenuItem = new ToolStripMenuItem();
                    printMenuItem.Text = LocHelper.GetString("label_3", "Natisni");
                    printMenuItem.Click += OnMenuItemPrint_Click;
                    item.DropDownItems.Add(printMenuItem);
                    ToolStripMenuItem printPreviewMenuItem = new ToolStripMenuItem();
                    printPreviewMenuItem.Text = LocHelper.GetString("label_4", "Predogled tiska");
                    printPreviewMenuItem.Click += OnMenuItemPrintPreview_Click;
                    item.DropDownItems.Add(printPreviewMenuItem);
                    ToolStripMenuItem pageSetupMenuItem = new ToolStripMenuItem();
                    pageSetupMenuItem.Text = LocHelper.GetString("label_5", "Priprava strani");
                    pageSetupMenuItem.Click += OnMenuItemPageSetup_Click;
                    item.DropDownItems.Add(pageSetupMenuItem);
                    ToolStripSeparator separator = new ToolStripSeparator();
                    item.DropDownItems.Add(separator);
                    ToolStripMenuItem exitMenuItem = new ToolStripMenuItem();
                    exitMenuItem.Text = LocHelper.GetString("label_6", "IZHOD");
                    exitMenuItem.Click += OnMenuItemExit_Click;
                    item.DropDownItems.Add(exitMenuItem);
                }
            }
        }

        /// <summary>
        /// The print, preview and page-setup entries act only when the active MDI child is a
        /// plug-in form. With no child, the print preview or the routes window active,
        /// GetActivePluginIndex returns -1 and nothing happens.
        /// </summary>
        private void OnMenuItemPrint_Click(object sender, EventArgs e)
        {
            try
            {
                int activePluginIndex = GetActivePluginIndex();
                if (activePluginIndex > -1)
                {
                    InterFormCommunication.Singleton.PluginsSubForms[activePluginIndex].ShowPrintDialog();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(LocHelper.GetString("message_4", "Ob poizkusu tiska je prišlo do napake. Napaka: " + Environment.NewLine + ex.Message), LocHelper.GetString("label_1", "Napaka"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void OnMenuItemPrintPreview_Click(object sender, EventArgs e)
        {
            try
            {
                int activePluginIndex = GetActivePluginIndex();
                if (activePluginIndex > -1)
                {
                    InterFormCommunication.Singleton.PluginsSubForms[activePluginIndex].ShowPrintPreview();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(LocHelper.GetString("message_5", "Ob poizkusu priprave predogleda tiska je prišlo do napake. Napaka: " + Environment.NewLine + ex.Message), LocHelper.GetString("label_1", "Napaka"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void OnMenuItemPageSetup_Click(object sender, EventArgs e)
        {
            try
            {
                int activePluginIndex = GetActivePluginIndex();
                if (activePluginIndex > -1)
                {
                    InterFormCommunication.Singleton.PluginsSubForms[activePluginIndex].ShowPageSetupDialog();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(LocHelper.GetString("message_6", "Ob poizkusu prikaz pogovornega okna za pripravo strani je prišlo do napake. Napaka: " + Environment.NewLine + ex.Message), LocHelper.GetString("label_1", "Napaka"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Loads one DLL and registers the first non-abstract type that carries
        /// MobosPCFormPluginAttribute, directly or through a base class; a DLL without such a type
        /// is ignored. Any exception from loading, GetTypes, creating the instance or the cast to
        /// IMobosPCFormPlugin skips the file without a message.
        /// </summary>
        private void LoadSubFormAssembly(string strFileName)
        {
            Type pluginType = null;
            System.Reflection.Assembly assembly = null;
            int pluginIndex = 0;
            try
            {
                assembly = System.Reflection.Assembly.LoadFile(strFileName);
                if (assembly != null)
                {
                    Type[] types = assembly.GetTypes();
                    foreach (Type candidateType in types)
                    {
                        if (!candidateType.IsAbstract && candidateType.IsDefined(typeof(MobosPCFormPluginAttribute), inherit: true))
                        {
                            pluginType = candidateType;
                            break;
                        }
                    }
                }
                if (pluginType != null)
                {
                    // The key is the current count, so plug-ins get keys 0, 1, 2 … in file order,
                    // and the count check gives 0 for the first one as well.
                    // LoadButtonsForSubForms, GetActivePluginIndex, Dispose and the timer check
                    // all walk keys 0 to Count-1.
                    if (InterFormCommunication.Singleton.PluginsSubForms.Count > 0)
                    {
                        pluginIndex = InterFormCommunication.Singleton.PluginsSubForms.Count;
                    }
                    // Needs a public parameterless constructor. The new plug-in then receives the
                    // main connection string.
                    InterFormCommunication.Singleton.PluginsSubForms.Add(pluginIndex, (IMobosPCFormPlugin)Activator.CreateInstance(pluginType));
                    InterFormCommunication.Singleton.PluginsSubForms[pluginIndex].MOBOSConnString = InterFormCommunication.Singleton.ConnectionString;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same scan as LoadSubFormAssembly, but for MobosPCBrandingPluginAttribute, and a created
        /// object replaces _pluginBranding.
        /// </summary>
        private void LoadBrandingAssembly(string strFileName)
        {
            Type pluginType = null;
            System.Reflection.Assembly assembly = null;
            try
            {
                assembly = System.Reflection.Assembly.LoadFile(strFileName);
                if (assembly != null)
                {
                    Type[] types = assembly.GetTypes();
                    foreach (Type candidateType in types)
                    {
                        if (!candidateType.IsAbstract && candidateType.IsDefined(typeof(MobosPCBrandingPluginAttribute), inherit: true))
                        {
                            pluginType = candidateType;
                            break;
                        }
                    }
                }
                if (pluginType != null)
                {
                    _pluginBranding = (IMobosPCBrandingPlugin)Activator.CreateInstance(pluginType);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates a toolbar button for every plug-in and stores it under the plug-in's key in
        /// PluginsSubFormsButtons, hidden when ShowInToolbar is false. A menu entry can therefore
        /// still open the plug-in through its button. Menu entries come from each plug-in's
        /// FormMainMenuLocation.
        /// </summary>
        private void LoadButtonsForSubForms()
        {
            ToolStripMenuItem topMenuItem = null;
            try
            {
                if (InterFormCommunication.Singleton.PluginsSubForms.Count <= 0)
                {
                    return;
                }
                for (int i = 0; i < InterFormCommunication.Singleton.PluginsSubForms.Count; i++)
                {
                    InterFormCommunication.Singleton.PluginsSubFormsButtons.Add(i, new ToolStripButton());
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].Click += ToolStripButton_Click;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].Image = (Image)InterFormCommunication.Singleton.PluginsSubForms[i].PluginButtonImage;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].ImageScaling = ToolStripItemImageScaling.None;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].ImageTransparentColor = Color.Magenta;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].Name = InterFormCommunication.Singleton.PluginsSubForms[i].FormTitle;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].Text = InterFormCommunication.Singleton.PluginsSubForms[i].FormTitle;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].Size = new Size(63, 60);
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].DisplayStyle = ToolStripItemDisplayStyle.Image;
                    InterFormCommunication.Singleton.PluginsSubFormsButtons[i].Visible = InterFormCommunication.Singleton.PluginsSubForms[i].ShowInToolbar;
                    // Walks the menu path. The first element names a top menu, which is found or
                    // created. topMenuItem is not reset between elements, so each later element
                    // that matches no top menu is added directly under that first menu, not nested
                    // under the element before it. Example: ["A","B","C"] puts B and C side by
                    // side under A, and only C, the last one, opens the plug-in. A one-element
                    // path gives a top menu with no clickable entry.
                    for (int j = 0; j < InterFormCommunication.Singleton.PluginsSubForms[i].FormMainMenuLocation.Count; j++)
                    {
                        foreach (ToolStripMenuItem item in _toolStripMainMenu.Items)
                        {
                            if (item.Text == InterFormCommunication.Singleton.PluginsSubForms[i].FormMainMenuLocation[j])
                            {
                                topMenuItem = item;
                                break;
                            }
                        }
                        // Reached only for the first element, because topMenuItem stays set for
                        // the later ones.
                        if (topMenuItem == null)
                        {
                            ToolStripMenuItem newTopMenuItem = new ToolStripMenuItem();
                            newTopMenuItem.Text = InterFormCommunication.Singleton.PluginsSubForms[i].FormMainMenuLocation[j];
                            _toolStripMainMenu.Items.Add(newTopMenuItem);
                            topMenuItem = newTopMenuItem;
                        }
                        else if (topMenuItem != null && topMenuItem.Text != InterFormCommunication.Singleton.PluginsSubForms[i].FormMainMenuLocation[j])
                        {
                            // Reached for a later element that matches no top menu. When a later
                            // element does equal a top menu's text, the search switches
                            // topMenuItem to that menu and nothing is added; the elements after it
                            // then go under that menu.
                            ToolStripMenuItem subMenuItem = new ToolStripMenuItem();
                            subMenuItem.Text = InterFormCommunication.Singleton.PluginsSubForms[i].FormMainMenuLocation[j];
                            if (j == InterFormCommunication.Singleton.PluginsSubForms[i].FormMainMenuLocation.Count - 1)
                            {
                                // The menu text is the key, so two plug-ins whose paths end in the
                                // same text make Add throw. The catch below then shows a message,
                                // and neither this plug-in nor any later one gets a button on the
                                // toolbar.
                                InterFormCommunication.Singleton.PluginsSubFormsMainMenuMapping.Add(subMenuItem.Text, i);
                                subMenuItem.Click += OnToolStripMenuItem_Click;
                            }
                            topMenuItem.DropDownItems.Add(subMenuItem);
                        }
                    }
                    // Reset so the next plug-in's path search starts fresh.
                    topMenuItem = null;
                    _mainToolStrip.Items.Add(InterFormCommunication.Singleton.PluginsSubFormsButtons[i]);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(LocHelper.GetString("message_7", "Napaka pri kreaciji gumbov orodne vrstice. Napaka: " + Environment.NewLine + ex.Message), LocHelper.GetString("label_1", "Napaka"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Looks up the plug-in key by the clicked entry's text and replays the click as if it came
        /// from that plug-in's toolbar button, which works even when the button is hidden.
        /// </summary>
        private void OnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (InterFormCommunication.Singleton.PluginsSubFormsMainMenuMapping.ContainsKey(((ToolStripMenuItem)sender).Text))
            {
                ToolStripButton_Click(InterFormCommunication.Singleton.PluginsSubFormsButtons[InterFormCommunication.Singleton.PluginsSubFormsMainMenuMapping[((ToolStripMenuItem)sender).Text]], null);
            }
        }

        private void OnBtnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Goes through the exit button, so both ways of exiting run the same handler.
        /// </summary>
        private void OnMenuItemExit_Click(object sender, EventArgs e)
        {
            _btnExit.PerformClick();
        }

        /// <summary>
        /// Sets the renderer for the whole process, for tool strips left on ManagerRenderMode such
        /// as the left toolbar. The menu strip is set to Professional and keeps its own renderer.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            ToolStripManager.Renderer = new CustomRenderer();
        }

        /// <summary>
        /// The routes window is a built-in MDI child, not a plug-in. A single ListsEdit is reused
        /// if open, otherwise created to fill the client area. It is not in PluginsSubForms, so the
        /// print menu entries ignore it.
        /// </summary>
        private void OnBtnRutes_Click(object sender, EventArgs e)
        {
            bool isOpened = false;
            foreach (Control child in base.MdiChildren)
            {
                if (child is ListsEdit)
                {
                    child.BringToFront();
                    isOpened = true;
                    break;
                }
            }
            if (!isOpened)
            {
                ListsEdit listsEditMdichild = new ListsEdit();
                listsEditMdichild.MdiParent = this;
                listsEditMdichild.Dock = DockStyle.Fill;
                listsEditMdichild.Show();
                listsEditMdichild.Location = new Point(0, 0);
                listsEditMdichild.Refresh();
            }
        }

        /// <summary>
        /// Also hooked to each MdiClient in the constructor. Whatever the source, the help request
        /// always names "MainForm".
        /// </summary>
        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            InterFormCommunication.Singleton.HelpRequest("MainForm");
        }

        /// <summary>
        /// Returns the key of the first plug-in whose form type full name equals that of the active
        /// MDI child, or -1 when there is no active child or it belongs to no plug-in.
        /// </summary>
        private int GetActivePluginIndex()
        {
            if (base.ActiveMdiChild == null)
            {
                return -1;
            }
            for (int i = 0; i < InterFormCommunication.Singleton.PluginsSubForms.Count; i++)
            {
                if (InterFormCommunication.Singleton.PluginsSubForms[i].FormTypeFullName == base.ActiveMdiChild.GetType().FullName)
                {
                    return i;
                }
            }
            return -1;
        }

        public System.Windows.Forms.Timer TimerDocExportErrLog
        {
            get
            {
                return _timerDocExportErrLog;
            }
        }

        /// <summary>
        /// Called from the print worker thread. Invoke is synchronous, so the worker waits until
        /// the UI thread has set the text. The timer writes into the same box, and whichever writes
        /// last is shown.
        /// </summary>
        public void PrintingUpdateTextBox(string value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(PrintingUpdateTextBox), new object[] { value });
                return;
            }
            _lblDocExportErrLogCount.Text = value;
        }
        /// <summary>
        /// Same marshalling as PrintingUpdateTextBox. The worker hides the clear button once the
        /// print database opens and shows it after a failure, so the button is offered only while
        /// the last pass failed.
        /// </summary>
        public void setClearButtonVisible(bool value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(setClearButtonVisible), new object[] { value });
                return;
            }
            btnClearPrintQueue.Visible = value;
        }
        /// <summary>
        /// Written by RequestStop on the UI thread and read by the worker; volatile lets the worker
        /// see the change without other locking.
        /// </summary>
        private volatile bool _shouldStop = false;
        /// <summary>
        /// Loops until RequestStop. Each pass rereads the settings, prints every queued row with
        /// status 50 or 51, then sleeps 3 s. An exception in a pass shows in the status box and
        /// makes the clear button appear, and the next pass tries again. Rows are claimed through
        /// the status changes made in the print methods.
        /// </summary>
        public void PrintWorkerThread()
        {
            while (!_shouldStop)
            {
               
                try
                {
                    // The file is read anew on every pass, so edits take effect within one pass.
                    // Only the first row of the first table is used, and a missing or unreadable
                    // file throws out to the pass's catch.
                    string configurationFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\PAJEK\Config.xml";

                    DataSet dsSettings = new DataSet();
                    bool settingsInXMLMissing = false;

                    //Preberemo nastavitve (če je datoteka sploh prenešena)
                    dsSettings.ReadXml(configurationFile);

                    string BigPrinter = "";
                    string DatabasePajekConnectionString = "";
                    bool PRINTDevicesReports = true; //default vendar dobimo true/false

                    //Preberi zapise iz tabele nastavitev
                    if (dsSettings.Tables[0].Rows.Count > 0)
                    {
                        try
                        {
                            // A missing column fails the cast, sets settingsInXMLMissing and skips
                            // printing for this pass. If the first table has no rows, both values
                            // stay empty and the flags keep their defaults, so the open below is
                            // tried with an empty connection string and fails.
                            BigPrinter = (string)dsSettings.Tables[0].Rows[0]["BigPrinter"];
                            DatabasePajekConnectionString = (string)dsSettings.Tables[0].Rows[0]["DatabasePajekConnectionString"];
                            try
                            {
                                // A missing or non-boolean value keeps the default true, so
                                // printing goes on while the message is shown.
                                PRINTDevicesReports = Convert.ToBoolean(dsSettings.Tables[0].Rows[0]["PRINTDevicesReports"]);
                            }
                            catch (Exception) //V kolikor teh vrstic ni v tabeli, je default true
                            {
                                PrintingUpdateTextBox("V nastavitvah manjka nastavitev za tiskanje poročil dlančnika PRINTDevicesReports - default je OMOGOČENO TISKANJE!");
                            }
                        }
                        catch (Exception)
                        {
                            settingsInXMLMissing = true;
                            PrintingUpdateTextBox("Napaka v nastavitvah! Manjka nastavitev BigPrinter oz. DatabasePajekConnectionString");
                        }

                    }
                    //=============================================================================================
                    if (PRINTDevicesReports && !settingsInXMLMissing) //Ali se tiskajo poročila dlančnika?
                    {
                        // Opened once per pass and shared by all rows; both print methods run
                        // their queries on this connection and on odbcComm.
                        OdbcConnection odbcConnection1 = new OdbcConnection(DatabasePajekConnectionString);
                        PrintingUpdateTextBox("");
                        try
                        {
                            odbcConnection1.Open();
                            // Hidden only once the connection is open; a failure before this point
                            // leaves the button as it was.
                            setClearButtonVisible(false);
                            PrintingUpdateTextBox("Berem podatke...");
                            OdbcCommand odbcComm = new OdbcCommand();
                            odbcComm.Connection = odbcConnection1;
                            odbcComm.CommandType = CommandType.Text;
                            // DISTINCT applies to the text and status pair, so duplicate queue
                            // rows are printed once. The whole result is loaded into dt before
                            // printing starts, which lets the print methods change odbcComm's text
                            // and parameters while dt is walked.
                            odbcComm.CommandText = "SELECT DISTINCT(TXT), STATUS FROM TXT WHERE STATUS = 50 OR STATUS = 51";
                            DataTable dt = new DataTable();
                            using (OdbcDataAdapter da = new OdbcDataAdapter(odbcComm))
                            {
                                da.Fill(dt);
                                // Rows are handled one by one, and the first exception leaves the
                                // loop, so later rows wait for the next pass. A failed row is
                                // picked up again only if its status is still 50 or 51.
                                foreach (DataRow row in dt.Rows)
                                {
                                    if (row["STATUS"].ToString() == "50") //TISKAM POTRDILA ENM!
                                    {
                                        try //Razbij TXT
                                        {
                                            // Example: "1;H7;10001;true" gives Firm 1, Head "H7",
                                            // DocType 10001 and PrintZbirno true. Fewer than four
                                            // fields, a non-number, or a fourth value other than
                                            // true or false throws here, before any status change,
                                            // so the row stays at 50 and fails on every pass until
                                            // the queue is cleared.
                                            string[] Params = row["TXT"].ToString().Split(';');
                                            string Txt = row["TXT"].ToString();
                                            int Firm = Convert.ToInt32(Params[0]);
                                            string Head = Params[1];
                                            int DocType = Convert.ToInt32(Params[2]);
                                            bool PrintZbirno = Convert.ToBoolean(Params[3]);

                                            try
                                            {
                                                PrintReportPrevzem(Txt, Firm, Head, DocType, PrintZbirno, BigPrinter, odbcConnection1, odbcComm);
                                            }
                                            catch (Exception ex)
                                            {
                                                throw new Exception("Napaka pri tiskanju ReportPrevzem.rpt:" + ex.Message);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            // The message is wrapped here and again in the
                                            // connection catch, so a print failure reaches the
                                            // status box behind three prefixes.
                                            throw new Exception("Napaka pri pridobivanju podatkov o dokumentu iz podatkovne baze za ReportPrevzem.rpt! Napaka:" + ex.Message);
                                        }

                                    }
                                    if (row["STATUS"].ToString() == "51") //TISKAM POTRDILO O PRENOSU VOZNJE NA LOKACIJO!
                                    {
                                        try //Razbij TXT
                                        {
                                            // Example: "REL1;S2;V9;u1;u2" gives source "REL1",
                                            // destination "S2", head "V9" and two user names.
                                            // Fewer than five fields throws before any status
                                            // change.
                                            string[] Params = row["TXT"].ToString().Split(';');
                                            string Txt = row["TXT"].ToString();
                                            string sourceStock = Params[0];
                                            string destStock = Params[1];
                                            string head = Params[2];
                                            string Trezorec1 = Params[3];
                                            string Trezorec2 = Params[4];

                                            try
                                            {
                                                PrintVoznjaStockPotrdilo(Txt, sourceStock, destStock, head, Trezorec1, Trezorec2, BigPrinter, odbcConnection1, odbcComm);
                                            }
                                            catch (Exception ex)
                                            {
                                                throw new Exception("Napaka pri tiskanju VoznjaStockPotrdilo.rpt:" + ex.Message);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception("Napaka pri pridobivanju podatkov o dokumentu iz podatkovne baze za VoznjaStockPotrdilo.rpt! Napaka:" + ex.Message);
                                        }

                                    }
                                }
                            }
                            PrintingUpdateTextBox("");
                            odbcComm.Dispose();
                            odbcConnection1.Close();
                        }
                        catch (Exception ex)
                        {
                            // Every failure in this block ends here, including print errors raised
                            // from the loop. The clear button is shown, the connection is closed,
                            // and the message gets the connection prefix whatever the cause.
                            setClearButtonVisible(true);
                            if (odbcConnection1.State == ConnectionState.Open)
                                odbcConnection1.Close();
                            throw new Exception("Napaka pri odpiranju povezave na Pajek bazo:" + ex.Message);
                        }
                    }

                }
                catch (Exception ex)
                {
                    setClearButtonVisible(true);
                    PrintingUpdateTextBox(ex.Message);
                }
               
                // The pause also follows failures, so a row that keeps failing is retried every 3
                // s. The stop flag is checked only after the pause, so stopping can take up to 3 s
                // plus a running pass.
                Thread.Sleep(3000);
                
                
            }

            Console.WriteLine("worker thread: terminating gracefully.");
        }
        /// <summary>
        /// Prints one summary document for a status-50 queue row. The TXT row moves to 45 before
        /// any other work and to 40 only after printing succeeds, so a failure midway leaves it at
        /// 45, which the worker's query no longer selects. Head.DTLastPrint is stamped only after
        /// success.
        /// </summary>
        private void PrintReportPrevzem(string Txt, int Firm, string Head, int DocType, bool PrintZbirno, string Printer, OdbcConnection odbcConnection, OdbcCommand odbcComm)
        {
            DataSet dataSet = PrepareDataTable();

            //UPDATE STATUS NA TisK V TEKOCI
            odbcComm.Parameters.Clear();
            // Matches every TXT row with this exact text, so duplicates are claimed together.
            odbcComm.Parameters.AddWithValue("1", 45);
            odbcComm.Parameters.AddWithValue("2", Txt);
            odbcComm.CommandText = "UPDATE TXT SET STATUS = ? WHERE Txt = ?";
            odbcComm.ExecuteNonQuery();

            //DOBIMO NASLOV DOKUMENTA
            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("1", DocType);
            odbcComm.CommandText = "SELECT DocumentTitle FROM Types WHERE Type = ?";
            // ExecuteScalar returns null when no Types row matches, and that case throws. A DBNull
            // title passes the check and becomes an empty string. The query runs twice: once for
            // the check and once for the value.
            if (odbcComm.ExecuteScalar() == null)
                throw new Exception("Nepričakovani tip dokumenta v čakalnici za tisk!");
            string DocTitle = odbcComm.ExecuteScalar().ToString();

            //Pridobimo uporabnike in nastavimo vrednosti v dokumentu
            string Trezorec1 = "";
            string Trezorec2 = "";
            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("1", Head);
            odbcComm.Parameters.AddWithValue("2", Firm);
            // Only the first row is read; with no matching Head, the names, note and users stay
            // empty. Users are found by matching MRead1 and MRead2 against Users.Password, both
            // cast to char(50).
            odbcComm.CommandText = " SELECT S1.Name Destination, S2.Name Source, H.AddParam3 Opomba, U1.UserName User1, U2.UserName User2"
            + " FROM Head H "
            + " LEFT JOIN Subject S1 ON S1.Code = H.AddParam1 AND S1.Firm = H.Firm"
            + " LEFT JOIN Subject S2 ON S2.Code = H.AddParam2 AND S2.Firm = H.Firm"
            + " LEFT JOIN Users U1 ON CAST(H.MRead1 AS char(50)) = CAST(U1.Password AS char(50))" 
            + " LEFT JOIN Users U2 ON CAST(H.MRead2 AS char(50)) = CAST(U2.Password AS char(50))" 
            + " WHERE H.Head = ? AND H.Firm = ?";
            OdbcDataReader dataReader1 = odbcComm.ExecuteReader();
            string Source = "";
            string Destination = "";
            string Note = "";
            if (dataReader1.Read())
            {
                Source = dataReader1["Source"].ToString();
                Destination = dataReader1["Destination"].ToString();
                Note = dataReader1["Opomba"].ToString();
                Trezorec1 = dataReader1["User1"].ToString();
                Trezorec2 = dataReader1["User2"].ToString();
        }
            dataReader1.Close();

            //Pridobi artikle in fillaj tabelo
            odbcComm.Parameters.Clear();
            // Three positional values: Head and Firm for the position rows, then Head again for
            // the UNION ALL part. The order of these Add calls must follow the order of "?" in the
            // final text.
            odbcComm.Parameters.AddWithValue("1", Head);
            odbcComm.Parameters.AddWithValue("2", Firm);
            odbcComm.Parameters.AddWithValue("3", Head);

            // The grouped form merges positions that share code, name and unit title and sums
            // them; the other form keeps one row per position. Example: two positions of code X
            // with Amount1 2 and 3, Price1 10, Price2 1 and Price3 0.5 become one row with Amount1
            // 5, Teza 2.5 and Znesek 50. PR.AddParam1 != 'S' is not true for NULL, so positions
            // without a product row are dropped, and COALESCE only covers NULL amounts or prices.
            if (PrintZbirno == true)
            {
                odbcComm.CommandText =
                " SELECT O.Name Object, P.Code Sifra, T.DocumentTitle ENM, "
                + " SUM(COALESCE(P.Amount1, 0)) Amount1, "
                + " SUM(COALESCE((P.Amount1 * PR.Price3), 0)) Teza, "
                + " SUM(COALESCE((P.Amount1 * PR.Price1 * PR.Price2 ), 0)) Znesek "
                + " FROM Position P "
                + " LEFT JOIN Object O ON O.Code = P.Code AND O.Firm = P.Firm "
                + " LEFT JOIN Products PR ON O.Code = PR.Code AND O.Firm = PR.Firm AND O.Type = PR.Type "
                + " LEFT JOIN Types T ON T.Type = P.Unit1 "
                + " WHERE P.Head = ? "
                + " AND P.Firm = ? "
                + " AND PR.AddParam1 != 'S' "
                + " GROUP BY P.Code, O.Name, T.DocumentTitle ";
            }
            else
            {
                odbcComm.CommandText =
                " SELECT O.Name Object, P.Code Sifra, T.DocumentTitle ENM , "
                + " COALESCE(P.Amount1, 0) Amount1, "
                + " COALESCE((P.Amount1 * PR.Price3), 0) Teza, "
                + " COALESCE((P.Amount1 * PR.Price1 * PR.Price2 ), 0) Znesek "
                + " FROM Position P "
                + " LEFT JOIN Object O ON O.Code = P.Code AND O.Firm = P.Firm "
                + " LEFT JOIN Products PR ON O.Code = PR.Code AND O.Firm = PR.Firm AND O.Type = PR.Type "
                + " LEFT JOIN Types T ON T.Type = P.Unit1 "
                + " WHERE P.Head = ? "
                + " AND P.Firm = ? "
                + " AND PR.AddParam1 != 'S' ";
            }
            // Appended to the text built so far, ahead of the UNION ALL added next, so it limits
            // only the position rows.
            if (DocType == 10005) //SAM SCRAP IMA TUDI 'DelNote'
            {
                odbcComm.CommandText += " AND P.DelNote = P.Head";
            }
            // The UNION ALL adds one row per linked stock item whose product has AddParam1 = 'S',
            // with zero amount, weight and value, and keeps identical positions as rows of their
            // own. The priced rows above exclude those same products, so each product appears in
            // only one of the two parts. The third parameter binds this second Head placeholder.
            odbcComm.CommandText +=
             " UNION ALL "
            + " SELECT O.Name Object, S.ObjectSerial Sifra, 'ENM' as ENM, 0 Amount1, 0 Teza, 0 Znesek "
            + " FROM Documents_stock_link DSL "
            + " LEFT JOIN Stock S ON DSL.SIdd = S.SIdd "
            + " LEFT JOIN Object O ON O.Code = S.ObjectCode "
            + " LEFT JOIN Products PR ON O.Code = PR.Code AND O.Firm = PR.Firm AND O.Type = PR.Type "
            + " WHERE DSL.Head = ? "
            + " AND PR.AddParam1 = 'S' ";

            OdbcDataReader dataReader2 = odbcComm.ExecuteReader();
            int rowId = 1;
            int sumPoniki = 0;
            while (dataReader2.Read())
            {
                // Columns follow PrepareDataTable, and ID numbers rows from 1 in read order.
                // Amount, weight and value always arrive as numbers, since the first part uses
                // COALESCE and the second part uses literal zeros.
                DataRow row = dataSet.Tables["Tabela"].NewRow();
                row["ID"] = rowId;
                row["APOEN/PAKIRANJE"] = dataReader2["Object"].ToString();
                row["SIFRA"] = dataReader2["Sifra"].ToString();
                row["KOL"] = Convert.ToDecimal(dataReader2["Amount1"]);
                row["TEZA"] = Convert.ToDecimal(dataReader2["Teza"]);
                row["ZNESEK"] = Convert.ToDecimal(dataReader2["Znesek"]);
                row["ENM"] = Convert.ToString(dataReader2["ENM"]);
                dataSet.Tables["Tabela"].Rows.Add(row);
                try
                {
                    // Rows named exactly this literal, ignoring case, add their Sifra as an
                    // integer to sumPoniki, and a non-numeric Sifra is skipped by the empty catch.
                    // Example: Sifra "12" and "30" give 42, which is printed as Sestevek; a total
                    // of 0 prints an empty Sestevek.
                    if (dataReader2["Object"].ToString().ToUpper() == "NEPREŠTETI AMANETI")
                    {
                        sumPoniki += Convert.ToInt32(dataReader2["Sifra"].ToString());
                    }
                }
                catch { }
                rowId++;
            }
            dataReader2.Close();
            ReportPrevzem ReportPrevzem = new ReportPrevzem();
            ReportPrevzem.SetDataSource(dataSet);
            ReportPrevzem.SetParameterValue("DocTitle", DocTitle + " (" + Head + ")");
            // Built without zero padding as day.month.year; day 5 of month 3 gives "5.3." followed
            // by the year.
            ReportPrevzem.SetParameterValue("PrintDate", DateTime.Now.Date.Day + "." + DateTime.Now.Date.Month + "." + DateTime.Now.Date.Year);
            ReportPrevzem.SetParameterValue("SourceLoc", Source);
            ReportPrevzem.SetParameterValue("DestinationLoc", Destination);
            ReportPrevzem.SetParameterValue("Note", Note);

            if (sumPoniki == 0)
            {
                ReportPrevzem.SetParameterValue("Sestevek", "");
            }
            else
            {
                ReportPrevzem.SetParameterValue("Sestevek", sumPoniki.ToString());
            }
            ReportPrevzem.SetParameterValue("Trezorec1", Trezorec1);
            ReportPrevzem.SetParameterValue("Trezorec2", Trezorec2);
            if (DocType == 10001) //10001)VELEPRODAJA 10005)SCRAP
            {
                ((TextObject)ReportPrevzem.ReportDefinition.ReportObjects["Opomba"]).Text = "Plomba:";
            }

            // The report goes straight to the printer named by BigPrinter, with no preview. The
            // options object is created from a COM class id, and the report is disposed even if
            // printing throws.
            PrintOutputController ctrl = ReportPrevzem.ReportClientDocument.PrintOutputController;
            try
            {
                var options = (PrintReportOptions)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("58B3EEDF-0009-4E3F-A50F-89C7B682CD78")));
                options.PrinterName = Printer;
                ctrl.PrintReport(options);
            }
            finally
            {
                ReportPrevzem.Dispose();
            }

            //Update STATUS NA TISKANO
            odbcComm.Parameters.Clear();
            // Reached only when printing did not throw.
            odbcComm.Parameters.AddWithValue("1", 40);
            odbcComm.Parameters.AddWithValue("2", Txt);
            odbcComm.CommandText = "UPDATE TXT SET STATUS = ? WHERE Txt = ?";
            odbcComm.ExecuteNonQuery();

            //Zapiši v glavo datum 'DTLastPrint'
            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("1", Head);
            odbcComm.Parameters.AddWithValue("2", Firm);
            // GETDATE() takes the database server's clock, not this machine's.
            odbcComm.CommandText = "UPDATE Head SET DTLastPrint = GETDATE() WHERE Head = ? AND Firm = ?";
            odbcComm.ExecuteNonQuery();
        }
        /// <summary>
        /// Prints the transfer confirmation for a status-51 row. Status moves to 35 before the work
        /// and to 41 after a successful print; a failure in between leaves 35, which the worker no
        /// longer selects. Unlike PrintReportPrevzem, it passes only report parameters and no data
        /// source.
        /// </summary>
        private void PrintVoznjaStockPotrdilo(string Txt, string sourceStockCode, string DestStockCode, string Head, string Trezorec1, string Trezorec2, string Printer, OdbcConnection odbcConnection, OdbcCommand odbcComm)
        {
            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("1", 35);
            odbcComm.Parameters.AddWithValue("2", Txt);
            odbcComm.CommandText = "UPDATE TXT SET STATUS = ? WHERE Txt = ?";
            odbcComm.ExecuteNonQuery();

            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("@1", DestStockCode);
            odbcComm.CommandText = "SELECT Name FROM Subject WHERE Code = ?"; //Naziv Destination
            // With no Subject row for the destination code, ExecuteScalar returns null and
            // ToString throws, leaving the row at 35.
            string subjName = odbcComm.ExecuteScalar().ToString();

            // The source name is looked up only when the source stock code does not start with
            // "REL" (compared case-insensitively); for "REL" the report's previous location is the
            // fixed text "Pakiranje".
            if (!(sourceStockCode.ToUpper().StartsWith("REL"))) //Ce je REL potem imamo pakiranje
            { 
                odbcComm.Parameters.Clear();
                odbcComm.Parameters.AddWithValue("@1", sourceStockCode);
                odbcComm.CommandText = "SELECT Name FROM Subject WHERE Code = ?"; //Naziv Source
            }
            string subjName2 = odbcComm.ExecuteScalar().ToString();

            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("@1", Head);
            odbcComm.CommandText = "SELECT AddParam3 FROM Head WHERE Head = ?";
            // Head is matched without a firm. With no match, ToString throws the same way.
            string AddParam3 = odbcComm.ExecuteScalar().ToString();

            VoznjaStockPotrdilo voznjaStockPotrdilo = new VoznjaStockPotrdilo();
            voznjaStockPotrdilo.SetParameterValue("DocumentTitle", "Potrdilo o prenosu vožnje na lokacijo");
            voznjaStockPotrdilo.SetParameterValue("DriveCode", Head);
            voznjaStockPotrdilo.SetParameterValue("Opomba", AddParam3);
            // Same prefix test as above on the upper-cased code, so "rel7" also counts as REL.
            voznjaStockPotrdilo.SetParameterValue("PrevLocation", sourceStockCode.ToUpper().StartsWith("REL") ? "Pakiranje" : subjName2);
            voznjaStockPotrdilo.SetParameterValue("NewLocation", subjName);
            voznjaStockPotrdilo.SetParameterValue("Trezorec1", Trezorec1);
            voznjaStockPotrdilo.SetParameterValue("Trezorec2", Trezorec2);

            PrintOutputController ctrl = voznjaStockPotrdilo.ReportClientDocument.PrintOutputController;
            try
            {
                var options = (PrintReportOptions)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("58B3EEDF-0009-4E3F-A50F-89C7B682CD78")));
                options.PrinterName = Printer;
                ctrl.PrintReport(options);
            }
            finally
            {
                voznjaStockPotrdilo.Dispose();
            }

            odbcComm.Parameters.Clear();
            odbcComm.Parameters.AddWithValue("1", 41);
            odbcComm.Parameters.AddWithValue("2", Txt);
            odbcComm.CommandText = "UPDATE TXT SET STATUS = ? WHERE Txt = ?"; //SET TISKANO
            odbcComm.ExecuteNonQuery();
        }
        /// <summary>
        /// Builds a new, empty "Tabela" table on each call; PrintReportPrevzem fills it and hands
        /// it to the report through SetDataSource. Its column names are the keys used there, so
        /// renaming a column here means renaming it there as well.
        /// </summary>
        public DataSet PrepareDataTable()
        {
            DataSet dataSet = new DataSet("PodatkovniSet");
            DataTable table = new DataTable("Tabela");
            table.Columns.Add(new DataColumn("ID", typeof(int)));
            table.Columns.Add(new DataColumn("APOEN/PAKIRANJE", typeof(string)));
            table.Columns.Add(new DataColumn("SIFRA", typeof(string)));
            table.Columns.Add(new DataColumn("KOL", typeof(decimal)));
            table.Columns.Add(new DataColumn("TEZA", typeof(decimal)));
            table.Columns.Add(new DataColumn("ZNESEK", typeof(decimal)));
            table.Columns.Add(new DataColumn("ENM", typeof(string)));
            dataSet.Tables.Add(table);
            return dataSet;
        }


        /// <summary>
        /// Does not wait for the worker; the worker exits after its current pass and pause.
        /// </summary>
        public void RequestStop()
        {
            _shouldStop = true;
        }
        /// <summary>
        /// Clears a stuck queue. The current status text, usually the worker's error, is copied to
        /// the clipboard and shown. Then every TXT row still at 50 or 51 moves to 60 or 61, which
        /// the worker's query no longer selects; rows already at 45 or 35 are left as they are.
        /// </summary>
        void btnClearPrintQueue_Click(object sender, EventArgs e)
        {
            if (_lblDocExportErrLogCount != null && !string.IsNullOrEmpty(_lblDocExportErrLogCount.Text))
            {
                Clipboard.Clear();
                Clipboard.SetText(_lblDocExportErrLogCount.Text);
                XtraMessageBox.Show("Sporočilo shranjeno v ClipBoard:" + Environment.NewLine + _lblDocExportErrLogCount.Text);
            }
            OdbcConnection odbcConnection1 = null;
            try
            {
                // Only the connection string is read, so this works even when BigPrinter is
                // missing. A missing file or table throws into the catch below.
                string configurationFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\PAJEK\Config.xml";
                DataSet dsSettings = new DataSet();
                bool settingsInXMLMissing = false;
                dsSettings.ReadXml(configurationFile);
                string DatabasePajekConnectionString = "";
                if (dsSettings.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        DatabasePajekConnectionString = (string)dsSettings.Tables[0].Rows[0]["DatabasePajekConnectionString"];
                    }
                    catch (Exception)
                    {
                        settingsInXMLMissing = true;
                        XtraMessageBox.Show("Napaka v nastavitvah! Manjka nastavitev DatabasePajekConnectionString");
                    }

                }
                if (!settingsInXMLMissing)
                {
                    //Close in finaly block
                    odbcConnection1 = new OdbcConnection(DatabasePajekConnectionString);
                    odbcConnection1.Open();
                    OdbcCommand odbcComm = new OdbcCommand();
                    odbcComm.Connection = odbcConnection1;
                    odbcComm.CommandType = CommandType.Text;
                    // The two updates run as separate statements with no explicit transaction, so
                    // if the second fails, the first has already taken effect.
                    odbcComm.CommandText = "UPDATE TXT SET Status = 60 WHERE Status = 50";
                    odbcComm.ExecuteNonQuery();
                    odbcComm.CommandText = "UPDATE TXT SET Status = 61 WHERE Status = 51";
                    odbcComm.ExecuteNonQuery();
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Napaka pri čiščenju čakalne vrste!:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                if(odbcConnection1 != null && odbcConnection1.State == ConnectionState.Open)
                {
                    odbcConnection1.Close();
                }
            }
        }
        /// <summary>
        /// Stops the print worker when the window closes; the foreground worker would otherwise
        /// keep the process running.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.RequestStop();
        }

        /// <summary>
        /// Besides the designer components, closes an open preview and disposes every plug-in by
        /// key. The cast throws for a plug-in that does not implement IDisposable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_printPrevDialog != null)
                {
                    _printPrevDialog.Close();
                    _printPrevDialog.Dispose();
                }
                for (int i = 0; i < InterFormCommunication.Singleton.PluginsSubForms.Count; i++)
                {
                    ((IDisposable)InterFormCommunication.Singleton.PluginsSubForms[i]).Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. A 64-px panel docked at the top holds the menu strip, the red read-only
        /// status box, the hidden clear button and the logo on the right. The toolbar docked left
        /// holds the exit and routes buttons, and the constructor appends the plug-in buttons to
        /// it. The form is the MDI container, and the colours and texts set here are replaced in
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            _mainToolStrip = new ToolStrip();
            _btnExit = new ToolStripButton();
            _btnRutes = new ToolStripButton();
            _advertisingPanel = new Panel();
            btnClearPrintQueue = new Button();
            _lblDocExportErrLogCount = new TextBox();
            _toolStripMainMenu = new MenuStrip();
            _pbLogo = new PictureBox();
            _mainToolStrip.SuspendLayout();
            _advertisingPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_pbLogo).BeginInit();
            SuspendLayout();
            // 
            // _mainToolStrip
            // 
            _mainToolStrip.BackColor = Color.FromArgb(216, 228, 248);
            _mainToolStrip.Dock = DockStyle.Left;
            _mainToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _mainToolStrip.ImageScalingSize = new Size(0, 0);
            _mainToolStrip.Items.AddRange(new ToolStripItem[] { _btnExit, _btnRutes });
            _mainToolStrip.Location = new Point(0, 64);
            _mainToolStrip.Name = "_mainToolStrip";
            _mainToolStrip.Padding = new Padding(0);
            _mainToolStrip.Size = new Size(60, 555);
            _mainToolStrip.TabIndex = 2;
            _mainToolStrip.Text = "Orodna vrstica";
            // 
            // _btnExit
            // 
            _btnExit.Alignment = ToolStripItemAlignment.Right;
            _btnExit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _btnExit.Image = (Image)resources.GetObject("_btnExit.Image");
            _btnExit.ImageScaling = ToolStripItemImageScaling.None;
            _btnExit.ImageTransparentColor = Color.Magenta;
            _btnExit.Name = "_btnExit";
            _btnExit.Padding = new Padding(0, 0, 1, 0);
            _btnExit.Size = new Size(59, 59);
            _btnExit.Text = "Izhod iz programa";
            _btnExit.Click += OnBtnExit_Click;
            // 
            // _btnRutes
            // 
            _btnRutes.Name = "_btnRutes";
            _btnRutes.Text = "Rute";
            _btnRutes.Click += OnBtnRutes_Click;
            // 
            // _advertisingPanel
            // 
            _advertisingPanel.BackColor = Color.FromArgb(216, 228, 248);
            _advertisingPanel.Controls.Add(btnClearPrintQueue);
            _advertisingPanel.Controls.Add(_lblDocExportErrLogCount);
            _advertisingPanel.Controls.Add(_toolStripMainMenu);
            _advertisingPanel.Controls.Add(_pbLogo);
            _advertisingPanel.Dock = DockStyle.Top;
            _advertisingPanel.Location = new Point(0, 0);
            _advertisingPanel.Name = "_advertisingPanel";
            _advertisingPanel.Size = new Size(951, 64);
            _advertisingPanel.TabIndex = 4;
            // 
            // btnClearPrintQueue
            // 
            btnClearPrintQueue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            btnClearPrintQueue.Location = new Point(509, 27);
            btnClearPrintQueue.Name = "btnClearPrintQueue";
            btnClearPrintQueue.Size = new Size(75, 37);
            btnClearPrintQueue.TabIndex = 10;
            btnClearPrintQueue.Text = "Kopiraj in počisti";
            btnClearPrintQueue.UseVisualStyleBackColor = true;
            btnClearPrintQueue.Visible = false;
            btnClearPrintQueue.Click += btnClearPrintQueue_Click;
            // 
            // _lblDocExportErrLogCount
            // 
            _lblDocExportErrLogCount.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _lblDocExportErrLogCount.BackColor = Color.FromArgb(216, 228, 248);
            _lblDocExportErrLogCount.BorderStyle = BorderStyle.None;
            _lblDocExportErrLogCount.Enabled = false;
            _lblDocExportErrLogCount.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            _lblDocExportErrLogCount.ForeColor = Color.Red;
            _lblDocExportErrLogCount.Location = new Point(3, 27);
            _lblDocExportErrLogCount.Multiline = true;
            _lblDocExportErrLogCount.Name = "_lblDocExportErrLogCount";
            _lblDocExportErrLogCount.ReadOnly = true;
            _lblDocExportErrLogCount.Size = new Size(507, 37);
            _lblDocExportErrLogCount.TabIndex = 9;
            _lblDocExportErrLogCount.Text = "0";
            // 
            // _toolStripMainMenu
            // 
            _toolStripMainMenu.BackColor = Color.Transparent;
            _toolStripMainMenu.ImeMode = ImeMode.NoControl;
            _toolStripMainMenu.Location = new Point(0, 0);
            _toolStripMainMenu.Name = "_toolStripMainMenu";
            _toolStripMainMenu.RenderMode = ToolStripRenderMode.Professional;
            _toolStripMainMenu.Size = new Size(584, 24);
            _toolStripMainMenu.TabIndex = 8;
            _toolStripMainMenu.Text = "menuStrip1";
            // 
            // _pbLogo
            // 
            _pbLogo.BackColor = Color.FromArgb(216, 228, 248);
            _pbLogo.BackgroundImage = (Image)resources.GetObject("_pbLogo.BackgroundImage");
            _pbLogo.BackgroundImageLayout = ImageLayout.Center;
            _pbLogo.Dock = DockStyle.Right;
            _pbLogo.InitialImage = null;
            _pbLogo.Location = new Point(584, 0);
            _pbLogo.Name = "_pbLogo";
            _pbLogo.Size = new Size(367, 64);
            _pbLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            _pbLogo.TabIndex = 5;
            _pbLogo.TabStop = false;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(951, 619);
            Controls.Add(_mainToolStrip);
            Controls.Add(_advertisingPanel);
            Icon = (Icon)resources.GetObject("$this.Icon");
            IsMdiContainer = true;
            MinimumSize = new Size(640, 480);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "MOBOS QUANEVEL d.o.o.";
            FormClosing += MainForm_FormClosing;
            Load += MainForm_Load;
            HelpRequested += MainForm_HelpRequested;
            _mainToolStrip.ResumeLayout(false);
            _mainToolStrip.PerformLayout();
            _advertisingPanel.ResumeLayout(false);
            _advertisingPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_pbLogo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
       
    }
}
