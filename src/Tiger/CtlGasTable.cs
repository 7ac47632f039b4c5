/*
 * Shows an instrument's gas table in an editable grid and lets the user open or save ISG files,
 * export CSV, print, and send the table to the instrument. Init takes the instrument's table and
 * binds its DataTable to the grid through ProcessGasTable, which hides columns, relabels the lamp
 * factors and makes the grid read only. It then rewrites a reference copy on disk that stays in
 * _RefGastable. While editing, the ISL column decides what may change. Rows with ISL 0 accept
 * edits only in the Select, exposure-limit and alarm columns, cannot be deleted, have exposure
 * limits capped by the reference copy and keep their alarm pairs ordered. GasTableGridView adjusts
 * how the grid handles its new row when running on Mono.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;

using T1Lib;
using T1ControlLib;

using Configuration;
using log4net;


namespace Tiger
{
    public partial class CtlGasTable : UserControl
    {

        /// <summary>
        /// Copied from the instrument in Init and used to name the reference files on disk.
        /// </summary>
        private string _SerialNo;
        private bool _Online;
        /// <summary>
        /// Stored in Init but not read by any code here.
        /// </summary>
        private StringCollection _Settings;

        /// <summary>
        /// The table being shown and edited; the grid is bound directly to its DataTable, so grid
        /// edits land in that table.
        /// </summary>
        private Gastable _Gastable;
        /// <summary>
        /// Reference copy loaded from the .ref files; it bounds exposure-limit edits in CellEndEdit
        /// and is reloaded whenever it is null or invalid.
        /// </summary>
        private Gastable _RefGastable;

        /// <summary>
        /// Holds the bound table; ProcessGasTable replaces it on each load.
        /// </summary>
        private DataSet ds = new DataSet();

        /// <summary>
        /// Menu texts come from Language and overwrite the texts set in InitializeComponent.
        /// </summary>
        public CtlGasTable()
        {
            InitializeComponent();

            menuToolStripMenuItem.Text = Language.Menu;
            openToolStripMenuItem.Text = Language.Open;
            saveAsStripMenuItem.Text = Language.Save_As;
            exportStripMenuItem.Text = Language.Export;
            printStripMenuItem.Text = Language.Print;
            sendStripMenuItem.Text = Language.Send_to_Instrument;
            LoadStripMenuItem.Text = Language.Load_CSV;
            editToolStripMenuItem.Text = Language.Allow_Insert_Delete;
            selectAllToolStripMenuItem.Text = Language.Select_All;
            unselectAllToolStripMenuItem.Text = Language.Unselect_All;
            lblGasVersion.Text = Language.Gas_Table_Version + ": ";

            // One print document serves every print from the menu; its PrintPage handler is
            // attached once here, and SetupThePrinting only changes its settings.
            MyPrintDocument = new PrintDocument();
            MyPrintDocument.PrintPage += new PrintPageEventHandler(this.MyPrintDocument_PrintPage);
        }

        public void Init(StringCollection settings, Instrument instrument)
        {
            // Both branches disable Load CSV, and it is hidden right after, whatever the licence
            // says.
            if (Global.SoftwareLicence.FeatureEnabled(SoftwareLicence.FeatureId.CIT_Copy_Gas_Table_OFF))
            {
                LoadStripMenuItem.Enabled = false;
            }
            else
            {
                LoadStripMenuItem.Enabled = false;
            }
            LoadStripMenuItem.Visible = false; 

            _Settings = settings;

            _SerialNo = instrument.SerialNo;
            _Online = instrument.online;

            ctlHeader.Init(Language.Gas_Table, _SerialNo);

            // Empties the grid first, so a table that turns out to be invalid leaves no stale rows
            // showing.
            Clear();
            sendStripMenuItem.Enabled = _Online; 

             _Gastable = instrument.Gastable;

            // This also makes the grid read only and loads the reference copy through
            // SetDataGridEditMode, using any .ref files already on disk.
            ProcessGasTable();

            // With setup inhibited, the menu items that change data are disabled and the reference
            // files are not rewritten, so the grid stays read only as ProcessGasTable left it.
            if (instrument.Status.InhibitSetup)
            {
                LoadStripMenuItem.Enabled = false;
                openToolStripMenuItem.Enabled = false;
                editToolStripMenuItem.Enabled = false;
                sendStripMenuItem.Enabled = false;
                return;
            }
            // A forced rewrite makes the reference copy match the table just read from the
            // instrument, so later caps are measured against that table.
            LoadOrCreateReferenceTable(true);

            LoadStripMenuItem.Enabled = true;
            openToolStripMenuItem.Enabled = true;
            editToolStripMenuItem.Enabled = true;
            sendStripMenuItem.Enabled = _Online;
        }

        /// <summary>
        /// Removes both the columns and the binding; a later ProcessGasTable regenerates the
        /// columns from the table.
        /// </summary>
        public void Clear()
        {
            this.dgvGasTable.Columns.Clear();
            this.dgvGasTable.DataSource = null;
        }

        /// <summary>
        /// Binds _Gastable.DataTable to the grid and lays out its columns. Every column named below
        /// must exist in the table, because a missing name makes the name indexer return null and
        /// the property set fail.
        /// </summary>
        private void ProcessGasTable()
        {
            Clear();

            ds = new DataSet();

            System.Data.DataTable table = _Gastable.DataTable;

            // An invalid table leaves the grid empty, clears the version label and skips the
            // edit-mode setup below.
            if (table == null || _Gastable.Valid == false)
            {
                this.lblGasVersion.Text = "";
                CubMessageBox.Show(Language.Invalid_Gas_Table);
                return;
            }
            this.lblGasVersion.Text =Language.Gas_Table_Version+": "+ _Gastable.TableVersion;

            ds.Tables.Add(table);

            // Mono's grid regenerates its bound columns when its handle is created, which would
            // drop the setup below on the first display, so the handle is made before binding.
            IntPtr handle = this.dgvGasTable.Handle;
            // Mono raises no DefaultValuesNeeded, so a row added through the grid's new row takes
            // ISL 1 from the table.
            table.Columns["ISL"].DefaultValue = 1;
            // The grid edits this same DataTable, with no copy in between.
            this.dgvGasTable.DataSource = table;

            // Passing true makes the grid read only; the unchecked menu item matches that state.
            SetDataGridEditMode(true);
            editToolStripMenuItem.Checked = false;

            // hide some columns
            this.dgvGasTable.Columns["GROU"].Visible = false;
            this.dgvGasTable.Columns["ISL"].Visible = false;
            this.dgvGasTable.Columns["LEL"].Visible = false;
            this.dgvGasTable.Columns["GAIN"].Visible = false;
            this.dgvGasTable.Columns["LEL_Halarm"].Visible = false;
            this.dgvGasTable.Columns["LEL_Lalarm"].Visible = false;
            this.dgvGasTable.Columns[Language.GC_COL_FRENCH_NAME].Visible = false;
            this.dgvGasTable.Columns[Language.GC_COL_GERMAN_NAME].Visible = false;

            // For tables that are not 8.4 tables, the 8.4 column is shown as the 10.0 lamp factor
            // and trades display positions with the 9.8 column. For example, if the 8.4 column is
            // at display index 5 and the 9.8 column at 6, the 10.0 label ends up at 6 and the 9.8
            // label at 5.
            if (_Gastable.is8point4Table())
            {
                this.dgvGasTable.Columns[Language.GT_COL_8_4_lamp].HeaderText = "8.4 Lamp Factor";
            }
            else
            {
                this.dgvGasTable.Columns[Language.GT_COL_8_4_lamp].HeaderText = "10.0 Lamp Factor";
                Int32 index = this.dgvGasTable.Columns[Language.GT_COL_8_4_lamp].DisplayIndex;
                this.dgvGasTable.Columns[Language.GT_COL_8_4_lamp].DisplayIndex = (this.dgvGasTable.Columns[Language.GT_COL_9_8_lamp].DisplayIndex);
                this.dgvGasTable.Columns[Language.GT_COL_9_8_lamp].DisplayIndex = index;
            }
            this.dgvGasTable.Columns[Language.GT_COL_9_8_lamp].HeaderText = "9.8 Lamp Factor";
            this.dgvGasTable.Columns[Language.GT_COL_11_7_lamp].HeaderText = "11.7 Lamp Factor";
            this.dgvGasTable.Columns[Language.GT_COL_10_6_lamp].HeaderText = "10.6 Lamp Factor";
            // The French and German exposure-limit columns are shown only when the table carries
            // them.
            if (_Gastable.HasFrenchHS == true)
            {
                this.dgvGasTable.Columns[Language.GC_COL_VME_PPM].Visible = true;
                this.dgvGasTable.Columns[Language.GC_COL_VME_MG].Visible = true;
                this.dgvGasTable.Columns[Language.GC_COL_VLE_PPM].Visible = true;
                this.dgvGasTable.Columns[Language.GC_COL_VLE_MG].Visible = true;
            }
            else
            {
                this.dgvGasTable.Columns[Language.GC_COL_VME_PPM].Visible = false;
                this.dgvGasTable.Columns[Language.GC_COL_VME_MG].Visible = false;
                this.dgvGasTable.Columns[Language.GC_COL_VLE_PPM].Visible = false;
                this.dgvGasTable.Columns[Language.GC_COL_VLE_MG].Visible = false;
            }
            if (_Gastable.HasGermanHS == true)
            {
                this.dgvGasTable.Columns[Language.GC_COL_AGW_MG].Visible = true;
                this.dgvGasTable.Columns[Language.GC_COL_AGW_PPM].Visible = true;
            }
            else
            {
                this.dgvGasTable.Columns[Language.GC_COL_AGW_MG].Visible = false;
                this.dgvGasTable.Columns[Language.GC_COL_AGW_PPM].Visible = false;
            }
        }

        /// <summary>
        /// Path.Combine returns fname unchanged when it is absolute, as it is from the open dialog,
        /// so the current directory matters only for relative names. A failed LoadISG leaves the
        /// grid as it was.
        /// </summary>
        public void LoadFromFile(String fname)
        {
            if (_Gastable.LoadISG(Path.Combine(System.Environment.CurrentDirectory, fname), Global.MyInstrument.Firmware) == null)
            {
                CubMessageBox.Show(Language.Invalid_Gas_Table_For_this_Instrument);
                return;
            }

            ProcessGasTable();
        }
        public void LoadFromCSV(String fname)
        {
        }

        /// <summary>
        /// The dialog accepts a single existing file; cancelling does nothing.
        /// </summary>
        private void OpenGasTable()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Language.Gas_Table_Files + " (*.isg)|*.isg|" +Language.All_Files + " (*.*)|*.*";
            openFileDialog.Title = Language.Open_File;
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                LoadFromFile( openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Saves _Gastable, which includes any edits made in the grid because the grid is bound to
        /// its table.
        /// </summary>
        private void SaveAsGasTable()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = Language.Gas_Table_Files + " (*.isg)|*.isg";
            saveFileDialog1.Title = Language.Save_As;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                _Gastable.SaveISG(saveFileDialog1.FileName);
        }

        /// <summary>
        /// Same as SaveAsGasTable, but written through SaveCSV to a .csv file.
        /// </summary>
        private void SaveAsCSV()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = Language.Comma_Separated_Files + " (*.csv)|*.csv";
            saveFileDialog1.Title = Language.Save_As;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                _Gastable.SaveCSV(saveFileDialog1.FileName);
        }

        /// <summary>
        /// Handling this event replaces the grid's own error dialog, for example when letters are
        /// typed into a numeric cell. The edit is not committed.
        /// </summary>
        private void dgvGasTable_DataError(Object sender, DataGridViewDataErrorEventArgs e)
        {
            CubMessageBox.Show(Language.Invalid_data_please_enter_a_numeric_value);
        }

        /// <summary>
        /// Prints an image of the grid: after the printer is chosen, a preview shows the page that
        /// pdoc_PrintPage draws.
        /// </summary>
        private void Print()
        {
            PrintDialog printDialog1 = new PrintDialog();
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                PrintDocument pdoc = new PrintDocument();
                pdoc.PrintPage += new PrintPageEventHandler(this.pdoc_PrintPage);
                pdoc.PrinterSettings = printDialog1.PrinterSettings;

                PrintPreviewDialog printPreviewDialog1 = new PrintPreviewDialog();
                printPreviewDialog1.Document = pdoc;
                printPreviewDialog1.ShowDialog();
            }
        }

        /// <summary>
        /// Asks the grid to paint itself onto the page's Graphics, clipped to this control's size.
        /// Only what the grid currently shows is drawn, on a single page.
        /// </summary>
        private void pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            PaintEventArgs myArgs = new PaintEventArgs(e.Graphics, new Rectangle(new Point(0, 0), this.Size));
            this.InvokePaint(dgvGasTable, myArgs);
        }

        /// <summary>
        /// Rebuilt for each print in SetupThePrinting; MyPrintDocument_PrintPage needs it to be set
        /// before the document prints.
        /// </summary>
        DataGridViewPrinter MyDataGridViewPrinter;
        PrintDocument MyPrintDocument;

        /// <summary>
        /// The preview uses MyPrintDocument, whose pages come from MyPrintDocument_PrintPage.
        /// </summary>
        private void PrintPreviewGridView()
        {
            if (SetupThePrinting())
            {
                PrintPreviewDialog MyPrintPreviewDialog = new PrintPreviewDialog();
                MyPrintPreviewDialog.Document = MyPrintDocument;
                MyPrintPreviewDialog.ShowDialog();
            }
        }

        /// <summary>
        /// DrawDataGridView returns true while rows remain. HasMorePages then makes the document
        /// raise PrintPage again for the next page.
        /// </summary>
        private void MyPrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Boolean more = MyDataGridViewPrinter.DrawDataGridView(e.Graphics);
            if (more == true)
            {
                e.HasMorePages = true;
            }
        }

        /// <summary>
        /// Returns false if the dialog is cancelled, which leaves the document and printer
        /// untouched. Otherwise it copies the chosen printer settings into MyPrintDocument and
        /// builds a new grid printer over dgvGasTable.
        /// </summary>
        private Boolean SetupThePrinting()
        {
            PrintDialog MyPrintDialog = new PrintDialog();
            MyPrintDialog.AllowCurrentPage = false;
            MyPrintDialog.AllowPrintToFile = false;
            MyPrintDialog.AllowSelection = false;
            MyPrintDialog.AllowSomePages = false;
            MyPrintDialog.PrintToFile = false;
            MyPrintDialog.ShowHelp = false;
            MyPrintDialog.ShowNetwork = false;

            if (MyPrintDialog.ShowDialog() != DialogResult.OK)
                return false;

            MyPrintDocument.DocumentName = Language.Gas_Table;
            MyPrintDocument.PrinterSettings = MyPrintDialog.PrinterSettings;
            MyPrintDocument.DefaultPageSettings = MyPrintDialog.PrinterSettings.DefaultPageSettings;
            // PrintDocument margins are in hundredths of an inch, so each margin is 0.4 inch.
            MyPrintDocument.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);

            MyDataGridViewPrinter = new DataGridViewPrinter(this.dgvGasTable, MyPrintDocument, true, true, Language.Gas_Table, new Font("Tahoma", 18, FontStyle.Bold, GraphicsUnit.Point), Color.Black, true, Language.Page);

            return true;
        }

        /// <summary>
        /// Keeps two reference files per serial number, "&lt;gas table file&gt;.ref" and
        /// "&lt;additional file&gt;.ref", and holds their contents in _RefGastable. With force,
        /// both files are deleted and rewritten from the current table. Any file that is missing is
        /// written from _Gastable and drops _RefGastable, so it is loaded again.
        /// </summary>
        private void LoadOrCreateReferenceTable(Boolean force)
        {
            // An invalid current table is never written as a reference.
            if (_Gastable.Valid == false)
                return;

            String refFile = Folders.GasTableFile(_SerialNo) + ".ref";
            String refFileAdditional = Folders.AdditionalGasTableFile(_SerialNo) + ".ref";

            if (force)
            {
                if (File.Exists(refFile))
                    File.Delete(refFile);

                if (File.Exists(refFileAdditional))
                    File.Delete(refFileAdditional);
            }


            if (File.Exists(refFile) == false)
            {
                _Gastable.SaveISG(refFile);
                _RefGastable = null;
            }

            if (File.Exists(refFileAdditional) == false)
            {
                _Gastable.SaveAdditionalISG(refFileAdditional);
                _RefGastable = null;
            }


            // If the main file cannot be loaded, both files are deleted, written again from the
            // current table and reloaded. The additional file is loaded in every case.
            if (_RefGastable == null || _RefGastable.Valid == false)
            {
                _RefGastable = new Gastable();

                if (_RefGastable.LoadISG(refFile) == null)
                {
                    if (File.Exists(refFile))
                        File.Delete(refFile);

                    if (File.Exists(refFileAdditional))
                        File.Delete(refFileAdditional);

                    _Gastable.SaveISG(refFile);
                    _Gastable.SaveAdditionalISG(refFileAdditional);

                    _RefGastable.LoadISG(refFile);
                }
                _RefGastable.LoadAdditionalISG(refFileAdditional);
            }
        }

        /// <summary>
        /// Maps a grid column index to its name and reports whether it is one of the exposure-limit
        /// columns (EH40, NIOSH, OSHA, AGW, VLE, VME); these are the only columns capped by the
        /// reference.
        /// </summary>
        private Boolean IsHSColumn(Int32 col)
        {
            String colName = dgvGasTable.Columns[col].Name;
            return (colName.Equals(Language.GT_COL_EH40_STEL_mg) ||
                    colName.Equals(Language.GT_COL_EH40_STEL_ppm) ||
                    colName.Equals(Language.GT_COL_EH40_TWA_mg) ||
                    colName.Equals(Language.GT_COL_EH40_TWA_ppm) ||
                    colName.Equals(Language.GT_COL_NIOSH_STEL_mg) ||
                    colName.Equals(Language.GT_COL_NIOSH_STEL_ppm) ||
                    colName.Equals(Language.GT_COL_NIOSH_TWA_mg) ||
                    colName.Equals(Language.GT_COL_NIOSH_TWA_ppm) ||
                    colName.Equals(Language.GT_COL_OSHA_STEL_mg) ||
                    colName.Equals(Language.GT_COL_OSHA_STEL_ppm) ||
                    colName.Equals(Language.GT_COL_OSHA_TWA_mg) ||
                    colName.Equals(Language.GT_COL_OSHA_TWA_ppm) ||
                    colName.Equals(Language.GC_COL_AGW_MG) ||
                    colName.Equals(Language.GC_COL_AGW_PPM) ||
                    colName.Equals(Language.GC_COL_VLE_MG) ||
                    colName.Equals(Language.GC_COL_VLE_PPM) ||
                    colName.Equals(Language.GC_COL_VME_MG) ||
                    colName.Equals(Language.GC_COL_VME_PPM));
        }

        /// <summary>
        /// The four alarm columns, high and low in mg and ppm, that CellEndEdit keeps ordered.
        /// </summary>
        private Boolean IsAlarmColumn(Int32 col)
        {
            String colName = dgvGasTable.Columns[col].Name; 
            return (colName.Equals(Language.GT_COL_high_alarm_mg) ||
                    colName.Equals(Language.GT_COL_high_alarm_ppm) ||
                    colName.Equals(Language.GT_COL_low_alarm_mg) ||
                    colName.Equals(Language.GT_COL_low_alarm_ppm));
        }

        /// <summary>
        /// Here true means read only. The reference copy is loaded first so it exists before any
        /// edit is checked against it.
        /// </summary>
        private void SetDataGridEditMode(Boolean readOnly)
        {
            LoadOrCreateReferenceTable(false);

            for (Int32 i = 0; i < this.dgvGasTable.Columns.Count; i++)
            {
                this.dgvGasTable.Columns[i].ReadOnly = readOnly;
            }

            // ISL is never user-editable. It stays hidden and is set only by defaults on new rows.
            this.dgvGasTable.Columns["ISL"].ReadOnly = true;
            this.dgvGasTable.Columns["ISL"].HeaderText = "User Gas";
            // The Select column stays editable even in read-only mode, so gases can be ticked at
            // any time.
            this.dgvGasTable.Columns[Language.GT_COL_Select].ReadOnly = false;

            this.dgvGasTable.AllowUserToAddRows = !readOnly;
            this.dgvGasTable.AllowUserToDeleteRows = !readOnly;

        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenGasTable();
        }

        private void saveAsStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsGasTable();
        }

        private void exportStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsCSV();
        }

        private void printStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintPreviewGridView();
        }

        /// <summary>
        /// A checked item means editing is allowed, so the grid's read-only state is the opposite
        /// of Checked.
        /// </summary>
        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            mi.Checked = !mi.Checked;
            SetDataGridEditMode(!mi.Checked);
        }

        /// <summary>
        /// Makes the grid read only before the write starts, then locks the main window until the
        /// completion handler unlocks it.
        /// </summary>
        private void sendStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDataGridEditMode(true);
            editToolStripMenuItem.Checked = false;

            Global.MyInstrument.GastableWriteCompleted += new CommandCompletedHandler(MyInstrument_GastableWriteCompleted);
            Global.MyInstrument.GastableWriteBegin();
            Global.FormMain.LockGUI();
        }

        /// <summary>
        /// The completion may arrive on another thread, so the call is repeated on the UI thread
        /// before any control is touched.
        /// </summary>
        void MyInstrument_GastableWriteCompleted(Object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_GastableWriteCompleted), new object[] { sender, args });
                return;
            }

            Global.FormMain.UnlockGUI();
            // Removing a new delegate for the same method and target detaches the one added in
            // sendStripMenuItem_Click, so a later send does not run this handler twice.
            Global.MyInstrument.GastableWriteCompleted -= new CommandCompletedHandler(MyInstrument_GastableWriteCompleted);

            // A negative result code means the write failed; success shows no message.
            if (args.ResultCode < 0)
            {
                CubMessageBox.Show(Language.Failed_to_send_gas_table_to_instrument, Application.ProductName);
            }
        }

        /// <summary>
        /// Callers always get null.
        /// </summary>
        public StringCollection GetSettings()
        {
            return (null);
        }

        /// <summary>
        /// Decides, before a cell enters edit mode, whether it may be edited. Rows with a nonzero
        /// ISL are limited only by column ReadOnly. Rows with ISL 0 may edit Select, exposure-limit
        /// and alarm cells, and any other cell is cancelled.
        /// </summary>
        private void dgvGasTable_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            Int32 row = e.RowIndex;
            Int32 col = e.ColumnIndex;

            Int32 isl = 0;
            try
            {
                // A missing or non-Int32 value leaves isl at 0, so such rows are treated like ISL 0
                // rows.
                isl = (Int32)dgvGasTable.Rows[row].Cells["ISL"].Value;
            }
            catch
            {
            }

            if (isl == 0 && !dgvGasTable.Columns[col].Name.Equals(Language.GT_COL_Select))
            {
                if (IsHSColumn(col))
                {
                    // Makes sure the reference is loaded before the value is checked in
                    // CellEndEdit.
                    LoadOrCreateReferenceTable(false);
                }
                else if (!IsAlarmColumn(col))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Applies the ISL 0 limits after an edit is committed; rows with a nonzero ISL keep
        /// whatever was entered.
        /// </summary>
        private void dgvGasTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            Int32 row = e.RowIndex;
            Int32 col = e.ColumnIndex;

            Int32 isl = 0;
            try
            {
                isl = (Int32)dgvGasTable.Rows[row].Cells["ISL"].Value;
            }
            catch
            {
            }

            if (isl == 0 && !dgvGasTable.Columns[col].Name.Equals(Language.GT_COL_Select))
            {
                if (IsHSColumn(col))
                {
                    // Exposure limits on ISL 0 rows are capped by the reference copy. A value
                    // above the reference or below 0.001 is reset to the reference. For example,
                    // with a reference of 50, entering 75 or 0 gives 50, while entering 20 stays
                    // 20. A reference of 0 or less leaves the entry unchecked. A cleared cell
                    // counts as 0.
                    Single value = dgvGasTable.Rows[row].Cells[col].Value as Single? ?? 0;
                    // The reference is indexed by the bound table's row, which a sorted grid
                    // shows at another index, and by the grid's column index. Its rows and
                    // columns must therefore stay in the same order as the bound table.
                    DataRow bound = ((DataRowView)dgvGasTable.Rows[row].DataBoundItem).Row;
                    // The reference cell must hold a Single, or the cast fails.
                    Single max = (Single)_RefGastable.DataTable.Rows[bound.Table.Rows.IndexOf(bound)][col];
                    if (max > 0 && (value > max || value < 0.001))
                    {
                        dgvGasTable.Rows[row].Cells[col].Value = max;
                    }
                }
                else if (IsAlarmColumn(col))
                {
                    // Alarm levels stay ordered within one unit. A high below the low is raised to
                    // the low, and a low above the high is lowered to the high. With a low of 10
                    // ppm, entering a high of 5 ppm stores 10. A cleared cell counts as 0.
                    Single value = dgvGasTable.Rows[row].Cells[col].Value as Single? ?? 0;
                    if (dgvGasTable.Columns[col].Name.Equals(Language.GT_COL_high_alarm_ppm))
                    {
                        // A cleared low counts as 0, so any high of 0 or more is kept as entered.
                        Single low = dgvGasTable.Rows[row].Cells[Language.GT_COL_low_alarm_ppm].Value as Single? ?? 0;
                        if (value < low)
                        {
                            value = low;
                            dgvGasTable.Rows[row].Cells[col].Value = value;
                        }
                    }
                    else if (dgvGasTable.Columns[col].Name.Equals(Language.GT_COL_low_alarm_ppm))
                    {
                        // A cleared high counts as 0. With a cleared high, entering a low of 10
                        // stores 0.
                        Single high = dgvGasTable.Rows[row].Cells[Language.GT_COL_high_alarm_ppm].Value as Single? ?? 0;
                        if (value > high)
                        {
                            value = high;
                            dgvGasTable.Rows[row].Cells[col].Value = value;
                        }
                    }
                    else if (dgvGasTable.Columns[col].Name.Equals(Language.GT_COL_high_alarm_mg))
                    {
                        Single low = dgvGasTable.Rows[row].Cells[Language.GT_COL_low_alarm_mg].Value as Single? ?? 0;
                        if (value < low)
                        {
                            value = low;
                            dgvGasTable.Rows[row].Cells[col].Value = value;
                        }
                    }
                    else if (dgvGasTable.Columns[col].Name.Equals(Language.GT_COL_low_alarm_mg))
                    {
                        Single high = dgvGasTable.Rows[row].Cells[Language.GT_COL_high_alarm_mg].Value as Single? ?? 0;
                        if (value > high)
                        {
                            value = high;
                            dgvGasTable.Rows[row].Cells[col].Value = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New rows start with ISL 1, so they count as user gases that can be fully edited and
        /// deleted.
        /// </summary>
        private void dgvGasTable_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells["ISL"].Value = 1;
        }

        /// <summary>
        /// Refuses deletion of rows with ISL 0, including rows whose ISL is missing or not an
        /// Int32.
        /// </summary>
        private void dgvGasTable_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            Int32 isl = 0;
            try
            {
                isl = (Int32)e.Row.Cells["ISL"].Value;
            }
            catch
            {
            }

            if (isl == 0)
            {
                e.Cancel = true;
            }
        }

        private void dgvGasTable_KeyDown(object sender, KeyEventArgs e)
        {
            // Mono deletes the selected rows on the Delete key without raising UserDeletingRow, so
            // the rows that rule refuses are taken out of the selection before the grid deletes.
            if (e.KeyCode != Keys.Delete || !dgvGasTable.AllowUserToDeleteRows)
                return;
            // The selection is copied first because deselecting a row changes SelectedRows while
            // it is being walked.
            foreach (DataGridViewRow row in new System.Collections.ArrayList(dgvGasTable.SelectedRows))
            {
                DataGridViewRowCancelEventArgs args = new DataGridViewRowCancelEventArgs(row);
                dgvGasTable_UserDeletingRow(dgvGasTable, args);
                if (args.Cancel)
                    row.Selected = false;
            }
        }

        private void LoadStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disables every item that loads, edits or sends the table; Save As, Export and Print stay
        /// usable.
        /// </summary>
        internal void SetSnapShot()
        {
            LoadStripMenuItem.Enabled = false;
            openToolStripMenuItem.Enabled = false;
            editToolStripMenuItem.Enabled = false;
            sendStripMenuItem.Enabled = false;
        }
        /// <summary>
        /// Ticks Select in every bound row.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (Int32 i = 0; i < dgvGasTable.Rows.Count; i++)
            {
                // The new row shown while inserting is not a gas.
                if (dgvGasTable.Rows[i].IsNewRow)
                    continue;
                this.dgvGasTable[Language.GT_COL_Select, i].Value = true;
            }
        }

        private void unselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (Int32 i = 0; i < dgvGasTable.Rows.Count; i++)
            {
                if (dgvGasTable.Rows[i].IsNewRow)
                    continue;
                // Only rows whose name cell holds a string are changed, and isobutylene rows stay
                // ticked whatever their case. For example, "ISOBUTYLENE" stays selected while
                // "Benzene" is cleared.
                if (dgvGasTable[Language.GT_COL_Gas_name, i].Value.GetType() == "Isobutylene".GetType() &&
                    !(String.Compare("Isobutylene", ((String)dgvGasTable[Language.GT_COL_Gas_name, i].Value), true) == 0))
                    this.dgvGasTable[Language.GT_COL_Select, i].Value = false;
            }
        }
    }

    /// <summary>
    /// The gas table's grid. Mono's grid raises UserAddedRow as soon as the cursor enters its new
    /// row and turns it into a pending row of the bound table that it loses track of once the row
    /// is left; entering the row also moves the cursor to the last bound row. Under Mono the cursor
    /// is put back on the new row and nothing is added until an edit begins in it; then a row is
    /// added to the table in its place and the cursor moved onto it, so it is edited as an
    /// ordinary row.
    /// </summary>
    class GasTableGridView : DataGridView
    {
        /// <summary>
        /// Mono is detected once, by whether its runtime type can be found.
        /// </summary>
        static readonly bool mono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// On .NET the base behaviour runs. On Mono the row is not committed, and the cursor is
        /// moved back onto the new row if it jumped away.
        /// </summary>
        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            if (!mono)
                base.OnUserAddedRow(e);
            else if (CurrentCell.RowIndex != NewRowIndex)
                CurrentCell = this[CurrentCell.ColumnIndex, NewRowIndex];
        }

        /// <summary>
        /// On Mono, an edit starting in an editable cell of the new row first adds a blank row to
        /// the bound table; its ISL defaults to 1 from the column default. The cursor then moves
        /// onto that row. For example, with 20 bound rows the new row is at index 20. After the add
        /// it moves to 21, and the edit starts at row 20. DataSource must be a DataTable here.
        /// </summary>
        public override bool BeginEdit(bool selectAll)
        {
            if (mono && CurrentCell != null && CurrentCell.RowIndex == NewRowIndex && !CurrentCell.ReadOnly)
            {
                DataTable table = (DataTable)DataSource;
                table.Rows.Add(table.NewRow());
                CurrentCell = this[CurrentCell.ColumnIndex, NewRowIndex - 1];
            }
            return base.BeginEdit(selectAll);
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            // A check box clicked in the new row is ticked in the row that its edit adds.
            if (mono && e.RowIndex == NewRowIndex && Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn && BeginEdit(false))
                e = new DataGridViewCellEventArgs(e.ColumnIndex, CurrentCell.RowIndex);
            // When BeginEdit succeeded above, the click is passed on for the added row rather than
            // the new row.
            base.OnCellContentClick(e);
        }
    }
}
