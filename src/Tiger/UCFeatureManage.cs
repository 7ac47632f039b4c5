/*
 * Runs a page-by-page wizard that fetches an instrument's feature licence from a web service, lets
 * the user tick features, and sends the edited licence back to the server. It then writes the
 * licence to the instrument. ShowPage sets the buttons and message for a page id and records that
 * id in _PageId. The Next and Back buttons call NextPage and PrevPage, which branch on that id and
 * start the work for the following step. GetLicence, SetLicence and Write each end by choosing the
 * next page themselves, and all three share one InstrumentLicence.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.Security.Cryptography;

namespace Tiger
{
    /// <summary>
    /// Wizard for retrieving, editing and writing instrument feature licences.
    /// </summary>
    public class UCFeatureManage : UserControl
    {
        /// <summary>
        /// Set only through SerialNo. GetLicence and SetLicence send it unchanged to the server, so
        /// it must be set before Next is first pressed.
        /// </summary>
        private string _SerialNo;

        /// <summary>
        /// Id of the page last shown; NextPage and PrevPage branch on it. It is null until the Load
        /// handler shows Start, which is also NextPage's default case.
        /// </summary>
        private string _PageId;
        
        /// <summary>
        /// Single licence shared by every step: loaded in GetLicence, changed through SetFeature
        /// from the check boxes, sent in SetLicence, and serialized again for each Write attempt.
        /// </summary>
        private InstrumentLicence _Licence;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ListView listViewFeatures;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label labelSerialNo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.Label label2;

        private string _manage_login;
        public string Login
        {
            // Reading also copies the box text into _manage_login, so the Start page can restore
            // the last value read when the wizard starts over.
            get
            {
                _manage_login = tbLogin.Text;
                return tbLogin.Text;
            }
            set
            {
                _manage_login = value;
                tbLogin.Text = _manage_login;
            }
        }

        private string _manage_password;
        public string Password
        {
            // Same caching as Login: each read refreshes _manage_password, which the Start page
            // puts back into the box.
            get
            {
                _manage_password = tbPassword.Text;
                return tbPassword.Text;
            }
            set
            {
                _manage_password = value;
                tbPassword.Text = _manage_password;
            }
        }

        private string _Username = "admin";
        private string _Password = "password";

        public UCFeatureManage()
		{
			InitializeComponent();

            _Licence = new InstrumentLicence();

			LayoutControls();
		}

        public string SerialNo
        {
            get
            {
                return _SerialNo;
            }
            set
            {
                _SerialNo = value;
                labelSerialNo.Text = value;
            }
        }

		private void LayoutControls()
		{
		}

        /// <summary>
        /// Only sets enabled states and the message for a page; the work behind a page is started
        /// by NextPage or by the step methods. Retrieve, Update and Writing disable every button
        /// because the call that follows blocks. WriteFailure, Error and Finish keep whatever text
        /// the caller put into labelMessage. An unknown id changes no control but is still stored.
        /// </summary>
        private void ShowPage(string pageId)
        {
            switch(pageId)
            {
                case "Start":
                    tbLogin.Text = _manage_login;
                    tbPassword.Text = _manage_password;
                    // Clearing here removes the designer's sample rows, which have no Tag, and any
                    // features from an earlier attempt. As a result, SetLicence only meets rows
                    // that hold a feature id.
                    listViewFeatures.Items.Clear();
                    labelMessage.Text = "Press 'Next' to retrieve the existing licence details from the licence server";
                    listViewFeatures.Enabled = false;
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = true;
	                buttonCancel.Enabled = true;
                    break;
                case "Retrieve":
                    labelMessage.Text = "Retrieving features from license server ... please wait";
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = false;
	                buttonCancel.Enabled = false;
                    break;
                case "Review":
                    listViewFeatures.Enabled = true;
                    labelMessage.Text = "Please select the features required and press Next";
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = true;
	                buttonCancel.Enabled = true;
                    break;
                case "Update":
                    listViewFeatures.Enabled = false;
                    labelMessage.Text = "Updating licence server ... please wait a moment";
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = false;
	                buttonCancel.Enabled = false;
                    break;
                case "Write":
                    listViewFeatures.Enabled = false;
                    labelMessage.Text = "Press Next to send to instrument";
                    labelMessage.Visible = true;
                    buttonBack.Enabled = true;
	                buttonNext.Enabled = true;
	                buttonCancel.Enabled = true;
                    break;
                case "Writing":
                    listViewFeatures.Enabled = false;
                    labelMessage.Text = "Sending to instrument ... please wait";
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = false;
	                buttonCancel.Enabled = false;
                    break;
                case "WriteFailure":
                    listViewFeatures.Enabled = false;
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = true;
	                buttonCancel.Enabled = true;
                    break;
                case "Error":
                    listViewFeatures.Enabled = false;
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = true;
	                buttonCancel.Enabled = true;
                    break;
                case "Finish":
                    listViewFeatures.Enabled = false;
                    labelMessage.Visible = true;
                    buttonBack.Enabled = false;
	                buttonNext.Enabled = true;
                    // Next becomes Finish, and pressing it reaches NextPage's Finish case, which
                    // closes the hosting form. Cancel is off because the licence has already been
                    // written.
                    buttonNext.Text = "Finish";
	                buttonCancel.Enabled = false;
                    break;
            }
            // Stored after the controls are set; NextPage reads it on the following click.
            _PageId = pageId;

        }

        /// <summary>
        /// Each busy page is shown and painted with Update before the synchronous step runs, since
        /// that step blocks the UI thread and nothing would repaint until it returned. The step
        /// then picks the next page itself. Write and WriteFailure share a branch so that a failed
        /// write can be retried with Next.
        /// </summary>
        private void NextPage()
        {
            switch(_PageId)
            {
                case "Start":
                    ShowPage("Retrieve");
                    this.Update();
                    GetLicence();
                    break;
                case "Review":
                    ShowPage("Update");
                    this.Update();
                    SetLicence();
                    break;
                case "Write":
                case "WriteFailure":
                    ShowPage("Writing");
                    this.Update();
                    Write();
                    break;
                case "Error":
                    ShowPage("Start");
                    break;
                case "Finish":
                    Close();
                    break;
                // Also covers null before Load and the busy pages, whose Next button is disabled.
                default:
                    ShowPage("Start");
                    break;
            }
        }

        /// <summary>
        /// Closes the form hosting this control, for both Cancel and Finish.
        /// </summary>
        private void Close()
        {
            this.FindForm().Close();
        }

        /// <summary>
        /// The licence is serialized afresh on every attempt, so a retry sends its current state. A
        /// FeaturesWrite result above zero counts as success; zero or negative leads to
        /// WriteFailure, where Next retries.
        /// </summary>
        private void Write()
        {
            string licence = _Licence.Serialize();

            int ret = Global.MyInstrument.FeaturesWrite(licence);
            if (ret > 0)
            {
                labelMessage.Text = "Features written successfully\nPress Finish to exit";
                ShowPage("Finish");
            }
            else
            {
                labelMessage.Text = "There was as problem writing to the instrument.\nPlease make sure it is connected and press Next to try again.";
                ShowPage("WriteFailure");
            }
        }

        /// <summary>
        /// Back is enabled only on the Write page, so only that id is handled. It returns to Review
        /// with the check boxes as they were left, without contacting the server again.
        /// </summary>
        private void PrevPage()
        {
            switch (_PageId)
            {
                case "Write":
                    ShowPage("Review");
                    break;
                default:
                    break;
            }
        }

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
            NextPage();
        }

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
            PrevPage();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void UCFeatureManage_Load(object sender, System.EventArgs e)
		{
            labelMessage.Text = "";
            ShowPage("Start");	
		}

        /// <summary>
        /// Sends the login and salted password hash with the serial number, and expects a
        /// methodResponse whose methodResult starts with OK and whose licence/file holds the
        /// licence text. The node is copied into a new XmlDocument so the absolute XPath paths
        /// resolve from its root. A missing node makes SelectSingleNode return null and InnerText
        /// throw, which lands in the catch and shows Error, as any server or network failure does.
        /// </summary>
        private void GetLicence()
        {
            try
            {
                WSClient client = new WSClient();

                
                // Password is read through its property, which also refreshes the cached field.
                string pwd_hash = Hash(Password + _Salt);
                XmlNode node = client.GetLicence( Login,
                                                  pwd_hash,
                                                  _SerialNo);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(node.OuterXml);
                string result = doc.SelectSingleNode("/methodResponse/methodResult").InnerText;
                if (result.StartsWith("OK"))
                {
                    string file = doc.SelectSingleNode("/methodResponse/licence/file").InnerText;

                    _Licence.Load(_SerialNo, file);

                    if (_Licence.Valid())
                    {
                        foreach (Feature feature in _Licence.Features)
                        {
                            // A feature named Demo, in any letter case, is never listed, so
                            // SetLicence never changes it.
                            if (!feature.name.Equals("Demo", StringComparison.CurrentCultureIgnoreCase))
                            {
                                ListViewItem item = listViewFeatures.Items.Add(feature.name);
                                // SetLicence passes the feature id in Tag back to SetFeature; the
                                // visible text is only the name.
                                item.Tag = feature.id;
                                item.Checked = feature.Enabled();
                            }
                        }
                        ShowPage("Review");
                    }
                    else
                    {
                        labelMessage.Text = "Invalid licence file";
                        ShowPage("Error");
                    }
                }
                else
                {
                    // A non-OK result text from the server is shown as it came.
                    labelMessage.Text = result;
                    ShowPage("Error");
                }
            }
            catch (Exception ex)
            {
                labelMessage.Text = "There was a problem accessing the licence server\n" + ex.Message;
                ShowPage("Error");
            }
        }

        /// <summary>
        /// Copies each row's check state into the licence with expiry DateTime.MaxValue, wraps the
        /// licence for the server and calls CreateLicence. On OK the wizard moves to Write. On a
        /// non-OK result or any exception it goes to Start, which sets its own message and clears
        /// the list, so the features have to be fetched again.
        /// </summary>
        private void SetLicence()
        {
            try
            {
                foreach (ListViewItem item in listViewFeatures.Items)
                {
                    _Licence.SetFeature(item.Tag.ToString(), item.Checked, DateTime.MaxValue);    // Licence server is 'in charge' when it is active
                }

                XmlDocument licDoc = new XmlDocument();
                // The SerializeAndWrap output is parsed here, so malformed output throws into the
                // catch before any server call.
                licDoc.LoadXml(_Licence.SerializeAndWrap());

                WSClient client = new WSClient();

                /*
                 * Change the password field to a hash of the password with the salt
                 */
                string pwd_hash = Hash(Password + _Salt);

                XmlNode node = client.CreateLicence(Login, 
                                                    pwd_hash, 
                                                    _SerialNo,
                                                    licDoc);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(node.OuterXml);
                string result = doc.SelectSingleNode("/methodResponse/methodResult").InnerText;
                if (result.StartsWith("OK"))
                {
                    labelMessage.Text = "";
                    ShowPage("Write");
                }
                else
                {
                    labelMessage.Text = result + Environment.NewLine;
                    ShowPage("Start");
                }
            }
            catch (Exception ex)
            {
                labelMessage.Text = ex.Message;
                ShowPage("Start");
            }
        }

        private static string _Salt = "SALT_PLACEHOLDER";
        /// <summary>
        /// Returns the SHA-1 of the ASCII bytes of the input plus _Salt as 40 lowercase hex digits.
        /// BitConverter renders the 20 bytes as "AB-CD-...", and removing the dashes and lowering
        /// the case gives "abcd...". Callers already pass Password + _Salt, so the hashed text ends
        /// with the salt twice. The ASCII encoder turns characters outside ASCII into '?', so such
        /// passwords hash as if typed with question marks.
        /// </summary>
        private static string Hash(string ToHash)
        {
            Encoder enc = System.Text.Encoding.ASCII.GetEncoder();

            ToHash += _Salt;

            // ASCII gives one byte per char, so the input length is the exact buffer size.
            byte[] messageArray = new byte[ToHash.Length];
            enc.GetBytes(ToHash.ToCharArray(), 0, ToHash.Length, messageArray, 0, true);

            SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider();
            return BitConverter.ToString(hasher.ComputeHash(messageArray)).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Records a check change in the licence at once, with an expiry one day from now.
        /// SetLicence later overwrites every listed feature with DateTime.MaxValue before sending.
        /// </summary>
        private void listViewFeatures_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ListViewItem item = e.Item;
            DateTime expiry = DateTime.Now.AddDays(1);
            _Licence.SetFeature(item.Tag.ToString(), item.Checked, expiry);
        }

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
        /// The sample rows and placeholder label texts set here are replaced at run time: Start
        /// clears the list, and SerialNo and ShowPage set the labels.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Sensitivity",
            "Enabled"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Data Logging",
            "Enabled"}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "Health & Safety",
            "Disabled"}, -1);
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.labelSerialNo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.listViewFeatures = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.labelMessage = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBack.Location = new System.Drawing.Point(251, 308);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(75, 23);
            this.buttonBack.TabIndex = 52;
            this.buttonBack.Text = "Back";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.Location = new System.Drawing.Point(332, 308);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 23);
            this.buttonNext.TabIndex = 51;
            this.buttonNext.Text = "Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.Location = new System.Drawing.Point(3, 308);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 50;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelContent
            // 
            this.panelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContent.Controls.Add(this.tbPassword);
            this.panelContent.Controls.Add(this.label3);
            this.panelContent.Controls.Add(this.tbLogin);
            this.panelContent.Controls.Add(this.label2);
            this.panelContent.Controls.Add(this.labelSerialNo);
            this.panelContent.Controls.Add(this.label1);
            this.panelContent.Controls.Add(this.listViewFeatures);
            this.panelContent.Controls.Add(this.labelMessage);
            this.panelContent.Location = new System.Drawing.Point(3, 3);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(404, 299);
            this.panelContent.TabIndex = 53;
            // 
            // labelSerialNo
            // 
            this.labelSerialNo.AutoSize = true;
            this.labelSerialNo.Location = new System.Drawing.Point(133, 13);
            this.labelSerialNo.Name = "labelSerialNo";
            this.labelSerialNo.Size = new System.Drawing.Size(55, 13);
            this.labelSerialNo.TabIndex = 50;
            this.labelSerialNo.Text = "{SerialNo}";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 49;
            this.label1.Text = "Instrument IRN";
            // 
            // listViewFeatures
            // 
            this.listViewFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFeatures.CheckBoxes = true;
            this.listViewFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            this.listViewFeatures.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.listViewFeatures.Location = new System.Drawing.Point(3, 45);
            this.listViewFeatures.Name = "listViewFeatures";
            this.listViewFeatures.Size = new System.Drawing.Size(398, 127);
            this.listViewFeatures.TabIndex = 48;
            this.listViewFeatures.UseCompatibleStateImageBehavior = false;
            this.listViewFeatures.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Feature Name";
            this.columnHeader1.Width = 277;
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMessage.Location = new System.Drawing.Point(3, 175);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(398, 48);
            this.labelMessage.TabIndex = 3;
            this.labelMessage.Text = "{labelMessage}";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 238);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 51;
            this.label2.Text = "Login:";
            // 
            // tbLogin
            // 
            this.tbLogin.Location = new System.Drawing.Point(68, 235);
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.Size = new System.Drawing.Size(297, 20);
            this.tbLogin.TabIndex = 52;
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(68, 261);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(297, 20);
            this.tbPassword.TabIndex = 54;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 264);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 53;
            this.label3.Text = "Password:";
            // 
            // UCFeatureManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonCancel);
            this.Name = "UCFeatureManage";
            this.Size = new System.Drawing.Size(410, 334);
            this.Load += new System.EventHandler(this.UCFeatureManage_Load);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
