namespace ctlChart
{
    partial class CtlChart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.hScrollBarPanX = new System.Windows.Forms.HScrollBar();
            this.buttonMagDn = new System.Windows.Forms.Button();
            this.buttonMagUp = new System.Windows.Forms.Button();
            this.vScrollBarPanY = new System.Windows.Forms.VScrollBar();
            this.labelPanY = new System.Windows.Forms.Label();
            this.labelMouseInfo = new System.Windows.Forms.Label();
            this.trackBarMag = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMag)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBarPanX
            // 
            this.hScrollBarPanX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.hScrollBarPanX.Location = new System.Drawing.Point(201, 211);
            this.hScrollBarPanX.Maximum = 5000;
            this.hScrollBarPanX.Name = "hScrollBarPanX";
            this.hScrollBarPanX.Size = new System.Drawing.Size(150, 16);
            this.hScrollBarPanX.TabIndex = 0;
            this.hScrollBarPanX.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBarPanX_Scroll);
            // 
            // buttonMagDn
            // 
            this.buttonMagDn.Location = new System.Drawing.Point(402, 3);
            this.buttonMagDn.Name = "buttonMagDn";
            this.buttonMagDn.Size = new System.Drawing.Size(20, 23);
            this.buttonMagDn.TabIndex = 1;
            this.buttonMagDn.Text = "-";
            this.buttonMagDn.UseVisualStyleBackColor = true;
            this.buttonMagDn.Visible = false;
            this.buttonMagDn.Click += new System.EventHandler(this.buttonMagDn_Click);
            // 
            // buttonMagUp
            // 
            this.buttonMagUp.Location = new System.Drawing.Point(428, 3);
            this.buttonMagUp.Name = "buttonMagUp";
            this.buttonMagUp.Size = new System.Drawing.Size(20, 23);
            this.buttonMagUp.TabIndex = 2;
            this.buttonMagUp.Text = "+";
            this.buttonMagUp.UseVisualStyleBackColor = true;
            this.buttonMagUp.Visible = false;
            this.buttonMagUp.Click += new System.EventHandler(this.buttonMagUp_Click);
            // 
            // vScrollBarPanY
            // 
            this.vScrollBarPanY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBarPanY.Location = new System.Drawing.Point(537, 0);
            this.vScrollBarPanY.Maximum = 9;
            this.vScrollBarPanY.Minimum = -500;
            this.vScrollBarPanY.Name = "vScrollBarPanY";
            this.vScrollBarPanY.Size = new System.Drawing.Size(16, 287);
            this.vScrollBarPanY.TabIndex = 3;
            this.vScrollBarPanY.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarPanY_Scroll);
            // 
            // labelPanY
            // 
            this.labelPanY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPanY.AutoSize = true;
            this.labelPanY.Location = new System.Drawing.Point(499, 6);
            this.labelPanY.Name = "labelPanY";
            this.labelPanY.Size = new System.Drawing.Size(35, 13);
            this.labelPanY.TabIndex = 4;
            this.labelPanY.Text = "label1";
            this.labelPanY.Visible = false;
            // 
            // labelMouseInfo
            // 
            this.labelMouseInfo.AutoSize = true;
            this.labelMouseInfo.Location = new System.Drawing.Point(413, 39);
            this.labelMouseInfo.Name = "labelMouseInfo";
            this.labelMouseInfo.Size = new System.Drawing.Size(35, 13);
            this.labelMouseInfo.TabIndex = 5;
            this.labelMouseInfo.Text = "label1";
            // 
            // trackBarMag
            // 
            this.trackBarMag.LargeChange = 1;
            this.trackBarMag.Location = new System.Drawing.Point(4, 3);
            this.trackBarMag.Maximum = 50;
            this.trackBarMag.Minimum = 1;
            this.trackBarMag.Name = "trackBarMag";
            this.trackBarMag.Size = new System.Drawing.Size(392, 45);
            this.trackBarMag.TabIndex = 6;
            this.trackBarMag.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackBarMag.Value = 1;
            this.trackBarMag.ValueChanged += new System.EventHandler(this.trackBarMag_ValueChanged);
            // 
            // CtlChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trackBarMag);
            this.Controls.Add(this.labelMouseInfo);
            this.Controls.Add(this.labelPanY);
            this.Controls.Add(this.vScrollBarPanY);
            this.Controls.Add(this.buttonMagUp);
            this.Controls.Add(this.buttonMagDn);
            this.Controls.Add(this.hScrollBarPanX);
            this.Name = "CtlChart";
            this.Size = new System.Drawing.Size(553, 302);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CtlChart_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CtlChart_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CtlChart_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMag)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.HScrollBar hScrollBarPanX;
        private System.Windows.Forms.Button buttonMagDn;
        private System.Windows.Forms.Button buttonMagUp;
        private System.Windows.Forms.VScrollBar vScrollBarPanY;
        private System.Windows.Forms.Label labelPanY;
        private System.Windows.Forms.Label labelMouseInfo;
        private System.Windows.Forms.TrackBar trackBarMag;
    }
}
