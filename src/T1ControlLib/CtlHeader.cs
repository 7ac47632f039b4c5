/*
 * Title bar whose two white labels are filled by Init; the fixed 400 by 48 size with AutoScaleMode
 * None keeps it unscaled.
 */
using System.Windows.Forms;

namespace T1ControlLib
{
    /// <summary>
    /// Grey title bar shown across the top of each view: the view's title and, below it, the
    /// serial number of the instrument it belongs to (blank when the view has none).
    /// </summary>
    public class CtlHeader : UserControl
    {
        private Label labelTitle;
        private Label labelSerial;

        public CtlHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// May be called again at any time to relabel the bar.
        /// </summary>
        public void Init(string title, string serialNo)
        {
            labelTitle.Text = title;
            labelSerial.Text = serialNo;
        }

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSerial = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(8, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.TabIndex = 0;
            // 
            // labelSerial
            // 
            this.labelSerial.AutoSize = true;
            this.labelSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSerial.ForeColor = System.Drawing.Color.White;
            this.labelSerial.Location = new System.Drawing.Point(10, 28);
            this.labelSerial.Name = "labelSerial";
            this.labelSerial.TabIndex = 1;
            // 
            // CtlHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelSerial);
            this.Name = "CtlHeader";
            this.Size = new System.Drawing.Size(400, 48);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
