/*
 * Keeps the host-side copy of one instrument's data and moves it between the instrument, reached
 * through T1Dll, and files whose paths Configuration.Folders builds from SerialNo. The raw buffers
 * (StatusData, ConfigData, FeatureData and the rest) hold the bytes last read, loaded or about to
 * be sent. The Status, Config and Gastable objects hold the parsed forms. Most operations exist
 * twice: a blocking method that returns a result code, with -1 meaning failure, and a Begin method
 * that runs it on a worker thread and then raises a Completed event with that code. Every Begin
 * method uses the one _CommandThread slot. The online flag set by Open decides whether reads go to
 * the instrument or to the saved files, and CreateSnapshot gathers what is held into a timestamped
 * folder.
 */
using System;
using System.Text;
using Configuration;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;


namespace Tiger
{
    public class Instrument
    {
		/// <summary>
		/// Shared by every instance; used only by the methods that catch exceptions, so failures
		/// that are turned into -1 still leave a logged cause.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof( Instrument ) );

        /// <summary>
        /// _Status, _Config and _Gastable are created once here and never reassigned, so the
        /// Status, Config and Gastable getters always hand out the same objects. Reads and loads
        /// refill these objects in place.
        /// </summary>
        private Status _Status = new Status();
        private Config _Config = new Config();
        private Gastable _Gastable = new Gastable();
        /// <summary>
        /// Filled by ProcessFeatureData from a feature file on disk, not from the FeatureData
        /// buffer.
        /// </summary>
        public InstrumentLicence InstrumentLicence = new InstrumentLicence();

		private string _SerialNo;
		/// <summary>
		/// Meant for a UI action about to start a command. When a worker thread still holds
		/// _CommandThread, it shows the operation-in-progress message and returns true. Otherwise
		/// it returns false without showing anything.
		/// </summary>
		public bool IsBusy
		{
			get
			{
                if (_CommandThread != null)
                {
                    CubMessageBox.Show(Language.Operation_in_Progress, Global.AppName, MessageBoxButtons.OK);
                    return true;
                }
                return false;
			}
		}

		/// <summary>
		/// True while a command thread runs. Unlike IsBusy it shows no message, so it suits polling.
		/// </summary>
		public bool CommandRunning
		{
			get { return _CommandThread != null; }
		}

		/// <summary>
		/// Key passed to every Configuration.Folders path method in this class. It becomes null
		/// after Close, or after an online Open finds a different serial number on the connected
		/// instrument.
		/// </summary>
		public string SerialNo
		{
			get
			{
				return _SerialNo;
			}
			set
			{
				_SerialNo = value;
			}
		}

		/// <summary>
		/// Chosen by Open or OpenBegin. When true, the read methods ask the instrument. When false,
		/// ConfigRead, GastableRead, FeaturesRead, LogoRead, HandSRead and DatalogRead load the
		/// files saved for SerialNo. FirmwareRead, DirectoryRead, ErrorlogRead and FlowRead ignore
		/// it.
		/// </summary>
		public bool online = false;
		/// <summary>
		/// Raw byte buffers as last read, loaded or assigned. A null buffer is how the read methods
		/// signal failure, and how CreateSnapshot decides to skip an item.
		/// </summary>
		public byte[] StatusData;
        public byte[] FeatureData;
        public byte[] ConfigData;
        public byte[] LogoData;
		public byte[] HandSData;
		public byte[] DatalogData;
        public byte[] FirmwareData;
        /// <summary>
        /// Directory and error-log listings are kept as ASCII-decoded text rather than bytes.
        /// </summary>
        public string DirectoryData;
        public string ErrorlogData;
		public byte[] FlowData;

		#region Ping

		/// <summary>
		/// Static, so it needs no instance. It connects and pings, and returns the ping's code or
		/// the failure code.
		/// </summary>
		static public int Ping()
		{
			int result = 1;

			try
			{
				result = T1Dll.Connect();

				// A negative Connect result is returned unchanged, so a caller can tell a
				// connection failure apart from a ping result.
				if ( result < 0 )
				{
					return result;
				}

                result = T1Dll.Ping();
			}
			catch ( Exception E )
			{
				log.Error("Ping exception",E);
				// Any exception from either call is logged and becomes -1, so Ping never throws.
				result = -1;
				return result;
			}
		
			return result;
		}

		#endregion

        #region Open

        /// <summary>
        /// Worker thread of the command now running, or null. Each *Thread method clears it before
        /// raising its Completed event, so a handler can start the next command straight away.
        /// </summary>
        Thread _CommandThread;

        public event CommandCompletedHandler OpenCompleted;

        /// <summary>
        /// Stores the serial number and flag in fields before starting, because OpenThread takes no
        /// parameters and reads them back from SerialNo and online.
        /// </summary>
        public void OpenBegin(string serialNo, bool online)
        {
            // While another command thread is set, the request is dropped silently and no
            // Completed event follows. Callers that need to know should check IsBusy or
            // CommandRunning first. The same check guards every Begin method below.
            if (_CommandThread == null)
            {
                SerialNo = serialNo;
                this.online = online;
                _CommandThread = new Thread(OpenThread);
                _CommandThread.Start();
            }
        }

        private void OpenThread()
        {
            int result = Open(SerialNo, online);

            _CommandThread = null;

            // The event is raised on the worker thread, not on the thread that called OpenBegin,
            // so a handler that touches controls has to marshal back itself. This holds for every
            // Completed event in the class.
            if (OpenCompleted != null) OpenCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Online, it connects, reads and parses the status, then reconciles SerialNo with the
        /// serial the instrument reports. Offline, it loads the status file saved for serialNo. It
        /// returns 1, or -1 if anything throws.
        /// </summary>
        public int Open( string serialNo , bool online )
		{
			int result = 1;

			SerialNo = serialNo;
			this.online = online;

            // Cleared before the try, so a failed read, or a missing status file offline, leaves
            // null rather than the previous instrument's bytes.
            StatusData = null;

			try
			{
				if ( online )
				{
					// we need to connect
                    T1Dll.Connect();

                    // Any exception from reading or parsing the status falls to the catch below
                    // and yields -1.
                    StatusData = T1Dll.StatusRead();

                    // Must run before the serial comparison, because _Status.SerialNo is only
                    // filled by parsing StatusData.
                    ProcessStatus();

					// what do we know about this instrument?
					if ( SerialNo == null )
					{
						// we don't know
						SerialNo = _Status.SerialNo;
					}
					else if ( SerialNo != _Status.SerialNo )
					{
						// the user clicked the instrument, but the one connected has a different serial number, so we should reprobe
						SerialNo = null;
					}
				}
				else
				{
					// we aren't online
					ReadStatusFromFile();
				}
			}
			catch ( Exception E )
			{
				log.Error("Open exception",E);
				result = -1;
			}

			// A serial mismatch still returns 1. The only sign of it is SerialNo being null
			// afterwards.
			return result;
		}
		#endregion

        /// <summary>
        /// Only forgets the serial number. The buffers, the parsed objects and the online flag are
        /// kept, and the instrument is not contacted.
        /// </summary>
        public void Close()
        {
            SerialNo = null;
        }

		#region Status

		public Status Status
		{
			get
			{
			  return _Status;
			}
		}

        /// <summary>
        /// BinaryWriter.Write(byte[]) writes the bytes without a length prefix, so LoadStatus,
        /// which reads the whole file, gets the same bytes back. CreateSnapshot uses this for
        /// status.txt.
        /// </summary>
        public void SaveStatus(string filename)
        {
            BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
            writer.Write(StatusData);
            writer.Close();
        }

        /// <summary>
        /// The offline status source. It relies on SerialNo already being set, which Open does
        /// before calling it.
        /// </summary>
        private void ReadStatusFromFile()
        {
            string filename = Configuration.Folders.StatusFile(SerialNo);
            LoadStatus(filename);
        }

        /// <summary>
        /// When the file is missing, nothing changes: StatusData and the parsed Status keep their
        /// current values, and ProcessStatus is not run.
        /// </summary>
        public void LoadStatus(string filename)
        {
            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                // The whole file is read in one call, with its length cast to int.
                StatusData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
                ProcessStatus();
            }
        }
        #endregion

        #region Features
        /// <summary>
        /// Writes nothing while FeatureData is null. SaveStatus, SaveConfig and the other savers
        /// write whatever buffer they hold, and leave the null check to their callers.
        /// </summary>
        public void SaveFeatures(string filename)
        {
            if (FeatureData != null) {
                BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
                writer.Write(FeatureData);
                writer.Close();
            }
        }
        

        /// <summary>
        /// The offline source for FeaturesRead. A missing file leaves FeatureData unchanged.
        /// </summary>
        private void LoadFeatures()
        {
            string filename = Configuration.Folders.FeatureFile(SerialNo);
            LoadFeatures(filename);
        }

        /// <summary>
        /// Only the raw bytes are loaded. Licence parsing is a separate step, ProcessFeatureData.
        /// </summary>
        public void LoadFeatures(string filename)
        {
            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                FeatureData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
            }
        }
        #endregion

        #region Config

		public Config Config
		{
			get
			{
				return _Config;
			}
		}

        public void SaveConfig(string filename)
        {
            BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
            writer.Write(ConfigData);
            writer.Close();
        }

        /// <summary>
        /// After loading, the bytes are parsed into _Config through SetBin, so the Config property
        /// reflects the file. A missing file changes neither ConfigData nor _Config.
        /// </summary>
        public void LoadConfig(string filename)
        {
            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                ConfigData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
                _Config.SetBin(ConfigData);
            }
        }

        /// <summary>
        /// The offline source for ConfigRead, using the config file saved for SerialNo.
        /// </summary>
        private void LoadConfig()
        {
            LoadConfig( Configuration.Folders.ConfigFile( SerialNo ) );
        }

        public event CommandCompletedHandler ConfigWriteCompleted;

        public void ConfigWriteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(ConfigWriteThread);
                _CommandThread.Start();
            }
        }

        private void ConfigWriteThread()
        {
            int result = ConfigWrite();

            _CommandThread = null;

            if (ConfigWriteCompleted != null) ConfigWriteCompleted(this, new CommandCompletedArgs(result));
        }

        public int ConfigWrite()
        {
            // ConfigData is rebuilt from _Config first. Edits made through the Config property are
            // what gets sent, and a later snapshot saves the same bytes.
            ConfigData = _Config.GetBin();
            return T1Dll.ConfigWrite(ConfigData, ConfigData.Length);
        }

        public event CommandCompletedHandler ConfigReadCompleted;

        public void ConfigReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(ConfigReadThread);
                _CommandThread.Start();
            }
        }

        private void ConfigReadThread()
        {
            int result = ConfigRead();

            _CommandThread = null;

            if (ConfigReadCompleted != null) ConfigReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Returns 1 when ConfigData is non-null afterwards, otherwise -1.
        /// </summary>
        public int ConfigRead()
        {
            int result = 1;

            if (online)
            {
                ConfigData = T1Dll.ConfigRead();
                // SetBin runs only on data that arrived. A failed read returns -1 but leaves the
                // earlier parsed config in _Config.
                if (ConfigData != null) _Config.SetBin(ConfigData);
            }
            else
            {
                // Offline, success depends only on ConfigData being non-null after this call.
                // LoadConfig leaves ConfigData untouched when no saved file exists.
                LoadConfig();
            }

            if (ConfigData == null) result = -1;

            return result;
        }
        #endregion

        #region Gastable
        public Gastable Gastable
        {
            get
            {
                return _Gastable;
            }
        }

        /// <summary>
        /// Saving and loading delegate to the Gastable object's own ISG file handling. The main and
        /// additional tables are separate files.
        /// </summary>
        public void SaveGastable(string filename)
        {
            _Gastable.SaveISG(filename);
        }

        public void SaveAdditionalGastable(string filename)
        {
            _Gastable.SaveAdditionalISG(filename);
        }

        public void LoadGastable(string filename)
        {
            _Gastable.LoadISG(filename);
        }
        
        public void LoadAdditionalGastable(string filename)
        {
            _Gastable.LoadAdditionalISG(filename);
        }

        /// <summary>
        /// The offline source for GastableRead. It loads both the main and the additional table
        /// saved for SerialNo.
        /// </summary>
        private void LoadGastable()
        {
            LoadGastable(Configuration.Folders.GasTableFile(SerialNo));
            LoadAdditionalGastable(Configuration.Folders.AdditionalGasTableFile(SerialNo));
        }
        
        public event CommandCompletedHandler GastableWriteCompleted;

        public void GastableWriteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(GastableWriteThread);
                _CommandThread.Start();
            }
        }

        private void GastableWriteThread()
        {
            int result = GastableWrite();

            _CommandThread = null;

            if (GastableWriteCompleted != null) GastableWriteCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Picks the format version to send from the firmware version, sends the additional gas
        /// data as a file, then sends the main table. The return value is only the GasTableWrite
        /// result.
        /// </summary>
        public int GastableWrite()
        {
            // Whats the latest format?
            int nSupportedFileVersion = 2;
            int nWriteVersion = -1;

            //construct write version from status
            // if firmware version is up to 0.3.45, we must use Version 1
            // else use whatever the instruments latest version
            if (!(this.Status.Firmware > new Version(0, 3, 45)))
            {
                nWriteVersion = 1;
            }
            else
            {
                nWriteVersion = -1; //instrument latest

                // Only the newer-firmware branch caps the version at nSupportedFileVersion. The
                // older-firmware branch has already fixed it at 1.
                if (_Gastable.FileVersion > nSupportedFileVersion)
                {
                    //if the gastable entry is new, beyond what we understand to be the latest version,
                    // thes set us to the latest understood file version.
                    nWriteVersion = nSupportedFileVersion;
                }
            }

            byte[] data = _Gastable.GetAsInstrumentData(nWriteVersion);
            byte[] add = _Gastable.GetAddGasData();

            // Sent first, as a plain file named AddGas.asg, and only when there is additional
            // data. Its result is not checked or returned.
            if (add != null)
                T1Dll.FileWrite("AddGas.asg", add, add.Length);

            return T1Dll.GasTableWrite(data, data.Length);
        }

        public event CommandCompletedHandler GastableReadCompleted;

        public void GastableReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(GastableReadThread);
                _CommandThread.Start();
            }
        }

        private void GastableReadThread()
        {
            int result = GastableRead();

            _CommandThread = null;

            if (GastableReadCompleted != null) GastableReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Online, it fills _Gastable from the instrument's table and the AddGas.asg file. Offline,
        /// it loads the saved tables. It returns 1, or -1 only when the online table read yields
        /// null.
        /// </summary>
        public int GastableRead()
        {
            int result = 1;

            if (online)
            {
                byte[] data = T1Dll.GasTableRead();

                // Returning here skips the additional data too, so _Gastable keeps its previous
                // contents entirely.
                if (data == null)
                    return -1;

                _Gastable.SetFromInstrumentData(data);

                // The file result is passed on as is, including null; how SetGasAddData treats
                // that is up to it.
                byte[] add = T1Dll.FileRead("AddGas.asg");
                _Gastable.SetGasAddData(add);
            }
            else
            {
                // Offline the result is always 1, even if no saved table files exist.
                LoadGastable();
            }

            return result;
        }
        #endregion

        #region Features

        public event CommandCompletedHandler FeaturesWriteCompleted;

        public void FeaturesWriteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FeaturesWriteThread);
                _CommandThread.Start();
            }
        }

        private void FeaturesWriteThread()
        {
            int result = FeaturesWrite();

            _CommandThread = null;

            if (FeaturesWriteCompleted != null) FeaturesWriteCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Sends FeatureData as it stands, whether it came from FeaturesRead, LoadFeatures or the
        /// string overload.
        /// </summary>
        public int FeaturesWrite()
        {
            return T1Dll.FeatureWrite(FeatureData, FeatureData.Length);
        }

        public int FeaturesWrite(string featureData)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();

            // The ASCII encoder turns each non-ASCII character into '?', one byte per character;
            // for example, a three-character string becomes three bytes. The bytes replace
            // FeatureData before sending, so a later snapshot saves exactly what was written.
            FeatureData = encoding.GetBytes(featureData);

            return FeaturesWrite();
        }

        public event CommandCompletedHandler FeaturesReadCompleted;

        public void FeaturesReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FeaturesReadThread);
                _CommandThread.Start();
            }
        }

        private void FeaturesReadThread()
        {
            int result = FeaturesRead();

            _CommandThread = null;

            if (FeaturesReadCompleted != null) FeaturesReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Same pattern as ConfigRead: 1 when FeatureData is non-null afterwards, otherwise -1.
        /// Offline, an earlier buffer survives a missing file.
        /// </summary>
        public int FeaturesRead()
        {
            int result = 1;

            if (online)
            {
                FeatureData = T1Dll.FeatureRead();
            }
            else
            {
                LoadFeatures();
            }

            if (FeatureData == null) result = -1;

            return result;
        }
        #endregion

        public int AllowFactoryCalibration()
        {
            // Starts at -1 so that an exception from T1Dll, which is logged, reports failure
            // without throwing.
            int result = -1;

            try
            {
                result = T1Dll.AllowFactoryCalibration();
            }
            catch (Exception E)
            {
                log.Error("AllowFactoryCalibration exception", E);
            }

            return result;
        }

        /// <summary>
        /// Parses StatusData into _Status, then copies the parsed firmware version into _Config.
        /// Open and LoadStatus call it after every status they obtain. Callers that set StatusData
        /// themselves must call it too, or Status and Config keep the old values.
        /// </summary>
        public void ProcessStatus()
        {
            _Status.FromInstrumentData(StatusData);
            _Config.FirmwareVersion = _Status.Firmware;
        }

        /// <summary>
        /// Both firmware properties read the parsed status, so they only reflect an instrument
        /// after ProcessStatus has run.
        /// </summary>
        public string FirmwareVersion
        {
            get 
            { 
                return _Status.FirmwareVersion; 
            }
        }

        public Version Firmware
        {
            get
            {
                return _Status.Firmware;
            }
        }

        #region Licence

        /// <summary>
        /// Parses the licence from a file, not from FeatureData. After an online FeaturesRead, the
        /// new bytes only reach InstrumentLicence once they are saved to the file this reads.
        /// </summary>
        public void ProcessFeatureData(string filename)
        {
            this.InstrumentLicence.LoadFromFile(SerialNo, filename);
        }

        /// <summary>
        /// Uses the feature file saved for SerialNo, the same file LoadFeatures reads offline.
        /// </summary>
        public void ProcessFeatureData() 
        {
            ProcessFeatureData(Configuration.Folders.FeatureFile(SerialNo ) );
        }

        #endregion

        #region Logo

        public void SaveLogo(string filename)
        {
            BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
            writer.Write(LogoData);
            writer.Close();
        }

        /// <summary>
        /// The offline source for LogoRead. A missing file leaves LogoData as it was.
        /// </summary>
        private void LoadLogo()
        {
            string filename = Configuration.Folders.LogoFile(SerialNo);

            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                LogoData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
            }
        }

        public void SaveFirmware(string filename)
        {
            BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
            writer.Write(FirmwareData);
            writer.Close();
        }

        /// <summary>
        /// Reads the firmware image saved for SerialNo into FirmwareData when that file exists.
        /// </summary>
        private void LoadFirmware()
        {
            string filename = Configuration.Folders.FirmwareFile(SerialNo);

            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                FirmwareData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
            }
        }
        #endregion

        #region Logo
        public event CommandCompletedHandler LogoWriteCompleted;

        public void LogoWriteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(LogoWriteThread);
                _CommandThread.Start();
            }
        }

        private void LogoWriteThread()
        {
            int result = LogoWrite();

            _CommandThread = null;

            if (LogoWriteCompleted != null) LogoWriteCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Sends whatever LogoData holds, whether set by LogoLoad, LogoRead or a saved file.
        /// </summary>
        public int LogoWrite()
        {
             return T1Dll.LogoWrite(LogoData, LogoData.Length);
        }

        public event CommandCompletedHandler LogoReadCompleted;

        public void LogoReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(LogoReadThread);
                _CommandThread.Start();
            }
        }

        private void LogoReadThread()
        {
            int result = LogoRead();

            _CommandThread = null;

            if (LogoReadCompleted != null) LogoReadCompleted(this, new CommandCompletedArgs(result));
        }

        public int LogoRead()
        {
            int result = 1;
            if (online)
            {
                LogoData = T1Dll.LogoRead();
            }
            else
            {
                LoadLogo();
            }
            // As with config and features, offline success can come from a LogoData value held
            // before the call.
            if (LogoData == null) result = -1;
            return result;
        }

        /// <summary>
        /// Keeps a reference to the caller's array rather than a copy, so later changes to that
        /// array show up in what LogoWrite sends and what a snapshot saves.
        /// </summary>
        public void LogoLoad(byte[] data)
        {
            LogoData = data;
        }
        #endregion

        #region Firmware
        public event CommandCompletedHandler FirmwareWriteCompleted;

        public void FirmwareWriteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FirmwareWriteThread);
                _CommandThread.Start();
            }
        }

        /// <summary>
        /// Deletes the instrument's datalog and waits three seconds before sending firmware. The
        /// datalog delete result is overwritten, so the Completed event reports only the firmware
        /// write.
        /// </summary>
        private void FirmwareWriteThread()
        {
            int result = DatalogDelete();
            Thread.Sleep(3000);
            result = FirmwareWrite();
            _CommandThread = null;

            if (FirmwareWriteCompleted != null) FirmwareWriteCompleted(this, new CommandCompletedArgs(result));
        }

        public int FirmwareWrite()
        {
            return T1Dll.FirmwareWrite(FirmwareData, FirmwareData.Length);
        }

        public event CommandCompletedHandler FirmwareReadCompleted;

        public void FirmwareReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FirmwareReadThread);
                _CommandThread.Start();
            }
        }

        private void FirmwareReadThread()
        {
            int result = FirmwareRead();

            _CommandThread = null;

            if (FirmwareReadCompleted != null) FirmwareReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Always asks the instrument, whatever the online flag, and returns -1 when no image comes
        /// back.
        /// </summary>
        public int FirmwareRead()
        {
            int result = 1;

            FirmwareData = T1Dll.FirmwareRead();

            if (FirmwareData == null) result = -1;

            return result;
        }

        /// <summary>
        /// Loads an image from a file the caller chooses, ready for FirmwareWrite. A missing file
        /// leaves FirmwareData unchanged.
        /// </summary>
        public void FirmwareLoad(string filename)
        {
            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                FirmwareData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
            }
        }
        #endregion

        /// <summary>
        /// Deletes a file on the instrument; the T1Dll result is discarded.
        /// </summary>
        public void FileDelete(string file)
        {
            T1Dll.FileDelete(file);
        }

        #region HANDS
        public void SaveHandS(string filename)
        {
            BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
            writer.Write(HandSData);
            writer.Close();
        }

        /// <summary>
        /// Unlike the config, feature and logo loaders, this clears the buffer first. A missing
        /// file therefore leaves null, and HandSRead reports -1 instead of reusing older data.
        /// </summary>
        public void LoadHandS(string filename)
        {
            HandSData = null;

            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                HandSData = reader.ReadBytes((int)reader.BaseStream.Length);

                reader.Close();
            }
        }

        private void LoadHandS()
        {
            LoadHandS( Configuration.Folders.HandSFile( SerialNo ) );
        }

        public event CommandCompletedHandler HandSReadCompleted;

        public void HandSReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(HandSReadThread);
                _CommandThread.Start();
            }
        }

        private void HandSReadThread()
        {
            int result = HandSRead();

            _CommandThread = null;

            if (HandSReadCompleted != null) HandSReadCompleted(this, new CommandCompletedArgs(result));
        }

        public int HandSRead()
        {
            int result = 1;

            if (online)
            {
                HandSData = T1Dll.HandSRead();
            }
            else
            {
                LoadHandS();
            }

            if (HandSData == null) result = -1;

            return result;
        }

        public event CommandCompletedHandler HandSDeleteCompleted;

        public void HandSDeleteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(HandSDeleteThread);
                _CommandThread.Start();
            }
        }

        private void HandSDeleteThread()
        {
            int result = HandSDelete();

            _CommandThread = null;

            if (HandSDeleteCompleted != null) HandSDeleteCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Deletes on the instrument only. The H and S file saved locally for SerialNo stays until
        /// DeleteLastKnownFiles removes it.
        /// </summary>
        public int HandSDelete()
        {
            return T1Dll.HandSDelete();
        }

        #endregion

        #region Factory Calibration

        public event CommandCompletedHandler ReadFactoryCalCompleted;

        public void ReadFactoryCalBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FactoryCalReadThread);
                _CommandThread.Start();

            }
        }

        /// <summary>
        /// Online, the local copy is deleted first, so a failed read leaves no saved file and a
        /// snapshot will not pick up a copy from an earlier session. Offline, the saved copy is
        /// the read.
        /// </summary>
        private void FactoryCalReadThread()
        {
            // The same steps are used by the user, select and flow calibration threads, each with
            // its own local path and instrument file name.
            if (online && File.Exists(Configuration.Folders.FactoryCalFile(SerialNo)))
            {
                File.Delete(Configuration.Folders.FactoryCalFile(SerialNo));
            }

            // Offline, no instrument read is attempted, so the result comes only from whether a
            // saved copy exists.
            byte[] factoryData = online ? T1Dll.FileRead("Factory.isc") : null;
            int result = 1;
            if (factoryData == null)
            {
                // Online with a failed read, the copy was just deleted, so this gives -1. Offline
                // with a saved copy from before, it gives 1, and without one, -1.
                result = File.Exists(Configuration.Folders.FactoryCalFile(SerialNo)) ? 1 : -1;
            }
            else
            {
                // A successful read overwrites the local copy. Unlike other reads here, the bytes
                // are kept only in this file, not in a field.
                BinaryWriter writer = new BinaryWriter(File.Open(Configuration.Folders.FactoryCalFile(SerialNo), FileMode.Create));
                writer.Write(factoryData);
                writer.Close();
            }

            // There is no catch in these calibration threads, so _CommandThread is cleared here
            // only when the file steps and the read complete without throwing.
            _CommandThread = null;

            if (ReadFactoryCalCompleted != null) ReadFactoryCalCompleted(this, new CommandCompletedArgs(result));

        }

        /// <summary>
        /// File.Copy without the overwrite argument throws if the destination already exists.
        /// CreateSnapshot calls it only into a folder it has just created.
        /// </summary>
        public void CopyFactoryCal(string snapshot)
        {
            string fileName = Configuration.Folders.FactoryCalFile(SerialNo);
            if (File.Exists(fileName))
            {
                File.Copy(fileName, Path.Combine(snapshot, "Factory.isc"));
            }
        }
        #endregion

        #region User Calibration

        public event CommandCompletedHandler ReadUserCalCompleted;

        public void ReadUserCalBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(UserCalReadThread);
                _CommandThread.Start();

            }
        }

        /// <summary>
        /// Online, the local copy is deleted first, so a failed read leaves no saved file and a
        /// snapshot will not pick up a copy from an earlier session. Offline, the saved copy is
        /// the read.
        /// </summary>
        private void UserCalReadThread()
        {

            // Same steps as the factory calibration thread, using the user calibration path and
            // user.isc.
            if (online && File.Exists(Configuration.Folders.UserCalFile(SerialNo)))
            {
                File.Delete(Configuration.Folders.UserCalFile(SerialNo));
            }

            byte[] userData = online ? T1Dll.FileRead("user.isc") : null;
            int result = 1;
            if (userData == null)
            {
                result = File.Exists(Configuration.Folders.UserCalFile(SerialNo)) ? 1 : -1;
            }
            else
            {
                BinaryWriter writer = new BinaryWriter(File.Open(Configuration.Folders.UserCalFile(SerialNo), FileMode.Create));
                writer.Write(userData);
                writer.Close();
            }

            _CommandThread = null;

            if (ReadUserCalCompleted != null) ReadUserCalCompleted(this, new CommandCompletedArgs(result));

        }

        public void CopyUserCal(string snapshot)
        {
            string fileName = Configuration.Folders.UserCalFile(SerialNo);
            if (File.Exists(fileName))
            {
                File.Copy(fileName, Path.Combine(snapshot, "user.isc"));
            }
        }
        #endregion

        #region Select Calibration

        public event CommandCompletedHandler ReadSelectCalCompleted;

        public void ReadSelectCalBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(SelectCalReadThread);
                _CommandThread.Start();

            }
        }

        /// <summary>
        /// Online, the local copy is deleted first, so a failed read leaves no saved file and a
        /// snapshot will not pick up a copy from an earlier session. Offline, the saved copy is
        /// the read.
        /// </summary>
        private void SelectCalReadThread()
        {

            // Same steps as the factory calibration thread, using the select calibration path and
            // select.isc.
            if (online && File.Exists(Configuration.Folders.SelectCalFile(SerialNo)))
            {
                File.Delete(Configuration.Folders.SelectCalFile(SerialNo));
            }

            byte[] selectData = online ? T1Dll.FileRead("select.isc") : null;
            int result = 1;
            if (selectData == null)
            {
                result = File.Exists(Configuration.Folders.SelectCalFile(SerialNo)) ? 1 : -1;
            }
            else
            {
                BinaryWriter writer = new BinaryWriter(File.Open(Configuration.Folders.SelectCalFile(SerialNo), FileMode.Create));
                writer.Write(selectData);
                writer.Close();
            }

            _CommandThread = null;

            if (ReadSelectCalCompleted != null) ReadSelectCalCompleted(this, new CommandCompletedArgs(result));

        }

        public void CopySelectCal(string snapshot)
        {
            string fileName = Configuration.Folders.SelectCalFile(SerialNo);
            if (File.Exists(fileName))
            {
                File.Copy(fileName, Path.Combine(snapshot, "select.isc"));
            }
        }
        #endregion

        #region Flow Calibration

        public event CommandCompletedHandler ReadFlowCalCompleted;

        public void ReadFlowCalBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FlowCalReadThread);
                _CommandThread.Start();

            }
        }

        /// <summary>
        /// Online, the local copy is deleted first, so a failed read leaves no saved file and a
        /// snapshot will not pick up a copy from an earlier session. Offline, the saved copy is
        /// the read.
        /// </summary>
        private void FlowCalReadThread()
        {

            // Same steps as the factory calibration thread, using the flow calibration path and
            // Flow.isc.
            if (online && File.Exists(Configuration.Folders.FlowCalFile(SerialNo)))
            {
                File.Delete(Configuration.Folders.FlowCalFile(SerialNo));
            }

            byte[] flowData = online ? T1Dll.FileRead("Flow.isc") : null;
            int result = 1;
            if (flowData == null)
            {
                result = File.Exists(Configuration.Folders.FlowCalFile(SerialNo)) ? 1 : -1;
            }
            else
            {
                BinaryWriter writer = new BinaryWriter(File.Open(Configuration.Folders.FlowCalFile(SerialNo), FileMode.Create));
                writer.Write(flowData);
                writer.Close();
            }

            _CommandThread = null;

            if (ReadFlowCalCompleted != null) ReadFlowCalCompleted(this, new CommandCompletedArgs(result));

        }

        public void CopyFlowCal(string snapshot)
        {
            string fileName = Configuration.Folders.FlowCalFile(SerialNo);
            if (File.Exists(fileName))
            {
                File.Copy(fileName, Path.Combine(snapshot, "Flow.isc"));
            }
        }
        #endregion

        #region Datalog

        public void SaveDatalog(string filename)
        {
            BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create));
            writer.Write(DatalogData);
            writer.Close();
        }

        /// <summary>
        /// Clears DatalogData first, so a missing file makes DatalogRead report -1.
        /// </summary>
        public void LoadDatalog(string filename)
        {
            DatalogData = null;

            if (File.Exists(filename))
            {
                BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open));
                DatalogData = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
            }
        }

        private void LoadDatalog()
        {
            LoadDatalog(Configuration.Folders.DatalogFile(SerialNo));
        }

        public event CommandCompletedHandler DatalogReadCompleted;

        public void DatalogReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(DatalogReadThread);
                _CommandThread.Start();
            }
        }

        private void DatalogReadThread()
        {
            int result = DatalogRead();

            _CommandThread = null;

            if (DatalogReadCompleted != null) DatalogReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Online it reads the instrument's datalog, and offline the saved file. It returns -1 when
        /// DatalogData ends up null.
        /// </summary>
        public int DatalogRead()
        {
            int result = 1;

            if (online)
            {
                DatalogData = T1Dll.DatalogRead();
            }
            else
            {
                LoadDatalog();
            }

            if (DatalogData == null) result = -1;

            return result;
        }

        public event CommandCompletedHandler DatalogDeleteCompleted;

        public void DatalogDeleteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(DatalogDeleteThread);
                _CommandThread.Start();
            }
        }

        private void DatalogDeleteThread()
        {
            int result = DatalogDelete();

            _CommandThread = null;

            if (DatalogDeleteCompleted != null) DatalogDeleteCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Deletes the datalog on the instrument. FirmwareWriteThread also calls it, before sending
        /// the firmware image.
        /// </summary>
        public int DatalogDelete()
        {
            return T1Dll.DatalogDelete();
        }

        #endregion

        #region Disk Utilities

        public event CommandCompletedHandler DirectoryReadCompleted;

        public void DirectoryBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(DirectoryReadThread);
                _CommandThread.Start();
            }
        }

        private void DirectoryReadThread()
        {
            int result = DirectoryRead();

            _CommandThread = null;

            if (DirectoryReadCompleted != null) DirectoryReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// The listing is decoded as ASCII. A null return from T1Dll makes GetString throw, and
        /// that exception, like any other, is caught and turns into a null DirectoryData and -1.
        /// </summary>
        public int DirectoryRead()
        {
            int result = 1;

            try
            {
                DirectoryData = System.Text.Encoding.ASCII.GetString(T1Dll.DirectoryRead());
            }
            catch
            {
                DirectoryData = null;
            }

            if (DirectoryData == null) result = -1;

            return result;
        }

        public event CommandCompletedHandler HighLevelFormatCompleted;

        public void HighLevelFormatBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(HighLevelFormatThread);
                _CommandThread.Start();
            }
        }

        private void HighLevelFormatThread()
        {
            int result = HighLevelFormat();

            _CommandThread = null;

            if (HighLevelFormatCompleted != null) HighLevelFormatCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// The format methods and ErrorlogDelete preset -1, so an exception becomes a logged
        /// failure. Otherwise they return T1Dll's own code unchanged.
        /// </summary>
        public int HighLevelFormat()
        {
            int result = -1;

            try
            {
                result = T1Dll.HighLevelFormat();
            }
            catch (Exception E)
            {
                log.Error("HighLevelFormat exception", E);
            }

            return result;
        }

        public event CommandCompletedHandler LowLevelFormatCompleted;

        public void LowLevelFormatBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(LowLevelFormatThread);
                _CommandThread.Start();
            }
        }

        private void LowLevelFormatThread()
        {
            int result = LowLevelFormat();

            _CommandThread = null;

            if (LowLevelFormatCompleted != null) LowLevelFormatCompleted(this, new CommandCompletedArgs(result));
        }

        public int LowLevelFormat()
        {
            int result = -1;

            try
            {
                result = T1Dll.LowLevelFormat();
            }
            catch (Exception E)
            {
                log.Error("LowLevelFormat exception", E);
            }

            return result;
        }

        public event CommandCompletedHandler CheckDiskCompleted;

        public void CheckDiskBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(CheckDiskThread);
                _CommandThread.Start();
            }
        }

        private void CheckDiskThread()
        {
            int result = CheckDisk();

            _CommandThread = null;

            if (CheckDiskCompleted != null) CheckDiskCompleted(this, new CommandCompletedArgs(result));
        }

        public int CheckDisk()
        {
            int result = -1;

            try
            {
                result = T1Dll.CheckDisk();
            }
            catch (Exception E)
            {
                log.Error("CheckDisk exception", E);
            }

            return result;
        }

        #endregion

        #region Errorlog
        public event CommandCompletedHandler ErrorlogReadCompleted;

        public void ErrorlogReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(ErrorlogReadThread);
                _CommandThread.Start();
            }
        }

        private void ErrorlogReadThread()
        {
            int result = ErrorlogRead();

            _CommandThread = null;

            if (ErrorlogReadCompleted != null) ErrorlogReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Same decoding and failure handling as DirectoryRead, but the caught exception is not
        /// logged.
        /// </summary>
        public int ErrorlogRead()
        {
            int result = 1;

            try
            {
                ErrorlogData = System.Text.Encoding.ASCII.GetString(T1Dll.ErrorlogRead());
            }
            catch
            {
                ErrorlogData = null;
            }

            if (ErrorlogData == null) result = -1;

            return result;
        }

        public event CommandCompletedHandler ErrorlogDeleteCompleted;

        public void ErrorlogDeleteBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(ErrorlogDeleteThread);
                _CommandThread.Start();
            }
        }

        private void ErrorlogDeleteThread()
        {
            int result = ErrorlogDelete();

            _CommandThread = null;

            if (ErrorlogDeleteCompleted != null) ErrorlogDeleteCompleted(this, new CommandCompletedArgs(result));
        }

        public int ErrorlogDelete()
        {
            int result = -1;

            try
            {
                result = T1Dll.ErrorlogDelete();
            }
            catch (Exception E)
            {
                log.Error("ErrorlogDelete exception", E);
            }

            return result;
        }
        #endregion

        #region Flow

        public event CommandCompletedHandler FlowReadCompleted;

        public void FlowReadBegin()
        {
            if (_CommandThread == null)
            {
                _CommandThread = new Thread(FlowReadThread);
                _CommandThread.Start();
            }
        }

        private void FlowReadThread()
        {
            int result = FlowRead();

            _CommandThread = null;

            if (FlowReadCompleted != null) FlowReadCompleted(this, new CommandCompletedArgs(result));
        }

        /// <summary>
        /// Always reads from the instrument. FlowData is not saved by CreateSnapshot or touched by
        /// the file helpers below.
        /// </summary>
        public int FlowRead()
        {
            int result = 1;

            try
            {
                FlowData = T1Dll.FlowRead();
            }
            catch
            {
                FlowData = null;
            }

            if (FlowData == null) result = -1;

            return result;
        }
        #endregion

        #region files
        /// <summary>
        /// Checks existence first, so a file that is already gone is simply skipped.
        /// </summary>
        private void DeleteIfExists(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>
        /// Delete this instruments last known status, features, config, logo, gastable, datalog and handS
        /// </summary>
        public void DeleteLastKnownFiles()
        {
            // The additional gas table, the firmware file and the calibration copies are not among
            // these, so they remain after this call.
            DeleteIfExists(Configuration.Folders.StatusFile(SerialNo));
            DeleteIfExists(Configuration.Folders.FeatureFile(SerialNo));
            DeleteIfExists(Configuration.Folders.ConfigFile(SerialNo));
            DeleteIfExists(Configuration.Folders.LogoFile(SerialNo));
            DeleteIfExists(Configuration.Folders.GasTableFile(SerialNo));
            DeleteIfExists(Configuration.Folders.DatalogFile(SerialNo));
            DeleteIfExists(Configuration.Folders.HandSFile(SerialNo));
        }

        /// <summary>
        /// Removes only the local datalog file; the instrument's datalog is unaffected.
        /// </summary>
        public void DeleteDatalogs()
        {
            DeleteIfExists(Configuration.Folders.DatalogFile(SerialNo));
        }

        #endregion

        #region Snapshot

        /// <summary>
        /// Builds a new folder under this instrument's snapshots root and writes into it every item
        /// held at the time. It returns false only when that folder already exists.
        /// </summary>
        public bool CreateSnapshot()
        {
            // create folder
            string snapshot_root = Path.Combine( Configuration.Folders.SnapshotsRoot( SerialNo ) , DateTime.Now.ToString( "dd MMM yyyy HHmmss" ));
            // The folder is named from local time to the second, using the current culture's month
            // abbreviation. A second snapshot in the same second finds the folder and returns
            // false without writing anything.
            if ( Directory.Exists( snapshot_root ) )
            {
                return false;
            }
            Directory.CreateDirectory(snapshot_root);

            // copy cals from device
            CopyFactoryCal(snapshot_root);
            // The calibration files are copied from the saved copies the read threads leave, not
            // read from the instrument. Online, a copy is present only if this session's read
            // succeeded.
            CopyUserCal(snapshot_root);
            CopyFlowCal(snapshot_root);
            CopySelectCal(snapshot_root);

            // save feature data
            if (FeatureData != null)
            {
                string path = Path.Combine(snapshot_root, "features.isu");
                SaveFeatures(path);
            }

            // save logo
            if ( LogoData != null )
            {
                string path = Path.Combine(snapshot_root, "logo.bmp");
                SaveLogo(path);
            }

            // save firmware
            if (FirmwareData != null)
            {
                string path = Path.Combine(snapshot_root, "firmware.isf");
                SaveFirmware(path);
            }

            // save status
            if (Status != null && StatusData != null)
            {
                // Written as the raw status bytes via SaveStatus, despite the .txt name.
                string path = Path.Combine(snapshot_root, "status.txt");
                SaveStatus(path);
            }

            // save config
            if (ConfigData != null)
            {
                string path = Path.Combine(snapshot_root, "config.iss");
                SaveConfig(path);
            }

            // save gastable
            if (Gastable.Valid)
            {
                // The additional table is saved only alongside a valid main table, never on its
                // own.
                string path = Path.Combine(snapshot_root, "gastable.isg");
                SaveGastable(path);

                path = Path.Combine(snapshot_root, "AddGas.asg");
                SaveAdditionalGastable(path);
            }

            // save datalog
            if (DatalogData != null)
            {
                string path = Path.Combine(snapshot_root, "datalog.isd");
                SaveDatalog(path);
            }

            // save HANDS
            if (HandSData != null)
            {
                string path = Path.Combine(snapshot_root, "hand.csv");
                SaveHandS(path);
            }

            // Returns true even when every buffer was null and the folder holds only calibration
            // copies, or nothing.
            return true;
		}

        /// <summary>
        /// Copies the logo, gas table and config from a snapshot folder into one shared Default
        /// folder under the instruments root, which is not tied to SerialNo.
        /// </summary>
        public void CreateDefault(string snapshot_diry)
        {
            string defaultDiry = Path.Combine(Folders._InstrumentsRoot, "Default");
            if ( !Directory.Exists( defaultDiry ) )
            {
                Directory.CreateDirectory( defaultDiry );
            }
            string src = Path.Combine(snapshot_diry, "logo.bmp");
            string dst = Path.Combine(defaultDiry, "logo.bmp");
            if ( File.Exists( src ) )
            {
                // Overwrite is true, so the Default copy always follows the latest snapshot given.
                // A file missing from the snapshot leaves any older Default copy in place.
                File.Copy( src , dst , true );
            }

            src = Path.Combine(snapshot_diry, "gastable.isg");
            dst = Path.Combine(defaultDiry, "gastable.isg");
            if (File.Exists(src))
            {
                File.Copy(src, dst, true);
            }

            src = Path.Combine(snapshot_diry, "config.iss");
            dst = Path.Combine(defaultDiry, "config.iss");
            if (File.Exists(src))
            {
                File.Copy(src, dst, true);
            }
        }


        #endregion
    }
}
