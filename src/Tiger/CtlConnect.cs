/*
 * A Windows Forms control that lets the user read from a connected instrument or skip to saved
 * data, shows progress text, and lists instruments in a grid with a delete button on each row. The
 * Read and Skip buttons clear the progress box, bring it into view and raise connectEvent with
 * "Read" or "Skip", and UpdateProgress appends lines to that box. AddInstrument gives each row an
 * InstrumentDeleteButton controller. That controller's event passes through this control, which
 * removes the row, lowers _instrument_count and raises deleteEvent again. DeviceArrived and
 * DeviceRemoved turn the Read button on and off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Web.Services;
using System.Windows.Forms;
using SourceGrid;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Security.Policy;

namespace Tiger
{
    public class CtlConnect : UserControl
    {
        /// <summary>
        /// The Read button and the main instruction label take their text from Language after
        /// InitializeComponent. The Skip button and its instruction label keep the designer's fixed
        /// text.
        /// </summary>
        public CtlConnect()
        {
            InitializeComponent();
            buttonRead.Text = Language.Read;
            labelInstructions.Text = Language.Connect_Instructions;
            Clear();
        }

        /// <summary>
        /// The grid and the progress box sit at the same point (14,15) in panelBody, so these two
        /// methods show one and hide the other.
        /// </summary>
        public void ShowGrid()
        {
            textBoxProgress.Hide();
            grid1.Show();
        }
        public void ShowProgress()
        {
            textBoxProgress.Show();
            grid1.Hide();
        }

        /// <summary>
        /// While hidden, the Skip button cannot be clicked, so no "Skip" connect event can be
        /// raised.
        /// </summary>
        public void AllowOffline(bool allowOffline)
        {
            if (allowOffline)
            {
                buttonSkip.Visible = true;
                labelSkipInstructions.Visible = true;
            }
            else
            {
                buttonSkip.Visible = false;
                labelSkipInstructions.Visible = false;
            }
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread, so the click handlers that raise this
        /// event wait for them to finish.
        /// </summary>
        protected virtual void OnConnectEvent(ConnectEventArgs e)
        {
            if (connectEvent != null)
            {
                connectEvent(this, e);
            }
        }
        public event ConnectEventHandler connectEvent;

        /// <summary>
        /// Listeners hear about a deleted row only after ctrller_deleteEvent has already removed it
        /// from the grid.
        /// </summary>
        protected virtual void OnDeleteEvent(ConnectEventArgs e)
        {
            if (deleteEvent != null)
            {
                deleteEvent(this, e);
            }
        }
        public event DeleteEventHandler deleteEvent;

        private void buttonRead_Click(object sender, EventArgs e)
        {
            Clear();
            ShowProgress();
            // The box is cleared and shown before handlers run, so their UpdateProgress lines
            // start in an empty, visible box.
            OnConnectEvent(new ConnectEventArgs("Read"));
        }
        /// <summary>
        /// Same sequence as Read, but with "Skip" as the action.
        /// </summary>
        private void buttonSkip_Click(object sender, EventArgs e)
        {
            Clear();
            ShowProgress();
            OnConnectEvent(new ConnectEventArgs("Skip"));
        }

        private void Clear()
        {
            textBoxProgress.Clear();
        }

        /// <summary>
        /// Each call adds one line in the form "stage - msg"; for example, ("Read", "done") appends
        /// "Read - done".
        /// </summary>
        public void UpdateProgress(string stage, string msg)
        {
            textBoxProgress.AppendText(stage + " - " + msg + Environment.NewLine);
            // Repaints at once, so each line shows even while the UI thread stays busy before
            // returning to the message loop.
            Update();
        }

        /// <summary>
        /// Setting the count to zero makes the next AddInstrument write to row 0.
        /// </summary>
        public void ClearInstruments(int count)
        {
            // Drops all rows but keeps the two columns, name and delete button.
            grid1.Redim(0, 2);
            _instrument_count = 0;
        }

        /// <summary>
        /// Adds one row: the instrument name in column 0 and a delete button in column 1. The grid
        /// grows one row at a time when needed.
        /// </summary>
        public void AddInstrument(string instrument)
        {
            // Example: with two rows filled and the grid at 2 rows, 2 + 1 > 2, so the grid grows
            // to 3 rows and the new row goes to index 2.
            if (_instrument_count + 1 > grid1.RowsCount)
            {
                grid1.Redim(_instrument_count + 1, 2);
            }

            grid1[_instrument_count, 0] = new SourceGrid.Cells.Cell(instrument);
            SourceGrid.Cells.Button cell = new SourceGrid.Cells.Button(Language.Delete);
            // Each button gets its own controller holding its instrument name. Its event goes to
            // ctrller_deleteEvent, so the row is removed before outside listeners are told.
            InstrumentDeleteButton ctrller = new InstrumentDeleteButton(grid1, instrument);
            ctrller.deleteEvent += new DeleteEventHandler(ctrller_deleteEvent);
            cell.AddController(ctrller);
            grid1[_instrument_count, 1] = cell;

            for (int ncol = 0; ncol < 2; ncol++)
            {
                grid1.Columns[ncol].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            }

            // Covers only rows added earlier; the new row at index _instrument_count is not
            // included.
            for (int nrow = 0; nrow < _instrument_count; nrow++)
            {
                grid1.Rows[nrow].AutoSizeMode = SourceGrid.AutoSizeMode.Default;
            }
            // After the size limits are set, cells are sized to their content and both columns
            // stretch to fill the grid width.
            grid1.MinimumHeight = 30;
            grid1.MinimumWidth = 50;
            grid1.AutoSizeCells();
            grid1.AutoStretchColumnsToFitWidth = true;
            grid1.Columns.StretchToFit();
            // Incremented last, because the steps above use the count before this row as the new
            // row's index.
            _instrument_count++;
        }

        /// <summary>
        /// Removes the row whose first cell equals the instrument name carried in e.action, then
        /// forwards the event. Only the first match is removed.
        /// </summary>
        void ctrller_deleteEvent(object sender, ConnectEventArgs e)
        {
            for (int nrow = 0; nrow < _instrument_count; nrow++)
            {
                // The cell value compared here is the name string that AddInstrument stored in
                // column 0.
                if (grid1[nrow, 0].Value.Equals(e.action))
                {
                    grid1.Rows.Remove(nrow);
                    _instrument_count--;
                    break;
                }
            }
            // Once the last row is gone the grid is hidden, leaving the progress box area empty.
            if (_instrument_count == 0)
            {
                grid1.Hide();
            }
            OnDeleteEvent(e);
        }

        /// <summary>
        /// The number of rows in use, which is also the index AddInstrument writes to next.
        /// AddInstrument, ClearInstruments and ctrller_deleteEvent keep it in step with the grid.
        /// </summary>
        private int _instrument_count;

        /// <summary>
        /// Read is enabled only between a DeviceArrived call and the next DeviceRemoved call.
        /// </summary>
        internal void DeviceArrived()
        {
            buttonRead.Enabled = true;
        }
        internal void DeviceRemoved()
        {
            buttonRead.Enabled = false;
        }

        private System.ComponentModel.IContainer components;
        private Label labelSkipInstructions;
        private Label labelInstructions;
        private Button buttonSkip;
        private Button buttonRead;
        private TextBox textBoxProgress;
        private Panel pnlTop;
        private Panel panelBody;
        private SourceGrid.Grid grid1;

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlTop is docked at the top and holds the instructions and buttons. panelBody fills the
        /// rest and holds the grid and the progress box at the same point.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSkipInstructions = new Label();
            this.labelInstructions = new Label();
            this.buttonSkip = new Button();
            this.buttonRead = new Button();
            this.textBoxProgress = new TextBox();
            this.pnlTop = new Panel();
            this.panelBody = new Panel();
            this.grid1 = new SourceGrid.Grid();
            this.pnlTop.SuspendLayout();
            this.panelBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSkipInstructions
            // 
            this.labelSkipInstructions.AutoSize = true;
            this.labelSkipInstructions.Location = new Point(26, 33);
            this.labelSkipInstructions.Name = "labelSkipInstructions";
            this.labelSkipInstructions.Size = new Size(171, 13);
            this.labelSkipInstructions.TabIndex = 32;
            this.labelSkipInstructions.Text = "Press 'Skip' to load last saved files.";
            // 
            // labelInstructions
            // 
            this.labelInstructions.AutoSize = true;
            this.labelInstructions.Location = new Point(26, 10);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new Size(296, 13);
            this.labelInstructions.TabIndex = 21;
            this.labelInstructions.Text = "Please connect an instrument to a USB port and press 'Read'";
            // 
            // buttonSkip
            // 
            this.buttonSkip.Location = new Point(151, 72);
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.Size = new Size(75, 23);
            this.buttonSkip.TabIndex = 20;
            this.buttonSkip.Text = "Skip";
            this.buttonSkip.UseVisualStyleBackColor = true;
            this.buttonSkip.Click += new EventHandler(this.buttonSkip_Click);
            // 
            // buttonRead
            // 
            this.buttonRead.Location = new Point(29, 72);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new Size(75, 23);
            this.buttonRead.TabIndex = 19;
            this.buttonRead.Text = "Read";
            this.buttonRead.UseVisualStyleBackColor = true;
            this.buttonRead.Click += new EventHandler(this.buttonRead_Click);
            // 
            // textBoxProgress
            // 
            this.textBoxProgress.Location = new Point(14, 15);
            this.textBoxProgress.Multiline = true;
            this.textBoxProgress.Name = "textBoxProgress";
            this.textBoxProgress.ReadOnly = true;
            this.textBoxProgress.Size = new Size(339, 248);
            this.textBoxProgress.TabIndex = 37;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.labelInstructions);
            this.pnlTop.Controls.Add(this.buttonRead);
            this.pnlTop.Controls.Add(this.labelSkipInstructions);
            this.pnlTop.Controls.Add(this.buttonSkip);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(533, 105);
            this.pnlTop.TabIndex = 38;
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.grid1);
            this.panelBody.Controls.Add(this.textBoxProgress);
            this.panelBody.Dock = DockStyle.Fill;
            this.panelBody.Location = new Point(0, 105);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new Size(533, 278);
            this.panelBody.TabIndex = 39;
            // 
            // grid1
            // 
            this.grid1.EnableSort = true;
            this.grid1.Location = new Point(14, 15);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.Size = new Size(442, 248);
            this.grid1.TabIndex = 38;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            // 
            // CtlConnect
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.pnlTop);
            this.Name = "CtlConnect";
            this.Size = new Size(533, 383);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.panelBody.ResumeLayout(false);
            this.panelBody.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// For connect events, action is "Read" or "Skip"; for delete events, it is the instrument
    /// name.
    /// </summary>
    public class ConnectEventArgs : EventArgs
    {
        public ConnectEventArgs(string action)
        {
            this.action = action;
        }
        public string action;
    }

    /// <summary>
    /// Grid button controller that deletes one instrument's saved folder and raises deleteEvent
    /// with that instrument's name.
    /// </summary>
    public class InstrumentDeleteButton : SourceGrid.Cells.Controllers.Button
    {
        /// <summary>
        /// Both fields are set once in the constructor, so each controller serves one row's button.
        /// </summary>
        private SourceGrid.Grid _grid;
        private string _instrument;

        public InstrumentDeleteButton(Grid grid, string instrument)
        {
            _grid = grid;
            _instrument = instrument;
        }

        public override void OnClick(CellContext sender, EventArgs e)
        {
            // The folder and everything under it is removed before the event is raised; if the
            // delete throws, no event fires and the row stays in the grid.
            Directory.Delete(Path.Combine(Configuration.Folders._InstrumentsRoot, _instrument), true);
            // The instrument name becomes the event's action, which ctrller_deleteEvent matches
            // against column 0.
            OnDeleteEvent(new ConnectEventArgs(_instrument));
            base.OnClick(sender, e);
        }

        protected virtual void OnDeleteEvent(ConnectEventArgs e)
        {
            if (deleteEvent != null)
            {
                deleteEvent(this, e);
            }
        }
        public event DeleteEventHandler deleteEvent;

        /// <summary>
        /// The override has an empty body, so this controller does no work here; deleting happens
        /// in OnClick.
        /// </summary>
        public override void OnExecuted(CellContext sender, EventArgs e)
        {

        }
    }
}
