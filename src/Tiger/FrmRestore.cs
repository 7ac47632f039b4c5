/*
 * A modal dialog that writes chosen snapshot files back to Global.MyInstrument. Setting Snapshot
 * checks which of the four part files exist and shows and ticks only those. Restore asks for
 * confirmation, queues the ticked boxes in _pending in a fixed order and locks the dialog.
 * WriteNext then loads one part, subscribes WriteCompleted to that part's completion event and
 * starts the write. WriteCompleted unsubscribes and calls WriteNext again, until the queue is
 * empty or a write fails. Finish reports the outcome and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace Tiger
{
    /// <summary>
    /// Restores parts of a snapshot to the connected instrument. The parts the snapshot folder
    /// holds (config, gas table, logo, features) are offered as check boxes; the ticked ones are
    /// written one after another, and the first failure stops the rest.
    /// </summary>
    public class FrmRestore : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FrmRestore));

        /// <summary>
        /// The snapshot folder; every part file name is combined with it.
        /// </summary>
        private string _snapshot;
        /// <summary>
        /// Ticked boxes not yet written, in write order; the head is removed as each write starts.
        /// </summary>
        private List<CheckBox> _pending = new List<CheckBox>();
        /// <summary>
        /// Box of the part being written, whose text names the part if it fails.
        /// </summary>
        private CheckBox _current;

        private Label labelNB;
        private FlowLayoutPanel panelParts;
        private CheckBox cbConfig;
        private CheckBox cbGasTable;
        private CheckBox cbLogo;
        private CheckBox cbFeatures;
        private Button btnRestore;
        private Button btnCancel;

        public FrmRestore()
        {
            InitializeComponent();

            Text = Language.Restore_Instrument;
            labelNB.Text = Language.Restore_NB;
            cbConfig.Text = Language.Configuration;
            cbGasTable.Text = Language.Gas_Table;
            cbLogo.Text = Language.Logo;
            cbFeatures.Text = Language.Features;
            btnRestore.Text = Language.Restore;
            btnCancel.Text = Language.Cancel;
        }

        /// <summary>
        /// The snapshot folder. Only the parts found in it are shown, all ticked.
        /// </summary>
        public string Snapshot
        {
            // Setting this again re-checks the folder and re-ticks every part found, replacing the
            // user's earlier choices.
            set
            {
                _snapshot = value;
                ShowPart(cbConfig, "config.iss");
                ShowPart(cbGasTable, "gastable.isg");
                ShowPart(cbLogo, "logo.bmp");
                ShowPart(cbFeatures, "features.isu");
            }
        }

        /// <summary>
        /// True when the snapshot has no gas table, or has one that suits the given firmware
        /// (an unreadable table does not).
        /// </summary>
        public bool isValidSnapshotGasTable(Version firmware)
        {
            string file = SnapshotFile("gastable.isg");
            if (!File.Exists(file))
                return true;
            try
            {
                return Gastable.IsValidISG(file, firmware);
            }
            catch (Exception ex)
            {
                log.Error("Invalid snapshot gas table " + file, ex);
                return false;
            }
        }

        private string SnapshotFile(string name)
        {
            return Path.Combine(_snapshot, name);
        }

        private void ShowPart(CheckBox cb, string file)
        {
            bool exists = File.Exists(SnapshotFile(file));
            cb.Visible = exists;
            cb.Checked = exists;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            // The user must answer Yes. If the instrument is busy, the click does nothing, shows
            // no message and leaves the dialog open.
            if (CubMessageBox.Show(Language.Restore_Confirm, Language.Restore_Instrument, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            if (Global.MyInstrument.IsBusy)
                return;

            _pending.Clear();
            // This list, not the order of ticking, fixes the write order: config, gas table, logo,
            // features.
            foreach (CheckBox cb in new CheckBox[] { cbConfig, cbGasTable, cbLogo, cbFeatures })
            {
                if (cb.Checked)
                    _pending.Add(cb);
            }
            // Cancel is disabled as well and the form has no control box, so neither button can be
            // used while writes run.
            panelParts.Enabled = false;
            btnRestore.Enabled = false;
            btnCancel.Enabled = false;
            // Only the first write starts here; each later write is started from WriteCompleted.
            WriteNext();
        }

        /// <summary>
        /// Loads the next ticked part from the snapshot into the instrument and starts writing it;
        /// WriteCompleted continues the chain. With nothing left the restore has succeeded.
        /// </summary>
        private void WriteNext()
        {
            if (_pending.Count == 0)
            {
                Finish(null);
                return;
            }
            // The head is taken before the write starts, so after a failure the parts still queued
            // are never written.
            _current = _pending[0];
            _pending.RemoveAt(0);

            Instrument instrument = Global.MyInstrument;
            try
            {
                // Each branch loads the file, attaches WriteCompleted and only then begins the
                // write. This way the handler is in place before the write starts.
                if (_current == cbConfig)
                {
                    instrument.LoadConfig(SnapshotFile("config.iss"));
                    instrument.ConfigWriteCompleted += new CommandCompletedHandler(WriteCompleted);
                    instrument.ConfigWriteBegin();
                }
                else if (_current == cbGasTable)
                {
                    instrument.LoadGastable(SnapshotFile("gastable.isg"));
                    // The additional gas table comes from AddGas.asg in the same folder; only
                    // gastable.isg decides whether this box is shown.
                    instrument.LoadAdditionalGastable(SnapshotFile("AddGas.asg"));
                    instrument.GastableWriteCompleted += new CommandCompletedHandler(WriteCompleted);
                    instrument.GastableWriteBegin();
                }
                else if (_current == cbLogo)
                {
                    instrument.LogoLoad(File.ReadAllBytes(SnapshotFile("logo.bmp")));
                    instrument.LogoWriteCompleted += new CommandCompletedHandler(WriteCompleted);
                    instrument.LogoWriteBegin();
                }
                else
                {
                    // Any box that is not config, gas table or logo is taken to be features.
                    instrument.LoadFeatures(SnapshotFile("features.isu"));
                    instrument.FeaturesWriteCompleted += new CommandCompletedHandler(WriteCompleted);
                    instrument.FeaturesWriteBegin();
                }
            }
            catch (Exception ex)
            {
                // A failure while loading or starting ends the chain with this part named as
                // failed.
                log.Error("Exception loading " + _current.Text + " from " + _snapshot, ex);
                Finish(_current.Text);
            }
        }

        private void WriteCompleted(object sender, CommandCompletedArgs args)
        {
            // Completion can arrive on another thread. Invoke reruns the handler on the UI thread,
            // where the controls and _pending are used.
            if (InvokeRequired)
            {
                Invoke(new CommandCompletedHandler(WriteCompleted), new object[] { sender, args });
                return;
            }
            Instrument instrument = Global.MyInstrument;
            // All four events are detached because the handler cannot tell which one fired.
            // Afterwards, later writes of any kind no longer call into this dialog.
            instrument.ConfigWriteCompleted -= new CommandCompletedHandler(WriteCompleted);
            instrument.GastableWriteCompleted -= new CommandCompletedHandler(WriteCompleted);
            instrument.LogoWriteCompleted -= new CommandCompletedHandler(WriteCompleted);
            instrument.FeaturesWriteCompleted -= new CommandCompletedHandler(WriteCompleted);

            // A negative result code counts as failure and stops the chain; zero or above moves on
            // to the next part.
            if (args.ResultCode < 0)
                Finish(_current.Text);
            else
                WriteNext();
        }

        /// <summary>
        /// Reports the outcome and closes the dialog. failedPart is null on success.
        /// </summary>
        private void Finish(string failedPart)
        {
            if (failedPart == null)
                CubMessageBox.Show(Language.write_ok, Language.Restore_Instrument);
            else
                CubMessageBox.Show(Language.write_fail + ": " + failedPart, Language.Restore_Instrument);
            // Setting DialogResult closes the modal dialog. The result is OK whether or not a part
            // failed.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelNB = new System.Windows.Forms.Label();
            this.panelParts = new System.Windows.Forms.FlowLayoutPanel();
            this.cbConfig = new System.Windows.Forms.CheckBox();
            this.cbGasTable = new System.Windows.Forms.CheckBox();
            this.cbLogo = new System.Windows.Forms.CheckBox();
            this.cbFeatures = new System.Windows.Forms.CheckBox();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelParts.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNB
            // 
            this.labelNB.Location = new System.Drawing.Point(12, 9);
            this.labelNB.Name = "labelNB";
            this.labelNB.Size = new System.Drawing.Size(320, 40);
            this.labelNB.TabIndex = 0;
            // 
            // panelParts
            // 
            this.panelParts.Controls.Add(this.cbConfig);
            this.panelParts.Controls.Add(this.cbGasTable);
            this.panelParts.Controls.Add(this.cbLogo);
            this.panelParts.Controls.Add(this.cbFeatures);
            this.panelParts.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelParts.Location = new System.Drawing.Point(12, 52);
            this.panelParts.Name = "panelParts";
            this.panelParts.Size = new System.Drawing.Size(320, 110);
            this.panelParts.TabIndex = 1;
            // 
            // cbConfig
            // 
            this.cbConfig.AutoSize = true;
            this.cbConfig.Name = "cbConfig";
            this.cbConfig.TabIndex = 0;
            // 
            // cbGasTable
            // 
            this.cbGasTable.AutoSize = true;
            this.cbGasTable.Name = "cbGasTable";
            this.cbGasTable.TabIndex = 1;
            // 
            // cbLogo
            // 
            this.cbLogo.AutoSize = true;
            this.cbLogo.Name = "cbLogo";
            this.cbLogo.TabIndex = 2;
            // 
            // cbFeatures
            // 
            this.cbFeatures.AutoSize = true;
            this.cbFeatures.Name = "cbFeatures";
            this.cbFeatures.TabIndex = 3;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(176, 172);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(75, 23);
            this.btnRestore.TabIndex = 2;
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(257, 172);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmRestore
            // 
            this.AcceptButton = this.btnRestore;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 207);
            this.ControlBox = false;
            this.Controls.Add(this.labelNB);
            this.Controls.Add(this.panelParts);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmRestore";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panelParts.ResumeLayout(false);
            this.panelParts.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
