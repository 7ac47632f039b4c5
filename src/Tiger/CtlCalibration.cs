/*
 * A user control that shows two calibration records read from small binary files: the factory
 * record in read-only labels and the user record in editable text boxes. LoadFromFiles resets both
 * records, fills each through LoadISCIntoCalData, then copies the values into the controls.
 * Clicking Send parses the text boxes back into the user record and raises calibrationEvent. A
 * handler can then fetch either record as an 18-byte device block from GetCalBlob. The two CalData
 * fields hold the state that loading, sending and packing share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace Tiger
{
    public class CtlCalibration : UserControl
    {
        private IContainer components = null;
        private Label labelUserTimeStamp;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox tbUserZeroPoint;
        private TextBox tbUserPoint1;
        private Label label4;
        private TextBox tbUserPoint2;
        private Label label5;
        private Button buttonSend;
        private Label label6;
        private Label labelFactZeroPoint;
        private Label labelFactPoint1;
        private Label labelFactPoint2;
        private Label labelFactTimeStamp;

        /// <summary>
        /// Raised only from the Send click, after all three user points have been stored, so a
        /// handler that calls GetCalUserBlob gets the new values.
        /// </summary>
        public event CalibrationEventHandler calibrationEvent;
        protected virtual void OnCalibrationEvent(CalibrationEventArgs e)
        {
            // No subscribers leaves the event null.
            if (calibrationEvent != null)
            {
                calibrationEvent(this, e);
            }
        }

        /// <summary>
        /// A new instance has DateTime.MinValue and three zero points, and that is what the labels
        /// show when a file can't be read at all.
        /// </summary>
        class CalData
        {
            public DateTime timeStamp;
            public Int32 zeroPoint;
            public Int32 calPoint1;
            public Int32 calPoint2;
        }
        /// <summary>
        /// Replaced on every load; between loads only buttonSend_Click changes it.
        /// </summary>
        CalData calUser = new CalData();
        /// <summary>
        /// Only a load changes the factory record, so the control never edits it.
        /// </summary>
        CalData calFact = new CalData();
        public CtlCalibration()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each load starts from empty points, so a file that can't be read shows zeros and is
        /// reported. Send is offered only for the connected instrument (online).
        /// </summary>
        public void LoadFromFiles(bool online, string factFileName, string userFileName)
        {
            buttonSend.Enabled = online;
            calFact = new CalData();
            calUser = new CalData();
            LoadISCIntoCalData(factFileName, calFact);
            LoadISCIntoCalData(userFileName, calUser);
            // put calData into GUI

            labelFactTimeStamp.Text=calFact.timeStamp.ToString();
            labelFactZeroPoint.Text=calFact.zeroPoint.ToString();
            labelFactPoint1.Text=calFact.calPoint1.ToString();
            labelFactPoint2.Text=calFact.calPoint2.ToString();
            labelUserTimeStamp.Text=calUser.timeStamp.ToString();
            tbUserZeroPoint.Text=calUser.zeroPoint.ToString();
            tbUserPoint1.Text=calUser.calPoint1.ToString();
            tbUserPoint2.Text=calUser.calPoint2.ToString();
        }
        void LoadISCIntoCalData(string fname, CalData calData)
        {
            Stream stream = null;
            try
            {
                stream = File.Open(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader br = new BinaryReader(stream);
                byte[] tsBytes = br.ReadBytes(6);
                // Byte 0 is the year minus 2000, and bytes 1 to 5 are month, day, hour, minute and
                // second. An invalid date or a file shorter than six bytes throws here, before any
                // field is assigned.
                calData.timeStamp = new DateTime(
                    tsBytes[0] + 2000,
                    tsBytes[1],
                    tsBytes[2],
                    tsBytes[3],
                    tsBytes[4],
                    tsBytes[5]);
                // BinaryReader reads little-endian, which matches the order GetCalBlob writes.
                calData.zeroPoint = br.ReadInt32();
                // A file that ends partway through throws EndOfStreamException, and the fields
                // already read keep their values. Example: a 12-byte file gives the timestamp and
                // zeroPoint (6 + 4 = 10 bytes), but calPoint1 needs bytes 11 to 14, so it and
                // calPoint2 stay 0. Bytes past 18 are never read.
                calData.calPoint1 = br.ReadInt32();
                calData.calPoint2 = br.ReadInt32();
            }
            catch
            {
                // Any exception, such as a missing file, a bad date or a short file, lands here.
                // It shows the file name and returns, so LoadFromFiles still reads the second file
                // and fills the GUI.
                CubMessageBox.Show(Language.File_not_found_or_corrupt + " - " + fname, Application.ProductName);
            }
            finally
            {
                // The stream stays null when File.Open itself threw. Closing the stream is enough
                // because the BinaryReader holds no other resource.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
        /// <summary>
        /// Packs a record into the 18-byte device block: six fixed header bytes, then zeroPoint,
        /// calPoint1 and calPoint2 as little-endian Int32. That makes 6 + 3*4 = 18 bytes. Example:
        /// 0x01020304 is packed as 04 03 02 01, and -1 as FF FF FF FF.
        /// </summary>
        byte[] GetCalBlob(CalData calData)
        {
            byte[] blob = new byte[18];
            int offset = 0;
            // offset moves one byte per write and ends at exactly 18, so it fills the array
            // without leaving gaps.
            blob[offset++] = 9;
            blob[offset++] = 1;
            blob[offset++] = 24;
            blob[offset++] = 12;
            blob[offset++] = 2;
            blob[offset++] = 33;
            // Each value goes out low byte first. The & 0xFF keeps only 8 bits after the shift, so
            // the sign bits that >> carries in for negative values don't matter.
            blob[offset++] = (byte)(calData.zeroPoint & 0xFF);
            blob[offset++] = (byte)((calData.zeroPoint >> 8) & 0xFF);
            blob[offset++] = (byte)((calData.zeroPoint >> 16) & 0xFF);
            blob[offset++] = (byte)((calData.zeroPoint >> 24) & 0xFF);
            blob[offset++] = (byte)(calData.calPoint1 & 0xFF);
            blob[offset++] = (byte)((calData.calPoint1 >> 8) & 0xFF);
            blob[offset++] = (byte)((calData.calPoint1 >> 16) & 0xFF);
            blob[offset++] = (byte)((calData.calPoint1 >> 24) & 0xFF);
            blob[offset++] = (byte)(calData.calPoint2 & 0xFF);
            blob[offset++] = (byte)((calData.calPoint2 >> 8) & 0xFF);
            blob[offset++] = (byte)((calData.calPoint2 >> 16) & 0xFF);
            blob[offset++] = (byte)((calData.calPoint2 >> 24) & 0xFF);
            return blob;
        }
        public byte[] GetCalFactBlob()
        {
            return GetCalBlob(calFact);
        }
        /// <summary>
        /// Reflects the last load or successful Send, not unsent text box edits.
        /// </summary>
        public byte[] GetCalUserBlob()
        {
            return GetCalBlob(calUser);
        }
        private void buttonSend_Click(object sender, EventArgs e)
        {
            try
            {
                // Fields parsed before a failing one stay stored in calUser. The event fires only
                // if all three parse. Empty, non-numeric or out-of-range Int32 text throws.
                calUser.zeroPoint = int.Parse(tbUserZeroPoint.Text);
                calUser.calPoint1 = int.Parse(tbUserPoint1.Text);
                calUser.calPoint2 = int.Parse(tbUserPoint2.Text);
                OnCalibrationEvent(new CalibrationEventArgs("Send"));
            }
            catch 
            {
                // Fields parsed before the failing one have already been stored, so a later
                // GetCalUserBlob returns that partial mix.
                CubMessageBox.Show("There is an error in the input");
            }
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
        /// Layout: row captions sit at x 7, factory values at x 167 and user inputs at x 377. Each
        /// text box takes up to 20 characters, and int.Parse checks whether the text fits Int32.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelUserTimeStamp = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.tbUserZeroPoint = new TextBox();
            this.tbUserPoint1 = new TextBox();
            this.label4 = new Label();
            this.tbUserPoint2 = new TextBox();
            this.label5 = new Label();
            this.buttonSend = new Button();
            this.label6 = new Label();
            this.labelFactZeroPoint = new Label();
            this.labelFactPoint1 = new Label();
            this.labelFactPoint2 = new Label();
            this.labelFactTimeStamp = new Label();
            this.SuspendLayout();
            // 
            // labelUserTimeStamp
            // 
            this.labelUserTimeStamp.AutoSize = true;
            this.labelUserTimeStamp.Location = new Point(374, 57);
            this.labelUserTimeStamp.Name = "labelUserTimeStamp";
            this.labelUserTimeStamp.Size = new Size(60, 13);
            this.labelUserTimeStamp.TabIndex = 0;
            this.labelUserTimeStamp.Text = "TimeStamp";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 57);
            this.label1.Name = "label1";
            this.label1.Size = new Size(82, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Calibration Date";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(374, 23);
            this.label2.Name = "label2";
            this.label2.Size = new Size(122, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "User Calibration Settings";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(7, 90);
            this.label3.Name = "label3";
            this.label3.Size = new Size(56, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Zero Point";
            // 
            // tbUserZeroPoint
            // 
            this.tbUserZeroPoint.Location = new Point(377, 90);
            this.tbUserZeroPoint.MaxLength = 20;
            this.tbUserZeroPoint.Name = "tbUserZeroPoint";
            this.tbUserZeroPoint.Size = new Size(162, 20);
            this.tbUserZeroPoint.TabIndex = 4;
            // 
            // tbUserPoint1
            // 
            this.tbUserPoint1.Location = new Point(377, 122);
            this.tbUserPoint1.MaxLength = 20;
            this.tbUserPoint1.Name = "tbUserPoint1";
            this.tbUserPoint1.Size = new Size(162, 20);
            this.tbUserPoint1.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(7, 122);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Point 1";
            // 
            // tbUserPoint2
            // 
            this.tbUserPoint2.Location = new Point(377, 155);
            this.tbUserPoint2.MaxLength = 20;
            this.tbUserPoint2.Name = "tbUserPoint2";
            this.tbUserPoint2.Size = new Size(162, 20);
            this.tbUserPoint2.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(7, 155);
            this.label5.Name = "label5";
            this.label5.Size = new Size(40, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Point 2";
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new Point(464, 204);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new Size(75, 23);
            this.buttonSend.TabIndex = 9;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(167, 23);
            this.label6.Name = "label6";
            this.label6.Size = new Size(135, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Factory Calibration Settings";
            // 
            // labelFactZeroPoint
            // 
            this.labelFactZeroPoint.AutoSize = true;
            this.labelFactZeroPoint.Location = new Point(167, 90);
            this.labelFactZeroPoint.Name = "labelFactZeroPoint";
            this.labelFactZeroPoint.Size = new Size(56, 13);
            this.labelFactZeroPoint.TabIndex = 11;
            this.labelFactZeroPoint.Text = "Zero Point";
            // 
            // labelFactPoint1
            // 
            this.labelFactPoint1.AutoSize = true;
            this.labelFactPoint1.Location = new Point(167, 122);
            this.labelFactPoint1.Name = "labelFactPoint1";
            this.labelFactPoint1.Size = new Size(40, 13);
            this.labelFactPoint1.TabIndex = 12;
            this.labelFactPoint1.Text = "Point 1";
            // 
            // labelFactPoint2
            // 
            this.labelFactPoint2.AutoSize = true;
            this.labelFactPoint2.Location = new Point(167, 155);
            this.labelFactPoint2.Name = "labelFactPoint2";
            this.labelFactPoint2.Size = new Size(40, 13);
            this.labelFactPoint2.TabIndex = 13;
            this.labelFactPoint2.Text = "Point 2";
            // 
            // labelFactTimeStamp
            // 
            this.labelFactTimeStamp.AutoSize = true;
            this.labelFactTimeStamp.Location = new Point(167, 57);
            this.labelFactTimeStamp.Name = "labelFactTimeStamp";
            this.labelFactTimeStamp.Size = new Size(60, 13);
            this.labelFactTimeStamp.TabIndex = 14;
            this.labelFactTimeStamp.Text = "TimeStamp";
            // 
            // CtlCalibration
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelFactTimeStamp);
            this.Controls.Add(this.labelFactPoint2);
            this.Controls.Add(this.labelFactPoint1);
            this.Controls.Add(this.labelFactZeroPoint);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.tbUserPoint2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbUserPoint1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbUserZeroPoint);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelUserTimeStamp);
            this.Name = "CtlCalibration";
            this.Size = new Size(576, 250);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    /// <summary>
    /// Carries a free-form action string. The only value this control raises is "Send".
    /// </summary>
    public class CalibrationEventArgs: EventArgs
    {
        public string action;
        public CalibrationEventArgs(string action)
        {
            this.action = action;
        }

    }
}
