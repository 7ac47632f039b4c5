/*
 * Shows an instrument's licensed features in a two-column list, with the licence's creation time,
 * and lets the user send a new feature licence or open a management dialog. Init stores the
 * instrument; LoadFeatures and both button handlers read it, so Init must run first. Update opens
 * a dialog whose Send action writes the licence text to the instrument through T1Dll.FeatureWrite.
 * After either dialog closes, the features are read again, saved to the serial's feature file,
 * processed and listed again. FeatureEvent is then raised with action "update". SetSnapShot hides
 * both buttons for a view-only use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using Configuration;
using T1ControlLib;

namespace Tiger
{
    public class CtlFeature : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set only by Init; every handler and LoadFeatures dereference it without a check.
        /// </summary>
        private Instrument _Instrument;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Panel panelCurrent;
        private System.Windows.Forms.Label labelWhenCreated;
        private System.Windows.Forms.ListView listViewFeatures;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSerialNo;
        private T1ControlLib.CtlHeader ctlHeader;
        private System.Windows.Forms.Button buttonManage;

        /// <summary>
        /// Raised with action "update" at the end of each dialog flow; SerialNo in the args is not
        /// filled in here.
        /// </summary>
        public event FeatureEventHandler FeatureEvent;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnFeatureEvent(FeatureEventArgs e)
        {
            if (FeatureEvent != null)
                FeatureEvent(this, e);
        }

        /// <summary>
        /// Captions from Language replace the designer text; label1 keeps its designer text.
        /// </summary>
        public CtlFeature()
        {
            InitializeComponent();

            columnHeader1.Text = Language.Feature_Name;
            columnHeader2.Text = Language.Status;
            label4.Text = Language.When_Created;
            buttonManage.Text = Language.Manage;
            buttonUpdate.Text = Language.Update;
        }

        public void Init(Instrument instrument)
        {
            this._Instrument = instrument;
            labelSerialNo.Text = _Instrument.SerialNo;

            ctlHeader.Init(Language.Features, _Instrument.SerialNo);
            // Manage is offered only when this software's licence enables feature management.
            buttonManage.Visible = Tiger.Global.SoftwareLicence.FeatureEnabled(SoftwareLicence.FeatureId.IRN_Feature_Management);
            // Clearing here stops a previous instrument's rows from showing until LoadFeatures
            // runs.
            Clear();
        }

        /// <summary>
        /// Resets only the displayed values; the stored instrument and button visibility are kept.
        /// </summary>
        public void Clear()
        {
            labelWhenCreated.Text = "";
            listViewFeatures.Items.Clear();
        }

        public void LoadFeatures()
        {

            // Init must be called first. A null feature list leaves the list empty.
            labelWhenCreated.Text = _Instrument.InstrumentLicence.WhenCreated;
            listViewFeatures.Items.Clear();
            if (_Instrument.InstrumentLicence.Features != null)
            {
                // Write Features
                foreach (Feature feature in _Instrument.InstrumentLicence.Features)
                {
                    // Entries named Demo, in any case, are never listed.
                    if (feature.name.Equals("Demo", StringComparison.CurrentCultureIgnoreCase))
                        continue;
                    // The null cast picks the overload that takes an image key, so rows have no
                    // image.
                    ListViewItem item = listViewFeatures.Items.Add(feature.name, (string)null);
                    // The second column holds the string the feature's Status method returns.
                    item.SubItems.Add(feature.Status());
                }

            }
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            FormFeatureUpdate formUpdate = new FormFeatureUpdate();
			// The handler is attached before ShowDialog so Send clicks made while the dialog is
			// modal reach formUpdate_FormFeatureUpdateEvent.
			formUpdate.FormFeatureUpdateEvent += new FormFeatureUpdateEventHandler(formUpdate_FormFeatureUpdateEvent);
            formUpdate.Init(_Instrument.SerialNo);
            // The refresh below runs however the dialog was closed, even when nothing was sent.
            formUpdate.ShowDialog();
            // re-read instrument
            _Instrument.FeaturesRead();
            // Read, then save to the serial's feature file, then process, and only then relist, so
            // LoadFeatures shows what these steps leave in InstrumentLicence.
            _Instrument.SaveFeatures(Folders.FeatureFile(_Instrument.SerialNo));
            _Instrument.ProcessFeatureData();
            LoadFeatures();
            // Listeners are told only after the list has been rebuilt.
            OnFeatureEvent(new FeatureEventArgs("update"));
        }

        private void formUpdate_FormFeatureUpdateEvent(object sender, FormFeatureUpdateEventArgs fuArgs)
        {
			
            // Only the Send action is handled; other actions are ignored.
            if (fuArgs.action == "Send")
            {
                int returnVal;
                byte[] licenceBytes = new ASCIIEncoding().GetBytes(fuArgs.LicenceFile);
                // The licence text is sent as ASCII bytes, so any non-ASCII character becomes '?'.
                // A negative return means failure; zero or more means success.
                if (((returnVal = T1Dll.FeatureWrite(licenceBytes, licenceBytes.Length)) < 0))
                {
                    // On failure the dialog stays open, so the user can send again.
                    CubMessageBox.Show(Language.There_was_a_problem_writing_to_the_instrument, Application.ProductName);
                }
                else
                {
                    // Closing the sender, the update form, ends ShowDialog in buttonUpdate_Click,
                    // which then starts the refresh.
                    CubMessageBox.Show(Language.Feature_Licence_Sent_OK, Application.ProductName);
                    ((FormFeatureUpdate)sender).Close();
                }
            }
        }

        private void buttonManage_Click(object sender, EventArgs e)
        {
            FormFeatureManage formFeature = new FormFeatureManage();
            // The serial number is set before ShowDialog so the dialog has it from the start.
            formFeature.SerialNo = _Instrument.SerialNo;
            formFeature.ShowDialog();
            // Login and password are copied to Global however the dialog was closed.
            Global.FeatureManageLogin = formFeature.Login;
            Global.FeatureManagePassword = formFeature.Password;
            // re-read instrument
            _Instrument.FeaturesRead();
            _Instrument.SaveFeatures(Folders.FeatureFile(_Instrument.SerialNo));
            // Same refresh order as buttonUpdate_Click: read, save, process, relist, notify.
            _Instrument.ProcessFeatureData();
            LoadFeatures();
            OnFeatureEvent(new FeatureEventArgs("update"));
        }

        /// <summary>
        /// Init shows buttonManage again when feature management is licensed, so call this after
        /// Init.
        /// </summary>
        internal void SetSnapShot()
        {
            // The list and labels stay as they are; only the two actions are hidden.
            buttonManage.Visible = false;
            buttonUpdate.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.panelCurrent = new System.Windows.Forms.Panel();
            this.labelSerialNo = new System.Windows.Forms.Label();
            this.labelWhenCreated = new System.Windows.Forms.Label();
            this.listViewFeatures = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.buttonManage = new System.Windows.Forms.Button();
            this.panelCurrent.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(17, 301);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(75, 23);
            this.buttonUpdate.TabIndex = 38;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // panelCurrent
            // 
            this.panelCurrent.Controls.Add(this.labelSerialNo);
            this.panelCurrent.Controls.Add(this.labelWhenCreated);
            this.panelCurrent.Controls.Add(this.listViewFeatures);
            this.panelCurrent.Controls.Add(this.label4);
            this.panelCurrent.Controls.Add(this.label1);
            this.panelCurrent.Location = new System.Drawing.Point(3, 54);
            this.panelCurrent.Name = "panelCurrent";
            this.panelCurrent.Size = new System.Drawing.Size(431, 241);
            this.panelCurrent.TabIndex = 42;
            // 
            // labelSerialNo
            // 
            this.labelSerialNo.AutoSize = true;
            this.labelSerialNo.Location = new System.Drawing.Point(119, 11);
            this.labelSerialNo.Name = "labelSerialNo";
            this.labelSerialNo.Size = new System.Drawing.Size(110, 13);
            this.labelSerialNo.TabIndex = 45;
            this.labelSerialNo.Text = "2009/01/01 00:00:00";
            // 
            // labelWhenCreated
            // 
            this.labelWhenCreated.AutoSize = true;
            this.labelWhenCreated.Location = new System.Drawing.Point(119, 35);
            this.labelWhenCreated.Name = "labelWhenCreated";
            this.labelWhenCreated.Size = new System.Drawing.Size(110, 13);
            this.labelWhenCreated.TabIndex = 44;
            this.labelWhenCreated.Text = "2009/01/01 00:00:00";
            // 
            // listViewFeatures
            // 
            this.listViewFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewFeatures.Location = new System.Drawing.Point(14, 65);
            this.listViewFeatures.Name = "listViewFeatures";
            this.listViewFeatures.Size = new System.Drawing.Size(404, 159);
            this.listViewFeatures.TabIndex = 43;
            this.listViewFeatures.UseCompatibleStateImageBehavior = false;
            this.listViewFeatures.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Feature Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Status";
            this.columnHeader2.Width = 200;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 42;
            this.label4.Text = "When Created";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 41;
            this.label1.Text = "IRN";
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(437, 48);
            this.ctlHeader.TabIndex = 43;
            // 
            // buttonManage
            // 
            this.buttonManage.Location = new System.Drawing.Point(98, 301);
            this.buttonManage.Name = "buttonManage";
            this.buttonManage.Size = new System.Drawing.Size(75, 23);
            this.buttonManage.TabIndex = 44;
            this.buttonManage.Text = "Manage";
            this.buttonManage.UseVisualStyleBackColor = true;
            this.buttonManage.Click += new System.EventHandler(this.buttonManage_Click);
            // 
            // CtlFeature
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.buttonManage);
            this.Controls.Add(this.ctlHeader);
            this.Controls.Add(this.panelCurrent);
            this.Controls.Add(this.buttonUpdate);
            this.Name = "CtlFeature";
            this.Size = new System.Drawing.Size(437, 341);
            this.panelCurrent.ResumeLayout(false);
            this.panelCurrent.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Carries an action name; this control only ever passes "update".
    /// </summary>
    public class FeatureEventArgs : System.EventArgs
    {
        public string action;
        public string SerialNo;

        public FeatureEventArgs(string action)
        {
            this.action = action;
        }
    }

}
