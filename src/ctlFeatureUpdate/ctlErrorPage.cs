/*
 * Shows one fixed-size label inside a user control, and the wizard sets its text through
 * SetMessage to explain a failed licence load.
 */
using System.Windows.Forms;

namespace ctlFeatureUpdate
{
    /// <summary>
    /// Wizard page showing why a licence could not be had.
    /// </summary>
    public class ctlErrorPage : UserControl
    {
        private Label labelMessage;

        public ctlErrorPage()
        {
            InitializeComponent();
        }

        public void SetMessage(string message)
        {
            labelMessage.Text = message;
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(10, 20);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(340, 200);
            // 
            // ctlErrorPage
            // 
            this.Controls.Add(this.labelMessage);
            this.Name = "ctlErrorPage";
            this.Size = new System.Drawing.Size(360, 240);
            this.ResumeLayout(false);
        }
    }
}
