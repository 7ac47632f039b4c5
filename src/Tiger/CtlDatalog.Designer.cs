namespace Tiger
{
    partial class CtlDatalog
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtlDatalog));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgvDatalog = new System.Windows.Forms.DataGridView();
            this.ctlChart1 = new ctlChart.CtlChart();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.panelSessionHeader = new System.Windows.Forms.Panel();
            this.lblStelValue = new System.Windows.Forms.Label();
            this.lblStel = new System.Windows.Forms.Label();
            this.lblTubeFitted = new System.Windows.Forms.Label();
            this.lblFinalReading = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureBoxLower = new System.Windows.Forms.PictureBox();
            this.pictureBoxUpper = new System.Windows.Forms.PictureBox();
            this.labelLowerAlarm = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelUpperAlarm = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelInterval = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelSessionId = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelZoneName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomToFitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomCentreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.exportJPGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatalog)).BeginInit();
            this.panelSessionHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpper)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 142);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgvDatalog);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ctlChart1);
            this.splitContainer1.Size = new System.Drawing.Size(537, 206);
            this.splitContainer1.SplitterDistance = 243;
            this.splitContainer1.TabIndex = 4;
            // 
            // dgvDatalog
            // 
            this.dgvDatalog.AllowUserToAddRows = false;
            this.dgvDatalog.AllowUserToDeleteRows = false;
            this.dgvDatalog.AllowUserToResizeRows = false;
            this.dgvDatalog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvDatalog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvDatalog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDatalog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDatalog.Location = new System.Drawing.Point(0, 3);
            this.dgvDatalog.MultiSelect = false;
            this.dgvDatalog.Name = "dgvDatalog";
            this.dgvDatalog.ReadOnly = true;
            this.dgvDatalog.RowHeadersVisible = false;
            this.dgvDatalog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDatalog.Size = new System.Drawing.Size(243, 203);
            this.dgvDatalog.TabIndex = 4;
            this.dgvDatalog.SelectionChanged += new System.EventHandler(this.dgvDatalog_SelectionChanged);
            // 
            // ctlChart1
            // 
            this.ctlChart1.Cursor = System.Windows.Forms.Cursors.Default;
            this.ctlChart1.DataSource = null;
            this.ctlChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlChart1.Location = new System.Drawing.Point(0, 0);
            this.ctlChart1.Name = "ctlChart1";
            this.ctlChart1.Size = new System.Drawing.Size(290, 206);
            this.ctlChart1.TabIndex = 2;
            this.ctlChart1.theSession = null;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // panelSessionHeader
            // 
            this.panelSessionHeader.BackColor = System.Drawing.SystemColors.Control;
            this.panelSessionHeader.Controls.Add(this.lblStelValue);
            this.panelSessionHeader.Controls.Add(this.lblStel);
            this.panelSessionHeader.Controls.Add(this.lblTubeFitted);
            this.panelSessionHeader.Controls.Add(this.lblFinalReading);
            this.panelSessionHeader.Controls.Add(this.label10);
            this.panelSessionHeader.Controls.Add(this.pictureBoxLower);
            this.panelSessionHeader.Controls.Add(this.pictureBoxUpper);
            this.panelSessionHeader.Controls.Add(this.labelLowerAlarm);
            this.panelSessionHeader.Controls.Add(this.label6);
            this.panelSessionHeader.Controls.Add(this.labelUpperAlarm);
            this.panelSessionHeader.Controls.Add(this.label5);
            this.panelSessionHeader.Controls.Add(this.labelInterval);
            this.panelSessionHeader.Controls.Add(this.label9);
            this.panelSessionHeader.Controls.Add(this.labelStartTime);
            this.panelSessionHeader.Controls.Add(this.label3);
            this.panelSessionHeader.Controls.Add(this.labelSessionId);
            this.panelSessionHeader.Controls.Add(this.label1);
            this.panelSessionHeader.Controls.Add(this.labelZoneName);
            this.panelSessionHeader.Controls.Add(this.label2);
            this.panelSessionHeader.Location = new System.Drawing.Point(0, 48);
            this.panelSessionHeader.Name = "panelSessionHeader";
            this.panelSessionHeader.Size = new System.Drawing.Size(537, 91);
            this.panelSessionHeader.TabIndex = 30;
            // 
            // lblStelValue
            // 
            this.lblStelValue.AutoSize = true;
            this.lblStelValue.Location = new System.Drawing.Point(91, 69);
            this.lblStelValue.Name = "lblStelValue";
            this.lblStelValue.Size = new System.Drawing.Size(13, 13);
            this.lblStelValue.TabIndex = 22;
            this.lblStelValue.Text = "--";
            // 
            // lblStel
            // 
            this.lblStel.AutoSize = true;
            this.lblStel.Location = new System.Drawing.Point(3, 69);
            this.lblStel.Name = "lblStel";
            this.lblStel.Size = new System.Drawing.Size(34, 13);
            this.lblStel.TabIndex = 21;
            this.lblStel.Text = "STEL";
            // 
            // lblTubeFitted
            // 
            this.lblTubeFitted.AutoSize = true;
            this.lblTubeFitted.Location = new System.Drawing.Point(3, 5);
            this.lblTubeFitted.Name = "lblTubeFitted";
            this.lblTubeFitted.Size = new System.Drawing.Size(152, 13);
            this.lblTubeFitted.TabIndex = 20;
            this.lblTubeFitted.Text = "Tiger Select (Filter Tube Fitted)";
            // 
            // lblFinalReading
            // 
            this.lblFinalReading.AutoSize = true;
            this.lblFinalReading.Location = new System.Drawing.Point(91, 22);
            this.lblFinalReading.Name = "lblFinalReading";
            this.lblFinalReading.Size = new System.Drawing.Size(16, 13);
            this.lblFinalReading.TabIndex = 19;
            this.lblFinalReading.Text = "---";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 21);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Final Reading";
            // 
            // pictureBoxLower
            // 
            this.pictureBoxLower.Location = new System.Drawing.Point(289, 22);
            this.pictureBoxLower.Name = "pictureBoxLower";
            this.pictureBoxLower.Size = new System.Drawing.Size(50, 15);
            this.pictureBoxLower.TabIndex = 17;
            this.pictureBoxLower.TabStop = false;
            this.pictureBoxLower.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxLower_Paint);
            // 
            // pictureBoxUpper
            // 
            this.pictureBoxUpper.Location = new System.Drawing.Point(289, 3);
            this.pictureBoxUpper.Name = "pictureBoxUpper";
            this.pictureBoxUpper.Size = new System.Drawing.Size(50, 15);
            this.pictureBoxUpper.TabIndex = 16;
            this.pictureBoxUpper.TabStop = false;
            this.pictureBoxUpper.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxUpper_Paint);
            // 
            // labelLowerAlarm
            // 
            this.labelLowerAlarm.AutoSize = true;
            this.labelLowerAlarm.Location = new System.Drawing.Point(433, 22);
            this.labelLowerAlarm.Name = "labelLowerAlarm";
            this.labelLowerAlarm.Size = new System.Drawing.Size(70, 13);
            this.labelLowerAlarm.TabIndex = 15;
            this.labelLowerAlarm.Text = "{LowerAlarm}";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(345, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Lower Alarm";
            // 
            // labelUpperAlarm
            // 
            this.labelUpperAlarm.AutoSize = true;
            this.labelUpperAlarm.Location = new System.Drawing.Point(433, 5);
            this.labelUpperAlarm.Name = "labelUpperAlarm";
            this.labelUpperAlarm.Size = new System.Drawing.Size(70, 13);
            this.labelUpperAlarm.TabIndex = 13;
            this.labelUpperAlarm.Text = "{UpperAlarm}";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(345, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Upper Alarm";
            // 
            // labelInterval
            // 
            this.labelInterval.AutoSize = true;
            this.labelInterval.Location = new System.Drawing.Point(411, 57);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new System.Drawing.Size(62, 13);
            this.labelInterval.TabIndex = 11;
            this.labelInterval.Text = "30 seconds";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(286, 57);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "Interval";
            // 
            // labelStartTime
            // 
            this.labelStartTime.AutoSize = true;
            this.labelStartTime.Location = new System.Drawing.Point(411, 40);
            this.labelStartTime.Name = "labelStartTime";
            this.labelStartTime.Size = new System.Drawing.Size(110, 13);
            this.labelStartTime.TabIndex = 5;
            this.labelStartTime.Text = "2009/01/01 00:00:00";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(286, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Logging Started";
            // 
            // labelSessionId
            // 
            this.labelSessionId.AutoSize = true;
            this.labelSessionId.Location = new System.Drawing.Point(91, 37);
            this.labelSessionId.Name = "labelSessionId";
            this.labelSessionId.Size = new System.Drawing.Size(56, 13);
            this.labelSessionId.TabIndex = 3;
            this.labelSessionId.Text = "Session Id";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Session No";
            // 
            // labelZoneName
            // 
            this.labelZoneName.AutoSize = true;
            this.labelZoneName.Location = new System.Drawing.Point(91, 53);
            this.labelZoneName.Name = "labelZoneName";
            this.labelZoneName.Size = new System.Drawing.Size(63, 13);
            this.labelZoneName.TabIndex = 1;
            this.labelZoneName.Text = "Zone Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Zone";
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
            this.menuStrip1.Location = new System.Drawing.Point(392, 7);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(145, 24);
            this.menuStrip1.TabIndex = 35;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printStripMenuItem,
            this.exportStripMenuItem,
            this.exportJPGToolStripMenuItem,
            this.toolStripSeparator1,
            this.zoomToFitToolStripMenuItem,
            this.zoomAreaToolStripMenuItem,
            this.zoomCentreToolStripMenuItem});
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            this.menuToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.menuToolStripMenuItem.Text = "Menu";
            // 
            // printStripMenuItem
            // 
            this.printStripMenuItem.Name = "printStripMenuItem";
            this.printStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.printStripMenuItem.Text = "Print";
            this.printStripMenuItem.Click += new System.EventHandler(this.printStripMenuItem_Click);
            // 
            // exportStripMenuItem
            // 
            this.exportStripMenuItem.Name = "exportStripMenuItem";
            this.exportStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportStripMenuItem.Text = "Export";
            this.exportStripMenuItem.Click += new System.EventHandler(this.exportStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // zoomToFitToolStripMenuItem
            // 
            this.zoomToFitToolStripMenuItem.Name = "zoomToFitToolStripMenuItem";
            this.zoomToFitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.zoomToFitToolStripMenuItem.Text = "Zoom to fit";
            this.zoomToFitToolStripMenuItem.Click += new System.EventHandler(this.zoomToFitToolStripMenuItem_Click);
            // 
            // zoomAreaToolStripMenuItem
            // 
            this.zoomAreaToolStripMenuItem.Name = "zoomAreaToolStripMenuItem";
            this.zoomAreaToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.zoomAreaToolStripMenuItem.Text = "Zoom area";
            this.zoomAreaToolStripMenuItem.Click += new System.EventHandler(this.zoomAreaToolStripMenuItem_Click);
            // 
            // zoomCentreToolStripMenuItem
            // 
            this.zoomCentreToolStripMenuItem.Name = "zoomCentreToolStripMenuItem";
            this.zoomCentreToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.zoomCentreToolStripMenuItem.Text = "Zoom centre";
            this.zoomCentreToolStripMenuItem.Click += new System.EventHandler(this.zoomCentreToolStripMenuItem_Click);
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(537, 48);
            this.ctlHeader.TabIndex = 34;
            // 
            // exportJPGToolStripMenuItem
            // 
            this.exportJPGToolStripMenuItem.Name = "exportJPGToolStripMenuItem";
            this.exportJPGToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportJPGToolStripMenuItem.Text = "Export JPG";
            this.exportJPGToolStripMenuItem.Click += new System.EventHandler(this.exportJPGToolStripMenuItem_Click);
            // 
            // CtlDatalog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.ctlHeader);
            this.Controls.Add(this.panelSessionHeader);
            this.Controls.Add(this.splitContainer1);
            this.Name = "CtlDatalog";
            this.Size = new System.Drawing.Size(537, 350);
            this.Resize += new System.EventHandler(this.CtlDatalog_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatalog)).EndInit();
            this.panelSessionHeader.ResumeLayout(false);
            this.panelSessionHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpper)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dgvDatalog;
        private ctlChart.CtlChart ctlChart1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        private System.Windows.Forms.Panel panelSessionHeader;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelStartTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelSessionId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelZoneName;
        private System.Windows.Forms.Label label2;
        private T1ControlLib.CtlHeader ctlHeader;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportStripMenuItem;
        private System.Windows.Forms.Label labelLowerAlarm;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelUpperAlarm;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem zoomToFitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomAreaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomCentreToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBoxLower;
        private System.Windows.Forms.PictureBox pictureBoxUpper;
        private System.Windows.Forms.Label lblTubeFitted;
        private System.Windows.Forms.Label lblFinalReading;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblStelValue;
        private System.Windows.Forms.Label lblStel;
        private System.Windows.Forms.ToolStripMenuItem exportJPGToolStripMenuItem;
    }
}
