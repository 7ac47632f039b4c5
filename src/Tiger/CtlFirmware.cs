/*
 * Shows the instrument's firmware version, offers a newer release or an older one picked from a
 * menu, and writes the chosen release to the instrument. Init stores the instrument, disables both
 * buttons, runs the new-firmware check and fills the Older Versions menu from
 * FirmwareUpgradeChecker's list. Each selection path leads to SelectFirmware: the automatic check,
 * an Older Versions item, or the Code Upgrade dialog. SelectFirmware stores the release, enables
 * the buttons unless setup is inhibited and loads the file. Send asks twice, shows a warning,
 * subscribes to FirmwareWriteCompleted, starts the write and locks the main form. The completion
 * handler unlocks the form, hides the warning and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Configuration;

namespace Tiger
{
    public class CtlFirmware : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Null until Init; CheckForNewFirmware returns early while it is null.
        /// </summary>
        private Instrument _Instrument;
        /// <summary>
        /// The current selection that release notes read; set by SelectFirmware and cleared when
        /// the check finds nothing newer.
        /// </summary>
        private FirmwareUpgradeDetail _detail;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonSend;
        private T1ControlLib.CtlHeader ctlHeader;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelInstrumentFirmwareVersion;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmwareStripMenu;
        private System.Windows.Forms.TextBox tbNewFirmware;
        private System.Windows.Forms.Button btnReleaseNotes;
        private System.Windows.Forms.TextBox tbWarning;

        public CtlFirmware()
        {
            InitializeComponent();
            buttonSend.Text = Language.Send_to_Instrument;
            label4.Text = Language.Firmware_Version_of_Instrument;
            menuToolStripMenuItem.Text = Language.Menu;
            firmwareStripMenu.Text = Language.Older_Versions;
            // Code Upgrade has no field; it is added after Older Versions in Menu's drop-down and
            // wired straight to upgradeStripMenu_Click.
            menuToolStripMenuItem.DropDownItems.Add(Language.Code_Upgrade, null, upgradeStripMenu_Click);
            btnReleaseNotes.Text = Language.View_Release_Notes;
            tbWarning.Text = Language.WARNING;
        }

        public void Init(Instrument instrument)
        {

            _Instrument = instrument;

            ctlHeader.Init(Language.Firmware, _Instrument.SerialNo);
            // Update display only fields
            labelInstrumentFirmwareVersion.Text = _Instrument.FirmwareVersion;
            // Disabled first; the check below re-enables them through SelectFirmware when a newer
            // release exists and setup is not inhibited.
            buttonSend.Enabled = false;
            btnReleaseNotes.Enabled = false;
            // Clear hides the warning and empties the text before the check writes its own
            // message.
            Clear();
            CheckForNewFirmware();
            // The menu lists every available release whatever the check found.
            PopulateMenu();
        }

        private void PopulateMenu()
        {
            List<FirmwareUpgradeDetail> detailCollection = FirmwareUpgradeChecker.GetChecker().ListAvailableUpgrades();
            // Old items are removed first so repeated calls, from Init and after Code Upgrade, do
            // not duplicate entries.
            firmwareStripMenu.DropDownItems.Clear();
            foreach (FirmwareUpgradeDetail detail in detailCollection)
            {

                ToolStripMenuItem anItem = new ToolStripMenuItem();
                // Name holds the file path; upgradeStripMenu_Click finds items by this name, while
                // menuItem_Click matches by Text.
                anItem.Name = detail.FilePath;
                anItem.Size = new System.Drawing.Size(152, 22);
                anItem.Text = detail.FirmwareVersion.ToString(3);
                anItem.Click += new EventHandler(menuItem_Click);
                firmwareStripMenu.DropDownItems.Add(anItem);
            }
        }

        private void menuItem_Click(object sender, EventArgs e)
        {

            // The list is fetched again rather than taken from the menu; if it changed since
            // PopulateMenu, a clicked item may match nothing and the selection stays as it was.
            foreach (FirmwareUpgradeDetail detail in FirmwareUpgradeChecker.GetChecker().ListAvailableUpgrades())
            {
                // A menu item's ToString returns its Text, so items match by three-part version.
                // The first upgrade with that text wins.
                if (detail.FirmwareVersion.ToString(3).Equals(sender.ToString()))
                {
                // The message is written before SelectFirmware loads the file.
                tbNewFirmware.Text = Language.Firmware_selected + Environment.NewLine + sender.ToString();
                SelectFirmware(detail);
                    return;
            }
            }

        }

        /// <summary>
        /// Opens the firmware upgrade dialog; the release it returns is selected as its Older
        /// Versions item would select it.
        /// </summary>
        private void upgradeStripMenu_Click(object sender, EventArgs e)
        {
            using (FormFirmwareUpgrade upgrade = new FormFirmwareUpgrade())
            {
                upgrade.Init(_Instrument);
                // Any result but OK leaves the menu and the selection unchanged.
                if (upgrade.ShowDialog(this) != DialogResult.OK)
                    return;
                // The menu is rebuilt before the search so it matches the checker's current list.
                PopulateMenu();
                // Find compares Name, the file path, against the dialog's FileName and searches
                // only direct items; with no match nothing is selected.
                foreach (ToolStripItem item in firmwareStripMenu.DropDownItems.Find(upgrade.FileName, false))
                    menuItem_Click(item, e);
            }
        }

        private void SelectFirmware(FirmwareUpgradeDetail detail)
        {
            _detail = detail;
            // When setup is inhibited, the buttons keep whatever state they had.
            if (!_Instrument.Status.InhibitSetup)
            {
                buttonSend.Enabled = true;
                btnReleaseNotes.Enabled = true;
            }
            // The file is loaded on every selection, including the automatic one from
            // CheckForNewFirmware, even when setup is inhibited.
            _Instrument.FirmwareLoad(_detail.FilePath);
        }

        public void Clear()
        {
            // Only the display is reset; _detail and the button states are kept.
            tbWarning.Visible = false;
            tbNewFirmware.Text = "";
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Each visibility change re-runs the check. It replaces an older version picked from
            // the menu with the newest one offered, or clears the selection.
            CheckForNewFirmware();
        }

        public void CheckForNewFirmware()
        {

            // OnVisibleChanged can run before Init has set the instrument.
            if (_Instrument == null)
                return;

            // A null result means nothing newer than the instrument's current version is offered.
            FirmwareUpgradeDetail detail = FirmwareUpgradeChecker.GetChecker().CheckForNewFirmware(_Instrument.FirmwareVersion);
            if (detail != null)
            {
                tbNewFirmware.Text = Language.New_firmware_is_available + Environment.NewLine + detail.FirmwareVersion.ToString(3);
                SelectFirmware(detail);
            }
            else
            {
                // With nothing newer, the selection is dropped so Send and release notes cannot
                // use a stale one.
                _detail = null;
                tbNewFirmware.Text = "";
                btnReleaseNotes.Enabled = false;
                buttonSend.Enabled = false;
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = CubMessageBox.Show(Language.Upgrading_delete_warning + Environment.NewLine + 
                Environment.NewLine + Language.Do_you_want_to_proceed, Language.Code_Upgrade, MessageBoxButtons.YesNo);
            // Any answer but Yes to either warning aborts before anything is sent.
            if (dialogResult != DialogResult.Yes)
                return;
            DialogResult disconnectResult = CubMessageBox.Show(Language.Disconnect_warning + Environment.NewLine + Environment.NewLine + Language.Do_you_want_to_proceed,
                Language.Code_Upgrade, MessageBoxButtons.YesNo);
            if (disconnectResult != DialogResult.Yes)
                return;
            tbWarning.Text = Language.WARNING + Environment.NewLine + Environment.NewLine + Language.DO_NOT_DISCONNECT_INSTRUMENT;
            tbWarning.Visible = true;
            // Update repaints the warning now, because LockGUI and the write start before control
            // returns to the message loop.
            tbWarning.Update();
            // Subscribe before starting the write so a quick completion is not missed.
            _Instrument.FirmwareWriteCompleted += new CommandCompletedHandler(_Instrument_FirmwareWriteCompleted);
            _Instrument.FirmwareWriteBegin();
            // The GUI stays locked until the completion handler calls UnlockGUI.
            Global.FormMain.LockGUI();

        }

        private void _Instrument_FirmwareWriteCompleted(object sender, CommandCompletedArgs args)
        {
            // Completion may be raised on another thread. It is re-run on the UI thread before
            // touching controls or unlocking the GUI.
            if (this.InvokeRequired) // Thread marshalling
            {
                Invoke(new CommandCompletedHandler(_Instrument_FirmwareWriteCompleted), new object[] { sender, args });
                return;
            }
            // Unlocking comes before any failure message, so the main form is usable when the
            // message box appears.
            Global.FormMain.UnlockGUI();
            tbWarning.Visible = false;
            // A new delegate with the same target and method compares equal, so this removes the
            // earlier subscription and a later send does not call the handler twice.
            _Instrument.FirmwareWriteCompleted -= new CommandCompletedHandler(_Instrument_FirmwareWriteCompleted);
            // Only a negative result code is reported; success shows no message.
            if (args.ResultCode < 0)
                CubMessageBox.Show(Language.Failed_to_send_firmware_to_instrument, Application.ProductName);
        }

        private void btnReleaseNotes_Click(object sender, EventArgs e)
        {
            // The check can clear _detail, so the notes are shown only while a release is
            // selected.
            if (_detail != null)
            {
                FormReleaseNotes releaseForm = new FormReleaseNotes();
                releaseForm.SetText(_detail.ReleaseNotes);
                releaseForm.ShowDialog(this);
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                releaseForm.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the constructor replaces the captions, and Init hides tbWarning through
        /// Clear.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSend = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.labelInstrumentFirmwareVersion = new System.Windows.Forms.Label();
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tbNewFirmware = new System.Windows.Forms.TextBox();
            this.btnReleaseNotes = new System.Windows.Forms.Button();
            this.tbWarning = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(370, 153);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(139, 23);
            this.buttonSend.TabIndex = 32;
            this.buttonSend.Text = "Send to Instrument";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(3, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(188, 15);
            this.label4.TabIndex = 39;
            this.label4.Text = "Firmware Version of Instrument";
            // 
            // labelInstrumentFirmwareVersion
            // 
            this.labelInstrumentFirmwareVersion.AutoSize = true;
            this.labelInstrumentFirmwareVersion.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInstrumentFirmwareVersion.Location = new System.Drawing.Point(202, 65);
            this.labelInstrumentFirmwareVersion.Name = "labelInstrumentFirmwareVersion";
            this.labelInstrumentFirmwareVersion.Size = new System.Drawing.Size(173, 15);
            this.labelInstrumentFirmwareVersion.TabIndex = 40;
            this.labelInstrumentFirmwareVersion.Text = "Instrument Firmware Version";
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(545, 48);
            this.ctlHeader.TabIndex = 38;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.BackColor = System.Drawing.Color.DarkOrange;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Font = new System.Drawing.Font("Arial Unicode MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(386, 10);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(145, 24);
            this.menuStrip1.TabIndex = 42;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.firmwareStripMenu});
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            this.menuToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.menuToolStripMenuItem.Text = "Menu";
            // 
            // firmwareStripMenu
            // 
            this.firmwareStripMenu.Name = "firmwareStripMenu";
            this.firmwareStripMenu.Size = new System.Drawing.Size(157, 22);
            this.firmwareStripMenu.Text = "Older Versions";
            // 
            // tbNewFirmware
            // 
            this.tbNewFirmware.Location = new System.Drawing.Point(6, 110);
            this.tbNewFirmware.Multiline = true;
            this.tbNewFirmware.Name = "tbNewFirmware";
            this.tbNewFirmware.ReadOnly = true;
            this.tbNewFirmware.Size = new System.Drawing.Size(331, 66);
            this.tbNewFirmware.TabIndex = 43;
            // 
            // btnReleaseNotes
            // 
            this.btnReleaseNotes.Location = new System.Drawing.Point(370, 110);
            this.btnReleaseNotes.Name = "btnReleaseNotes";
            this.btnReleaseNotes.Size = new System.Drawing.Size(139, 23);
            this.btnReleaseNotes.TabIndex = 44;
            this.btnReleaseNotes.Text = "View Release Notes";
            this.btnReleaseNotes.UseVisualStyleBackColor = true;
            this.btnReleaseNotes.Click += new System.EventHandler(this.btnReleaseNotes_Click);
            // 
            // tbWarning
            // 
            this.tbWarning.Font = new System.Drawing.Font("Arial Unicode MS", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbWarning.Location = new System.Drawing.Point(6, 227);
            this.tbWarning.Multiline = true;
            this.tbWarning.Name = "tbWarning";
            this.tbWarning.ReadOnly = true;
            this.tbWarning.Size = new System.Drawing.Size(503, 100);
            this.tbWarning.TabIndex = 45;
            this.tbWarning.Text = "WARNING";
            this.tbWarning.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CtlFirmware
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tbWarning);
            this.Controls.Add(this.btnReleaseNotes);
            this.Controls.Add(this.tbNewFirmware);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.labelInstrumentFirmwareVersion);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ctlHeader);
            this.Controls.Add(this.buttonSend);
            this.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CtlFirmware";
            this.Size = new System.Drawing.Size(545, 356);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
