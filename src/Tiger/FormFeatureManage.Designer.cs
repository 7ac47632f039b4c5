namespace Tiger
{
	partial class FormFeatureManage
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFeatureManage));
			this.ucFeatureManage1 = new Tiger.UCFeatureManage();
			this.SuspendLayout();
			// 
			// ucFeatureManage1
			// 
			this.ucFeatureManage1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucFeatureManage1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ucFeatureManage1.Location = new System.Drawing.Point(0, 0);
			this.ucFeatureManage1.Name = "ucFeatureManage1";
			this.ucFeatureManage1.SerialNo = null;
			this.ucFeatureManage1.Size = new System.Drawing.Size(463, 350);
			this.ucFeatureManage1.TabIndex = 0;
			// 
			// FormFeatureManage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(463, 350);
			this.Controls.Add(this.ucFeatureManage1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormFeatureManage";
			this.Text = "Manage Features";
			this.Load += new System.EventHandler(this.FormFeatureManage_Load);
			this.ResumeLayout(false);
		}

		#endregion

		private UCFeatureManage ucFeatureManage1;
	}
}
