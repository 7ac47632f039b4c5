/*
 * Lets the user pick a 128 x 64, 1 bpp bitmap, preview it, send the file to the instrument, or
 * delete the instrument's logo file. Init sets the header, clears the preview and enables Send
 * unless the instrument's status inhibits setup. Open goes through LoadFromFile, which accepts
 * only a correctly sized monochrome image and remembers its path. Send reads that file again as
 * raw bytes, hands them to the instrument and starts the write. It locks the main window until the
 * completion event, handled on the UI thread, unlocks it and reports a negative result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tiger
{
    public class CtlLogo : UserControl
    {
        private string _SerialNo;
        private bool _Online;
        private string _LogoFileName;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Label labelHelp;
        private System.Windows.Forms.Button buttonSend;
        private T1ControlLib.CtlHeader ctlHeader;
        private Button btnDelete;

        public CtlLogo()
        {
            InitializeComponent();

            buttonOpen.Text = Language.Open;            
            labelHelp.Text = Language.Logo_requirements;            
            buttonSend.Text = Language.Send_to_Instrument;
        }

        /// <summary>
        /// Clear runs on every Init, so an earlier preview is dropped. _LogoFileName is not reset,
        /// but Send still refuses to run without an image in the preview.
        /// </summary>
        public void Init(string serialNo)
        {
            _SerialNo = serialNo;

            ctlHeader.Init(Language.Logo, _SerialNo);

            Clear();

            if (Global.MyInstrument.Status.InhibitSetup)
            {
                buttonSend.Enabled = false;                
            }
            else
            {
                buttonSend.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the previewed image before dropping the reference, so its GDI+ resources are
        /// freed at once rather than left to the finalizer.
        /// </summary>
        public void Clear() 
        {
            if (pictureBoxLogo.Image != null)
                pictureBoxLogo.Image.Dispose();
            pictureBoxLogo.Image = null;
        }

        public void LoadFromFile(bool online, string fileName)
        {            
            _Online = online;

            Image image;
            using (System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                image = Image.FromStream(fs);
           
            // Size is checked before depth, so a 256 x 64 1 bpp file reports only the size error.
            // Either rejection disposes the image and keeps the current preview.
            if (image.Width != 128 || image.Height != 64)
            {
                CubMessageBox.Show(Language.Image_is_not_the_correct_size + " (128 x 64)",
                    Application.ProductName);
                image.Dispose();
            }
            else if (image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
            {
                CubMessageBox.Show(Language.Image_is_not_the_correct_colour_depth + " (1 bpp)",
                    Application.ProductName);
                image.Dispose();
            }
            else
            {
                // Only an accepted image's file is kept for Send; a rejected one leaves the
                // previous logo and its file in place.
                _LogoFileName = fileName;
                // Clear disposes the old image before the new one replaces it in the picture box.
                Clear();
                pictureBoxLogo.Image = image;
            }            
        }

        /// <summary>
        /// Returns the file's bytes unchanged, header included, rather than pixels taken from the
        /// previewed Image. It reopens the path stored by LoadFromFile, so that path must already
        /// be set.
        /// </summary>
        public byte[] GetLogoAsByteArray()
        {            
            System.IO.Stream stream = System.IO.File.Open(_LogoFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);            
            byte[] data = reader.ReadBytes((int)stream.Length);
            reader.Close();
            stream.Close();

            return data;
        }

        private void OpenLogo()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Language.Bitmap_Files + " (*.bmp)|*.bmp|" + Language.All_Files + " (*.*)|*.*";
            openFileDialog.Title = Language.Open_File;            
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // A file that is not an image throws; it is reported like a logo that fails to read.
                try
                {
                    LoadFromFile(_Online, openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    CubMessageBox.Show(Language.Problem_reading_logo + " - " + ex.Message, Application.ProductName);
                }
            }
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {            
            OpenLogo();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Both checks matter: Delete and Init clear the image but leave the path, and no path
            // exists until a logo has been accepted.
            if (pictureBoxLogo.Image == null || string.IsNullOrEmpty(_LogoFileName))
            {
                return;
            }

            Global.MyInstrument.LogoLoad(GetLogoAsByteArray());
            // The handler is attached before LogoWriteBegin so that a completion raised straight
            // away is not missed; the GUI stays locked until that handler runs.
            Global.MyInstrument.LogoWriteCompleted += new CommandCompletedHandler(MyInstrument_LogoWriteCompleted);
            Global.MyInstrument.LogoWriteBegin();
            Global.FormMain.LockGUI();
        }

        void MyInstrument_LogoWriteCompleted(object sender, CommandCompletedArgs args)
        {
            // The completion may arrive on another thread, so Invoke re-enters this method on the
            // UI thread before the main form or any message box is touched.
            if (InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_LogoWriteCompleted), new object[] { sender, args });
            }
            else
            {
                // Removing a freshly built delegate works because delegates compare by target and
                // method, which leaves no subscription behind after each send.
                Global.MyInstrument.LogoWriteCompleted -= new CommandCompletedHandler(MyInstrument_LogoWriteCompleted);
                Global.FormMain.UnlockGUI();

                if (args.ResultCode < 0)
                {
                    CubMessageBox.Show(Language.Failed_to_send_new_logo_to_instrument,
                        Application.ProductName);
                }
            }
        }

        /// <summary>
        /// Snapshot mode hides Open and Send; Delete stays visible.
        /// </summary>
        internal void SetSnapShot()
        {
            buttonOpen.Visible = false;
            buttonSend.Visible = false;
        }

        /// <summary>
        /// Unlike Send, this attaches no completion handler and does not lock the GUI.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            Global.MyInstrument.FileDelete("logo.bmp");
            Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.labelHelp = new System.Windows.Forms.Label();
            this.buttonSend = new System.Windows.Forms.Button();
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxLogo.Location = new System.Drawing.Point(6, 73);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(128, 64);
            this.pictureBoxLogo.TabIndex = 30;
            this.pictureBoxLogo.TabStop = false;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(6, 218);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 31;
            this.buttonOpen.Text = "Open";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // labelHelp
            // 
            this.labelHelp.AutoSize = true;
            this.labelHelp.Location = new System.Drawing.Point(3, 173);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new System.Drawing.Size(411, 13);
            this.labelHelp.TabIndex = 32;
            this.labelHelp.Text = "Logo must be a black && white (1 bpp) Windows BMP file with a size of 128 x 64 pixels.";
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(87, 218);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(131, 23);
            this.buttonSend.TabIndex = 33;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(427, 48);
            this.ctlHeader.TabIndex = 34;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(234, 218);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(131, 23);
            this.btnDelete.TabIndex = 35;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // CtlLogo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.ctlHeader);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.pictureBoxLogo);
            this.Name = "CtlLogo";
            this.Size = new System.Drawing.Size(427, 265);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
