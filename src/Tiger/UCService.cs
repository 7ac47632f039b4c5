/*
 * Offers service commands for one connected instrument: formatting its file store, listing stored
 * files, allowing factory calibration, and reading and decoding flow calibration. It can also send
 * a set of default files from the Default folder under the instruments root. Init must run first,
 * since every handler uses the instrument it stores. Long operations are asynchronous: a handler
 * subscribes to the instrument's completion event, starts the command and locks the main form's
 * GUI. The completion handler moves to the UI thread, unsubscribes, and either starts the next
 * command or unlocks the GUI.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Tiger
{
	/// <summary>
	/// Service commands for the connected instrument.
	/// </summary>
	public class UCService : UserControl
	{
		Instrument _Instrument;

		private System.ComponentModel.IContainer components = null;
		private T1ControlLib.CtlHeader ctlHeader;
		private System.Windows.Forms.GroupBox groupBoxCommands;
		private System.Windows.Forms.Button buttonReadDirectory;
		private System.Windows.Forms.Button buttonHighLevelFormat;
		private System.Windows.Forms.TextBox textBoxResult;
		private System.Windows.Forms.Button buttonAllowFactoryCalibration;
		private System.Windows.Forms.Button buttonReadFlow;
		private System.Windows.Forms.Button btnDefault;

		/// <summary>
		/// Button captions from the designer are replaced by Language strings, which only works
		/// after InitializeComponent has created the buttons.
		/// </summary>
		public UCService()
		{
			// This call is required by the Windows.Forms Designer
			InitializeComponent();
            btnDefault.Text = Language.Set_Default_Settings;
            buttonReadFlow.Text = Language.Read_Flow_Calibration;
            buttonAllowFactoryCalibration.Text = Language.Allow_Factory_Calibration;
            buttonReadDirectory.Text = Language.Read_File_Store_list;
            buttonHighLevelFormat.Text = Language.Format_File_Store;
        }

		/// <summary>
		/// The command buttons are enabled from the online flag once, at this call; later
		/// connection changes do not reach them here.
		/// </summary>
		public void Init(Instrument instrument)
		{
			_Instrument = instrument;
			ctlHeader.Init(Language.Service, _Instrument.SerialNo);

			groupBoxCommands.Enabled = _Instrument.online;
		}

		#region Event handlers

		private void buttonHighLevelFormat_Click(object sender, EventArgs e)
		{
			this.textBoxResult.Clear();

			// Subscribing before Begin keeps the completion from being missed. The completion
			// handler unsubscribes and unlocks the GUI, pairing with the LockGUI below.
			_Instrument.HighLevelFormatCompleted += new CommandCompletedHandler(_Instrument_HighLevelFormatCompleted);
			_Instrument.HighLevelFormatBegin();

			Global.FormMain.LockGUI();
		}

		private void _Instrument_LowLevelFormatCompleted(object sender, CommandCompletedArgs args)
		{
			// Completion can arrive on another thread, so the handler re-invokes itself on the UI
			// thread and returns. The code below runs only there.
			if (this.InvokeRequired)
			{
				this.Invoke(new CommandCompletedHandler(_Instrument_LowLevelFormatCompleted), new object[] { sender, args });
				return;
			}

			// Removing a newly made delegate works because delegates to the same method and target
			// compare equal. Without this, each later format would run the handler once more for
			// every earlier subscription.
			_Instrument.LowLevelFormatCompleted -= new CommandCompletedHandler(_Instrument_LowLevelFormatCompleted);

			this.textBoxResult.Text = "Low level format: " + args.ResultCode.ToString();

			// Continue with high format
			_Instrument.HighLevelFormatCompleted += new CommandCompletedHandler(_Instrument_HighLevelFormatCompleted);
			// Chains straight into the high-level format. Its completion handler then shows the
			// final result, replacing the low-level text.
			_Instrument.HighLevelFormatBegin();
		}

		/// <summary>
		/// Runs synchronously; if DirectoryData stays null, the box stays empty after the clear.
		/// </summary>
		private void buttonReadDirectory_Click(object sender, EventArgs e)
		{
			this.textBoxResult.Clear();

			_Instrument.DirectoryRead();

			if (_Instrument.DirectoryData != null)
			{
				this.textBoxResult.Text = _Instrument.DirectoryData;
			}
		}

		private void _Instrument_HighLevelFormatCompleted(object sender, CommandCompletedArgs args)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new CommandCompletedHandler(_Instrument_HighLevelFormatCompleted), new object[] { sender, args });
				return;
			}

			_Instrument.HighLevelFormatCompleted -= new CommandCompletedHandler(_Instrument_HighLevelFormatCompleted);

			this.textBoxResult.Text = Language.Format_File_Store + ": " + args.ResultCode.ToString();

			Global.FormMain.UnlockGUI();
		}
		
		/// <summary>
		/// The raw return code is shown, with no success check.
		/// </summary>
		private void buttonAllowFactoryCalibration_Click(object sender, EventArgs e)
		{
			int nRet = _Instrument.AllowFactoryCalibration();

			this.textBoxResult.Text = Language.Allow_Factory_Calibration + ": " + nRet.ToString();
		}

		/// <summary>
		/// A negative return leaves the box unchanged with no message. Otherwise, missing data
		/// shows No_data, and a parse failure shows the exception message.
		/// </summary>
		private void buttonReadFlow_Click(object sender, EventArgs e)
		{
			int nRet = _Instrument.FlowRead();
			if (nRet < 0)
			{
				return;
			}

			if (_Instrument.FlowData != null)
			{
				Flow flow = new Flow();
				try
				{
					flow.LoadFromBytes(_Instrument.FlowData);
					this.textBoxResult.Text = flow.ToString();
				}
				catch (Exception ex)
				{
					this.textBoxResult.Text = ex.Message;
				}
			}
			else
			{
				this.textBoxResult.Text = Language.No_data;
			}
		}

		#endregion

		private void UCService_Resize(object sender, EventArgs e)
		{
			// Resize the text box to be 85% of the available height (size of form minus size of groupBox)
			int heightTextbox = 85 * (this.Size.Height - groupBoxCommands.Size.Height) / 100;
			// Uses integer arithmetic. For example, height 554 with a 282 group box gives 85 * 272
			// / 100 = 231; the width is kept.
			textBoxResult.Size = new Size(textBoxResult.Size.Width, heightTextbox);
		}

        /// <summary>
        /// Needs the Default folder under the instruments root, then a Yes confirmation. Files go
        /// in the order logo, config, gas table. Each Send method returns true once it has started
        /// an asynchronous write, and the next file is then sent from that write's completion
        /// handler. Only the first file found is started from this method.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(Path.Combine(Configuration.Folders._InstrumentsRoot, "Default")))
            {
                CubMessageBox.Show(Language.Create_Default_Prompt1 + Environment.NewLine
                    + Language.Create_Default_Prompt2);
                return;
            }
            DialogResult result = CubMessageBox.Show(Language.Default_Confirm,
                Language.Default_Confirm_Title, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                if (SendDefaultLogo())
                    return;
                if (SendDefaultConfig())
                    return;
                // With none of the three files in the folder nothing is sent, and the user is told so.
                if (!SendDefaultGasTable())
                    CubMessageBox.Show(Language.Default_not_sent);
            }
        }

        /// <summary>
        /// Returns false without side effects when logo.bmp is absent, letting the caller try the
        /// next file.
        /// </summary>
        private bool SendDefaultLogo()
        {
            string folder = Path.Combine(Configuration.Folders._InstrumentsRoot, "Default");
            string file = Path.Combine(folder, "logo.bmp");
            if (File.Exists(file))
            {
                 
                // The bitmap bytes are loaded before the write starts, and the handler is
                // subscribed before Begin so the completion cannot be missed.
                _Instrument.LogoLoad(GetLogoAsByteArray(folder));
                _Instrument.LogoWriteCompleted += new CommandCompletedHandler(_Instrument_LogoWriteCompleted);
                _Instrument.LogoWriteBegin();
                Global.FormMain.LockGUI();
                return true;
            }
            else
                return false;
        }

        private bool SendDefaultConfig()
        {
            string folder = Path.Combine(Configuration.Folders._InstrumentsRoot, "Default");
            string file = Path.Combine(folder, "config.iss");
            if (File.Exists(file))
            {
                _Instrument.LoadConfig(Path.Combine(folder, "config.iss"));
                _Instrument.ConfigWriteCompleted += new CommandCompletedHandler(_Instrument_ConfigWriteCompleted);
                _Instrument.ConfigWriteBegin();
                Global.FormMain.LockGUI();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// A negative result ends the sequence as failed, and the gas table is not sent. Otherwise
        /// the gas table follows, or the sequence ends as sent when there is no gas table.
        /// </summary>
        private void _Instrument_ConfigWriteCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(_Instrument_ConfigWriteCompleted), new object[] { sender, args });
                return;
            }
            _Instrument.ConfigWriteCompleted -= new CommandCompletedHandler(_Instrument_ConfigWriteCompleted);
            if (args.ResultCode < 0)
                EndDefaultSend(false);
            else
            {
                if (SendDefaultGasTable())
                    return;
                else
                    EndDefaultSend(true);
            }
        }

        private bool SendDefaultGasTable()
        {
            string folder = Path.Combine(Configuration.Folders._InstrumentsRoot, "Default");
            string file = Path.Combine(folder, "gastable.isg");
            if (File.Exists(file))
            {
                _Instrument.LoadGastable(Path.Combine(folder, "gastable.isg"));
                // AddGas.asg is loaded alongside; only the presence of gastable.isg is checked.
                _Instrument.LoadAdditionalGastable(Path.Combine(folder, "AddGas.asg"));
                _Instrument.GastableWriteCompleted += new CommandCompletedHandler(_Instrument_GastableWriteCompleted);
                _Instrument.GastableWriteBegin();
                Global.FormMain.LockGUI();
                return true;
            }
            else
                return false;
        }

        private void _Instrument_GastableWriteCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(_Instrument_GastableWriteCompleted), new object[] { sender, args });
                return;
            }
            _Instrument.GastableWriteCompleted -= new CommandCompletedHandler(_Instrument_GastableWriteCompleted);
            if (args.ResultCode < 0)
                EndDefaultSend(false);
            else
                EndDefaultSend(true);
        }

        /// <summary>
        /// Reads the whole of logo.bmp into memory. The file is opened read-only with
        /// FileShare.Read, so other readers may keep it open.
        /// </summary>
        private Byte[] GetLogoAsByteArray(string def_folder)
        {
            Stream stream = File.Open(Path.Combine(def_folder, "logo.bmp"), FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader reader = new BinaryReader(stream);
            byte[] bytes = reader.ReadBytes((int)stream.Length);
            reader.Close();
            stream.Close();
            return bytes;
        }

        /// <summary>
        /// Same chain rule as the config step: a failure stops the sequence, and success moves on
        /// to config, then to the gas table. The sequence ends as sent only when neither file
        /// exists.
        /// </summary>
        private void _Instrument_LogoWriteCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(_Instrument_LogoWriteCompleted), new object[] { sender, args });
                return;
            }
            _Instrument.LogoWriteCompleted -= new CommandCompletedHandler(_Instrument_LogoWriteCompleted);
            if (args.ResultCode < 0)
                EndDefaultSend(false);
            else
            {
                if (SendDefaultConfig())
                    return;
                else if (SendDefaultGasTable())
                    return;
                else
                    EndDefaultSend(true);
            }
        }

        /// <summary>
        /// Single end point of the default-file sequence: unlocks the GUI that was locked when the
        /// writes began, then reports success or failure.
        /// </summary>
        private void EndDefaultSend(bool res)
        {
            Global.FormMain.UnlockGUI();
            if (res)
                CubMessageBox.Show(Language.Default_sent);
            else
                CubMessageBox.Show(Language.Default_not_sent);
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
		/// Captions set here are replaced by Language strings in the constructor, and the Resize
		/// handler later recomputes the text box height.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxCommands = new System.Windows.Forms.GroupBox();
			this.btnDefault = new System.Windows.Forms.Button();
			this.buttonReadFlow = new System.Windows.Forms.Button();
			this.buttonAllowFactoryCalibration = new System.Windows.Forms.Button();
			this.buttonReadDirectory = new System.Windows.Forms.Button();
			this.buttonHighLevelFormat = new System.Windows.Forms.Button();
			this.textBoxResult = new System.Windows.Forms.TextBox();
			this.ctlHeader = new T1ControlLib.CtlHeader();
			this.groupBoxCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxCommands
			// 
			this.groupBoxCommands.Controls.Add(this.btnDefault);
			this.groupBoxCommands.Controls.Add(this.buttonReadFlow);
			this.groupBoxCommands.Controls.Add(this.buttonAllowFactoryCalibration);
			this.groupBoxCommands.Controls.Add(this.buttonReadDirectory);
			this.groupBoxCommands.Controls.Add(this.buttonHighLevelFormat);
			this.groupBoxCommands.Location = new System.Drawing.Point(15, 54);
			this.groupBoxCommands.Name = "groupBoxCommands";
			this.groupBoxCommands.Size = new System.Drawing.Size(330, 282);
			this.groupBoxCommands.TabIndex = 45;
			this.groupBoxCommands.TabStop = false;
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(6, 219);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(172, 44);
			this.btnDefault.TabIndex = 53;
			this.btnDefault.Text = "Set Default Settings";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// buttonReadFlow
			// 
			this.buttonReadFlow.Location = new System.Drawing.Point(6, 169);
			this.buttonReadFlow.Name = "buttonReadFlow";
			this.buttonReadFlow.Size = new System.Drawing.Size(172, 44);
			this.buttonReadFlow.TabIndex = 52;
			this.buttonReadFlow.Text = "Read Flow Calibration";
			this.buttonReadFlow.UseVisualStyleBackColor = true;
			this.buttonReadFlow.Click += new System.EventHandler(this.buttonReadFlow_Click);
			// 
			// buttonAllowFactoryCalibration
			// 
			this.buttonAllowFactoryCalibration.Location = new System.Drawing.Point(6, 119);
			this.buttonAllowFactoryCalibration.Name = "buttonAllowFactoryCalibration";
			this.buttonAllowFactoryCalibration.Size = new System.Drawing.Size(172, 44);
			this.buttonAllowFactoryCalibration.TabIndex = 51;
			this.buttonAllowFactoryCalibration.Text = "Allow Factory Calibration";
			this.buttonAllowFactoryCalibration.UseVisualStyleBackColor = true;
			this.buttonAllowFactoryCalibration.Click += new System.EventHandler(this.buttonAllowFactoryCalibration_Click);
			// 
			// buttonReadDirectory
			// 
			this.buttonReadDirectory.Location = new System.Drawing.Point(6, 69);
			this.buttonReadDirectory.Name = "buttonReadDirectory";
			this.buttonReadDirectory.Size = new System.Drawing.Size(172, 44);
			this.buttonReadDirectory.TabIndex = 48;
			this.buttonReadDirectory.Text = "Read File Store list";
			this.buttonReadDirectory.UseVisualStyleBackColor = true;
			this.buttonReadDirectory.Click += new System.EventHandler(this.buttonReadDirectory_Click);
			// 
			// buttonHighLevelFormat
			// 
			this.buttonHighLevelFormat.Location = new System.Drawing.Point(6, 19);
			this.buttonHighLevelFormat.Name = "buttonHighLevelFormat";
			this.buttonHighLevelFormat.Size = new System.Drawing.Size(172, 44);
			this.buttonHighLevelFormat.TabIndex = 46;
			this.buttonHighLevelFormat.Text = "Format File Store";
			this.buttonHighLevelFormat.UseVisualStyleBackColor = true;
			this.buttonHighLevelFormat.Click += new System.EventHandler(this.buttonHighLevelFormat_Click);
			// 
			// textBoxResult
			// 
			this.textBoxResult.Location = new System.Drawing.Point(15, 342);
			this.textBoxResult.Multiline = true;
			this.textBoxResult.Name = "textBoxResult";
			this.textBoxResult.ReadOnly = true;
			this.textBoxResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxResult.Size = new System.Drawing.Size(330, 164);
			this.textBoxResult.TabIndex = 46;
			// 
			// ctlHeader
			// 
			this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlHeader.Location = new System.Drawing.Point(0, 0);
			this.ctlHeader.Name = "ctlHeader";
			this.ctlHeader.Size = new System.Drawing.Size(577, 48);
			this.ctlHeader.TabIndex = 40;
			// 
			// UCService
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.textBoxResult);
			this.Controls.Add(this.groupBoxCommands);
			this.Controls.Add(this.ctlHeader);
			this.Name = "UCService";
			this.Size = new System.Drawing.Size(577, 554);
			this.Resize += new System.EventHandler(this.UCService_Resize);
			this.groupBoxCommands.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
}
