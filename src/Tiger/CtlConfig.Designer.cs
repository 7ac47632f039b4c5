namespace Tiger
{
    partial class CtlConfig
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtlConfig));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Sleep", 7);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Zero", 8);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Datalog", 3);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Options", 1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("On/Off", 6);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Info", 5);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Zone", 0);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Health & Safety", 2);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Gas", 4);
            this.gbBacklight = new System.Windows.Forms.GroupBox();
            this.udBacklightTimer = new System.Windows.Forms.NumericUpDown();
            this.rbBacklightTimed = new System.Windows.Forms.RadioButton();
            this.rbBacklightAmbient = new System.Windows.Forms.RadioButton();
            this.rbBacklightOff = new System.Windows.Forms.RadioButton();
            this.rbBacklightOn = new System.Windows.Forms.RadioButton();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pbBacklight = new System.Windows.Forms.PictureBox();
            this.gbSoftMenu = new System.Windows.Forms.GroupBox();
            this.lvSoftMenyPark = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageListSmallIcons = new System.Windows.Forms.ImageList(this.components);
            this.lvSoftMenuB = new System.Windows.Forms.ListView();
            this.columnHeaderB = new System.Windows.Forms.ColumnHeader();
            this.lvSoftMenuA = new System.Windows.Forms.ListView();
            this.columnHeaderA = new System.Windows.Forms.ColumnHeader();
            this.imageListLargeIcons = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbSpeaker = new System.Windows.Forms.GroupBox();
            this.cbAlarmLatch = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbSoundOnThreshold = new System.Windows.Forms.CheckBox();
            this.cbSoundOnAlarm = new System.Windows.Forms.CheckBox();
            this.cbSoundOnKey = new System.Windows.Forms.CheckBox();
            this.lblSpeakerThresholdMax = new System.Windows.Forms.Label();
            this.lblSpeakerThresholdMin = new System.Windows.Forms.Label();
            this.trackBarSoundVolume = new System.Windows.Forms.TrackBar();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.gbLock = new System.Windows.Forms.GroupBox();
            this.cbSleepOnComms = new System.Windows.Forms.CheckBox();
            this.pictureBox45 = new System.Windows.Forms.PictureBox();
            this.gbClock = new System.Windows.Forms.GroupBox();
            this.pictureBox39 = new System.Windows.Forms.PictureBox();
            this.cbClockSyncUser = new System.Windows.Forms.CheckBox();
            this.cbClockSync = new System.Windows.Forms.CheckBox();
            this.pictureBox17 = new System.Windows.Forms.PictureBox();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.rbTimeFormat12h = new System.Windows.Forms.RadioButton();
            this.rbTimeFormat24h = new System.Windows.Forms.RadioButton();
            this.pictureBox16 = new System.Windows.Forms.PictureBox();
            this.pictureBox15 = new System.Windows.Forms.PictureBox();
            this.pictureBox14 = new System.Windows.Forms.PictureBox();
            this.gbZones = new System.Windows.Forms.GroupBox();
            this.gvZones = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pictureBox20 = new System.Windows.Forms.PictureBox();
            this.gbCalibration = new System.Windows.Forms.GroupBox();
            this.cbCalibrationSPAN2Enabled = new System.Windows.Forms.CheckBox();
            this.udCalibrationSpan2 = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbZeroOnCanister = new System.Windows.Forms.CheckBox();
            this.udCalResponseFactor = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.udCalibrationSPAN1 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox21 = new System.Windows.Forms.PictureBox();
            this.gbZeroing = new System.Windows.Forms.GroupBox();
            this.rbZeroTracking = new System.Windows.Forms.RadioButton();
            this.rbZeroOff = new System.Windows.Forms.RadioButton();
            this.pictureBox26 = new System.Windows.Forms.PictureBox();
            this.pictureBox25 = new System.Windows.Forms.PictureBox();
            this.cbZeroOnPower = new System.Windows.Forms.CheckBox();
            this.pictureBox24 = new System.Windows.Forms.PictureBox();
            this.pictureBox23 = new System.Windows.Forms.PictureBox();
            this.gbLogFull = new System.Windows.Forms.GroupBox();
            this.rbLogFullOverwrite = new System.Windows.Forms.RadioButton();
            this.rbLogFullAlarm = new System.Windows.Forms.RadioButton();
            this.pictureBox34 = new System.Windows.Forms.PictureBox();
            this.pictureBox33 = new System.Windows.Forms.PictureBox();
            this.pictureBox32 = new System.Windows.Forms.PictureBox();
            this.gbVibrate = new System.Windows.Forms.GroupBox();
            this.rbVibrateOn = new System.Windows.Forms.RadioButton();
            this.rbVibrateOff = new System.Windows.Forms.RadioButton();
            this.pictureBox37 = new System.Windows.Forms.PictureBox();
            this.pictureBox36 = new System.Windows.Forms.PictureBox();
            this.pictureBox35 = new System.Windows.Forms.PictureBox();
            this.gbStartupText = new System.Windows.Forms.GroupBox();
            this.pictureBox38 = new System.Windows.Forms.PictureBox();
            this.tbStartupText = new System.Windows.Forms.TextBox();
            this.gbSendButton = new System.Windows.Forms.GroupBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grpGas = new System.Windows.Forms.GroupBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.udUpperAlarm = new System.Windows.Forms.NumericUpDown();
            this.udLowerAlarm = new System.Windows.Forms.NumericUpDown();
            this.udResponseFactor = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.gbBacklight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udBacklightTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBacklight)).BeginInit();
            this.gbSoftMenu.SuspendLayout();
            this.gbSpeaker.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSoundVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbLock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox45)).BeginInit();
            this.gbClock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox39)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).BeginInit();
            this.gbZones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvZones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox20)).BeginInit();
            this.gbCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCalibrationSpan2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCalResponseFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCalibrationSPAN1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox21)).BeginInit();
            this.gbZeroing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox26)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox25)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox23)).BeginInit();
            this.gbLogFull.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox34)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox33)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox32)).BeginInit();
            this.gbVibrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox37)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox36)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox35)).BeginInit();
            this.gbStartupText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox38)).BeginInit();
            this.gbSendButton.SuspendLayout();
            this.grpGas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUpperAlarm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLowerAlarm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udResponseFactor)).BeginInit();
            this.SuspendLayout();
            // 
            // gbBacklight
            // 
            this.gbBacklight.Controls.Add(this.udBacklightTimer);
            this.gbBacklight.Controls.Add(this.rbBacklightTimed);
            this.gbBacklight.Controls.Add(this.rbBacklightAmbient);
            this.gbBacklight.Controls.Add(this.rbBacklightOff);
            this.gbBacklight.Controls.Add(this.rbBacklightOn);
            this.gbBacklight.Controls.Add(this.pictureBox5);
            this.gbBacklight.Controls.Add(this.pictureBox4);
            this.gbBacklight.Controls.Add(this.pictureBox3);
            this.gbBacklight.Controls.Add(this.pictureBox2);
            this.gbBacklight.Controls.Add(this.pbBacklight);
            this.gbBacklight.Location = new System.Drawing.Point(4, 82);
            this.gbBacklight.Name = "gbBacklight";
            this.gbBacklight.Size = new System.Drawing.Size(418, 79);
            this.gbBacklight.TabIndex = 10;
            this.gbBacklight.TabStop = false;
            this.gbBacklight.Text = "Backlight";
            // 
            // udBacklightTimer
            // 
            this.udBacklightTimer.Location = new System.Drawing.Point(217, 31);
            this.udBacklightTimer.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.udBacklightTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udBacklightTimer.Name = "udBacklightTimer";
            this.udBacklightTimer.Size = new System.Drawing.Size(73, 20);
            this.udBacklightTimer.TabIndex = 39;
            this.udBacklightTimer.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // rbBacklightTimed
            // 
            this.rbBacklightTimed.AutoSize = true;
            this.rbBacklightTimed.Location = new System.Drawing.Point(171, 57);
            this.rbBacklightTimed.Name = "rbBacklightTimed";
            this.rbBacklightTimed.Size = new System.Drawing.Size(14, 13);
            this.rbBacklightTimed.TabIndex = 19;
            this.rbBacklightTimed.TabStop = true;
            this.rbBacklightTimed.UseVisualStyleBackColor = true;
            // 
            // rbBacklightAmbient
            // 
            this.rbBacklightAmbient.AutoSize = true;
            this.rbBacklightAmbient.Location = new System.Drawing.Point(133, 57);
            this.rbBacklightAmbient.Name = "rbBacklightAmbient";
            this.rbBacklightAmbient.Size = new System.Drawing.Size(14, 13);
            this.rbBacklightAmbient.TabIndex = 18;
            this.rbBacklightAmbient.TabStop = true;
            this.rbBacklightAmbient.UseVisualStyleBackColor = true;
            // 
            // rbBacklightOff
            // 
            this.rbBacklightOff.AutoSize = true;
            this.rbBacklightOff.Location = new System.Drawing.Point(58, 57);
            this.rbBacklightOff.Name = "rbBacklightOff";
            this.rbBacklightOff.Size = new System.Drawing.Size(14, 13);
            this.rbBacklightOff.TabIndex = 17;
            this.rbBacklightOff.TabStop = true;
            this.rbBacklightOff.UseVisualStyleBackColor = true;
            // 
            // rbBacklightOn
            // 
            this.rbBacklightOn.AutoSize = true;
            this.rbBacklightOn.Location = new System.Drawing.Point(94, 57);
            this.rbBacklightOn.Name = "rbBacklightOn";
            this.rbBacklightOn.Size = new System.Drawing.Size(14, 13);
            this.rbBacklightOn.TabIndex = 16;
            this.rbBacklightOn.TabStop = true;
            this.rbBacklightOn.UseVisualStyleBackColor = true;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(124, 19);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(32, 32);
            this.pictureBox5.TabIndex = 14;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(162, 19);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(32, 32);
            this.pictureBox4.TabIndex = 13;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(86, 19);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 32);
            this.pictureBox3.TabIndex = 12;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(49, 19);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.TabIndex = 11;
            this.pictureBox2.TabStop = false;
            // 
            // pbBacklight
            // 
            this.pbBacklight.Image = ((System.Drawing.Image)(resources.GetObject("pbBacklight.Image")));
            this.pbBacklight.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbBacklight.InitialImage")));
            this.pbBacklight.Location = new System.Drawing.Point(10, 19);
            this.pbBacklight.Name = "pbBacklight";
            this.pbBacklight.Size = new System.Drawing.Size(32, 32);
            this.pbBacklight.TabIndex = 10;
            this.pbBacklight.TabStop = false;
            // 
            // gbSoftMenu
            // 
            this.gbSoftMenu.Controls.Add(this.lvSoftMenyPark);
            this.gbSoftMenu.Controls.Add(this.lvSoftMenuB);
            this.gbSoftMenu.Controls.Add(this.lvSoftMenuA);
            this.gbSoftMenu.Location = new System.Drawing.Point(428, 82);
            this.gbSoftMenu.Name = "gbSoftMenu";
            this.gbSoftMenu.Size = new System.Drawing.Size(474, 256);
            this.gbSoftMenu.TabIndex = 11;
            this.gbSoftMenu.TabStop = false;
            this.gbSoftMenu.Text = "Soft Menu";
            // 
            // lvSoftMenyPark
            // 
            this.lvSoftMenyPark.AllowDrop = true;
            this.lvSoftMenyPark.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSoftMenyPark.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader1 });
            this.lvSoftMenyPark.GridLines = true;
            this.lvSoftMenyPark.Location = new System.Drawing.Point(316, 19);
            this.lvSoftMenyPark.Margin = new System.Windows.Forms.Padding(100, 3, 100, 3);
            this.lvSoftMenyPark.MultiSelect = false;
            this.lvSoftMenyPark.Name = "lvSoftMenyPark";
            this.lvSoftMenyPark.Size = new System.Drawing.Size(148, 227);
            this.lvSoftMenyPark.SmallImageList = this.imageListSmallIcons;
            this.lvSoftMenyPark.TabIndex = 23;
            this.lvSoftMenyPark.UseCompatibleStateImageBehavior = false;
            this.lvSoftMenyPark.View = System.Windows.Forms.View.Details;
            this.lvSoftMenyPark.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.SoftMenu_ItemDrag);
            this.lvSoftMenyPark.DragDrop += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragDrop);
            this.lvSoftMenyPark.DragEnter += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragEnter);
            this.lvSoftMenyPark.DragOver += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragOver);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Neither";
            this.columnHeader1.Width = 147;
            // 
            // imageListSmallIcons
            // 
            this.imageListSmallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmallIcons.ImageStream")));
            this.imageListSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmallIcons.Images.SetKeyName(0, "Zones.png");
            this.imageListSmallIcons.Images.SetKeyName(1, "Adjust.png");
            this.imageListSmallIcons.Images.SetKeyName(2, "App.png");
            this.imageListSmallIcons.Images.SetKeyName(3, "Gas.png");
            this.imageListSmallIcons.Images.SetKeyName(4, "Info.png");
            this.imageListSmallIcons.Images.SetKeyName(5, "OnOff.png");
            this.imageListSmallIcons.Images.SetKeyName(6, "Sleep.png");
            this.imageListSmallIcons.Images.SetKeyName(7, "Zero.png");
            this.imageListSmallIcons.Images.SetKeyName(8, "Datalog.png");
            this.imageListSmallIcons.Images.SetKeyName(9, "Multilog.png");
            this.imageListSmallIcons.Images.SetKeyName(10, "PeakHold.png");
            this.imageListSmallIcons.Images.SetKeyName(11, "Average.png");
            this.imageListSmallIcons.Images.SetKeyName(12, "Small_draeger.PNG");
            this.imageListSmallIcons.Images.SetKeyName(13, "stealth.png");
            this.imageListSmallIcons.Images.SetKeyName(14, "Small_TAC.png");
            this.imageListSmallIcons.Images.SetKeyName(15, "Small_RF.png");
            // 
            // lvSoftMenuB
            // 
            this.lvSoftMenuB.AllowDrop = true;
            this.lvSoftMenuB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSoftMenuB.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderB });
            this.lvSoftMenuB.GridLines = true;
            this.lvSoftMenuB.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem1, listViewItem2, listViewItem3, listViewItem4 });
            this.lvSoftMenuB.Location = new System.Drawing.Point(163, 19);
            this.lvSoftMenuB.Margin = new System.Windows.Forms.Padding(100, 3, 100, 3);
            this.lvSoftMenuB.MultiSelect = false;
            this.lvSoftMenuB.Name = "lvSoftMenuB";
            this.lvSoftMenuB.Size = new System.Drawing.Size(148, 227);
            this.lvSoftMenuB.SmallImageList = this.imageListSmallIcons;
            this.lvSoftMenuB.TabIndex = 22;
            this.lvSoftMenuB.UseCompatibleStateImageBehavior = false;
            this.lvSoftMenuB.View = System.Windows.Forms.View.Details;
            this.lvSoftMenuB.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.SoftMenu_ItemDrag);
            this.lvSoftMenuB.DragDrop += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragDrop);
            this.lvSoftMenuB.DragEnter += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragEnter);
            this.lvSoftMenuB.DragOver += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragOver);
            // 
            // columnHeaderB
            // 
            this.columnHeaderB.Text = "Button B";
            this.columnHeaderB.Width = 147;
            // 
            // lvSoftMenuA
            // 
            this.lvSoftMenuA.AllowDrop = true;
            this.lvSoftMenuA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSoftMenuA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderA });
            this.lvSoftMenuA.GridLines = true;
            this.lvSoftMenuA.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem5, listViewItem6, listViewItem7, listViewItem8, listViewItem9 });
            this.lvSoftMenuA.Location = new System.Drawing.Point(11, 19);
            this.lvSoftMenuA.Margin = new System.Windows.Forms.Padding(100, 3, 100, 3);
            this.lvSoftMenuA.MultiSelect = false;
            this.lvSoftMenuA.Name = "lvSoftMenuA";
            this.lvSoftMenuA.Size = new System.Drawing.Size(148, 227);
            this.lvSoftMenuA.SmallImageList = this.imageListSmallIcons;
            this.lvSoftMenuA.TabIndex = 0;
            this.lvSoftMenuA.UseCompatibleStateImageBehavior = false;
            this.lvSoftMenuA.View = System.Windows.Forms.View.Details;
            this.lvSoftMenuA.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.SoftMenu_ItemDrag);
            this.lvSoftMenuA.DragDrop += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragDrop);
            this.lvSoftMenuA.DragEnter += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragEnter);
            this.lvSoftMenuA.DragOver += new System.Windows.Forms.DragEventHandler(this.SoftMenu_DragOver);
            // 
            // columnHeaderA
            // 
            this.columnHeaderA.Text = "Button A";
            this.columnHeaderA.Width = 147;
            // 
            // imageListLargeIcons
            // 
            this.imageListLargeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLargeIcons.ImageStream")));
            this.imageListLargeIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLargeIcons.Images.SetKeyName(0, "Backlight.png");
            this.imageListLargeIcons.Images.SetKeyName(1, "Backlight_Off.png");
            this.imageListLargeIcons.Images.SetKeyName(2, "Backlight_On.png");
            this.imageListLargeIcons.Images.SetKeyName(3, "Backlight_Timed.png");
            this.imageListLargeIcons.Images.SetKeyName(4, "Backlight_Unknown.png");
            this.imageListLargeIcons.Images.SetKeyName(5, "Speaker_OnThreshold.png");
            this.imageListLargeIcons.Images.SetKeyName(6, "Speaker.png");
            this.imageListLargeIcons.Images.SetKeyName(7, "Speaker_OnAlarm.png");
            this.imageListLargeIcons.Images.SetKeyName(8, "Speaker_OnKey.png");
            // 
            // gbSpeaker
            // 
            this.gbSpeaker.Controls.Add(this.cbAlarmLatch);
            this.gbSpeaker.Controls.Add(this.label14);
            this.gbSpeaker.Controls.Add(this.cbSoundOnThreshold);
            this.gbSpeaker.Controls.Add(this.cbSoundOnAlarm);
            this.gbSpeaker.Controls.Add(this.cbSoundOnKey);
            this.gbSpeaker.Controls.Add(this.lblSpeakerThresholdMax);
            this.gbSpeaker.Controls.Add(this.lblSpeakerThresholdMin);
            this.gbSpeaker.Controls.Add(this.trackBarSoundVolume);
            this.gbSpeaker.Controls.Add(this.pictureBox8);
            this.gbSpeaker.Controls.Add(this.pictureBox7);
            this.gbSpeaker.Controls.Add(this.pictureBox6);
            this.gbSpeaker.Controls.Add(this.pictureBox1);
            this.gbSpeaker.Location = new System.Drawing.Point(4, 167);
            this.gbSpeaker.Name = "gbSpeaker";
            this.gbSpeaker.Size = new System.Drawing.Size(418, 85);
            this.gbSpeaker.TabIndex = 13;
            this.gbSpeaker.TabStop = false;
            this.gbSpeaker.Text = "Sound";
            // 
            // cbAlarmLatch
            // 
            this.cbAlarmLatch.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cbAlarmLatch.Location = new System.Drawing.Point(306, 19);
            this.cbAlarmLatch.Name = "cbAlarmLatch";
            this.cbAlarmLatch.Size = new System.Drawing.Size(95, 52);
            this.cbAlarmLatch.TabIndex = 23;
            this.cbAlarmLatch.Text = "Alarm Latch";
            this.cbAlarmLatch.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbAlarmLatch.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(223, 49);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(41, 13);
            this.label14.TabIndex = 22;
            this.label14.Text = "volume";
            // 
            // cbSoundOnThreshold
            // 
            this.cbSoundOnThreshold.AutoSize = true;
            this.cbSoundOnThreshold.Location = new System.Drawing.Point(133, 57);
            this.cbSoundOnThreshold.Name = "cbSoundOnThreshold";
            this.cbSoundOnThreshold.Size = new System.Drawing.Size(15, 14);
            this.cbSoundOnThreshold.TabIndex = 21;
            this.cbSoundOnThreshold.UseVisualStyleBackColor = true;
            // 
            // cbSoundOnAlarm
            // 
            this.cbSoundOnAlarm.AutoSize = true;
            this.cbSoundOnAlarm.Location = new System.Drawing.Point(95, 57);
            this.cbSoundOnAlarm.Name = "cbSoundOnAlarm";
            this.cbSoundOnAlarm.Size = new System.Drawing.Size(15, 14);
            this.cbSoundOnAlarm.TabIndex = 20;
            this.cbSoundOnAlarm.UseVisualStyleBackColor = true;
            // 
            // cbSoundOnKey
            // 
            this.cbSoundOnKey.AutoSize = true;
            this.cbSoundOnKey.Location = new System.Drawing.Point(56, 57);
            this.cbSoundOnKey.Name = "cbSoundOnKey";
            this.cbSoundOnKey.Size = new System.Drawing.Size(15, 14);
            this.cbSoundOnKey.TabIndex = 19;
            this.cbSoundOnKey.UseVisualStyleBackColor = true;
            // 
            // lblSpeakerThresholdMax
            // 
            this.lblSpeakerThresholdMax.AutoSize = true;
            this.lblSpeakerThresholdMax.Location = new System.Drawing.Point(273, 24);
            this.lblSpeakerThresholdMax.Name = "lblSpeakerThresholdMax";
            this.lblSpeakerThresholdMax.Size = new System.Drawing.Size(27, 13);
            this.lblSpeakerThresholdMax.TabIndex = 18;
            this.lblSpeakerThresholdMax.Text = "Max";
            // 
            // lblSpeakerThresholdMin
            // 
            this.lblSpeakerThresholdMin.AutoSize = true;
            this.lblSpeakerThresholdMin.Location = new System.Drawing.Point(184, 24);
            this.lblSpeakerThresholdMin.Name = "lblSpeakerThresholdMin";
            this.lblSpeakerThresholdMin.Size = new System.Drawing.Size(24, 13);
            this.lblSpeakerThresholdMin.TabIndex = 17;
            this.lblSpeakerThresholdMin.Text = "Min";
            // 
            // trackBarSoundVolume
            // 
            this.trackBarSoundVolume.Location = new System.Drawing.Point(209, 20);
            this.trackBarSoundVolume.Maximum = 100;
            this.trackBarSoundVolume.Name = "trackBarSoundVolume";
            this.trackBarSoundVolume.Size = new System.Drawing.Size(65, 45);
            this.trackBarSoundVolume.TabIndex = 16;
            this.trackBarSoundVolume.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(124, 19);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(32, 32);
            this.pictureBox8.TabIndex = 15;
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(86, 19);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(32, 32);
            this.pictureBox7.TabIndex = 14;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(48, 19);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(32, 32);
            this.pictureBox6.TabIndex = 13;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(10, 19);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // gbLock
            // 
            this.gbLock.Controls.Add(this.cbSleepOnComms);
            this.gbLock.Controls.Add(this.pictureBox45);
            this.gbLock.Location = new System.Drawing.Point(218, 258);
            this.gbLock.Name = "gbLock";
            this.gbLock.Size = new System.Drawing.Size(203, 101);
            this.gbLock.TabIndex = 15;
            this.gbLock.TabStop = false;
            this.gbLock.Text = "Sleep";
            // 
            // cbSleepOnComms
            // 
            this.cbSleepOnComms.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cbSleepOnComms.Image = ((System.Drawing.Image)(resources.GetObject("cbSleepOnComms.Image")));
            this.cbSleepOnComms.Location = new System.Drawing.Point(56, 20);
            this.cbSleepOnComms.Name = "cbSleepOnComms";
            this.cbSleepOnComms.Size = new System.Drawing.Size(83, 52);
            this.cbSleepOnComms.TabIndex = 24;
            this.cbSleepOnComms.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbSleepOnComms.UseVisualStyleBackColor = true;
            // 
            // pictureBox45
            // 
            this.pictureBox45.BackColor = System.Drawing.Color.White;
            this.pictureBox45.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox45.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox45.Image = Resource1.Large_Sleep;
            this.pictureBox45.Location = new System.Drawing.Point(18, 21);
            this.pictureBox45.Name = "pictureBox45";
            this.pictureBox45.Size = new System.Drawing.Size(32, 32);
            this.pictureBox45.TabIndex = 23;
            this.pictureBox45.TabStop = false;
            // 
            // gbClock
            // 
            this.gbClock.Controls.Add(this.pictureBox39);
            this.gbClock.Controls.Add(this.cbClockSyncUser);
            this.gbClock.Controls.Add(this.cbClockSync);
            this.gbClock.Controls.Add(this.pictureBox17);
            this.gbClock.Controls.Add(this.dtpTime);
            this.gbClock.Controls.Add(this.dtpDate);
            this.gbClock.Controls.Add(this.rbTimeFormat12h);
            this.gbClock.Controls.Add(this.rbTimeFormat24h);
            this.gbClock.Controls.Add(this.pictureBox16);
            this.gbClock.Controls.Add(this.pictureBox15);
            this.gbClock.Controls.Add(this.pictureBox14);
            this.gbClock.Location = new System.Drawing.Point(3, 365);
            this.gbClock.Name = "gbClock";
            this.gbClock.Size = new System.Drawing.Size(417, 90);
            this.gbClock.TabIndex = 16;
            this.gbClock.TabStop = false;
            this.gbClock.Text = "Clock";
            // 
            // pictureBox39
            // 
            this.pictureBox39.Image = Resource1.UserToDevice;
            this.pictureBox39.Location = new System.Drawing.Point(379, 7);
            this.pictureBox39.Name = "pictureBox39";
            this.pictureBox39.Size = new System.Drawing.Size(32, 32);
            this.pictureBox39.TabIndex = 30;
            this.pictureBox39.TabStop = false;
            // 
            // cbClockSyncUser
            // 
            this.cbClockSyncUser.AutoSize = true;
            this.cbClockSyncUser.Location = new System.Drawing.Point(358, 23);
            this.cbClockSyncUser.Name = "cbClockSyncUser";
            this.cbClockSyncUser.Size = new System.Drawing.Size(15, 14);
            this.cbClockSyncUser.TabIndex = 29;
            this.cbClockSyncUser.UseVisualStyleBackColor = true;
            this.cbClockSyncUser.CheckedChanged += new System.EventHandler(this.cbClockSyncUser_CheckedChanged);
            // 
            // cbClockSync
            // 
            this.cbClockSync.AutoSize = true;
            this.cbClockSync.Location = new System.Drawing.Point(358, 56);
            this.cbClockSync.Name = "cbClockSync";
            this.cbClockSync.Size = new System.Drawing.Size(15, 14);
            this.cbClockSync.TabIndex = 28;
            this.cbClockSync.UseVisualStyleBackColor = true;
            this.cbClockSync.CheckedChanged += new System.EventHandler(this.cbClockSync_CheckedChanged);
            // 
            // pictureBox17
            // 
            this.pictureBox17.Image = Resource1.ToDevice;
            this.pictureBox17.Location = new System.Drawing.Point(379, 44);
            this.pictureBox17.Name = "pictureBox17";
            this.pictureBox17.Size = new System.Drawing.Size(32, 32);
            this.pictureBox17.TabIndex = 27;
            this.pictureBox17.TabStop = false;
            // 
            // dtpTime
            // 
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(122, 19);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(85, 20);
            this.dtpTime.TabIndex = 26;
            // 
            // dtpDate
            // 
            this.dtpDate.Location = new System.Drawing.Point(213, 19);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(141, 20);
            this.dtpDate.TabIndex = 25;
            // 
            // rbTimeFormat12h
            // 
            this.rbTimeFormat12h.AutoSize = true;
            this.rbTimeFormat12h.Location = new System.Drawing.Point(94, 57);
            this.rbTimeFormat12h.Name = "rbTimeFormat12h";
            this.rbTimeFormat12h.Size = new System.Drawing.Size(14, 13);
            this.rbTimeFormat12h.TabIndex = 19;
            this.rbTimeFormat12h.TabStop = true;
            this.rbTimeFormat12h.UseVisualStyleBackColor = true;
            // 
            // rbTimeFormat24h
            // 
            this.rbTimeFormat24h.AutoSize = true;
            this.rbTimeFormat24h.Location = new System.Drawing.Point(56, 57);
            this.rbTimeFormat24h.Name = "rbTimeFormat24h";
            this.rbTimeFormat24h.Size = new System.Drawing.Size(14, 13);
            this.rbTimeFormat24h.TabIndex = 18;
            this.rbTimeFormat24h.TabStop = true;
            this.rbTimeFormat24h.UseVisualStyleBackColor = true;
            // 
            // pictureBox16
            // 
            this.pictureBox16.Image = Resource1.Clock_12hr;
            this.pictureBox16.Location = new System.Drawing.Point(85, 19);
            this.pictureBox16.Name = "pictureBox16";
            this.pictureBox16.Size = new System.Drawing.Size(32, 32);
            this.pictureBox16.TabIndex = 17;
            this.pictureBox16.TabStop = false;
            // 
            // pictureBox15
            // 
            this.pictureBox15.Image = Resource1.Clock_24hr;
            this.pictureBox15.Location = new System.Drawing.Point(47, 19);
            this.pictureBox15.Name = "pictureBox15";
            this.pictureBox15.Size = new System.Drawing.Size(32, 32);
            this.pictureBox15.TabIndex = 16;
            this.pictureBox15.TabStop = false;
            // 
            // pictureBox14
            // 
            this.pictureBox14.Image = Resource1.Clock;
            this.pictureBox14.Location = new System.Drawing.Point(9, 19);
            this.pictureBox14.Name = "pictureBox14";
            this.pictureBox14.Size = new System.Drawing.Size(32, 32);
            this.pictureBox14.TabIndex = 14;
            this.pictureBox14.TabStop = false;
            // 
            // gbZones
            // 
            this.gbZones.Controls.Add(this.gvZones);
            this.gbZones.Controls.Add(this.pictureBox20);
            this.gbZones.Location = new System.Drawing.Point(5, 461);
            this.gbZones.Name = "gbZones";
            this.gbZones.Size = new System.Drawing.Size(417, 158);
            this.gbZones.TabIndex = 18;
            this.gbZones.TabStop = false;
            this.gbZones.Text = "Zones";
            // 
            // gvZones
            // 
            this.gvZones.AllowUserToAddRows = false;
            this.gvZones.AllowUserToDeleteRows = false;
            this.gvZones.AllowUserToResizeColumns = false;
            this.gvZones.AllowUserToResizeRows = false;
            this.gvZones.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gvZones.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvZones.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.Column1, this.Column2 });
            this.gvZones.Location = new System.Drawing.Point(85, 15);
            this.gvZones.MultiSelect = false;
            this.gvZones.Name = "gvZones";
            this.gvZones.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gvZones.RowHeadersVisible = false;
            this.gvZones.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gvZones.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvZones.Size = new System.Drawing.Size(317, 127);
            this.gvZones.TabIndex = 18;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column1.HeaderText = "ID";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.Width = 50;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Name";
            this.Column2.MaxInputLength = 8;
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // pictureBox20
            // 
            this.pictureBox20.Image = Resource1.Zones;
            this.pictureBox20.Location = new System.Drawing.Point(9, 19);
            this.pictureBox20.Name = "pictureBox20";
            this.pictureBox20.Size = new System.Drawing.Size(32, 32);
            this.pictureBox20.TabIndex = 16;
            this.pictureBox20.TabStop = false;
            // 
            // gbCalibration
            // 
            this.gbCalibration.Controls.Add(this.cbCalibrationSPAN2Enabled);
            this.gbCalibration.Controls.Add(this.udCalibrationSpan2);
            this.gbCalibration.Controls.Add(this.label9);
            this.gbCalibration.Controls.Add(this.label10);
            this.gbCalibration.Controls.Add(this.cbZeroOnCanister);
            this.gbCalibration.Controls.Add(this.udCalResponseFactor);
            this.gbCalibration.Controls.Add(this.label1);
            this.gbCalibration.Controls.Add(this.label2);
            this.gbCalibration.Controls.Add(this.udCalibrationSPAN1);
            this.gbCalibration.Controls.Add(this.label5);
            this.gbCalibration.Controls.Add(this.label3);
            this.gbCalibration.Controls.Add(this.pictureBox21);
            this.gbCalibration.Location = new System.Drawing.Point(4, 626);
            this.gbCalibration.Name = "gbCalibration";
            this.gbCalibration.Size = new System.Drawing.Size(417, 179);
            this.gbCalibration.TabIndex = 19;
            this.gbCalibration.TabStop = false;
            this.gbCalibration.Text = "Calibration";
            this.gbCalibration.Enter += new System.EventHandler(this.gbCalibration_Enter);
            // 
            // cbCalibrationSPAN2Enabled
            // 
            this.cbCalibrationSPAN2Enabled.AutoSize = true;
            this.cbCalibrationSPAN2Enabled.Location = new System.Drawing.Point(187, 122);
            this.cbCalibrationSPAN2Enabled.Name = "cbCalibrationSPAN2Enabled";
            this.cbCalibrationSPAN2Enabled.Size = new System.Drawing.Size(15, 14);
            this.cbCalibrationSPAN2Enabled.TabIndex = 43;
            this.cbCalibrationSPAN2Enabled.UseVisualStyleBackColor = true;
            this.cbCalibrationSPAN2Enabled.CheckedChanged += new System.EventHandler(this.cbCalibrationSPAN2Enabled_CheckedChanged);
            // 
            // udCalibrationSpan2
            // 
            this.udCalibrationSpan2.Location = new System.Drawing.Point(222, 116);
            this.udCalibrationSpan2.Maximum = new decimal(new int[] { 5250, 0, 0, 0 });
            this.udCalibrationSpan2.Minimum = new decimal(new int[] { 950, 0, 0, 0 });
            this.udCalibrationSpan2.Name = "udCalibrationSpan2";
            this.udCalibrationSpan2.Size = new System.Drawing.Size(73, 20);
            this.udCalibrationSpan2.TabIndex = 42;
            this.udCalibrationSpan2.Value = new decimal(new int[] { 5000, 0, 0, 0 });
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(304, 118);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(27, 13);
            this.label9.TabIndex = 41;
            this.label9.Text = "ppm";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(231, 148);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 13);
            this.label10.TabIndex = 40;
            this.label10.Text = "SPAN 2";
            // 
            // cbZeroOnCanister
            // 
            this.cbZeroOnCanister.AutoSize = true;
            this.cbZeroOnCanister.Location = new System.Drawing.Point(81, 23);
            this.cbZeroOnCanister.Name = "cbZeroOnCanister";
            this.cbZeroOnCanister.Size = new System.Drawing.Size(103, 17);
            this.cbZeroOnCanister.TabIndex = 39;
            this.cbZeroOnCanister.Text = "Zero on canister";
            this.cbZeroOnCanister.UseVisualStyleBackColor = true;
            // 
            // udCalResponseFactor
            // 
            this.udCalResponseFactor.DecimalPlaces = 1;
            this.udCalResponseFactor.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udCalResponseFactor.Location = new System.Drawing.Point(81, 54);
            this.udCalResponseFactor.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.udCalResponseFactor.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udCalResponseFactor.Name = "udCalResponseFactor";
            this.udCalResponseFactor.Size = new System.Drawing.Size(73, 20);
            this.udCalResponseFactor.TabIndex = 38;
            this.udCalResponseFactor.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(163, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 13);
            this.label1.TabIndex = 37;
            this.label1.Text = "RF";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(78, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Response Factor";
            // 
            // udCalibrationSPAN1
            // 
            this.udCalibrationSPAN1.Location = new System.Drawing.Point(222, 54);
            this.udCalibrationSPAN1.Maximum = new decimal(new int[] { 1100, 0, 0, 0 });
            this.udCalibrationSPAN1.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.udCalibrationSPAN1.Name = "udCalibrationSPAN1";
            this.udCalibrationSPAN1.Size = new System.Drawing.Size(73, 20);
            this.udCalibrationSPAN1.TabIndex = 35;
            this.udCalibrationSPAN1.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(304, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(27, 13);
            this.label5.TabIndex = 25;
            this.label5.Text = "ppm";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(231, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 22;
            this.label3.Text = "SPAN 1";
            // 
            // pictureBox21
            // 
            this.pictureBox21.Image = Resource1.Calibration;
            this.pictureBox21.Location = new System.Drawing.Point(9, 19);
            this.pictureBox21.Name = "pictureBox21";
            this.pictureBox21.Size = new System.Drawing.Size(32, 32);
            this.pictureBox21.TabIndex = 17;
            this.pictureBox21.TabStop = false;
            // 
            // gbZeroing
            // 
            this.gbZeroing.Controls.Add(this.rbZeroTracking);
            this.gbZeroing.Controls.Add(this.rbZeroOff);
            this.gbZeroing.Controls.Add(this.pictureBox26);
            this.gbZeroing.Controls.Add(this.pictureBox25);
            this.gbZeroing.Controls.Add(this.cbZeroOnPower);
            this.gbZeroing.Controls.Add(this.pictureBox24);
            this.gbZeroing.Controls.Add(this.pictureBox23);
            this.gbZeroing.Location = new System.Drawing.Point(427, 344);
            this.gbZeroing.Name = "gbZeroing";
            this.gbZeroing.Size = new System.Drawing.Size(475, 92);
            this.gbZeroing.TabIndex = 20;
            this.gbZeroing.TabStop = false;
            this.gbZeroing.Text = "Zeroing";
            // 
            // rbZeroTracking
            // 
            this.rbZeroTracking.AutoSize = true;
            this.rbZeroTracking.Location = new System.Drawing.Point(173, 57);
            this.rbZeroTracking.Name = "rbZeroTracking";
            this.rbZeroTracking.Size = new System.Drawing.Size(14, 13);
            this.rbZeroTracking.TabIndex = 25;
            this.rbZeroTracking.TabStop = true;
            this.rbZeroTracking.UseVisualStyleBackColor = true;
            // 
            // rbZeroOff
            // 
            this.rbZeroOff.AutoSize = true;
            this.rbZeroOff.Location = new System.Drawing.Point(134, 57);
            this.rbZeroOff.Name = "rbZeroOff";
            this.rbZeroOff.Size = new System.Drawing.Size(14, 13);
            this.rbZeroOff.TabIndex = 24;
            this.rbZeroOff.TabStop = true;
            this.rbZeroOff.UseVisualStyleBackColor = true;
            // 
            // pictureBox26
            // 
            this.pictureBox26.Image = Resource1.Relative;
            this.pictureBox26.Location = new System.Drawing.Point(163, 19);
            this.pictureBox26.Name = "pictureBox26";
            this.pictureBox26.Size = new System.Drawing.Size(32, 32);
            this.pictureBox26.TabIndex = 23;
            this.pictureBox26.TabStop = false;
            // 
            // pictureBox25
            // 
            this.pictureBox25.Image = Resource1.Absolute;
            this.pictureBox25.Location = new System.Drawing.Point(125, 19);
            this.pictureBox25.Name = "pictureBox25";
            this.pictureBox25.Size = new System.Drawing.Size(32, 32);
            this.pictureBox25.TabIndex = 22;
            this.pictureBox25.TabStop = false;
            // 
            // cbZeroOnPower
            // 
            this.cbZeroOnPower.AutoSize = true;
            this.cbZeroOnPower.Location = new System.Drawing.Point(58, 55);
            this.cbZeroOnPower.Name = "cbZeroOnPower";
            this.cbZeroOnPower.Size = new System.Drawing.Size(15, 14);
            this.cbZeroOnPower.TabIndex = 21;
            this.cbZeroOnPower.UseVisualStyleBackColor = true;
            // 
            // pictureBox24
            // 
            this.pictureBox24.Image = Resource1.OnOff;
            this.pictureBox24.Location = new System.Drawing.Point(49, 19);
            this.pictureBox24.Name = "pictureBox24";
            this.pictureBox24.Size = new System.Drawing.Size(32, 32);
            this.pictureBox24.TabIndex = 15;
            this.pictureBox24.TabStop = false;
            // 
            // pictureBox23
            // 
            this.pictureBox23.Image = Resource1.Zero;
            this.pictureBox23.Location = new System.Drawing.Point(11, 19);
            this.pictureBox23.Name = "pictureBox23";
            this.pictureBox23.Size = new System.Drawing.Size(32, 32);
            this.pictureBox23.TabIndex = 14;
            this.pictureBox23.TabStop = false;
            // 
            // gbLogFull
            // 
            this.gbLogFull.Controls.Add(this.rbLogFullOverwrite);
            this.gbLogFull.Controls.Add(this.rbLogFullAlarm);
            this.gbLogFull.Controls.Add(this.pictureBox34);
            this.gbLogFull.Controls.Add(this.pictureBox33);
            this.gbLogFull.Controls.Add(this.pictureBox32);
            this.gbLogFull.Location = new System.Drawing.Point(428, 442);
            this.gbLogFull.Name = "gbLogFull";
            this.gbLogFull.Size = new System.Drawing.Size(474, 76);
            this.gbLogFull.TabIndex = 22;
            this.gbLogFull.TabStop = false;
            this.gbLogFull.Text = "Log Full";
            // 
            // rbLogFullOverwrite
            // 
            this.rbLogFullOverwrite.AutoSize = true;
            this.rbLogFullOverwrite.Location = new System.Drawing.Point(96, 57);
            this.rbLogFullOverwrite.Name = "rbLogFullOverwrite";
            this.rbLogFullOverwrite.Size = new System.Drawing.Size(14, 13);
            this.rbLogFullOverwrite.TabIndex = 22;
            this.rbLogFullOverwrite.TabStop = true;
            this.rbLogFullOverwrite.UseVisualStyleBackColor = true;
            // 
            // rbLogFullAlarm
            // 
            this.rbLogFullAlarm.AutoSize = true;
            this.rbLogFullAlarm.Location = new System.Drawing.Point(58, 57);
            this.rbLogFullAlarm.Name = "rbLogFullAlarm";
            this.rbLogFullAlarm.Size = new System.Drawing.Size(14, 13);
            this.rbLogFullAlarm.TabIndex = 21;
            this.rbLogFullAlarm.TabStop = true;
            this.rbLogFullAlarm.UseVisualStyleBackColor = true;
            // 
            // pictureBox34
            // 
            this.pictureBox34.Image = Resource1.Cycle;
            this.pictureBox34.Location = new System.Drawing.Point(87, 19);
            this.pictureBox34.Name = "pictureBox34";
            this.pictureBox34.Size = new System.Drawing.Size(32, 32);
            this.pictureBox34.TabIndex = 18;
            this.pictureBox34.TabStop = false;
            // 
            // pictureBox33
            // 
            this.pictureBox33.Image = Resource1.Alarm;
            this.pictureBox33.Location = new System.Drawing.Point(49, 19);
            this.pictureBox33.Name = "pictureBox33";
            this.pictureBox33.Size = new System.Drawing.Size(32, 32);
            this.pictureBox33.TabIndex = 17;
            this.pictureBox33.TabStop = false;
            // 
            // pictureBox32
            // 
            this.pictureBox32.Image = Resource1.Datalog_Memory;
            this.pictureBox32.Location = new System.Drawing.Point(11, 19);
            this.pictureBox32.Name = "pictureBox32";
            this.pictureBox32.Size = new System.Drawing.Size(32, 32);
            this.pictureBox32.TabIndex = 16;
            this.pictureBox32.TabStop = false;
            // 
            // gbVibrate
            // 
            this.gbVibrate.Controls.Add(this.rbVibrateOn);
            this.gbVibrate.Controls.Add(this.rbVibrateOff);
            this.gbVibrate.Controls.Add(this.pictureBox37);
            this.gbVibrate.Controls.Add(this.pictureBox36);
            this.gbVibrate.Controls.Add(this.pictureBox35);
            this.gbVibrate.Location = new System.Drawing.Point(429, 524);
            this.gbVibrate.Name = "gbVibrate";
            this.gbVibrate.Size = new System.Drawing.Size(473, 76);
            this.gbVibrate.TabIndex = 23;
            this.gbVibrate.TabStop = false;
            this.gbVibrate.Text = "Vibrate";
            // 
            // rbVibrateOn
            // 
            this.rbVibrateOn.AutoSize = true;
            this.rbVibrateOn.Location = new System.Drawing.Point(95, 57);
            this.rbVibrateOn.Name = "rbVibrateOn";
            this.rbVibrateOn.Size = new System.Drawing.Size(14, 13);
            this.rbVibrateOn.TabIndex = 23;
            this.rbVibrateOn.TabStop = true;
            this.rbVibrateOn.UseVisualStyleBackColor = true;
            // 
            // rbVibrateOff
            // 
            this.rbVibrateOff.AutoSize = true;
            this.rbVibrateOff.Location = new System.Drawing.Point(57, 57);
            this.rbVibrateOff.Name = "rbVibrateOff";
            this.rbVibrateOff.Size = new System.Drawing.Size(14, 13);
            this.rbVibrateOff.TabIndex = 22;
            this.rbVibrateOff.TabStop = true;
            this.rbVibrateOff.UseVisualStyleBackColor = true;
            // 
            // pictureBox37
            // 
            this.pictureBox37.Image = Resource1.Vibrate_On;
            this.pictureBox37.Location = new System.Drawing.Point(86, 19);
            this.pictureBox37.Name = "pictureBox37";
            this.pictureBox37.Size = new System.Drawing.Size(32, 32);
            this.pictureBox37.TabIndex = 19;
            this.pictureBox37.TabStop = false;
            // 
            // pictureBox36
            // 
            this.pictureBox36.Image = Resource1.Vibrate_Off;
            this.pictureBox36.Location = new System.Drawing.Point(48, 19);
            this.pictureBox36.Name = "pictureBox36";
            this.pictureBox36.Size = new System.Drawing.Size(32, 32);
            this.pictureBox36.TabIndex = 18;
            this.pictureBox36.TabStop = false;
            // 
            // pictureBox35
            // 
            this.pictureBox35.Image = Resource1.Vibrate;
            this.pictureBox35.Location = new System.Drawing.Point(10, 19);
            this.pictureBox35.Name = "pictureBox35";
            this.pictureBox35.Size = new System.Drawing.Size(32, 32);
            this.pictureBox35.TabIndex = 17;
            this.pictureBox35.TabStop = false;
            // 
            // gbStartupText
            // 
            this.gbStartupText.Controls.Add(this.pictureBox38);
            this.gbStartupText.Controls.Add(this.tbStartupText);
            this.gbStartupText.Location = new System.Drawing.Point(428, 606);
            this.gbStartupText.Name = "gbStartupText";
            this.gbStartupText.Size = new System.Drawing.Size(475, 65);
            this.gbStartupText.TabIndex = 24;
            this.gbStartupText.TabStop = false;
            this.gbStartupText.Text = "Startup Text";
            // 
            // pictureBox38
            // 
            this.pictureBox38.Image = Resource1.DeviceName;
            this.pictureBox38.Location = new System.Drawing.Point(10, 20);
            this.pictureBox38.Name = "pictureBox38";
            this.pictureBox38.Size = new System.Drawing.Size(32, 32);
            this.pictureBox38.TabIndex = 18;
            this.pictureBox38.TabStop = false;
            // 
            // tbStartupText
            // 
            this.tbStartupText.Location = new System.Drawing.Point(48, 20);
            this.tbStartupText.MaxLength = 20;
            this.tbStartupText.Name = "tbStartupText";
            this.tbStartupText.Size = new System.Drawing.Size(277, 20);
            this.tbStartupText.TabIndex = 0;
            // 
            // gbSendButton
            // 
            this.gbSendButton.Controls.Add(this.buttonSend);
            this.gbSendButton.Location = new System.Drawing.Point(427, 677);
            this.gbSendButton.Name = "gbSendButton";
            this.gbSendButton.Size = new System.Drawing.Size(475, 65);
            this.gbSendButton.TabIndex = 24;
            this.gbSendButton.TabStop = false;
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(10, 25);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(138, 23);
            this.buttonSend.TabIndex = 37;
            this.buttonSend.Text = "Send to Instrument";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.BackColor = System.Drawing.Color.DarkOrange;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Location = new System.Drawing.Point(1399, 337);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(145, 24);
            this.menuStrip1.TabIndex = 34;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.sendStripMenuItem });
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            this.menuToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.menuToolStripMenuItem.Text = "Menu";
            // 
            // sendStripMenuItem
            // 
            this.sendStripMenuItem.Name = "sendStripMenuItem";
            this.sendStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.sendStripMenuItem.Text = "Send to Instrument";
            this.sendStripMenuItem.Click += new System.EventHandler(this.sendStripMenuItem_Click);
            // 
            // grpGas
            // 
            this.grpGas.Controls.Add(this.pictureBox11);
            this.grpGas.Controls.Add(this.pictureBox10);
            this.grpGas.Controls.Add(this.pictureBox9);
            this.grpGas.Controls.Add(this.label8);
            this.grpGas.Controls.Add(this.label7);
            this.grpGas.Controls.Add(this.udUpperAlarm);
            this.grpGas.Controls.Add(this.udLowerAlarm);
            this.grpGas.Controls.Add(this.udResponseFactor);
            this.grpGas.Controls.Add(this.label4);
            this.grpGas.Controls.Add(this.label6);
            this.grpGas.Location = new System.Drawing.Point(5, 259);
            this.grpGas.Name = "grpGas";
            this.grpGas.Size = new System.Drawing.Size(207, 100);
            this.grpGas.TabIndex = 35;
            this.grpGas.TabStop = false;
            this.grpGas.Text = "Gas";
            // 
            // pictureBox11
            // 
            this.pictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11.Image")));
            this.pictureBox11.Location = new System.Drawing.Point(73, 43);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(20, 19);
            this.pictureBox11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox11.TabIndex = 48;
            this.pictureBox11.TabStop = false;
            // 
            // pictureBox10
            // 
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point(73, 18);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(20, 19);
            this.pictureBox10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox10.TabIndex = 47;
            this.pictureBox10.TabStop = false;
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(9, 20);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(32, 32);
            this.pictureBox9.TabIndex = 46;
            this.pictureBox9.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(162, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(27, 13);
            this.label8.TabIndex = 45;
            this.label8.Text = "ppm";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(162, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(27, 13);
            this.label7.TabIndex = 44;
            this.label7.Text = "ppm";
            // 
            // udUpperAlarm
            // 
            this.udUpperAlarm.DecimalPlaces = 1;
            this.udUpperAlarm.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udUpperAlarm.Location = new System.Drawing.Point(99, 18);
            this.udUpperAlarm.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.udUpperAlarm.Name = "udUpperAlarm";
            this.udUpperAlarm.Size = new System.Drawing.Size(54, 20);
            this.udUpperAlarm.TabIndex = 43;
            this.udUpperAlarm.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.udUpperAlarm.ValueChanged += new System.EventHandler(this.udUpperAlarm_ValueChanged);
            // 
            // udLowerAlarm
            // 
            this.udLowerAlarm.DecimalPlaces = 1;
            this.udLowerAlarm.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udLowerAlarm.Location = new System.Drawing.Point(99, 43);
            this.udLowerAlarm.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.udLowerAlarm.Name = "udLowerAlarm";
            this.udLowerAlarm.Size = new System.Drawing.Size(54, 20);
            this.udLowerAlarm.TabIndex = 42;
            this.udLowerAlarm.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.udLowerAlarm.ValueChanged += new System.EventHandler(this.udLowerAlarm_ValueChanged);
            // 
            // udResponseFactor
            // 
            this.udResponseFactor.DecimalPlaces = 1;
            this.udResponseFactor.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udResponseFactor.Location = new System.Drawing.Point(99, 74);
            this.udResponseFactor.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.udResponseFactor.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udResponseFactor.Name = "udResponseFactor";
            this.udResponseFactor.Size = new System.Drawing.Size(54, 20);
            this.udResponseFactor.TabIndex = 41;
            this.udResponseFactor.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(162, 76);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(21, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "RF";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 76);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(88, 13);
            this.label6.TabIndex = 39;
            this.label6.Text = "Response Factor";
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(917, 48);
            this.ctlHeader.TabIndex = 32;
            // 
            // CtlConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.Controls.Add(this.grpGas);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.gbStartupText);
            this.Controls.Add(this.gbSendButton);
            this.Controls.Add(this.gbVibrate);
            this.Controls.Add(this.gbLogFull);
            this.Controls.Add(this.gbZeroing);
            this.Controls.Add(this.gbCalibration);
            this.Controls.Add(this.gbZones);
            this.Controls.Add(this.gbClock);
            this.Controls.Add(this.gbLock);
            this.Controls.Add(this.gbSpeaker);
            this.Controls.Add(this.gbSoftMenu);
            this.Controls.Add(this.gbBacklight);
            this.Controls.Add(this.ctlHeader);
            this.Name = "CtlConfig";
            this.Size = new System.Drawing.Size(917, 980);
            this.Load += new System.EventHandler(this.CtlConfig_Load);
            this.gbBacklight.ResumeLayout(false);
            this.gbBacklight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udBacklightTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBacklight)).EndInit();
            this.gbSoftMenu.ResumeLayout(false);
            this.gbSpeaker.ResumeLayout(false);
            this.gbSpeaker.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSoundVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbLock.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox45)).EndInit();
            this.gbClock.ResumeLayout(false);
            this.gbClock.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox39)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).EndInit();
            this.gbZones.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvZones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox20)).EndInit();
            this.gbCalibration.ResumeLayout(false);
            this.gbCalibration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCalibrationSpan2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCalResponseFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCalibrationSPAN1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox21)).EndInit();
            this.gbZeroing.ResumeLayout(false);
            this.gbZeroing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox26)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox23)).EndInit();
            this.gbLogFull.ResumeLayout(false);
            this.gbLogFull.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox33)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox32)).EndInit();
            this.gbVibrate.ResumeLayout(false);
            this.gbVibrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox37)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox36)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox35)).EndInit();
            this.gbStartupText.ResumeLayout(false);
            this.gbStartupText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox38)).EndInit();
            this.gbSendButton.ResumeLayout(false);
            this.grpGas.ResumeLayout(false);
            this.grpGas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUpperAlarm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLowerAlarm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udResponseFactor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbBacklight;
        private System.Windows.Forms.RadioButton rbBacklightTimed;
        private System.Windows.Forms.RadioButton rbBacklightAmbient;
        private System.Windows.Forms.RadioButton rbBacklightOff;
        private System.Windows.Forms.RadioButton rbBacklightOn;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pbBacklight;
        private System.Windows.Forms.GroupBox gbSoftMenu;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ListView lvSoftMenuA;
        private System.Windows.Forms.ImageList imageListLargeIcons;
        private System.Windows.Forms.GroupBox gbSpeaker;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.TrackBar trackBarSoundVolume;
        private System.Windows.Forms.Label lblSpeakerThresholdMax;
        private System.Windows.Forms.Label lblSpeakerThresholdMin;
        private System.Windows.Forms.CheckBox cbSoundOnThreshold;
        private System.Windows.Forms.CheckBox cbSoundOnAlarm;
        private System.Windows.Forms.CheckBox cbSoundOnKey;
        private System.Windows.Forms.ImageList imageListSmallIcons;
        private System.Windows.Forms.ColumnHeader columnHeaderA;
        private System.Windows.Forms.ListView lvSoftMenuB;
        private System.Windows.Forms.ColumnHeader columnHeaderB;
        private System.Windows.Forms.GroupBox gbLock;
        private System.Windows.Forms.GroupBox gbClock;
        private System.Windows.Forms.PictureBox pictureBox14;
        private System.Windows.Forms.RadioButton rbTimeFormat12h;
        private System.Windows.Forms.RadioButton rbTimeFormat24h;
        private System.Windows.Forms.PictureBox pictureBox16;
        private System.Windows.Forms.PictureBox pictureBox15;
        private System.Windows.Forms.GroupBox gbZones;
        private System.Windows.Forms.PictureBox pictureBox20;
        private System.Windows.Forms.GroupBox gbCalibration;
        private System.Windows.Forms.PictureBox pictureBox21;
        private System.Windows.Forms.CheckBox cbClockSync;
        private System.Windows.Forms.PictureBox pictureBox17;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox gbZeroing;
        private System.Windows.Forms.PictureBox pictureBox23;
        private System.Windows.Forms.PictureBox pictureBox24;
        private System.Windows.Forms.PictureBox pictureBox25;
        private System.Windows.Forms.CheckBox cbZeroOnPower;
        private System.Windows.Forms.RadioButton rbZeroTracking;
        private System.Windows.Forms.RadioButton rbZeroOff;
        private System.Windows.Forms.PictureBox pictureBox26;
        private System.Windows.Forms.GroupBox gbLogFull;
        private System.Windows.Forms.PictureBox pictureBox32;
        private System.Windows.Forms.PictureBox pictureBox33;
        private System.Windows.Forms.PictureBox pictureBox34;
        private System.Windows.Forms.RadioButton rbLogFullOverwrite;
        private System.Windows.Forms.RadioButton rbLogFullAlarm;
        private System.Windows.Forms.GroupBox gbVibrate;
        private System.Windows.Forms.PictureBox pictureBox35;
        private System.Windows.Forms.RadioButton rbVibrateOn;
        private System.Windows.Forms.RadioButton rbVibrateOff;
        private System.Windows.Forms.PictureBox pictureBox37;
        private System.Windows.Forms.PictureBox pictureBox36;
        private System.Windows.Forms.GroupBox gbStartupText;
        private System.Windows.Forms.GroupBox gbSendButton;
        private System.Windows.Forms.PictureBox pictureBox38;
        private System.Windows.Forms.TextBox tbStartupText;
        private System.Windows.Forms.NumericUpDown udCalibrationSPAN1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.DataGridView gvZones;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private T1ControlLib.CtlHeader ctlHeader;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendStripMenuItem;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.ListView lvSoftMenyPark;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.PictureBox pictureBox39;
        private System.Windows.Forms.CheckBox cbClockSyncUser;
        private System.Windows.Forms.CheckBox cbAlarmLatch;
        private System.Windows.Forms.CheckBox cbSleepOnComms;
        private System.Windows.Forms.PictureBox pictureBox45;
        private System.Windows.Forms.NumericUpDown udBacklightTimer;
        private System.Windows.Forms.NumericUpDown udCalResponseFactor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbZeroOnCanister;
        private System.Windows.Forms.GroupBox grpGas;
        private System.Windows.Forms.NumericUpDown udResponseFactor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown udUpperAlarm;
        private System.Windows.Forms.NumericUpDown udLowerAlarm;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbCalibrationSPAN2Enabled;
        private System.Windows.Forms.NumericUpDown udCalibrationSpan2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
    }
}
