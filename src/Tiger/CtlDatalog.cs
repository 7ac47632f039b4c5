/*
 * Shows one instrument datalog at a time. SetDatalog stores a list of Session objects and loads
 * the first; LoadSession fills the header labels and binds the session's data table to both the
 * grid and the chart. Picking a row in the grid moves the chart through ShowDataPoint, and picking
 * a chart point raises DataPointSelectedEvent, which may switch session and then moves the grid.
 * The menu prints a screen capture by passing a JPEG through streamToPrint to the PrintPage
 * handler, exports the bound table as CSV, saves the chart as an image and switches chart zoom
 * modes. Several handlers read _Session directly, so LoadSession must have set it before they run.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;

using log4net;
using Ionic.Zip;

using Configuration;
using T1ControlLib;
using ctlChart;

namespace Tiger
{
    public partial class CtlDatalog : UserControl
    {
        /// <summary>
        /// Set from the online argument of SetDatalog.
        /// </summary>
        private bool _Online = false;
        /// <summary>
        /// The session on screen. LoadSession replaces it, and cell formatting, grid selection, CSV
        /// export and GotoSessionStartPoint read it.
        /// </summary>
        private Tiger.Session _Session;

        /// <summary>
        /// Text styles for grid readings: red above the upper alarm, orange above the lower alarm.
        /// LoadSession rebuilds both.
        /// </summary>
        private DataGridViewCellStyle redcell;
        private DataGridViewCellStyle orangecell;

        /// <summary>
        /// Index file under the instruments root, deleted by Clear.
        /// </summary>
        private String datalogIndexFileName = "datalog_idx.txt";
        /// <summary>
        /// JPEG of the captured control. SaveAndPreview sets it and PrintPage decodes it while the
        /// preview is open.
        /// </summary>
        private Stream streamToPrint;

        /// <summary>
        /// Starts empty, so LoadSession does nothing until SetDatalog supplies a list. Every entry
        /// is cast to Session when loaded.
        /// </summary>
        private ArrayList _sessions = new ArrayList();
        /// <summary>
        /// Written on the first CSV line. If SetInstrumentSerial was never called, that line ends
        /// with an empty value.
        /// </summary>
        private string _instrumentSerialNumber;

        public CtlDatalog()
        {
            // Must run first, because every line below uses controls it creates.
            InitializeComponent();

            ctlHeader.Init(Language.Datalog, "");

            // Copying the grid's default style keeps its font and background and changes only the
            // text colour.
            redcell = new DataGridViewCellStyle(dgvDatalog.DefaultCellStyle);
            redcell.ForeColor = Color.Red;
            orangecell = new DataGridViewCellStyle(dgvDatalog.DefaultCellStyle);
            orangecell.ForeColor = Color.Orange;

            // Chart-to-grid direction of the selection sync. The grid-to-chart direction is
            // dgvDatalog_SelectionChanged.
            ctlChart1.DataPointSelectedEvent += new ctlChart.CtlChart.DataPointSelectedEventHandler(ctlChart1_DataPointSelectedEvent);
            dgvDatalog.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvDatalog_CellFormatting);

            label6.Text = Language.Lower_Alarm;
            label5.Text = Language.Upper_Alarm;
            label9.Text = Language.Interval;
            label3.Text = Language.Logging_Started;
            // These two value labels get captions here, but LoadSession overwrites them with the
            // session number and zone name.
            labelSessionId.Text = Language.Session_Id;
            label1.Text = Language.Session_No;
            labelZoneName.Text = Language.Zone_Name;
            label2.Text = Language.Zone;

            menuToolStripMenuItem.Text = Language.Menu;
            printStripMenuItem.Text = Language.Print;
            exportStripMenuItem.Text = Language.Export;

            zoomToFitToolStripMenuItem.Text = Language.Zoom_to_fit;
            zoomAreaToolStripMenuItem.Text = Language.Zoom_area;
            zoomCentreToolStripMenuItem.Text = Language.Zoom_centre;

            lblTubeFitted.Text = Language.Tiger_Select_Filter_Tube_Fitted;
            label10.Text = Language.Final_Reading;

            // obsolete controls
            label9.Visible = false;
            // LoadSession still writes labelInterval.Text, but the label stays hidden.
            labelInterval.Visible = false;
        }

        /// <summary>
        /// Unbinds the grid and deletes the index file. File.Delete raises no error when the file
        /// is absent, so calling Clear repeatedly is harmless.
        /// </summary>
        public void Clear()
        {
            dgvDatalog.DataSource = null;
            File.Delete(Path.Combine(Configuration.Folders._InstrumentsRoot, datalogIndexFileName));
        }

        /// <summary>
        /// The chart reports the session id as text. If it differs from the current session, the
        /// text is parsed and used directly as the list index, so "2" loads the third entry of
        /// _sessions. Non-numeric text makes int.Parse throw.
        /// </summary>
        void ctlChart1_DataPointSelectedEvent(object sender, ctlChart.CtlChart.DataPointSelectedEventArgs e)
        {
            if (e.sessionId != _Session.sessionNo)
            {
                int sessno = int.Parse(e.sessionId);
                LoadSession(sessno); 
            }

            // Setting CurrentCell raises SelectionChanged. That handler acts only while the grid
            // has focus, so this change does not echo back to the chart.
            dgvDatalog.CurrentCell = dgvDatalog.Rows[e.sessionRow].Cells[1];
        }

        /// <summary>
        /// With data, the raw log is written to disk, the session list is replaced and the first
        /// session is shown. With null data, the header panel, chart and grid are hidden.
        /// </summary>
        public void SetDatalog(Boolean online, byte[] data, ArrayList sessions)
        {
            // Clears the grid binding and index file left by an earlier datalog before the new one
            // is stored.
            Clear();
            _Online = online;

            if (data != null)
            {
                // Encoding.ASCII turns any byte above 127 into '?'.
                string datalog = Encoding.ASCII.GetString(data);

                // This StreamWriter constructor overwrites any existing _datalog.txt.
                StreamWriter sw = new StreamWriter(Path.Combine(Folders._InstrumentsRoot, "_datalog.txt"));
                sw.Write(datalog);
                sw.Close();

                // Keeps the caller's list object itself, so later changes the caller makes to it
                // are seen here.
                _sessions = sessions;

                // If the list is empty, LoadSession does nothing and the panels are shown over an
                // unbound grid.
                LoadSession(0);

                panelSessionHeader.Visible = true;
                ctlChart1.Visible = true;
                dgvDatalog.Visible = true;
            }
            else
            {
                panelSessionHeader.Visible = false;
                ctlChart1.Visible = false;
                dgvDatalog.Visible = false;
            }
        }

        /// <summary>
        /// An index at or past Count is ignored and the previous session stays on screen. A
        /// negative index passes both checks and reaches the ArrayList indexer, which throws.
        /// </summary>
        public void LoadSession(int sessionIndex)
        {
            if (_sessions.Count > 0)
            {
                if (_sessions.Count > sessionIndex)
                {
                    _Session = (Session)_sessions[sessionIndex];

                    labelSessionId.Text = _Session.sessionNo;
                    labelZoneName.Text = _Session.zoneName;
                    // Start times before 1 January 1981 are shown as the localized Invalid text,
                    // not as a date.
                    if (_Session.startTime < new DateTime(1981, 1, 1))
                    {
                        labelStartTime.Text = Language.Invalid;
                    }
                    else
                    {
                        labelStartTime.Text = _Session.startTime.ToShortDateString() + " " + _Session.startTime.ToLongTimeString();
                    }
                    labelInterval.Text = _Session.interval.ToString();
                    labelUpperAlarm.Text = _Session.upperAlarm.ToString() + " " + _Session.GasUOM;
                    labelLowerAlarm.Text = _Session.lowerAlarm.ToString() + " " + _Session.GasUOM;

                    // The STEL row is hidden by default. It reappears only for a Tiger Select
                    // session with a non-empty Stel value.
                    lblStel.Visible = false;
                    lblStelValue.Visible = false;

                    // Tiger Select is tested first, so a session flagged as both Tiger Select and
                    // TAC is shown as Tiger Select.
                    if (_Session.isTigerSelect)
                    {
                        lblTubeFitted.Text = Language.Tiger_Select_Filter_Tube_Fitted;
                        label10.Text = Language.Final_Reading;

                        if (!string.IsNullOrEmpty(_Session.Stel))
                        {
                            lblStel.Visible = true;
                            lblStelValue.Visible = true;
                            lblStelValue.Text = _Session.Stel.Trim() + " " + _Session.GasUOM;
                        }
                    }
                    else if (_Session.isTACMode)
                    {
                        lblTubeFitted.Text = Language.SK_TAC_Mode;
                        label10.Text = Language.Max_Reading;
                    }
                    else
                    {
                        lblTubeFitted.Text = "Tiger";
                        label10.Text = Language.Max_Reading;
                    }

                    // Uses the same value whichever caption label10 got above, Final Reading or
                    // Max Reading.
                    lblFinalReading.Text = _Session.maxReadingAsString + " " + _Session.GasUOM;

                    ctlChart1.theSession = _Session;
                    // Rebuilt from the grid's current default style, the same way the constructor
                    // builds them.
                    redcell = new DataGridViewCellStyle(dgvDatalog.DefaultCellStyle);
                    redcell.ForeColor = Color.Red;
                    orangecell = new DataGridViewCellStyle(dgvDatalog.DefaultCellStyle);
                    orangecell.ForeColor = Color.Orange;

                    // Binding generates the grid columns, so the column loop below must run after
                    // this assignment. Mono regenerates them when the handle is created, so the
                    // handle is made first.
                    IntPtr handle = dgvDatalog.Handle;
                    dgvDatalog.DataSource = _Session.Data;
                    ctlChart1.DataSource = _Session.Data;

                    // Sorting is turned off so that grid row N stays data table row N.
                    // CellFormatting and the chart both index the table by the grid row number.
                    foreach (DataGridViewColumn col in dgvDatalog.Columns)
                    {
                        col.SortMode = DataGridViewColumnSortMode.NotSortable;

                        // hide the DateTime and Reading columns
                        if (col.Name == "DateTime" || col.Name == "Reading")
                        {
                            col.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Colours only grid column 1, but judges it by the value in data table column 3. With
        /// upper 50 and lower 25, a reading of 60 is red, 30 is orange and 20 keeps the default
        /// style. An alarm of 0 or less turns off its check.
        /// </summary>
        private void dgvDatalog_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                int row = e.RowIndex;
                // Skips any row index past the end of the bound table.
                if (row < _Session.Data.Rows.Count)
                {
                    // The (double) unboxing throws InvalidCastException unless column 3 holds
                    // boxed doubles.
                    if (_Session.upperAlarm > 0.0
                        && ((double)_Session.Data.Rows[row][3]) > _Session.upperAlarm)
                    {
                        e.CellStyle = redcell;
                    }
                    else if (_Session.lowerAlarm > 0.0
                        && ((double)_Session.Data.Rows[row][3]) > _Session.lowerAlarm)
                    {
                        e.CellStyle = orangecell;
                    }

                    // For Tiger Select, the over-range text ("> 200", stored without its blank) or a
                    // value above 200 forces red whatever the limits are.
                    if (_Session.isTigerSelect)
                    {
                        if (_Session.Data.Rows[row][1].ToString() == ">200")
                        {
                            e.CellStyle = redcell;
                        }
                        if (((double)_Session.Data.Rows[row][3]) > 200)
                        {
                            e.CellStyle = redcell;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the chart its current bounds each time this control is resized.
        /// </summary>
        private void CtlDatalog_Resize(object sender, EventArgs e)
        {
            ctlChart1.SetSize(new Rectangle(ctlChart1.Left, ctlChart1.Top, ctlChart1.Width, ctlChart1.Height));
        }

        /// <summary>
        /// Reacts only when the user is working in the grid. Changes made by binding or by the
        /// chart handler happen without focus and are ignored.
        /// </summary>
        private void dgvDatalog_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvDatalog.Focused && dgvDatalog.CurrentCell != null)
            {
                ctlChart1.ShowDataPoint(_Session.sessionNo, dgvDatalog.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// Moves the chart to row 0 of the current session. LoadSession must have run first.
        /// </summary>
        public void GotoSessionStartPoint()
        {
            ctlChart1.ShowDataPoint(_Session.sessionNo, 0);
        }

        /// Print ///

        void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Decodes the JPEG anew for each page. HasMorePages is left false, so each job is one
            // page.
            Image img = Image.FromStream(streamToPrint);

            int x = e.MarginBounds.X;
            int y = e.MarginBounds.Y;
            int width = img.Width;
            int height = img.Height;
            // Example: with margins of 700 by 1000 and an image of 537 by 300, 0.767 > 0.3. The
            // width becomes 700 and the height 300*700/537 = 391 after integer division.
            if ((double)width / e.MarginBounds.Width > (double)height / e.MarginBounds.Height)
            {
                width = e.MarginBounds.Width;
                // Multiplying before dividing keeps the integer result exact to within one pixel.
                height = img.Height * e.MarginBounds.Width / img.Width;
            }
            else
            {
                height = e.MarginBounds.Height;
                width = img.Width * e.MarginBounds.Height / img.Height;
            }

            // The image fills the margin width or height, whichever it meets first, and keeps its
            // proportions.
            Rectangle rect = new Rectangle(x, y, width, height);
            e.Graphics.DrawImage(img, rect);
            // Releases the bitmap decoded for this page only. streamToPrint stays open for later
            // pages of the preview.
            img.Dispose();

        }

        /// <summary>
        /// ShowDialog is modal. The preview calls printDocument1_PrintPage to render, and printing
        /// from the preview goes through the same handler.
        /// </summary>
        public void ShowPreview()
        {
            printPreviewDialog1.Document = printDocument1;
            printPreviewDialog1.ShowDialog();
        }

        /// <summary>
        /// Used by SaveAndPreview to copy the control's on-screen pixels into a bitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern bool BitBlt(IntPtr hdcDest, // handle to destination DC
                                    int nXDest,   // x-coord of destination upper-left corner
                                    int nYDest,   // y-coord of destination upper-left corner
                                    int nWidth,   // width of destination rectangle
                                    int nHeight,  // height of destination rectangle
                                    IntPtr hdcSrc,    // handle to source DC
                                    int nXSrc,	// x-coordinate of source upper - left corner
                                    int nYSrc,	// y-coordinate of source upper-left corner
                                    int dwRop  // raster operation code
                                    );


        /// <summary>
        /// Example: a 537 by 350 client area with a 48-pixel header gives a 537 by 302 bitmap,
        /// copied from screen row 48 down. The capture becomes a JPEG in memory and is shown in the
        /// print preview.
        /// </summary>
        private void SaveAndPreview()
        {
            Graphics g = this.CreateGraphics();
            Bitmap MyImage = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height - ctlHeader.Height, g);
            Graphics gMyImage = Graphics.FromImage(MyImage);

            // GetHdc locks each Graphics object. Both must be released by ReleaseHdc before they
            // are disposed.
            IntPtr dc1 = g.GetHdc();
            IntPtr dc2 = gMyImage.GetHdc();
            // The source starts ctlHeader.Height pixels down, matching the shorter bitmap, so the
            // header strip is left out of the capture.
            BitBlt(dc2, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height - ctlHeader.Height, dc1, 0, ctlHeader.Height, (int)CopyPixelOperation.SourceCopy);
            g.ReleaseHdc(dc1);
            gMyImage.ReleaseHdc(dc2);
            gMyImage.Dispose();
            g.Dispose();

            MemoryStream ms = new System.IO.MemoryStream();
            // JPEG encoding in memory. streamToPrint holds the bytes that PrintPage decodes.
            MyImage.Save(ms, ImageFormat.Jpeg);
            MyImage.Dispose();
            streamToPrint = ms;
            ShowPreview();

            // Closed only after the modal preview returns, because PrintPage reads this stream
            // while the preview is open.
            ms.Close();
        }

        private void PrintPreview()
        {
            // Selects a printer by name, then captures and previews the same way Print does.
            printDocument1.PrinterSettings.PrinterName = "Microsoft XPS Document Writer";

            SaveAndPreview();
        }

        /// <summary>
        /// Copies the chosen printer settings onto printDocument1, then captures and previews.
        /// Cancelling the dialog does nothing.
        /// </summary>
        private void Print()
        {
            PrintDialog dlg = new PrintDialog();

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The control is repainted after the print dialog closes: Refresh paints the view and
                // marks its children, and DoEvents runs the children's paints, before the capture.
                // Otherwise remains of the dialog could be copied from the screen into the printout.
                this.Refresh();
                Application.DoEvents();
                printDocument1.PrinterSettings = dlg.PrinterSettings;
                
                SaveAndPreview();
            }
        }

        /// CSV
        private static string GetWriteableValue(object o, string sep)
        {
            // Null and DBNull become an empty field. A value containing the separator is wrapped
            // in quotes, so with separator "," the value 1,5 is written as "1,5" in quotes, and
            // other values are written as they are.
            if (o == null || o == Convert.DBNull)
            {
                return "";
            }

            if (o.ToString().IndexOf(sep) == -1)
            {
                return o.ToString();
            }

            return "\"" + o.ToString() + "\"";
        }

        /// <summary>
        /// Writes summary lines, a header row and then one line per table row. Fields are joined
        /// with the culture's list separator, for example "," under en-US. If the grid is unbound,
        /// no file is created.
        /// </summary>
        private void SaveDataTableAsCSV(String fname)
        {
            DataTable table = (DataTable)dgvDatalog.DataSource;

            if (table != null)
            {
                string list = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                // Encoding.UTF8 makes StreamWriter write a byte order mark at the start of the new
                // file.
                StreamWriter sw = new StreamWriter(fname, false, Encoding.UTF8);

                sw.WriteLine(Language.CSV_Instrument_IRN + list + _instrumentSerialNumber);

                // Summary
                sw.WriteLine(Language.CSV_Session_Number + list + _Session.sessionNo);
                sw.WriteLine(Language.CSV_Zone + list + _Session.zoneName);
                sw.WriteLine(Language.CSV_Upper_Alarm + list + _Session.upperAlarm.ToString() + " " + _Session.GasUOM);
                sw.WriteLine(Language.CSV_Lower_Alarm + list + _Session.lowerAlarm.ToString() + " " + _Session.GasUOM);
                sw.WriteLine(Language.CSV_Interval + list + _Session.interval.ToString());
                DateTime dt = System.DateTime.Now;
                sw.WriteLine(Language.CSV_Download_date + list + dt.ToLongDateString() + " " + dt.ToLongTimeString());

                // Lamp codes "0" to "3" map to 8.4, 9.8, 10.6 and 11.7, formatted with one decimal
                // in the current culture. Any other code is written as it is.
                if (_Session.lamptype.Length > 0)
                {
                    string lamp = "";
                    switch (_Session.lamptype)
                    {
                        case "0":
                            lamp = (8.4).ToString("F1");
                            break;
                        case "1":
                            lamp = (9.8).ToString("F1");
                            break;
                        case "2":
                            lamp = (10.6).ToString("F1");
                            break;
                        case "3":
                            lamp = (11.7).ToString("F1");
                            break;
                        default:
                            lamp = _Session.lamptype;
                            break;
                    }
                    sw.WriteLine(Language.CSV_Lamp_type + list + lamp);
                }

                // Written as a whole line of its own, with no caption and no separator added.
                if (_Session.calibration.Length > 0)
                {
                    sw.WriteLine(_Session.calibration);
                }

                // The last two table columns are not written, and column 0 becomes two fields. A
                // five-column table loops i = 0..2 into four slots: [0] and [1] from column 0, [2]
                // from column 1 and [3] from column 2.
                string[] values = new string[(table.Columns.Count - 2) + 1];
                for (int i = 0; i < (table.Columns.Count - 2); i++)
                {
                    if (i == 0) // get date and time from date
                    {
                        // Splitting "Date - Time" on blanks and hyphens gives "Date", "", "",
                        // "Time", so the first and last pieces become the two header fields. A
                        // one-word name leaves the second field empty.
                        string[] headerstuff = table.Columns[0].ColumnName.Split(new char[] { ' ', '-' });

                        values[0] = GetWriteableValue(headerstuff[0], list);
                        if (headerstuff.Length > 1)
                        {
                            values[1] = GetWriteableValue(headerstuff[headerstuff.Length - 1], list);
                        }
                        else
                        {
                            values[1] = "";
                        }
                    }
                    else
                    {
                        values[i + 1] = GetWriteableValue(table.Columns[i].ColumnName, list);
                    }
                }
                sw.WriteLine(String.Join(list, values));

                for (int j = 0; j < table.Rows.Count; j++)
                {
                    values = new string[(table.Columns.Count - 2) + 1];
                    for (int i = 0; i < (table.Columns.Count - 2); i++)
                    {
                        if (i == 0) // get date and time from date
                        {
                            // Column 0 must hold strings that DateTime.Parse accepts in the
                            // current culture. Another value type fails the (string) cast.
                            DateTime dstamp = DateTime.Parse((string)table.Rows[j][i]);
                            values[0] = GetWriteableValue(dstamp.ToShortDateString(), list);
                            values[1] = GetWriteableValue(dstamp.ToLongTimeString(), list);
                        }
                        else
                        {
                            // Remaining cells use their own ToString, which follows the current
                            // culture for numbers.
                            values[i + 1] = GetWriteableValue(table.Rows[j][i], list);
                        }
                    }
                    sw.WriteLine(String.Join(list, values));
                }
                sw.Close();
            }
        }

        /// <summary>
        /// Cancelling the dialog writes nothing.
        /// </summary>
        private void SaveAsCSV()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();

            saveDialog.Filter = Language.Comma_Separated_Files + " (*.csv)|*.csv";
            saveDialog.Title = Language.Save_As;

            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SaveDataTableAsCSV(saveDialog.FileName);
            }
        }

        private void DeleteFromInstrument()
        {
            // Only a Yes answer starts the delete.
            DialogResult dr = CubMessageBox.Show(Language.Confirm_delete_from_instrument, Language.Confirm_Delete, MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                // Subscribes before DatalogDeleteBegin so that a completion raised straight away
                // is not missed. The GUI stays locked until the completion handler unlocks it.
                Global.MyInstrument.DatalogDeleteCompleted += new CommandCompletedHandler(MyInstrument_DatalogDeleteCompleted);
                Global.MyInstrument.DatalogDeleteBegin();
                Global.FormMain.LockGUI();
            }
        }

        private void MyInstrument_DatalogDeleteCompleted(object sender, CommandCompletedArgs args)
        {
            // Completion may arrive off the UI thread. Invoke re-enters this method on the UI
            // thread, and this call then returns.
            if (InvokeRequired)
            {
                Invoke(new CommandCompletedHandler(MyInstrument_DatalogDeleteCompleted), sender, args);
                return;
            }
            // A new delegate for the same target and method compares equal, so this removes the
            // subscription made in DeleteFromInstrument.
            Global.MyInstrument.DatalogDeleteCompleted -= new CommandCompletedHandler(MyInstrument_DatalogDeleteCompleted);

            Global.FormMain.UnlockGUI();

            // Only a negative result code is reported as a failure.
            if (args.ResultCode < 0)
            {
                CubMessageBox.Show(Language.Failed_Delete, Application.ProductName);
            }
        }

        private void exportStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsCSV();
        }

        private void printStripMenuItem_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteFromInstrument();
        }

        internal void SetInstrumentSerial(string serial)
        {
            // Read by SaveDataTableAsCSV for the first CSV line.
            _instrumentSerialNumber = serial;
        }

        private void zoomToFitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Fit clears both zoom mode checks.
            ctlChart1.ZoomToFit();
            zoomAreaToolStripMenuItem.Checked = false;
            zoomCentreToolStripMenuItem.Checked = false;
        }

        private void zoomAreaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            zoomCentreToolStripMenuItem.Checked = false;
            // The check mark follows what ZoomArea returns. Clearing Zoom centre first keeps at
            // most one mode marked.
            zoomAreaToolStripMenuItem.Checked = ctlChart1.ZoomArea();
        }

        private void zoomCentreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            zoomAreaToolStripMenuItem.Checked = false;
            // Mirror of the Zoom area handler, with the two modes swapped.
            zoomCentreToolStripMenuItem.Checked = ctlChart1.ZoomCentre();
        }

        private void pictureBoxUpper_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = pictureBoxUpper.ClientRectangle;
            // A red horizontal line across the middle of the box: for the 50 by 15 box, y = 15/2 =
            // 7. It is the legend for the upper alarm and uses the same red as redcell.
            e.Graphics.DrawLine(Pens.Red, new Point(rect.Left, rect.Top + rect.Height / 2), new Point(rect.Right, rect.Top + rect.Height / 2));
        }

        private void pictureBoxLower_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = pictureBoxLower.ClientRectangle;
            // The same line in orange, the legend for the lower alarm and orangecell.
            e.Graphics.DrawLine(Pens.Orange, new Point(rect.Left, rect.Top + rect.Height / 2), new Point(rect.Right, rect.Top + rect.Height / 2));
        }

        private void exportJPGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // With SaveFileDialog's default AddExtension, "jpg" is appended when the user types no
            // extension.
            sfd.DefaultExt = "jpg";
            sfd.Title = "Save Graph as Image to file";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Any exception from SaveImage is shown to the user instead of propagating.
                    ctlChart1.SaveImage(sfd.FileName);
                }
                catch (Exception ex)
                {
                    CubMessageBox.Show("Failed to save image" + Environment.NewLine + ex.Message);
                }
            }
            // Repaints the control after the dialog closes, whether or not the save succeeded.
            this.Refresh();
        }
    }
}
