/*
 * Runs a wizard that gets a feature licence for a serial number, either by reading a .isu file or
 * by asking a licence web service, and then lets the user review, save or send it. Five page
 * controls share panelBody. ShowPage makes exactly one of them visible, sets the buttons and
 * records the current id in _PageId, which NextPage and PrevPage switch on. Init must supply the
 * serial number before Next is used, since the file dialog, LoadLicence and GetLicence all read
 * _SerialNo. The licence text is kept in _LicenceFile and leaves the control only through the Send
 * event or a saved file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using log4net;
using Tiger;

namespace ctlFeatureUpdate
{

	/// <summary>
	/// Carries the wizard's outcome to FeatureUpdateEvent subscribers; action is "Cancel" or "Send"
	/// here, and only "Send" fills _LicenceFile.
	/// </summary>
	public class FeatureUpdateEventArgs : EventArgs
	{
		public string action;

		public string	_LicenceFile;

		public FeatureUpdateEventArgs(string action)
		{
			this.action = action;
		}

		/// <summary>
		/// Read-only view of _LicenceFile, which stays null unless the Send button raised the
		/// event.
		/// </summary>
		public string LicenceFile
		{
			get { return (_LicenceFile); }
		}
	}

	public class CtlFeatureUpdate : UserControl
	{
		private ctlStartPage startPage;
		private ctlLoginPage loginPage;
        private ctlWaitPage waitPage;
		private ctlReviewPage reviewPage;
        private ctlErrorPage errorPage;

		private string _SerialNo;
		/// <summary>
		/// Id last passed to ShowPage; an id with no case there is still stored, so NextPage and
		/// PrevPage then take their default branches.
		/// </summary>
		private string _PageId;
		
		/// <summary>
		/// Licence text from the chosen file or the server response; Save As writes it to disk and
		/// Send hands it to subscribers.
		/// </summary>
		private string _LicenceFile;

        private IContainer components = null;
        private Button buttonBack;
        private Button buttonNext;
        private Button buttonCancel;
        private Panel panelBody;
        private Button buttonSend;
        private Button buttonSaveAs;
        private PictureBox pictureBox1;

        private static readonly ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public event FeatureUpdateEventHandler FeatureUpdateEvent;
        /// <summary>
        /// The null check lets the control raise events when nothing is subscribed.
        /// </summary>
        protected virtual void OnFeatureUpdateEvent(FeatureUpdateEventArgs e)
        {
            if (FeatureUpdateEvent != null) FeatureUpdateEvent(this, e);
        }

        static private string _salt = "de3t5";

		public CtlFeatureUpdate()
		{
			InitializeComponent();

			// Pages are built after InitializeComponent because panelBody must already exist to
			// parent them; all start hidden until ShowPage picks one.
			startPage = new ctlStartPage();
            startPage.Parent = panelBody;
            startPage.Visible = false;

            loginPage = new ctlLoginPage();
            loginPage.Parent = panelBody;
            loginPage.Visible = false;

            waitPage = new ctlWaitPage();
            waitPage.Parent = panelBody;
            waitPage.Visible = false;

            reviewPage = new ctlReviewPage();
            reviewPage.Parent = panelBody;
            reviewPage.Visible = false;

            errorPage = new ctlErrorPage();
            errorPage.Parent = panelBody;
            errorPage.Visible = false;

			buttonBack.Text = "Back";

            // Also sets _PageId, so the first Next click runs the Start branch.
            ShowPage("Start");
		}

		/// <summary>
		/// Call before Next; until then _SerialNo is null, so the default file name becomes just
		/// ".isu".
		/// </summary>
		public void Init(string serialNo)
		{
			_SerialNo = serialNo;
						
            startPage.Init(_SerialNo);
        }

		/// <summary>
		/// Every branch sets all five pages, so at most one stays visible; Send and Save As appear
		/// only on Review, after a licence has loaded.
		/// </summary>
		private void ShowPage(string pageId)
		{		
			switch (pageId)
            {
			    case "Start":
				    buttonBack.Enabled = (false);
				    buttonNext.Enabled = (true);

                    buttonSend.Visible = false;
                    buttonSaveAs.Visible = false;

                    loginPage.Visible = false;
                    waitPage.Visible= false;
                    reviewPage.Visible = false;
                    errorPage.Visible = false;
				    startPage.Visible = true;
				    break;

			    case "Login":
				    buttonBack.Enabled = true;
				    buttonNext.Enabled = true;

                    buttonSend.Visible = false;
                    buttonSaveAs.Visible = false;

                    startPage.Visible = false;
                    waitPage.Visible = false;
                    reviewPage.Visible = false;
                    errorPage.Visible = false;
				    loginPage.Visible = true;
				    break;

                case "Wait":
                    buttonBack.Enabled = false;
                    buttonNext.Enabled = false;

                    buttonSend.Visible = false;
                    buttonSaveAs.Visible = false;

                    startPage.Visible = false;
                    loginPage.Visible = false;
                    reviewPage.Visible = false;
                    errorPage.Visible = false;
                    waitPage.Visible = true;
				    break;

                case "Review":
				    buttonBack.Enabled = true;
				    buttonNext.Enabled = false;

                    buttonSend.Visible = true;
                    buttonSaveAs.Visible = true;

                    startPage.Visible = false;
				    loginPage.Visible = false;
                    waitPage.Visible = false;
                    errorPage.Visible = false;
				    reviewPage.Visible = true;
				    break;

                case "LicenceError":
				    buttonBack.Enabled = true;
				    buttonNext.Enabled = false;

                    buttonSend.Visible = false;
                    buttonSaveAs.Visible = false;

                    startPage.Visible = false;
				    loginPage.Visible = false;
                    waitPage.Visible = false;
				    reviewPage.Visible = false;
                    errorPage.Visible = true;
				    break;

			    // Reached for "Error" and "", which leave the body empty with Back and Next
			    // disabled, so only Cancel still acts.
			    default:
				    buttonBack.Enabled = (false);
				    buttonNext.Enabled = (false);

                    buttonSend.Visible = false;
                    buttonSaveAs.Visible = false;

                    startPage.Visible = false;
                    loginPage.Visible = false;
                    waitPage.Visible = false;
                    reviewPage.Visible = false;
                    errorPage.Visible = false;
				    break;
            }

            _PageId = pageId;
		}

		private void NextPage()
		{
			switch (_PageId)
            {
				case "Start":			

					// Any value other than "SERVER" or "FILE" leaves the wizard on Start.
					if (startPage.Selected() == "SERVER")
					{
						ShowPage("Login");
					}
					else if (startPage.Selected() == "FILE")
					{
						// prompt for licence file
						OpenFileDialog fileDialog = new OpenFileDialog();
						fileDialog.Filter = "Feature Files (*.isu)|*.isu";
						fileDialog.Title = "Open Feature Licence";
                        fileDialog.FileName = _SerialNo + ".isu";
						if (fileDialog.ShowDialog() == DialogResult.OK)
						{
                            // read file
							StreamReader sr = new StreamReader(fileDialog.FileName);
							_LicenceFile = sr.ReadToEnd();
							sr.Close();

							// LoadLicence signals success with a result starting with "OK"; any
							// other text becomes the error page message.
							string strResult = reviewPage.LoadLicence(_LicenceFile, _SerialNo);
							
							if (strResult.StartsWith("OK"))
							{
                                ShowPage("Review");
							}
							else
							{
					            errorPage.SetMessage(strResult);
                                ShowPage("LicenceError");
							}
						}
					}
					break;

			    case "Login":			
				    
                    // Update repaints at once, so the wait page appears before the web call blocks
                    // the UI thread.
                    ShowPage("Wait");
                    Update();

                    try
                    {
                        string	strUsername = loginPage.Username;
                        string	strPassword = loginPage.Password;

                        WSClient ws = new WSClient();

                        // The password is salted here and Hash appends _salt again, so the digest
                        // sent covers _salt twice.
                        string hashedPin = Hash(strPassword + _salt);

				        XmlNode response = ws.GetLicence(strUsername, hashedPin, _SerialNo);

				        // The response node is copied into its own document so that the absolute
				        // XPath paths below resolve from its root.
				        XmlDocument responseDoc = new XmlDocument();
				        responseDoc.LoadXml(response.OuterXml);
				        // If methodResult or licence/file is missing, SelectSingleNode returns
				        // null and the resulting exception lands in the catch below, just like a
				        // network failure.
				        string strResult = responseDoc.SelectSingleNode("/methodResponse/methodResult").InnerText;
				        if (strResult.StartsWith("OK"))
				        {
					        _LicenceFile = responseDoc.SelectSingleNode("/methodResponse/licence/file").InnerText;

					        strResult = reviewPage.LoadLicence(_LicenceFile, _SerialNo);

					        if (strResult.StartsWith("OK"))
					        {
							    ShowPage("Review");
					        }
					        else
					        {
						        errorPage.SetMessage(strResult);
					            ShowPage("LicenceError");
					        }
				        }
				        else
				        {
					        errorPage.SetMessage(strResult);
				            ShowPage("LicenceError");
				        }
			        }
			        catch (Exception e)
			        {
			            // Any failure is logged and reported, and the user goes back to Start
			            // instead of being left on the wait page.
			            log.Error("Problem accessing licence server", e);
                        CubMessageBox.Show("There was a problem accessing the licence server - " + e.Message, Application.ProductName);
				        ShowPage("Start");
                    }
                    break;

                case "LicenceError":
                    // "Error" has no ShowPage case, so this blanks the body and disables Back and
                    // Next.
                    ShowPage("Error");
                    break;

			    default:
				    ShowPage("");
				    break;
			}
		}

		private void PrevPage()
		{
			// Every page with Back enabled returns to Start; Wait has no case, but Back is
			// disabled there.
			switch (_PageId)
            {
			    case "Login":
                
				    ShowPage("Start");
				    break;

			    case "Review":
                
				    ShowPage("Start");
				    break;

                case "LicenceError":
                    
				    ShowPage("Start");
				    break;

                case "Start":
                    break;

			    default:
                    
				    ShowPage("");
				    break;
			}
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			NextPage();
		}

		private void buttonBack_Click(object sender, EventArgs e)
		{
			PrevPage();
		}

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OnFeatureUpdateEvent(new FeatureUpdateEventArgs("Cancel"));
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            FeatureUpdateEventArgs ea = new FeatureUpdateEventArgs("Send");
            // The licence text goes in the public field because the LicenceFile property has no
            // setter.
            ea._LicenceFile = _LicenceFile;
            OnFeatureUpdateEvent(ea);
        }

		private void SaveAsFeatureFile()
		{
			// prompt for licence file
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.Filter = "Feature Files (*.isu)|*.isu";
			fileDialog.Title = "Save As";
            fileDialog.FileName = _SerialNo + ".isu";
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				// false overwrites an existing file rather than appending to it.
				StreamWriter sw = new StreamWriter(fileDialog.FileName, false);
				sw.Write(_LicenceFile);
				sw.Close();
			}
		}

		private void buttonSaveAs_Click(object sender, EventArgs e)
		{
			SaveAsFeatureFile();
		}

        /// <summary>
        /// Returns the lowercase hex SHA-1 of ToHash plus _salt; for example a 20-byte digest
        /// "0A-FF-…" becomes "0aff…", 40 characters in all. ASCII encodes one byte per character,
        /// so the buffer sized to ToHash.Length is filled exactly, and non-ASCII characters become
        /// '?' before hashing.
        /// </summary>
        private static string Hash(string ToHash)
        {
            Encoder byteEncoder = Encoding.ASCII.GetEncoder();

            ToHash += _salt;

            byte[] hashData = new byte[ToHash.Length];
            int charsUsed;
            int bytesUsed;
            bool completed;

            byteEncoder.Convert(ToHash.ToCharArray(), 0, ToHash.Length,
                         hashData, 0, ToHash.Length,
                         true, out charsUsed, out bytesUsed, out completed);

            SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
            byte[] r = sha.ComputeHash(hashData);

            return BitConverter.ToString(r).Replace("-", "").ToLower();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the navigation buttons anchor to the bottom edge, and panelBody, right
        /// of the picture, hosts the pages.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CtlFeatureUpdate));
            this.buttonBack = new Button();
            this.buttonNext = new Button();
            this.buttonCancel = new Button();
            this.panelBody = new Panel();
            this.buttonSend = new Button();
            this.buttonSaveAs = new Button();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonBack.Location = new Point(388, 266);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new Size(75, 23);
            this.buttonBack.TabIndex = 49;
            this.buttonBack.Text = "Back";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonNext.Location = new Point(469, 266);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(75, 23);
            this.buttonNext.TabIndex = 48;
            this.buttonNext.Text = "Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.buttonCancel.Location = new Point(5, 266);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // panelBody
            // 
            this.panelBody.Location = new Point(160, 4);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new Size(384, 242);
            this.panelBody.TabIndex = 50;
            // 
            // buttonSend
            // 
            this.buttonSend.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonSend.Location = new Point(307, 266);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new Size(75, 23);
            this.buttonSend.TabIndex = 51;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonSaveAs.Location = new Point(226, 266);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new Size(75, 23);
            this.buttonSaveAs.TabIndex = 52;
            this.buttonSaveAs.Text = "Save As";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new EventHandler(this.buttonSaveAs_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(5, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(149, 241);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 53;
            this.pictureBox1.TabStop = false;
            // 
            // CtlFeatureUpdate
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonCancel);
            this.Name = "CtlFeatureUpdate";
            this.Size = new Size(547, 295);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
	}
}
