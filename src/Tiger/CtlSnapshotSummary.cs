/*
 * An empty user control: its device arrival and removal hooks do nothing, and its designer set-up
 * only creates the components container that Dispose releases.
 */
using System.Windows.Forms;

namespace Tiger
{
    public class CtlSnapshotSummary : UserControl
    {
        private System.ComponentModel.IContainer components;

        public CtlSnapshotSummary()
        {
            InitializeComponent();
        }

        internal void DeviceArrived()
        {

        }

        internal void DeviceRemoved()
        {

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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
