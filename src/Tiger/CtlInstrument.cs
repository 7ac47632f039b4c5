/*
 * Offers a snapshot button for the current instrument and tells subscribers when a snapshot
 * succeeds. The owner calls DeviceArrived to store the instrument and enable the button, and
 * DeviceRemoved to disable it. A click asks the instrument to create a snapshot and raises
 * SnapshotEvent only when that returns true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

namespace Tiger
{
	/// <summary>
	/// Summary description for UserControlInstrument.
	/// </summary>
	public class CtlInstrument : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set only by DeviceArrived, and DeviceRemoved keeps the last reference, so it is non-null
		/// whenever the button is enabled.
		/// </summary>
		private Instrument _instrument = null;

        private System.ComponentModel.IContainer components;


        private System.Windows.Forms.Button btnSnapshot;

		public CtlInstrument()
		{
			InitializeComponent();

            btnSnapshot.Text = Language.Take_Snapshot;
            btnSnapshot.Enabled = false;
            btnSnapshot.Click += new EventHandler(btnSnapshot_Click);
		}

        /// <summary>
        /// Event Section
        /// </summary>

        public event SnapShotEventHandler SnapshotEvent;

        /// <summary>
        /// Checks for subscribers first; with none, the snapshot is still taken but nothing is
        /// raised.
        /// </summary>
        protected virtual void OnSnapshotEvent(ConnectEventArgs e)
        {
            if (SnapshotEvent != null)
            {
                SnapshotEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler Section
        /// </summary>
        
        
        private void btnSnapshot_Click(Object sender, EventArgs e)
        {
            if (_instrument.CreateSnapshot())
            {
                OnSnapshotEvent(new ConnectEventArgs("snapshot"));
            }
        }
        

        /// <summary>
        /// Method Section
        /// </summary>

        internal void DeviceArrived(Instrument inst)
        {
            // Must run on the UI thread, since it changes the button's state.
            _instrument = inst;
            btnSnapshot.Enabled = true;
        }

        internal void DeviceRemoved()
        {
            btnSnapshot.Enabled = false;
        }

        /// <summary>
        /// Any instance fields declared as IDisposable or that themselves have IDisposable fields must be disposed here.
        /// </summary>

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnSnapshot = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSnapshot
            // 
            this.btnSnapshot.Location = new System.Drawing.Point(14, 31);
            this.btnSnapshot.Name = "btnSnapshot";
            this.btnSnapshot.Size = new System.Drawing.Size(124, 47);
            this.btnSnapshot.TabIndex = 0;
            this.btnSnapshot.Text = "Take Snapshot";
            this.btnSnapshot.UseVisualStyleBackColor = true;
            // 
            // CtlInstrument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSnapshot);
            this.Name = "CtlInstrument";
            this.Size = new System.Drawing.Size(197, 150);
            this.ResumeLayout(false);
		}
		#endregion

		
	}
}
