/*
 * A user control holding one fixed-size label that shows a wait message.
 */
using System.Windows.Forms;

namespace ctlFeatureUpdate
{
    /// <summary>
    /// Wizard page shown while the licence server is asked.
    /// </summary>
    public class ctlWaitPage : UserControl
    {
        private Label label1;

        public ctlWaitPage()
        {
            InitializeComponent();
            // The text is set after InitializeComponent because the designer code gives the label
            // none; it joins Language's Please_wait string with a fixed suffix.
            label1.Text = Tiger.Language.Please_wait + " - contacting the licence server ...";
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(340, 40);
            // 
            // ctlWaitPage
            // 
            this.Controls.Add(this.label1);
            this.Name = "ctlWaitPage";
            this.Size = new System.Drawing.Size(360, 240);
            this.ResumeLayout(false);
        }
    }
}
