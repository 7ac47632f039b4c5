/*
 * Hosts the CtlFeatureUpdate wizard in a fixed dialog. Init passes the serial number on to the
 * wizard. Each wizard event is raised again as FormFeatureUpdateEvent with this form as sender,
 * carrying the action and licence text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ctlFeatureUpdate;

namespace Tiger
{
    /// <summary>
    /// Dialog hosting the licence update wizard. Passes the wizard's events on with the form as
    /// sender, and closes itself on Cancel.
    /// </summary>
    public class FormFeatureUpdate : Form
    {
        private CtlFeatureUpdate ctlFeatureUpdate1;

        public event FormFeatureUpdateEventHandler FormFeatureUpdateEvent;

        public FormFeatureUpdate()
        {
            InitializeComponent();
            Text = Language.Update_Licence;
        }

        public void Init(string serialNo)
        {
            ctlFeatureUpdate1.Init(serialNo);
        }

        private void ctlFeatureUpdate1_FeatureUpdateEvent(object sender, FeatureUpdateEventArgs e)
        {
            if (FormFeatureUpdateEvent != null)
                FormFeatureUpdateEvent(this, new FormFeatureUpdateEventArgs(e.action, e.LicenceFile));
            // Subscribers are told first, and only then does a "Cancel" close the form; after
            // "Send" the form stays open.
            if (e.action == "Cancel")
                Close();
        }

        private void InitializeComponent()
        {
            this.ctlFeatureUpdate1 = new CtlFeatureUpdate();
            this.SuspendLayout();
            // 
            // ctlFeatureUpdate1
            // 
            this.ctlFeatureUpdate1.Dock = DockStyle.Fill;
            this.ctlFeatureUpdate1.Location = new Point(0, 0);
            this.ctlFeatureUpdate1.Name = "ctlFeatureUpdate1";
            this.ctlFeatureUpdate1.Size = new Size(547, 295);
            this.ctlFeatureUpdate1.TabIndex = 0;
            this.ctlFeatureUpdate1.FeatureUpdateEvent += new FeatureUpdateEventHandler(this.ctlFeatureUpdate1_FeatureUpdateEvent);
            // 
            // FormFeatureUpdate
            // 
            this.ClientSize = new Size(547, 295);
            this.Controls.Add(this.ctlFeatureUpdate1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFeatureUpdate";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }

    /// <summary>The wizard's action ("Send" or "Cancel") and, for Send, the licence text.</summary>
    public class FormFeatureUpdateEventArgs : FeatureUpdateEventArgs
    {
        public FormFeatureUpdateEventArgs(string action, string licenceFile)
            : base(action)
        {
            // The licence text is assigned here because the base constructor takes only the
            // action.
            _LicenceFile = licenceFile;
        }
    }
}
