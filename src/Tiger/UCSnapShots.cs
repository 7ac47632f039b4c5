/*
 * Shows the snapshot folders saved for one instrument as tree nodes and as a grid of date, time,
 * delete and restore cells, and loads a chosen snapshot's files into a set of read-only views that
 * share one panel. Init must run first: it reads the folder names, sorts them newest first, fills
 * the tree and grid, and docks every view hidden in the panel. The Show methods then make exactly
 * one view visible. Grid buttons delete a snapshot folder or open the restore dialog, and deletion
 * events flow back through this control to its own subscribers. A separate single-instance class
 * unpacks downloaded update zips and checks a web service on a background thread, downloading
 * newer releases and raising success or failure events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using System.Globalization;
using log4net;
using System.Xml;
using Microsoft.Win32;
using Ionic.Zip;
using System.Reflection;
using System.Diagnostics;
using System.Net;
using System.Web.Services.Protocols;
using Configuration;

namespace Tiger
{
    /// <summary>
    /// Owns one Instrument object that every snapshot view reads from; opening a different snapshot
    /// reloads that same object rather than creating a new one.
    /// </summary>
    public class UCSnapshots : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UCSnapshots));
        
        Instrument _InstrumentSnapshot;
        CtlConfig _ConfigSnapshot;
        CtlGasTable _GastableSnapshot;
        UCSessions _SessionsView;
        CtlDatalog _DatalogView;
        CtlHandS _handsView;
        CtlSummary _summaryView;
        CtlFeature _featureView;
        CtlLogo _logoView;
        CtlSnapshotSummary _snapshotView;

        /// <summary>
        /// Parent tree node passed to Init; snapshot nodes are its children, keyed
        /// "Snapshot,serial,folder".
        /// </summary>
        TreeNode tnSnapshots;

        /// <summary>
        /// Serial and folder pair of the snapshot whose child nodes are currently shown; null when
        /// none is open.
        /// </summary>
        private String _OpenSnapshotNodeKey;

        /// <summary>
        /// Parsed snapshot folders in display order; after FillGrid, grid row r always describes
        /// _snaps[r].
        /// </summary>
        private List<SnapShotItem> _snaps = new List<SnapShotItem>();
        private String _snapshotsRoot;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel panelBody;
        private T1ControlLib.CtlHeader ctlHeader1;
        private Grid grid1;

        /// <summary>
        /// Creates every view up front, but they stay unparented until Init attaches them to
        /// panelBody.
        /// </summary>
        public UCSnapshots()
        {
            InitializeComponent();

            _InstrumentSnapshot = new Instrument();
            _ConfigSnapshot = new CtlConfig();
            _GastableSnapshot = new CtlGasTable();
            _SessionsView = new UCSessions();
            _DatalogView = new CtlDatalog();
            _handsView = new CtlHandS();
            _summaryView = new CtlSummary();
            _featureView = new CtlFeature();
            _logoView = new CtlLogo();
            _snapshotView = new CtlSnapshotSummary();
        }

        private void FillGrid()
        {
            // One row per snapshot and no header row, so grid row indexes match list indexes; the
            // columns are date, time, delete, restore and a hidden full path.
            grid1.Redim(_snaps.Count, 5);
            int r = 0;
            foreach (SnapShotItem item in _snaps)
            {
                // Items in _snaps already parsed in Init, so the same parse succeeds again here.
                DateTime dt = NameToLabel(item.Name);

                grid1[r, 0] = new SourceGrid.Cells.Cell(dt.ToShortDateString());
                grid1[r, 1] = new SourceGrid.Cells.Cell(dt.ToLongTimeString());

                SourceGrid.Cells.Button deleteButton = new SourceGrid.Cells.Button(Language.Delete);
                // Each delete controller carries the full folder path and the item itself; the
                // item lets ctrl_deleteEvent remove it from _snaps by reference, since
                // SnapShotItem does not override Equals.
                DeleteButton dbCtrl = new DeleteButton(grid1, Path.Combine(_snapshotsRoot, item.Name), item);
                dbCtrl.deleteEvent += new DeleteSnapshotEventHandler(ctrl_deleteEvent);
                deleteButton.AddController(dbCtrl);
                grid1[r, 2] = deleteButton;

                SourceGrid.Cells.Button restoreButton = new SourceGrid.Cells.Button(Language.Restore);
                restoreButton.AddController(new RestoreButton(grid1, Path.Combine(_snapshotsRoot , item.Name)));
                // Every restore cell gets its own view instance, so DeviceArrived and
                // DeviceRemoved recolour one cell's text without affecting the delete cells.
                restoreButton.View = new RestoreButtonView();
                grid1[r, 3] = restoreButton;

                // The full path is stored as the cell value; MakeDefaultMenu_Click reads it back
                // from the selected row.
                grid1[r, 4] = new SourceGrid.Cells.Cell(Path.Combine(_snapshotsRoot, item.Name));
                r++;
            }

            for (int i = 0; i < 4; i++)
                grid1.Columns[i].AutoSizeMode = SourceGrid.AutoSizeMode.Default;
            // Zero width plus invisible keeps the path column out of layout and out of
            // StretchToFit.
            grid1.Columns[4].MaximalWidth = 0;
            grid1.Columns[4].Visible = false;
            for (int i = 0; i < r; i++)
                grid1.Rows[i].AutoSizeMode = SourceGrid.AutoSizeMode.Default | SourceGrid.AutoSizeMode.EnableStretch;
            grid1.MinimumHeight = 30;
            grid1.MinimumWidth = 50;
            grid1.AutoSizeCells();
            grid1.AutoStretchColumnsToFitWidth = true;
            grid1.Columns.StretchToFit();
        }
        /// <summary>
        /// Parses a folder name laid out as a two-digit day, an abbreviated month name, a
        /// four-digit year and six time digits. Current-culture month names are tried first, then
        /// invariant ones, then the general parser. Only the last parser's exception escapes, and
        /// Init catches it to skip the folder.
        /// </summary>
        private DateTime NameToLabel(String name)
        {
            DateTime dt;
            try
            {
                dt = DateTime.ParseExact(name, "dd MMM yyyy HHmmss", DateTimeFormatInfo.CurrentInfo);
            }
            catch (Exception)
            {
                try
                {
                    dt = DateTime.ParseExact(name, "dd MMM yyyy HHmmss", DateTimeFormatInfo.InvariantInfo);
                }
                catch (Exception)
                {
                    return DateTime.Parse(name);
                }
            }
            return dt;
        }

        /// <summary>
        /// Must run before OpenSnapshot, the Show methods and the device updates, since it sets the
        /// serial, tree node, root folder and view parents they use. It appends nodes to tn without
        /// clearing it.
        /// </summary>
        public void Init(string serialNo, string snapshotsRoot,TreeNode tn,string treeKey)
        {
            _InstrumentSnapshot.SerialNo = serialNo;
            tnSnapshots = tn;
            ctlHeader1.Init(Language.Snapshots, serialNo);
                  
            _snapshotsRoot = snapshotsRoot;
            DirectoryInfo d = new DirectoryInfo(snapshotsRoot);
            // Only direct subfolders are considered; files in the root are ignored, and a missing
            // root makes GetDirectories throw out of Init.
            DirectoryInfo[] list = d.GetDirectories();
            
            _snaps = new List<SnapShotItem>();
            foreach (DirectoryInfo di in list)
            {
                try
                {
                    // Label is the parsed time in the current culture's default DateTime text and
                    // becomes the tree node text.
                    SnapShotItem snap = new SnapShotItem(NameToLabel(di.Name).ToString(), di.Name,serialNo);
                    _snaps.Add(snap);
                }
                catch (Exception)
                {
                    // A folder name that none of the three parses accepts is logged and left out
                    // of the tree and the grid.
                    log.Error("Bad snapshot: " + di.Name);
                }
            }
            // Sort uses SnapShotItem.CompareTo, which orders newest first.
            _snaps.Sort();
            foreach (SnapShotItem ssi in _snaps)
            {
                // OpenSnapshot later looks nodes up by this "Snapshot,serial,folder" key.
                tn.Nodes.Add("Snapshot," + serialNo + "," + ssi.Name,ssi.Label);
            }

            FillGrid();
            tn.Expand();

            // All views share panelBody with Fill docking and start hidden; the Show methods keep
            // only one visible at a time.
            _snapshotView.Parent = panelBody;
            _snapshotView.Dock = DockStyle.Fill;
            _snapshotView.Hide();

            _ConfigSnapshot.Parent = panelBody;
            _ConfigSnapshot.Dock = DockStyle.Fill;
            _ConfigSnapshot.Hide();

            _GastableSnapshot.Parent = panelBody;
            _GastableSnapshot.Dock = DockStyle.Fill;
            _GastableSnapshot.Hide();

            _SessionsView.Parent = panelBody;
            _SessionsView.Hide();
            _SessionsView.Dock = DockStyle.Fill;

            // Any exception while attaching the datalog view is ignored, so the remaining views
            // are still attached.
            try
            {
                _DatalogView.Parent = panelBody;
                _DatalogView.Dock = DockStyle.Fill;
                _DatalogView.Hide();
            }
            catch (Exception)
            {
            }

            _handsView.Parent = panelBody;
            _handsView.Dock = DockStyle.Fill;
            _handsView.Hide();

            _summaryView.Parent = panelBody;
            _summaryView.Dock = DockStyle.Fill;
            _summaryView.Hide();

            _featureView.Parent = panelBody;
            _featureView.Dock = DockStyle.Fill;
            _featureView.Hide();

            _logoView.Parent = panelBody;
            _logoView.Dock = DockStyle.Fill;
            _logoView.Hide();
        }

        /// <summary>
        /// Runs after DeleteButton has removed the folder. Rebuilding the grid creates fresh
        /// restore buttons that start enabled, so DeviceArrived is called with the connected
        /// instrument's serial to grey them again when that is a different instrument. The event
        /// then goes on to this control's subscribers.
        /// </summary>
        void ctrl_deleteEvent(object sender, DeleteSnapshotEventArgs e)
        {
            _snaps.Remove(e.Item);
            FillGrid();
            DeviceArrived(Global.MyInstrument.SerialNo);
            OnDeleteEvent(e);
        }

        /// <summary>
        /// Loads one snapshot folder into the shared Instrument and adds a child node under its
        /// tree node for each view with data. Features and status are read first because
        /// Status.Model decides whether the features, gas table and health and safety nodes appear;
        /// they appear only when Model is above 1.
        /// </summary>
        public void OpenSnapshot(string serialNo,string snapshotId)
        {
            // Only one snapshot is expanded at a time, so the previous snapshot's child nodes are
            // cleared before the next one loads. If that node no longer exists, the key stays as
            // it was until it is overwritten below.
            if (_OpenSnapshotNodeKey != null)
            {
                TreeNode osn = tnSnapshots.Nodes["Snapshot," + _OpenSnapshotNodeKey];
                if (osn != null)
                {
                    osn.Nodes.Clear();
                    _OpenSnapshotNodeKey = null;
                }
            }

            String snapshotKey = serialNo + "," + snapshotId;
            TreeNode tn = tnSnapshots.Nodes["Snapshot," + snapshotKey];
            // An unknown serial and id pair does nothing, and the shared Instrument keeps the
            // previous snapshot's data.
            if (tn != null)
            {
                _OpenSnapshotNodeKey = snapshotKey;
                
                // Paths come from the configured root for this serial, not from the root passed to
                // Init.
                String path_to_features = Configuration.Folders.SnapshotsRoot(serialNo);
                path_to_features = Path.Combine(path_to_features, snapshotId);
                path_to_features = Path.Combine(path_to_features, "features.isu");
                _InstrumentSnapshot.LoadFeatures(path_to_features);
                _InstrumentSnapshot.ProcessFeatureData(path_to_features);
                
                String path_to_status = Configuration.Folders.SnapshotsRoot(serialNo);
                path_to_status = Path.Combine(path_to_status, snapshotId);
                path_to_status = Path.Combine(path_to_status, "status.txt");
                _InstrumentSnapshot.LoadStatus(path_to_status);

                _featureView.Init(_InstrumentSnapshot);
                _featureView.LoadFeatures();
                _featureView.SetSnapShot();

                if (_InstrumentSnapshot.Status.Model > 1)
                {
                    tn.Nodes.Add("SnapshotFeatures," + snapshotKey, Language.Features);
                }

                String path_to_logo = Configuration.Folders.SnapshotsRoot(serialNo);
                path_to_logo = Path.Combine(path_to_logo, snapshotId);
                path_to_logo = Path.Combine(path_to_logo, "logo.bmp");
                _logoView.Init(_InstrumentSnapshot.SerialNo);
                // Only a missing logo file is handled here: the error is logged and no logo node
                // is added. Other exceptions propagate out of OpenSnapshot.
                try
                {
                    _logoView.LoadFromFile(true, path_to_logo);
                    _logoView.SetSnapShot();
                    tn.Nodes.Add("SnapshotLogo," + snapshotKey, Language.Logo);
                }
                catch (FileNotFoundException)
                {
                    log.Error("File not found " + path_to_logo); 
                }
                
                _summaryView.SetSummary(_InstrumentSnapshot);
                _summaryView.SetSnapShot();
                tn.Nodes.Add("SnapshotSummary," + snapshotKey, Language.Summary);

                String path_to_config = Configuration.Folders.SnapshotsRoot(serialNo);
                path_to_config = Path.Combine(path_to_config, snapshotId);
                path_to_config = Path.Combine(path_to_config, "config.iss");

                // Config is loaded before the gas table block because _ConfigSnapshot.LoadGastable
                // below acts on the config view set up here.
                _InstrumentSnapshot.LoadConfig(path_to_config);
                _ConfigSnapshot.Init(_InstrumentSnapshot);
                _ConfigSnapshot.SetSnapShot();
                
                tn.Nodes.Add("SnapshotConfiguration," + snapshotKey, Language.Configuration);

                if (_InstrumentSnapshot.Status.Model > 1)
                {
                    String path_to_gastable = Configuration.Folders.SnapshotsRoot(serialNo);
                    path_to_gastable = Path.Combine(path_to_gastable, snapshotId);
                    String path_to_gastable_file = Path.Combine(path_to_gastable, "gastable.isg");
                    String path_to_addgas = Path.Combine(path_to_gastable, "AddGas.asg");

                    // Both the main and the additional gas table files are read into the shared
                    // Instrument before the gas table view is initialised from it.
                    _InstrumentSnapshot.LoadGastable(path_to_gastable_file);
                    _InstrumentSnapshot.LoadAdditionalGastable(path_to_addgas);

                    _GastableSnapshot.Init(Tiger.Properties.Settings.Default.GasTableView, _InstrumentSnapshot);  
                    _GastableSnapshot.SetSnapShot();
                    _ConfigSnapshot.LoadGastable(path_to_gastable_file);

                    tn.Nodes.Add("SnapshotGastable," + snapshotKey, Language.Gas_Table);
                }
                
                // The datalog node is passed to _SessionsView.Init together with a key prefix for
                // its children.
                TreeNode sessionsNode = tn.Nodes.Add("SnapshotSessions," + snapshotKey, Language.Datalog);

                String path_to_datalog = Configuration.Folders.SnapshotsRoot(serialNo);
                path_to_datalog = Path.Combine(path_to_datalog, snapshotId);
                path_to_datalog = Path.Combine(path_to_datalog, "datalog.isd");

                _InstrumentSnapshot.LoadDatalog(path_to_datalog);

                _SessionsView.Init(_InstrumentSnapshot, _InstrumentSnapshot.DatalogData,
                    Global.MyInstrument.online,
                    sessionsNode, "SnapshotDatalog," + snapshotKey);
                _SessionsView.SetSnapshot(true,snapshotId);
                // The datalog view receives the sessions that _SessionsView built in Init, so this
                // call must follow that one.
                _DatalogView.SetDatalog(false, _InstrumentSnapshot.DatalogData, _SessionsView.Sessions);

                if (_InstrumentSnapshot.Status.Model > 1)
                {
                    // The snapshot's own licence decides here, not the connected instrument's:
                    // either the standard or the pro health and safety feature enables the node
                    // and the data load.
                    if (_InstrumentSnapshot.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.HAndS) 
                    || _InstrumentSnapshot.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.ProHAndS))
                    {
                    
                        TreeNode handsNode = tn.Nodes.Add("SnapshotHandS," + snapshotKey, Language.Health_and_Safety);

                        String path_to_hand = Configuration.Folders.SnapshotsRoot(serialNo);
                        path_to_hand = Path.Combine(path_to_hand, snapshotId);
                        path_to_hand = Path.Combine(path_to_hand, "hand.csv");

                        _InstrumentSnapshot.LoadHandS(path_to_hand);
                        _handsView.Init(_InstrumentSnapshot);
                        _handsView.SetData(false, _InstrumentSnapshot.HandSData, handsNode, "SnapshotHandS");
                        _handsView.SetInstrumentSerial(_InstrumentSnapshot.SerialNo);
                    }
                }

                tn.ExpandAll();
                Global.FormMain.MyProgress(10, 0);
            }
        }
        
        /// <summary>
        /// Hides every view plus the header and grid; each Show method calls this first so that
        /// exactly one view ends up visible.
        /// </summary>
        private void HideViews()
        {
            _ConfigSnapshot.Hide();
            _GastableSnapshot.Hide();
            _SessionsView.Hide();
            _DatalogView.Hide();
            _handsView.Hide();
            _summaryView.Hide();
            _featureView.Hide();
            _logoView.Hide();
            _snapshotView.Hide();
            ctlHeader1.Hide();
            grid1.Hide();
        }

        /// <summary>
        /// Returns to the list itself: the header and snapshot grid.
        /// </summary>
        public void ShowSnapshots()
        {
            HideViews();
            ctlHeader1.Show();
            grid1.Show();
        }

        public void ShowLogo()
        {
            HideViews();
            _logoView.Show();
        }
        public void ShowFeatures()
        {
            HideViews();
            _featureView.Show();
        }
        public void ShowSummary()
        {
            HideViews();
            _summaryView.Show();
        }
        public void ShowConfig()
        {
            HideViews();
            _ConfigSnapshot.Show();
        }
        public void ShowGastable()
        {
            HideViews();
            _GastableSnapshot.Show();
        }
        public void ShowSessions()
        {
            HideViews();
            _SessionsView.Show();
        }
        public void ShowDatalog()
        {
            HideViews();
            _DatalogView.Show();
        }
        public void ShowHandS()
        {
            HideViews();
            _handsView.Show();
        }

        /// <summary>
        /// Depends on OpenSnapshot having given the datalog view its data; after loading the
        /// session, the view jumps to that session's start.
        /// </summary>
        public void LoadSession(int sessionIndex)
        {
            _DatalogView.LoadSession(sessionIndex);
            _DatalogView.GotoSessionStartPoint();
        }

        /// <summary>
        /// The contents change each time OpenSnapshot loads a snapshot.
        /// </summary>
        public Instrument Instrument
        {
            get { return _InstrumentSnapshot; }
        }

        /// <summary>
        /// Shows the summary placeholder view when no specific snapshot view is selected.
        /// </summary>
        internal void ShowNone()
        {
            HideViews();
            _snapshotView.Show();
        }

        //custom delete event firing from delete snapshot button
        public event DeleteSnapshotEventHandler deleteEvent;

        /// <summary>
        /// Raises deleteEvent with this control as sender rather than the grid button.
        /// </summary>
        protected virtual void OnDeleteEvent(DeleteSnapshotEventArgs e)
        {
            if (deleteEvent != null)
            {
                deleteEvent(this, e);
            }
        }

        /// <summary>
        /// Compares the connected serial with the serial given to Init. A match enables every
        /// restore cell and shows it in black; any other serial greys the cells through
        /// DeviceRemoved. The column 3 cast relies on FillGrid putting a restore button in every
        /// row.
        /// </summary>
        internal void DeviceArrived(string serial)
        {
            if (_InstrumentSnapshot.SerialNo.Equals(serial))
            {
                for (int i = 0; i < grid1.Rows.Count; i++)
                {
                    SourceGrid.Cells.Button b = (SourceGrid.Cells.Button)grid1[i, 3];
                    RestoreButton rb = (RestoreButton)b.Controller.FindController(typeof(RestoreButton));
                    b.View.ForeColor = Color.Black;
                    rb.Enabled = true;
                }
                grid1.Refresh();
            }
            else
            {
                DeviceRemoved();
            }
        }

        /// <summary>
        /// Disabling only stops RestoreButton from opening the dialog; the cell still receives
        /// clicks.
        /// </summary>
        internal void DeviceRemoved() 
        {
            for (int i = 0; i < grid1.Rows.Count; i++)
            {
                SourceGrid.Cells.Button b = (SourceGrid.Cells.Button)grid1[i, 3];
                RestoreButton rb = (RestoreButton)b.Controller.FindController(typeof(RestoreButton));
                b.View.ForeColor = Color.Gray;
                rb.Enabled = false;
            }
            grid1.Refresh();
        }

        /// <summary>
        /// A right click selects the whole row under the pointer and offers a single menu item that
        /// makes that snapshot the default. Without the single gas licence feature, clicks here do
        /// nothing.
        /// </summary>
        private void grid1_MouseClick(object sender, MouseEventArgs e)
        {
            //only allow default to be set if software licence permits single gas
            if ( Global.SoftwareLicence.FeatureEnabled
                (SoftwareLicence.FeatureId.SingleGas ) )
                {
                   if (e.Button == MouseButtons.Right)
                {
                    int selectedRow = grid1.MouseCellPosition.Row;

                    // A new menu is created on each right click.
                    ContextMenuStrip contextMenu = new ContextMenuStrip();
                    grid1.Selection.ResetSelection(false);
                    grid1.Selection.SelectRow(selectedRow, true);
                    contextMenu.Items.Add(Language.Set_as_default);
                    contextMenu.Items[0].Click += new EventHandler(MakeDefaultMenu_Click);
                    contextMenu.Show(grid1, e.X, e.Y);
                }
            }
            
        }

        /// <summary>
        /// Walks all rows rather than using the clicked one, so every selected row's hidden full
        /// path from column 4 goes to CreateDefault; the selection is then cleared.
        /// </summary>
        void MakeDefaultMenu_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < grid1.Rows.Count; r++)
            {
                if (grid1.Selection.IsSelectedRow(r))
                {
                    String snapshot = (String)grid1[r, 4].Value;
                    _InstrumentSnapshot.CreateDefault(snapshot);
                }
            }
            grid1.Selection.ResetSelection(false);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only components is disposed here; child controls, including views that Init attached
            // to panelBody, are disposed by the base implementation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panelBody = new System.Windows.Forms.Panel();
            this.grid1 = new SourceGrid.Grid();
            this.ctlHeader1 = new T1ControlLib.CtlHeader();
            this.panelBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(3, 93);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(462, 46);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "Use this feature to save a snapshot of your instrument or restore your instrument" +
                " to a previous state.";
            // 
            // panelBody
            // 
            this.panelBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBody.Controls.Add(this.grid1);
            this.panelBody.Controls.Add(this.ctlHeader1);
            this.panelBody.Location = new System.Drawing.Point(0, 0);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(468, 322);
            this.panelBody.TabIndex = 40;
            // 
            // grid1
            // 
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.EnableSort = true;
            this.grid1.Location = new System.Drawing.Point(0, 57);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForColumn;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.grid1.Size = new System.Drawing.Size(468, 265);
            this.grid1.TabIndex = 1;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            this.grid1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grid1_MouseClick);
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader1.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.Size = new System.Drawing.Size(468, 57);
            this.ctlHeader1.TabIndex = 0;
            // 
            // UCSnapshots
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.textBox1);
            this.Name = "UCSnapshots";
            this.Size = new System.Drawing.Size(468, 322);
            this.panelBody.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    /// <summary>
    /// Adds nothing to the library button view, but having one instance per cell keeps the
    /// ForeColor changes in DeviceArrived and DeviceRemoved local to that cell.
    /// </summary>
    public class RestoreButtonView : SourceGrid.Cells.Views.Button 
    {
        public RestoreButtonView()
        {

        }
    }

    //Define delete Event Arg and handler
    public class DeleteSnapshotEventArgs : EventArgs
    {
        /// <summary>
        /// The same reference held in UCSnapshots._snaps, which lets the listener remove it from
        /// that list.
        /// </summary>
        public SnapShotItem Item;

        public DeleteSnapshotEventArgs(SnapShotItem item)
        {
            this.Item = item;
        }
    }
    //Custom classes
    public class DeleteButton : SourceGrid.Cells.Controllers.Button
    {
        Grid _grid;
        /// <summary>
        /// snapshot is the full folder path, and deletion is recursive, so everything under it is
        /// removed.
        /// </summary>
        public DeleteButton(Grid grid,String snapshot,SnapShotItem item)
        {
            _grid = grid;
            _snapshot = snapshot;
            _item = item;
            _enabled = true;
        }

        /// <summary>
        /// When enabled, deletes the folder and everything in it. On failure a message is shown and
        /// neither the delete event nor the base handler runs; on success the event is raised
        /// before the base handler.
        /// </summary>
        public override void OnExecuted(CellContext sender, EventArgs e)
        {
            if (_enabled)
            {
                try
                {
                    Directory.Delete(_snapshot, true);
                }
                catch (Exception ex)
                {
                    CubMessageBox.Show(Language.Failed_Delete + " - " + ex.Message, Application.ProductName);
                    return;
                }
                OnDeleteEvent(new DeleteSnapshotEventArgs(_item));
                base.OnExecuted(sender, e);
            }
        }

        private String _snapshot;
        private SnapShotItem _item;


        //custom delete event firing from delete snapshot button
        public event DeleteSnapshotEventHandler deleteEvent;

        protected virtual void OnDeleteEvent(DeleteSnapshotEventArgs e)
        {
            if (deleteEvent != null)
            {
                deleteEvent(this, e);
            }
        }

        private bool _enabled;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    public class RestoreButton : SourceGrid.Cells.Controllers.Button
    {
        Grid _grid;
        /// <summary>
        /// snapshot is the full folder path handed to the restore dialog.
        /// </summary>
        public RestoreButton(Grid grid, String snapshot)
        {
            _grid = grid;
            _snapshot = snapshot;
            _enabled = true;
        }

        /// <summary>
        /// The dialog opens only if the snapshot's gas table is judged valid for the connected
        /// instrument's firmware; otherwise a message is shown. The form is disposed on both paths,
        /// and the base handler runs even when disabled.
        /// </summary>
        public override void OnExecuted(CellContext sender, EventArgs e)
        {
            if ( _enabled)
            {
                FrmRestore ff = new FrmRestore();
                ff.Snapshot = _snapshot;
                if ( ff.isValidSnapshotGasTable ( Global.MyInstrument.Firmware ))
                {
                    ff.ShowDialog();
                }
                else
                {
                     CubMessageBox.Show(Language.Invalid_Gas_Table_For_this_Instrument);
                }
                ff.Dispose();
            
            }
            base.OnExecuted(sender, e);
        }

        private String _snapshot;
        private bool _enabled;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }


    //Define custom snapshot items
    public class SnapShotItem : IComparable
    {
        /// <summary>
        /// Display text for the tree node.
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Folder name, which is also what CompareTo parses.
        /// </summary>
        public string Name { get; set; }
        public string Serial { get; set; } 
        

        public SnapShotItem(string label, string name,string serial)
        {
            Label = label;
            Name = name;
            Serial = serial;
        }
        /// <summary>
        /// Parses both names with the same three fallbacks as NameToLabel and returns
        /// other.CompareTo(this), the reverse of the usual order, so List.Sort puts the newest
        /// snapshot first. If this item is one hour newer than obj, the result is negative and this
        /// item sorts ahead. obj must be a SnapShotItem, and names are parsed again on every
        /// comparison.
        /// </summary>
        public int CompareTo(Object obj) 
        {
            DateTime mydt;
            try
            {
                mydt = DateTime.ParseExact(Name, "dd MMM yyyy HHmmss", DateTimeFormatInfo.CurrentInfo);
            }
            catch (Exception)
            {
                try
                {
                    mydt = DateTime.ParseExact(Name, "dd MMM yyyy HHmmss", DateTimeFormatInfo.InvariantInfo);

                }
                catch (Exception)
                {
                    mydt = DateTime.Parse(Name);
                }
            }

            DateTime dt;
            try
            {
                dt = DateTime.ParseExact(((SnapShotItem)obj).Name, "dd MMM yyyy HHmmss", DateTimeFormatInfo.CurrentInfo);
            }
            catch (Exception)
            {
                try
                {
                    dt = DateTime.ParseExact(((SnapShotItem)obj).Name, "dd MMM yyyy HHmmss", DateTimeFormatInfo.InvariantInfo);

                }
                catch (Exception)
                {
                    dt = DateTime.Parse(((SnapShotItem)obj).Name);
                }
            }

            return dt.CompareTo(mydt);
        }
    }
        #region Upgrade Checker
    /// <summary>
    /// A single shared instance holds the list of unpacked upgrades found by the last scan.
    /// </summary>
    public class UpgradeChecker
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UpgradeChecker));

       
        /// <summary>
        /// Replaced with a new list at the start of every isNewVersionDownloaded call, so
        /// NewVersion reflects only the latest scan.
        /// </summary>
        List<UpgradeDetail> _upgrades;
        static UpgradeChecker _me;

        private UpgradeChecker()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards.
        /// </summary>
        public static UpgradeChecker GetChecker()
        {
            if (_me == null)
            {
                _me = new UpgradeChecker();
            }

            return _me;
        }

        /// <summary>
        /// Null until a scan finds an upgrade; otherwise returns the first entry after that scan
        /// sorted the list, in the order UpgradeDetail defines.
        /// </summary>
        public UpgradeDetail NewVersion
        {
            get
            {
                if (_upgrades == null || _upgrades.Count == 0)
                {
                    return null;
                }

                return _upgrades[0];
            }
        }

        /// <summary>
        /// Scans the update folder next to the running assembly for matching zips and extracts each
        /// into a sibling folder named after the zip plus ".temp". A zip counts as an upgrade only
        /// if it contains the named executable and that file's product version is above the running
        /// version. For equal or older versions and unreadable zips, both the zip and its folder
        /// are deleted. A zip without the executable is neither kept nor deleted.
        /// </summary>
        public bool isNewVersionDownloaded()
        {
            _upgrades = new List<UpgradeDetail>();
            
            //get update exe path
            String exePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String liveUpdatePath = Path.Combine(exePath , "LiveUpdate");

            if (Directory.Exists(liveUpdatePath))
            {
                // get a list of zip files in folder
                DirectoryInfo d = new DirectoryInfo(liveUpdatePath);
                FileInfo[] files = d.GetFiles("Tiger*.zip");

                Version currentVersion = new Version(Application.ProductVersion);

                // loop through and unzip each file into a .temp folder
                foreach (FileInfo f in files)
                {
                    bool delete = false;

                    // Existing temp folders are reused, so a rescan after a download extracts over
                    // the earlier result.
                    String unzipPath = Path.Combine(liveUpdatePath, f.Name +".temp");
                    if (!Directory.Exists(unzipPath))
                    {
                        Directory.CreateDirectory(unzipPath);
                    }
                    try
                    {
                        using (ZipFile zip1 = ZipFile.Read(f.FullName))
                        {
                            foreach (ZipEntry e in zip1)
                            {
                                // Entries are extracted in order and the check runs on reaching
                                // the executable, so only entries up to it are on disk when its
                                // version is read.
                                e.Extract(unzipPath, ExtractExistingFileAction.OverwriteSilently);
                                if (e.FileName.Equals("TigerLTPC.exe",StringComparison.CurrentCultureIgnoreCase))
                                {
                                    FileVersionInfo instver = FileVersionInfo.GetVersionInfo(Path.Combine(unzipPath, "TigerLTPC.exe"));
                                    UpgradeDetail ud = new UpgradeDetail();
                                    ud.FileVersion = instver.ProductVersion;
                                    ud.ZipName = f.FullName;
                                    ud.UnzipPath = unzipPath;
                                    // Uses System.Version ordering, where fields are compared left
                                    // to right: a minor number of 1 beats 0 whatever the build and
                                    // revision are.
                                    if (ud.version > currentVersion)
                                        _upgrades.Add(ud);
                                    else if (ud.version == currentVersion)
                                        delete = true;
                                    else
                                        delete = true;
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Zip exception " + ex.Message);
                        delete = true;
                    }

                    finally
                    {
                    }

                    if (delete)
                    {
                        log.Debug("Deleting Upgrade "+f.FullName);
                        Directory.Delete(unzipPath, true);
                        File.Delete(f.FullName);
                    }
                    
                }

                // if there are any valid zips stop now
                if (_upgrades.Count > 0)
                {
                    log.Debug("Found " + _upgrades.Count.ToString() + " upgrades");
                    // NewVersion returns index 0 of this sorted list.
                    _upgrades.Sort();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns at once; the web check, any download and all resulting events run off the
        /// calling thread, so handlers that touch controls need to marshal back to the UI thread.
        /// </summary>
        public void CheckNewVersionAvailableOnWeb()
        {
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(CheckWeb));
            t.Name = "Check Web TigerPC Update";
            t.Start();
        }

        /// <summary>
        /// Expects a response whose result text starts with OK and whose Software element carries
        /// the release number, download path, notes and type. A newer release starts a download,
        /// and an equal or older one is only logged. A non-OK result, a missing node or any other
        /// exception raises the failure event.
        /// </summary>
        private void CheckWeb()
        {
            WSClient ws = new WSClient();
            try
            {
                XmlNode xmlResponse = ws.CheckTigerPCUpdate();

                //parse response
                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.LoadXml(xmlResponse.OuterXml);
                String methodResult = xmlDoc.SelectSingleNode(@"/methodResponse/methodResult").InnerText;

                if (methodResult.StartsWith("OK"))
                {
                    String newVersion = xmlDoc.SelectSingleNode(@"/methodResponse/Software/ReleaseNo").InnerText;
                    String filePath = xmlDoc.SelectSingleNode(@"/methodResponse/Software/PathToRelease").InnerText;
                    String releaseNotes = xmlDoc.SelectSingleNode(@"/methodResponse/Software/ReleaseNotes").InnerText;
                    String softwareType = xmlDoc.SelectSingleNode(@"/methodResponse/Software/SoftwareType").InnerText;

                    Version newVer = new Version(newVersion);
                    log.Debug("Version " + newVer.ToString() + " is available");
                    Version currentVersion = new Version(Application.ProductVersion);
                    if (newVer > currentVersion)
                    {
                        StartDownload(filePath, releaseNotes);
                    }
                    else
                    {
                        log.Debug("Version " + newVer.ToString() + " is old");
                    }
                }
                else
                {
                    log.Error("Bad web response " + methodResult);
                    OnNewVersionDownloadFailedEvent("Internet connection unavailable");
                }

            }
            catch (Exception e)
            {
                log.Error("Web exception", e);
                OnNewVersionDownloadFailedEvent("Internet connection unavailable");
            }
        }


        /// <summary>
        /// Shared between StartDownload and the completion handler, so the handler always works on
        /// the values of the most recently started download.
        /// </summary>
        String _download_notes;
        private String _download_file;

        /// <summary>
        /// Saves to the update folder, created when missing, under the file name taken from the end
        /// of the URL; completion is handled in cl_DownloadFileCompleted.
        /// </summary>
        private void StartDownload(String url, String notes)
        {
            _download_notes = notes;

            WebClient cl = new WebClient();
            cl.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(cl_DownloadFileCompleted);
            Uri uri = new Uri(url);
            String filename = System.IO.Path.GetFileName(url);

            String exePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String liveUpdatePath = Path.Combine(exePath, "LiveUpdate");
            if (!Directory.Exists(liveUpdatePath))
            {
                Directory.CreateDirectory(liveUpdatePath);
            }
            _download_file = System.IO.Path.Combine(liveUpdatePath, filename);

            log.Debug("Start download " + filename);
            cl.DownloadFileAsync(uri, _download_file);
        }

        /// <summary>
        /// A cancelled download is only logged, with no failure event. Otherwise the release notes
        /// are written into the downloaded zip as an extra text entry and the folder is rescanned.
        /// The success event fires only if that scan finds a newer version, and the scan deletes a
        /// downloaded zip whose executable is not newer.
        /// </summary>
        void cl_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if ( e.Cancelled)
            {
                log.Error("Download cancelled");
                return;
            }
            if (e.Error != null)
            {
                log.Error("Download exception: " + e.Error.Message);
                OnNewVersionDownloadFailedEvent("Internet connection unavailable");
                return;
            }

            try
            {
                using (Ionic.Zip.ZipFile zf = new Ionic.Zip.ZipFile(_download_file))
                {
                    zf.AddEntry("releasenotes.txt", _download_notes);
                    zf.Save();
                }

                log.Debug("Downloaded " + _download_file);

                if (isNewVersionDownloaded()) //check downloaded zip meet expectations
                {
                    OnNewVersionDownloadedEvent();
                }
            }
            catch (Exception ex)
            {
                log.Error("Download exception: " + ex.Message);
                OnNewVersionDownloadFailedEvent("Internet connection unavailable");
            }
        }

        public delegate void NewVersionDownloadedEventHandler();

        /// <summary>
        /// Raised only after a download has been unpacked and found newer than the running version.
        /// </summary>
        public event NewVersionDownloadedEventHandler NewVersionDownloadedEvent;

        private void OnNewVersionDownloadedEvent()
        {
            if (NewVersionDownloadedEvent != null)
            {
                NewVersionDownloadedEvent();
            }
        }

        public delegate void NewVersionFailedEventHandler(String message);

        /// <summary>
        /// Every failure carries the same fixed message; the underlying cause goes only to the log.
        /// </summary>
        public event NewVersionFailedEventHandler NewVersionDownloadFailedEvent;

        private void OnNewVersionDownloadFailedEvent(String message)
        {
            if (NewVersionDownloadFailedEvent != null)
            {
                NewVersionDownloadFailedEvent(message);
            }
        }
    }
    #endregion
}
