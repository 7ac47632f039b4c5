namespace Tiger
{
  partial class UCSessions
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
      this.listViewSessions = new System.Windows.Forms.ListView();
      this.chSessionNo = new System.Windows.Forms.ColumnHeader();
      this.chZone = new System.Windows.Forms.ColumnHeader();
      this.chStartDate = new System.Windows.Forms.ColumnHeader();
      this.chGas = new System.Windows.Forms.ColumnHeader();
      this.ctlHeader = new T1ControlLib.CtlHeader();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteSessionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // listViewSessions
      // 
      this.listViewSessions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.listViewSessions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSessionNo,
            this.chZone,
            this.chStartDate,
            this.chGas});
      this.listViewSessions.Location = new System.Drawing.Point(4, 93);
      this.listViewSessions.Name = "listViewSessions";
      this.listViewSessions.Size = new System.Drawing.Size(468, 154);
      this.listViewSessions.TabIndex = 36;
      this.listViewSessions.UseCompatibleStateImageBehavior = false;
      this.listViewSessions.View = System.Windows.Forms.View.Details;
      // 
      // chSessionNo
      // 
      this.chSessionNo.Text = "Session No";
      this.chSessionNo.Width = 72;
      // 
      // chZone
      // 
      this.chZone.Text = "Zone";
      this.chZone.Width = 131;
      // 
      // chStartDate
      // 
      this.chStartDate.Text = "Start Date";
      this.chStartDate.Width = 134;
      // 
      // chGas
      // 
      this.chGas.Text = "Gas";
      this.chGas.Width = 109;
      // 
      // ctlHeader
      // 
      this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.ctlHeader.Location = new System.Drawing.Point(0, 0);
      this.ctlHeader.Name = "ctlHeader";
      this.ctlHeader.Size = new System.Drawing.Size(475, 48);
      this.ctlHeader.TabIndex = 35;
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
      this.menuStrip1.Location = new System.Drawing.Point(330, 13);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      this.menuStrip1.Size = new System.Drawing.Size(145, 24);
      this.menuStrip1.TabIndex = 37;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // menuToolStripMenuItem
      // 
      this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.deleteSessionToolStripMenuItem});
      this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
      this.menuToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
      this.menuToolStripMenuItem.Text = "Menu";
      // 
      // deleteToolStripMenuItem
      // 
      this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
      this.deleteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.deleteToolStripMenuItem.Text = "Delete all Datalogs";
      this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
      // 
      // deleteSessionToolStripMenuItem
      // 
      this.deleteSessionToolStripMenuItem.Name = "deleteSessionToolStripMenuItem";
      this.deleteSessionToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.deleteSessionToolStripMenuItem.Text = "Delete Session";
      // 
      // UCSessions
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.listViewSessions);
      this.Controls.Add(this.ctlHeader);
      this.Name = "UCSessions";
      this.Size = new System.Drawing.Size(475, 250);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private T1ControlLib.CtlHeader ctlHeader;
    private System.Windows.Forms.ListView listViewSessions;
    private System.Windows.Forms.ColumnHeader chSessionNo;
    private System.Windows.Forms.ColumnHeader chStartDate;
    private System.Windows.Forms.ColumnHeader chZone;
    private System.Windows.Forms.ColumnHeader chGas;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem deleteSessionToolStripMenuItem;
  }
}
