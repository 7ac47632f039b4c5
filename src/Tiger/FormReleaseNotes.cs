/*
 * Shows text in a read-only scrolling box with a Close button that also answers Escape.
 */
using System;
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// Shows release notes as read-only text.
    /// </summary>
    public class FormReleaseNotes : Form
    {
        private TextBox tbNotes;
        private Button btnClose;

        public FormReleaseNotes()
        {
            InitializeComponent();
            Text = Language.Release_Notes;
            btnClose.Text = Language.Close;
        }

        public void SetText(string text)
        {
            tbNotes.Text = text;
            // This puts the caret at the start with nothing highlighted.
            tbNotes.Select(0, 0);
        }

        private void InitializeComponent()
        {
            this.tbNotes = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // tbNotes
            // 
            this.tbNotes.Dock = DockStyle.Fill;
            this.tbNotes.Multiline = true;
            this.tbNotes.Name = "tbNotes";
            this.tbNotes.ReadOnly = true;
            this.tbNotes.ScrollBars = ScrollBars.Vertical;
            this.tbNotes.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Dock = DockStyle.Bottom;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 1;
            // 
            // FormReleaseNotes
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(500, 400);
            this.Controls.Add(this.tbNotes);
            this.Controls.Add(this.btnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormReleaseNotes";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
