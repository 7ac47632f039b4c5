namespace Tiger
{
	partial class FormFirmwareUpgrade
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFirmwareUpgrade));
			this.listView1 = new System.Windows.Forms.ListView();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnCheck = new System.Windows.Forms.Button();
			this.tbPrompt = new System.Windows.Forms.TextBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnViewRelease = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(12, 34);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(564, 300);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.List;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(95, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Available versions:";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(12, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(79, 31);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSend
			// 
			this.btnSend.Location = new System.Drawing.Point(499, 424);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(79, 31);
			this.btnSend.TabIndex = 3;
			this.btnSend.Text = "Open";
			this.btnSend.UseVisualStyleBackColor = true;
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// btnCheck
			// 
			this.btnCheck.Location = new System.Drawing.Point(158, 424);
			this.btnCheck.Name = "btnCheck";
			this.btnCheck.Size = new System.Drawing.Size(129, 31);
			this.btnCheck.TabIndex = 4;
			this.btnCheck.Text = "Check for Updates";
			this.btnCheck.UseVisualStyleBackColor = true;
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			// 
			// tbPrompt
			// 
			this.tbPrompt.Location = new System.Drawing.Point(12, 340);
			this.tbPrompt.Multiline = true;
			this.tbPrompt.Name = "tbPrompt";
			this.tbPrompt.ReadOnly = true;
			this.tbPrompt.Size = new System.Drawing.Size(566, 49);
			this.tbPrompt.TabIndex = 5;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 395);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(566, 23);
			this.progressBar1.TabIndex = 6;
			// 
			// btnViewRelease
			// 
			this.btnViewRelease.Location = new System.Drawing.Point(364, 424);
			this.btnViewRelease.Name = "btnViewRelease";
			this.btnViewRelease.Size = new System.Drawing.Size(129, 31);
			this.btnViewRelease.TabIndex = 7;
			this.btnViewRelease.Text = "View Release Notes";
			this.btnViewRelease.UseVisualStyleBackColor = true;
			this.btnViewRelease.Click += new System.EventHandler(this.btnViewRelease_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(250, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Current version:";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(361, 7);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(100, 23);
			this.lblVersion.TabIndex = 9;
			this.lblVersion.Text = "label3";
			// 
			// FormFirmwareUpgrade
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(597, 470);
			this.ControlBox = false;
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnViewRelease);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.tbPrompt);
			this.Controls.Add(this.btnCheck);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listView1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFirmwareUpgrade";
			this.Text = "Tiger Firmware Upgrade";
			this.Load += new System.EventHandler(this.FormFirmwareUpgrade_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.TextBox tbPrompt;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnViewRelease;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblVersion;
	}
}
