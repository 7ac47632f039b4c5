/*
 * Shows a fixed 640 by 480 background picture on a light grey page and keeps it centred as the
 * control is resized. The bitmap comes from a resource embedded in the executing assembly; if
 * loading fails, the error is logged and the box stays plain grey.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

namespace Tiger
{
	/// <summary>
	/// Summary description for UserCtlHome.
	/// </summary>
	public class CtlHome : System.Windows.Forms.UserControl
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(CtlHome));
        
        PictureBox pictureBoxBackground;
        private System.ComponentModel.IContainer components;

		public CtlHome()
		{
			InitializeComponent();
            // A missing resource makes GetManifestResourceStream return null, the Bitmap
            // constructor then throws, and the catch logs it.
            try
            {
                // upgrade in VS framework 4.0 -> bitmap dimensions must be GREATER in ONE dimensin that destination control. VS 2010 (3.0) did no care.
                pictureBoxBackground.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Tiger.Software plash screen - Tiger LT.bmp"));
            }
            catch (Exception e)
            {
                log.Error("Exception loading home.gif", e);
            }
		}

		/// <summary>
		/// Centres using the fixed image size: a client of 809 by 539 gives Left 84 and Top 29
		/// after integer division. A dimension no larger than the image leaves that coordinate as
		/// it is.
		/// </summary>
		private void CentreHomeImage()
		{
			if(this.ClientSize.Width > 640) 
				pictureBoxBackground.Left = (this.ClientSize.Width - 640) / 2;

			if(this.ClientSize.Height > 480) 
				pictureBoxBackground.Top = (this.ClientSize.Height - 480) / 2;
		}

		private void CtlHome_Resize(object sender, System.EventArgs e)
		{
			CentreHomeImage();
		}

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
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxBackground
            // 
            this.pictureBoxBackground.BackColor = System.Drawing.Color.LightGray;
            this.pictureBoxBackground.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxBackground.Name = "pictureBoxBackground";
            this.pictureBoxBackground.Size = new System.Drawing.Size(640, 480);
            this.pictureBoxBackground.TabIndex = 0;
            this.pictureBoxBackground.TabStop = false;
            // 
            // CtlHome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.pictureBoxBackground);
            this.Name = "CtlHome";
            this.Size = new System.Drawing.Size(809, 539);
            this.Resize += new System.EventHandler(this.CtlHome_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		
	}
}
