/*
 * Support-request panel whose host sets SendTo, SmtpServer and SmtpPort and calls
 * SetLanguageStrings before Send is pressed, since the send handler takes its result text from the
 * stored resources. Add and Remove build a list of full file paths, Send turns the text boxes and
 * that list into one message and sends it synchronously from the click handler, and Close only
 * raises Closed, leaving hiding or disposal to the subscriber. ClearForm empties every field and
 * the result line.
 */
using System;
using System.Globalization;
using System.Net.Mail;
using System.Resources;
using System.Windows.Forms;

namespace TechSupport
{
    /// <summary>
    /// Technical-support message panel. Send mails the message to SendTo through the SMTP server
    /// SmtpServer:SmtpPort, from the address typed, with the chosen files attached.
    /// </summary>
    public class ctlSupport : UserControl
    {
        public delegate void ClosedEventHandler(object sender);
        /// <summary>
        /// Raised only by the Close button, with the panel as sender.
        /// </summary>
        public event ClosedEventHandler Closed;

        /// <summary>
        /// Set only by SetLanguageStrings and read by btnSend_Click for both its success and
        /// failure text.
        /// </summary>
        private ResourceManager _rm;
        private CultureInfo _culture;

        private Label lblEmail;
        private TextBox tbEmail;
        private Label lblSubject;
        private TextBox tbSubject;
        private Label lblIssue;
        private TextBox tbIssue;
        private Label lblFiles;
        private ListBox lbFiles;
        private Button btnAddFile;
        private Button btnRemoveFile;
        private Button btnClear;
        private Button btnSend;
        private Button btnClose;
        private Label lblResult;

        public ctlSupport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Recipient address, from options.ini [Help] SupportEmail.
        /// </summary>
        public string SendTo { get; set; }

        /// <summary>
        /// Mail server and port, from options.ini [Help] SmtpServer and SmtpPort.
        /// </summary>
        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; }

        public void ClearForm()
        {
            tbEmail.Text = "";
            tbSubject.Text = "";
            tbIssue.Text = "";
            lbFiles.Items.Clear();
            lblResult.Text = "";
        }

        /// <summary>
        /// Only labels and buttons are translated; the result line keeps its text until the next
        /// send or clear.
        /// </summary>
        public void SetLanguageStrings(ResourceManager rm, CultureInfo culture)
        {
            _rm = rm;
            _culture = culture;
            lblEmail.Text = rm.GetString("Your_email_address", culture);
            lblSubject.Text = rm.GetString("Subject", culture);
            lblIssue.Text = rm.GetString("Describe_issue", culture);
            lblFiles.Text = rm.GetString("Additional_Files_to_send", culture);
            btnAddFile.Text = rm.GetString("Add_File", culture);
            btnRemoveFile.Text = rm.GetString("Remove_File", culture);
            btnClear.Text = rm.GetString("Clear_Form", culture);
            btnSend.Text = rm.GetString("Send", culture);
            btnClose.Text = rm.GetString("Close", culture);
        }

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The same file can be added more than once, and each entry becomes a separate
            // attachment.
            dlg.Multiselect = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // FileNames holds full paths, which Send opens directly.
                lbFiles.Items.AddRange(dlg.FileNames);
            }
        }

        private void btnRemoveFile_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click then does nothing.
            if (lbFiles.SelectedIndex >= 0)
            {
                lbFiles.Items.RemoveAt(lbFiles.SelectedIndex);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearForm();
        }

        /// <summary>
        /// Shows write_ok once the server has taken the message, not_sent with the reason when it
        /// could not be sent.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The MailMessage constructor rejects an empty or malformed from or to address by
                // throwing, which the catch below turns into a not_sent message.
                using (MailMessage message = new MailMessage(tbEmail.Text, SendTo, tbSubject.Text, tbIssue.Text))
                using (SmtpClient client = new SmtpClient(SmtpServer, SmtpPort))
                {
                    foreach (string file in lbFiles.Items)
                    {
                        // Each attachment opens its file here, so a missing or locked file throws
                        // before anything is sent.
                        message.Attachments.Add(new Attachment(file));
                    }
                    // Blocks until the server accepts or refuses the message; leaving the using
                    // blocks disposes the message, its attachment streams and the client.
                    client.Send(message);
                }
                lblResult.Text = _rm.GetString("write_ok", _culture);
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost exception, so a refusal caused by a network
                // error shows the network error's text.
                lblResult.Text = _rm.GetString("not_sent", _culture) + ": " + ex.GetBaseException().Message;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The check is needed because the event is null when no handler is attached.
            if (Closed != null)
            {
                Closed(this);
            }
        }

        private void InitializeComponent()
        {
            this.lblEmail = new Label();
            this.tbEmail = new TextBox();
            this.lblSubject = new Label();
            this.tbSubject = new TextBox();
            this.lblIssue = new Label();
            this.tbIssue = new TextBox();
            this.lblFiles = new Label();
            this.lbFiles = new ListBox();
            this.btnAddFile = new Button();
            this.btnRemoveFile = new Button();
            this.btnClear = new Button();
            this.btnSend = new Button();
            this.btnClose = new Button();
            this.lblResult = new Label();
            this.SuspendLayout();

            this.lblEmail.Location = new System.Drawing.Point(20, 20);
            this.lblEmail.Size = new System.Drawing.Size(190, 20);
            this.tbEmail.Location = new System.Drawing.Point(220, 17);
            this.tbEmail.Size = new System.Drawing.Size(400, 20);

            this.lblSubject.Location = new System.Drawing.Point(20, 50);
            this.lblSubject.Size = new System.Drawing.Size(190, 20);
            this.tbSubject.Location = new System.Drawing.Point(220, 47);
            this.tbSubject.Size = new System.Drawing.Size(400, 20);

            this.lblIssue.Location = new System.Drawing.Point(20, 80);
            this.lblIssue.Size = new System.Drawing.Size(600, 20);
            this.tbIssue.Location = new System.Drawing.Point(20, 100);
            this.tbIssue.Multiline = true;
            this.tbIssue.ScrollBars = ScrollBars.Vertical;
            this.tbIssue.Size = new System.Drawing.Size(600, 200);

            this.lblFiles.Location = new System.Drawing.Point(20, 315);
            this.lblFiles.Size = new System.Drawing.Size(600, 20);
            this.lbFiles.Location = new System.Drawing.Point(20, 335);
            this.lbFiles.Size = new System.Drawing.Size(600, 100);
            this.btnAddFile.Location = new System.Drawing.Point(630, 335);
            this.btnAddFile.Size = new System.Drawing.Size(110, 26);
            this.btnAddFile.Click += new EventHandler(this.btnAddFile_Click);
            this.btnRemoveFile.Location = new System.Drawing.Point(630, 367);
            this.btnRemoveFile.Size = new System.Drawing.Size(110, 26);
            this.btnRemoveFile.Click += new EventHandler(this.btnRemoveFile_Click);

            this.btnClear.Location = new System.Drawing.Point(20, 450);
            this.btnClear.Size = new System.Drawing.Size(110, 26);
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.btnSend.Location = new System.Drawing.Point(390, 450);
            this.btnSend.Size = new System.Drawing.Size(110, 26);
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.btnClose.Location = new System.Drawing.Point(510, 450);
            this.btnClose.Size = new System.Drawing.Size(110, 26);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.lblResult.Location = new System.Drawing.Point(20, 490);
            this.lblResult.Size = new System.Drawing.Size(600, 40);

            this.Controls.AddRange(new Control[] { lblEmail, tbEmail, lblSubject, tbSubject, lblIssue, tbIssue,
                lblFiles, lbFiles, btnAddFile, btnRemoveFile, btnClear, btnSend, btnClose, lblResult });
            this.Name = "ctlSupport";
            this.Size = new System.Drawing.Size(754, 540);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
