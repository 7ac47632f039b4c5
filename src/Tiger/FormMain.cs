/*
 * Runs the main window: a navigator tree picks which docked view in panelBody is shown, and T1Dll
 * callbacks drive the status strip. Reading an instrument is a chain of asynchronous steps run by
 * Controller. Each step stores the next state in _NextControllerState and starts a read. Its
 * completion handler, marshalled to the UI thread, saves the data, adds a tree node and calls
 * Controller again. Node names hold a routing key, then a serial and other keys after commas,
 * which treeViewNavigator_AfterSelect splits to choose a view. DeviceDetector, fed through
 * WndProc, reports device arrival and removal.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using Tiger.Properties;
using System.Drawing.Imaging;
using System.Text;

namespace Tiger
{
    /// <summary>
    /// Tiger.
    /// </summary>
    public partial class FormMain : Form, ILockableForm
    {
        #region linkage

        /// <summary>
        /// Delegates handed to T1Dll.InitWithCallback. They are kept in fields so the callbacks
        /// stay referenced for the form's whole lifetime, not only while the constructor runs.
        /// </summary>
        T1Dll.LogCommandDelegate OnLogCommand;
        T1Dll.LogAppendDelegate OnLogAppend;
        T1Dll.StatusDelegate OnStatus;
        T1Dll.ProgressDelegate OnProgress;

        #endregion

        #region controls

        /// <summary>
        /// Each view below is created once in the constructor, parented to panelBody, docked to
        /// fill it and hidden. ChangeView then shows one at a time after HideViews has hidden them
        /// all.
        /// </summary>
        CtlHome homeControl;

        CtlConnect connectControl;

        CtlInstrument instrumentControl;

        CtlSummary summaryControl;

        CtlConfig configControl;

        CtlDatalog datalogControl;

        CtlHandS handsControl;

        CtlGasTable gasTableControl;

        CtlHelp helpControl;

        CtlFirmware firmwareControl;

        CtlLogo logoControl;

        CtlCalibration calibrationControl;

        CtlFeature featureControl;

        UCSessions _SessionsView;

        UCDebug _DebugView;

        UCSnapshots _Snapshot;

        UCService _ServiceView;
        /// <summary>
        /// One UCSnapshots view per instrument serial, created on demand by LoadSnapshots and found
        /// by GetSnapshot. HideViews and the device arrival and removal handlers go through every
        /// entry.
        /// </summary>
        ArrayList _Snapshots;


        private static readonly ILog log = LogManager.GetLogger(typeof(FormMain));

        //Process state variables

        enum ControllerState { None, InstrumentTreeOpen, InstrumentTreeLoadFeatures, InstrumentTreeLoadConfig, InstrumentTreeLoadLogo, InstrumentTreeLoadGastable, InstrumentTreeViewFirmware,
            InstrumentTreeLoadDatalog, InstrumentTreeLoadFactory, InstrumentTreeLoadUser, InstrumentTreeLoadSelect, InstrumentTreeLoadFlow,  InstrumentTreeViewService,
            InstrumentTreeViewSnapshots, InstrumentTreeAskSnapshot, InstrumentTreeFirmwareSnapped, InstrumentTreeReViewSnapshots, InstrumentTreeViewSummary, InstrumentTreeLoadHandS}

        /// <summary>
        /// The step Controller runs on its next call. It is static, so every FormMain instance
        /// shares it. Each case sets it before starting its work, because that work ends by calling
        /// Controller again. None and InstrumentTreeReViewSnapshots do nothing, which ends the
        /// chain.
        /// </summary>
        static ControllerState _NextControllerState = ControllerState.None;
        #endregion

        #region Private fields

        /// <summary>
        /// When false, LoadSnapshots does nothing and the reader chain goes from the service step
        /// straight to the summary, skipping the snapshot steps.
        /// </summary>
        private bool _AllowSnapshots = true;
        /// <summary>
        /// Arguments of the current ReadAll, read by the open step. A null serial, as sent by a
        /// Read from the top Connect node, is passed to OpenBegin as it is.
        /// </summary>
        static string _SelectedSerialNo = null;
        static bool _SelectedOnline = true;
        /// <summary>
        /// Created last in the constructor. WndProc forwards every window message to it, and it
        /// raises DeviceArrived and DeviceRemoved.
        /// </summary>
        private DeviceDetector mDetector;
        private string _OpenInstrumentSerialNo;
        /// <summary>
        /// True while a device is attached. It is set from the Ping at start-up and then by
        /// detector events. LoadSnapshots and UpdateInstrumentList use it to tell views whether the
        /// device is there.
        /// </summary>
        private bool _device_present;
        /// <summary>
        /// Set by the AskSnapshot step to the serial's snapshot folder and to a new time-stamped
        /// folder beneath it.
        /// </summary>
        private static string snapshotsRoot;
        private static string snapshotRoot;

        #endregion

        /// <summary>
        /// Builds every view before anything that uses them. NavigatorLoad fills connectControl,
        /// and the device handlers call into connectControl, instrumentControl and _Snapshots, so
        /// all of these must exist before those calls.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            Global.FormMain = this;
            _Snapshots = new ArrayList();

            // Restores the saved window position and size. StartPosition must be Manual, or the
            // form ignores Location when first shown. A NullReferenceException from the settings
            // is swallowed, and the designer's defaults stay.
            try
            {
                Point MyLocation = Settings.Default.WindowLocation;
                Size MySize = Settings.Default.WindowSize;
 
                this.StartPosition = FormStartPosition.Manual;
                this.Location = MyLocation;
                this.Size = MySize;
           }
            
            catch (NullReferenceException)
            {
                // Failed to load last window position.  No problem, we'll use default settings.
            }

            _DebugView = new UCDebug();
            _DebugView.Parent = panelBody;
            _DebugView.Hide();
            _DebugView.Dock = System.Windows.Forms.DockStyle.Fill;


            Global._TEvent.Raise(new TEventArgs("Initializing"));


            Global.SoftwareLicence = new SoftwareLicence();
            // The licence is loaded before any code that asks
            // Global.SoftwareLicence.FeatureEnabled, such as the wrong-model, logo and service
            // checks in the reader chain.
            Global.SoftwareLicence.LoadFromFile(Settings.Default.UserId, "licence.isu");

            panelTitle.Visible = false;

            // button1 opens the feature management dialog for a fixed serial number and is kept
            // hidden.
            button1.Visible = false;

            // Instruments lives under the current working directory, while logs go beside the
            // executable. The folder is created here because NavigatorLoad enumerates it, and
            // GetDirectories throws DirectoryNotFoundException when the folder is absent.
            // CreateDirectory does nothing if the folder already exists.
            Configuration.Folders._InstrumentsRoot = System.IO.Path.Combine(Environment.CurrentDirectory, "Instruments");
            Configuration.Folders.LogRoot = Path.GetDirectoryName(Application.ExecutablePath);

            System.IO.Directory.CreateDirectory(Configuration.Folders._InstrumentsRoot);

            homeControl = new CtlHome();
            homeControl.Parent = panelBody;
            homeControl.Dock = DockStyle.Fill;
            homeControl.Hide();

            connectControl = new CtlConnect();
            connectControl.Parent = panelBody;
            connectControl.Dock = DockStyle.Fill;
            connectControl.Hide();
            // The connect view's Read and Skip buttons start the reader chain, and its delete
            // button rebuilds the navigator.
            connectControl.connectEvent += new ConnectEventHandler(connectControl_connectEvent);
            connectControl.deleteEvent += new DeleteEventHandler(connectControl_deleteEvent);

            instrumentControl = new CtlInstrument();
            instrumentControl.Parent = panelBody;
            instrumentControl.Dock = DockStyle.Fill;
            instrumentControl.Hide();
            // A snapshot request from the instrument view only rebuilds the snapshot nodes,
            // through NewSnapshot.
            instrumentControl.SnapshotEvent += new SnapShotEventHandler(instrumentControl_SnapshotEvent);

            summaryControl = new CtlSummary();
            summaryControl.Parent = panelBody;
            summaryControl.Dock = DockStyle.Fill;
            summaryControl.Hide();

            configControl = new CtlConfig();
            configControl.Parent = panelBody;
            configControl.Dock = DockStyle.Fill;
            configControl.Hide();


            datalogControl = new CtlDatalog();
            datalogControl.Parent = panelBody;
            datalogControl.Hide();
            datalogControl.Dock = DockStyle.Fill;

            handsControl = new CtlHandS();
            handsControl.Parent = panelBody;
            handsControl.Hide();
            handsControl.Dock = DockStyle.Fill;

            gasTableControl = new CtlGasTable();
            gasTableControl.Parent = panelBody;
            gasTableControl.Hide();
            gasTableControl.Dock = DockStyle.Fill;

            helpControl = new CtlHelp();
            helpControl.Parent = panelBody;
            helpControl.Dock = DockStyle.Fill;
            helpControl.Hide();

            firmwareControl = new CtlFirmware();
            firmwareControl.Parent = panelBody;
            firmwareControl.Hide();
            firmwareControl.Dock = DockStyle.Fill;

            logoControl = new CtlLogo();
            logoControl.Parent = panelBody;
            logoControl.Hide();
            logoControl.Dock = DockStyle.Fill;

            calibrationControl = new CtlCalibration();
            calibrationControl.Parent = panelBody;
            calibrationControl.Hide();
            calibrationControl.Dock = DockStyle.Fill;
            // Raised when the user writes a calibration; calibrationControl_calibrationEvent sends
            // it to the instrument.
            calibrationControl.calibrationEvent += new CalibrationEventHandler(calibrationControl_calibrationEvent);

            featureControl = new CtlFeature();
            featureControl.Parent = panelBody;
            featureControl.Hide();
            featureControl.Dock = DockStyle.Fill;
            // A feature change re-applies the feature mask to the configuration view so that the
            // two stay in step.
            featureControl.FeatureEvent += new FeatureEventHandler(featureControl_FeatureEvent);

            _ServiceView = new UCService();
            _ServiceView.Parent = panelBody;
            _ServiceView.Hide();
            _ServiceView.Dock = DockStyle.Fill;

            _SessionsView = new UCSessions();
            _SessionsView.Parent = panelBody;
            _SessionsView.Hide();
            _SessionsView.Dock = DockStyle.Fill;

            // Builds Home, Help and the Connect list from the instrument folders. It needs
            // connectControl, which is created above.
            NavigatorLoad();

            // Hook up debug messages

            try
            {
                // InitWithCallback registers all four callbacks and the USB log file name. Any
                // failure is logged and shown, but construction carries on without SetIdle.
                OnLogCommand = new T1Dll.LogCommandDelegate(LogCommandCallback);
                OnLogAppend = new T1Dll.LogAppendDelegate(LogAppendCallback);
                OnStatus = new T1Dll.StatusDelegate(StatusCallback);
                OnProgress = new T1Dll.ProgressDelegate(MyProgress);
                T1Dll.InitWithCallback("usblog.txt", false, OnLogCommand, OnLogAppend, OnStatus, OnProgress);
                SetIdle();
           }
            catch (Exception Ex)
            {
                log.Error("Exception initialising", Ex);
                CubMessageBox.Show(Ex.Message);
            }

            // hook devices

            if (Instrument.Ping() >= 0)
            {
                // A non-negative Ping result is treated as an attached device. Each Handle method
                // sets _device_present itself, so the value assigned just before is overwritten.
                _device_present = false;
                HandleDeviceArrived();
            }
            else
            {
                _device_present = true;
                HandleDeviceRemoved();
            }

            // Created only after the initial device state is set. Until then, WndProc skips the
            // detector because mDetector is null.
            mDetector = new DeviceDetector(this);

            mDetector.DeviceArrived += new DriveDetectorEventHandler(mDetector_DeviceArrived);
            mDetector.DeviceRemoved += new DriveDetectorEventHandler(mDetector_DeviceRemoved);
            // Replaces the title set by the designer.
            this.Text = "TigerᴸᵀPC";
        }

        void instrumentControl_SnapshotEvent(object sender, ConnectEventArgs e)
        {
            NewSnapshot();
        }

        void featureControl_FeatureEvent(object sender, FeatureEventArgs e)
        {
            configControl.ApplyFeatureMask();
        }

        /// <summary>
        /// Writes the view's user calibration to the instrument and keeps the written points as
        /// the saved user.isc, so the view shows what the instrument now holds.
        /// </summary>
        void calibrationControl_calibrationEvent(object sender, CalibrationEventArgs e)
        {
            // GetCalUserBlob gives the bytes to write. The GUI is locked during the write so that
            // no other tree action runs meanwhile. A negative result shows an error and leaves the
            // saved file alone. Otherwise the same bytes overwrite the serial's user calibration
            // file, which ChangeView reloads each time the Calibration view is chosen.
            byte[] blob = calibrationControl.GetCalUserBlob();
            LockGUI();
            int result = T1Dll.CalUserWrite(blob, blob.Length);
            UnlockGUI();
            if (result < 0)
                CubMessageBox.Show(Language.Calibration + " - " + Language.Error, Application.ProductName);
            else
                File.WriteAllBytes(Configuration.Folders.UserCalFile(Global.MyInstrument.SerialNo), blob);
        }

        void mDetector_DeviceRemoved(object sender, DriveDetectorEventArgs e)
        {
            HandleDeviceRemoved();
        }

        void mDetector_DeviceArrived(object sender, DriveDetectorEventArgs e)
        {
            HandleDeviceArrived();
        }

        /// <summary>
        /// Only marks the device as present and tells the connect view. The instrument is opened
        /// later, when the user asks for a read.
        /// </summary>
        private void HandleDeviceArrived()
        {
            _device_present = true;
            connectControl.DeviceArrived();
        }

        /// <summary>
        /// Tells every view that the device is gone, then strips the open instrument's read-time
        /// child nodes. The instrument node and its Snapshots node stay, so saved snapshots can
        /// still be browsed.
        /// </summary>
        private void HandleDeviceRemoved()
        {
            _device_present = false;

            connectControl.DeviceRemoved();
            instrumentControl.DeviceRemoved();

            foreach (UCSnapshots snap in _Snapshots)
            {
                snap.DeviceRemoved();
            }
            // Set when the selected node is one of those being removed. The instrument node is
            // then selected instead, so the selection does not stay on a detached node.
            bool reselectentireconnecttree = false;

            // Nothing is stripped when no instrument has been opened. Close is reached only when
            // the instrument's node is found in the tree.
            if (Global.MyInstrument.SerialNo != null)
            {

                TreeNode instrumentNode = FindInstrumentNode(Global.MyInstrument.SerialNo);

                if (instrumentNode != null)
                {

                    // The Summary node's name carries the serial, while the other children use
                    // plain keys, matching the names the reader chain gives them.
                    TreeNode childNode = instrumentNode.Nodes["Summary," + Global.MyInstrument.SerialNo];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["Features"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["Config"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["Logo"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["GasTable"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["Firmware"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["Calibration"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }
                    childNode = instrumentNode.Nodes["HandS"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }

                    childNode = instrumentNode.Nodes["Datalog"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }


                    childNode = instrumentNode.Nodes["Service"];
                    if (childNode != null)
                    {
                        if (ReferenceEquals(treeViewNavigator.SelectedNode, childNode))
                            reselectentireconnecttree = true;

                        instrumentNode.Nodes.Remove(childNode);
                    }

                    // Selecting the instrument node raises AfterSelect, which reloads its snapshot
                    // nodes and shows the connect or offline view.
                    if (reselectentireconnecttree == true)
                    {
                        treeViewNavigator.SelectedNode = instrumentNode;
                        treeViewNavigator.Select();
                        treeViewNavigator.Focus();
                    }

                    Global.MyInstrument.Close();
                }
            }
        }

        /// <summary>
        /// The base handler runs first, and then the detector sees the same message to spot device
        /// changes. The null check covers messages that arrive during construction, before
        /// mDetector exists.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (mDetector != null)
                mDetector.WndProc(ref m);
        }

        /// <summary>
        /// After an instrument's folder is deleted, the navigator is rebuilt, which drops every
        /// instrument's child nodes, and the Connect node is selected again. Find returns an array,
        /// and the first match is used; NavigatorLoad always adds a Connect node.
        /// </summary>
        void connectControl_deleteEvent(object sender, ConnectEventArgs e)
        {
            NavigatorLoad();
            treeViewNavigator.SelectedNode = treeViewNavigator.Nodes.Find("Connect", false)[0];
            treeViewNavigator.Select();
            treeViewNavigator.Focus();
            UpdateInstrumentList();
        }

        /// <summary>
        /// Searches _Snapshots by serial, one entry at a time. It returns null when LoadSnapshots
        /// has not yet created a view for that serial.
        /// </summary>
        UCSnapshots GetSnapshot(String serialno)
        {
            foreach (UCSnapshots usn in _Snapshots)
            {
                if (usn.Instrument.SerialNo.Equals(serialno))
                {
                    return usn;
                }
            }
            return null;
        }

        #region T1Dll callbacks

        /// <summary>
        /// Shows each logged command in the status label. The callback returns 0 to T1Dll.
        /// </summary>
        int LogCommandCallback(string msg)
        {
            toolStripStatusLabel1.Text = msg.Trim();
            return 0;
        }

        /// <summary>
        /// Appended log text is accepted and ignored.
        /// </summary>
        int LogAppendCallback(string msg)
        {
            return 0;
        }

        /// <summary>
        /// May be called from T1Dll on another thread. In that case the same call is posted to the
        /// UI thread with BeginInvoke and returns at once, and the reposted call takes the else
        /// branch. Refresh repaints the strip now instead of waiting for the message loop.
        /// </summary>
        public int StatusCallback(string msg, int code)
        {
            if (this.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                BeginInvoke(new T1Dll.StatusDelegate(this.StatusCallback), new object[] { msg, code });
            }
            else
            {
                toolStripStatusLabel1.Text = msg.Trim();
                statusStrip1.Refresh();
            }
            return 0;
        }

        /// <summary>
        /// Uses the same marshalling as StatusCallback, and log.Debug runs on both passes, so a
        /// call from another thread is logged twice. Example: total 400 and sofar 100 set Maximum
        /// 400 and Value 100, a quarter-full bar. Maximum is set before Value, so the new value is
        /// checked against the new range.
        /// </summary>
        public int MyProgress(int total, int sofar)
        {
            log.Debug("Progress: " + sofar + " of " + total);
            if (this.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                BeginInvoke(new T1Dll.ProgressDelegate(this.MyProgress), new object[] { total, sofar });
            }
            else
            {
                toolStripProgressBar1.Minimum = 0;
                toolStripProgressBar1.Maximum = total;
                toolStripProgressBar1.Value = sofar;
                statusStrip1.Refresh();
            }
            return 0;
        }
        #endregion

        #region ILockableForm Members

        /// <summary>
        /// Disables the body views and the navigator while an instrument operation runs. The Exit
        /// button and the status strip lie outside both, so they stay usable and keep showing
        /// progress.
        /// </summary>
        public void LockGUI()
        {
            panelBody.Enabled = false;
            treeViewNavigator.Enabled = false;
        }

        /// <summary>
        /// Called by the summary step, by each failure or Cancel in the reader chain, and when
        /// OpenInstrument finds the instrument busy.
        /// </summary>
        public void UnlockGUI()
        {
            panelBody.Enabled = true;
            treeViewNavigator.Enabled = true;
        }
        #endregion
        
        #region Private methods


        private void SetIdle()
        {
            toolStripStatusLabel1.Text = Language.Ready;
            toolStripProgressBar1.Value = 0;
        }

        /// <summary>
        /// Stamps the status label with the local time. Example: code 0 with text T gives the time
        /// followed by T, and code -5 gives the time, T, and then (Error -5). The progress bar is
        /// reset in both cases.
        /// </summary>
        private void SetDone(int resultCode, string resultText)
        {
            if (resultCode >= 0)
            {
                toolStripStatusLabel1.Text = DateTime.Now.ToLongTimeString() + " " + resultText;
            }
            else
            {
                toolStripStatusLabel1.Text = DateTime.Now.ToLongTimeString() + " " + resultText + " (Error " + resultCode.ToString() + ")";
            }
            toolStripProgressBar1.Value = 0;
        }

        /// <summary>
        /// On the Connect node, Read passes a null serial. On an instrument node, such as
        /// Instrument,A1, the split gives serial A1. Skip reads offline and needs a serial after
        /// the comma, so it does nothing on the Connect node.
        /// </summary>
        void connectControl_connectEvent(object sender, ConnectEventArgs e)
        {
            switch (e.action)
            {
                case "Read":
                    {
                        string[] parts = treeViewNavigator.SelectedNode.Name.Split(",".ToCharArray());
                        if (parts[0] == "Connect")
                        {
                            ReadAll(null, true);
                        }
                        else
                        {
                            if (parts.Length > 1)
                            {
                                ReadAll(parts[1], true);
                            }
                        }
                        break;
                    }
                case "Skip":
                    {
                        string[] parts = treeViewNavigator.SelectedNode.Name.Split(",".ToCharArray());
                        if (parts.Length >= 2)
                        {
                            ReadAll(parts[1], false);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Hides every view, including each per-instrument snapshot view, so the view ChangeView
        /// shows next is the only visible one.
        /// </summary>
        private void HideViews()
        {
            _DebugView.Hide();
            homeControl.Hide();
            summaryControl.Hide();
            configControl.Hide();
            logoControl.Hide();
            calibrationControl.Hide();
            datalogControl.Hide();
            handsControl.Hide();
            gasTableControl.Hide();
            helpControl.Hide();
            firmwareControl.Hide();
            featureControl.Hide();
            connectControl.Hide();
            instrumentControl.Hide();
            _ServiceView.Hide();
            _SessionsView.Hide();
            foreach (UCSnapshots snap in _Snapshots)
            {
                snap.Hide();
            }
        }
        /// <summary>
        /// Views other than "Snapshots" and "ConnectOrOffline" ignore the serial.
        /// </summary>
        private void ChangeView(string newView)
        {
            ChangeView(newView, "");
 
        }

        /// <summary>
        /// switches to the view that has been selected by the user	
        /// </summary>
        /// <param name="newView">the view that is to be shown</param>

        private void ChangeView(string newView, string serialno)
        {
            // A view name that matches no case leaves every view hidden; the default case in
            // treeViewNavigator_AfterSelect relies on this.
            HideViews();
            
            switch (newView)
            {
                case "Debug":
                    {
                        _DebugView.Show();
                        break;
                    }
                case "Home":
                    {
                        homeControl.Show();
                        break;
                    }
                case "Connect":
                    {
                        // The connect grid is always opened with offline use turned off. An
                        // instrument's node ("ConnectOrOffline") turns it on.
                        connectControl.AllowOffline(false);
                        connectControl.ShowGrid();
                        connectControl.Show();
                        break;
                    }
                case "ConnectOrOffline":
                    {
                        // The connected, read instrument offers a snapshot; any other saved
                        // instrument offers Read and Skip, which opens its last saved files.
                        if (Global.MyInstrument.online && serialno == Global.MyInstrument.SerialNo)
                        {
                            instrumentControl.Show();
                        }
                        else
                        {
                            connectControl.AllowOffline(true);
                            connectControl.ShowGrid();
                            connectControl.Show();
                        }
                        break;
                    }
                case "Summary":
                    {
                        summaryControl.Show();
                        break;
                    }
                case "Config":
                    {
                        configControl.Show();
                        break;
                    }
                case "Sessions":
                    {
                        _SessionsView.Show();
                        break;
                    }
                case "Datalog":
                    {
                        datalogControl.Show();
                        break;
                    }
                case "HandS":
                    {
                        handsControl.Show();
                        break;
                    }
                case "GasTable":
                    {
                        gasTableControl.Show();
                        break;
                    }
                case "Help":
                    {
                        helpControl.Show();
                        break;
                    }
                case "Firmware":
                    {
                        firmwareControl.Show();
                        break;
                    }
                case "Logo":
                    {
                        logoControl.Show();
                        break;
                    }
                case "Calibration":
                    {
                        // The calibration view is reloaded from the saved factory and user files
                        // each time it is shown, so it reflects the last read or write.
                        calibrationControl.LoadFromFiles(Global.MyInstrument.online, Configuration.Folders.FactoryCalFile(Global.MyInstrument.SerialNo), Configuration.Folders.UserCalFile(Global.MyInstrument.SerialNo));
                        calibrationControl.Show();
                        break;
                    }
                case "Features":
                    {
                        featureControl.Show();
                        break;
                    }
                // Each serial has its own snapshot view, chosen by the serial passed in.
                case "Snapshots":
                    GetSnapshot(serialno).Show();
                    break;

                case "Service":
                    _ServiceView.Show();
                    break;
            }
        }

        /// <summary>
        /// Builds or refreshes the Snapshots,serial node under the instrument node and attaches the
        /// serial's single UCSnapshots view to it. Existing children are cleared, and Init is given
        /// the serial, its snapshot folder and the emptied node. The view is then told whether a
        /// device is present. Any exception is logged, and the tree is left as far as it got.
        /// </summary>
        private void LoadSnapshots(TreeNode tnInstrument, string serialNo)
        {

            if (_AllowSnapshots)
            {
                try
                {
                    TreeNode snapshotsNode = null;
                    if (tnInstrument != null)
                    {
                        snapshotsNode = tnInstrument.Nodes["Snapshots," + serialNo];
                        if (snapshotsNode != null)
                        {
                            snapshotsNode.Nodes.Clear();
                        }
                        else
                        {
                            snapshotsNode = tnInstrument.Nodes.Add("Snapshots," + serialNo, Language.Snapshots);
                        }
                        UCSnapshots snapshot = GetSnapshot(serialNo);
                        if (snapshot == null)
                        {
                            snapshot = new UCSnapshots(); // only creates one snapshot form per instrument
                            snapshot.Parent = panelBody;
                            snapshot.Hide();
                            snapshot.Dock = DockStyle.Fill;
                            // A deleted snapshot comes back through snap_deleteEvent, which
                            // rebuilds this node.
                            snapshot.deleteEvent += new DeleteSnapshotEventHandler(snap_deleteEvent);
                            _Snapshots.Add(snapshot);
                        }
                        snapshot.Init(serialNo, Configuration.Folders.SnapshotsRoot(serialNo), snapshotsNode, "SnapshotSession");
                        if (_device_present)
                        {
                            snapshot.DeviceArrived(Global.MyInstrument.SerialNo);
                        }
                        else
                        {
                            snapshot.DeviceRemoved();
                        }
                        tnInstrument.ExpandAll();
                    }
                }
                catch (Exception Ex)
                {
                    log.Error("Exception loading snapshots for " + serialNo, Ex);
                }
            }
        }

        /// <summary>
        /// After a snapshot is deleted, rebuilds the serial's snapshot nodes and selects the
        /// Snapshots node, or the instrument node if no Snapshots node exists. Selecting raises
        /// AfterSelect when the selection changes, which refreshes the shown view.
        /// </summary>
        private void snap_deleteEvent(object sender, DeleteSnapshotEventArgs e)
        {
            var serial = e.Item.Serial;
            var instrumentNode = FindInstrumentNode(serial);
            if (instrumentNode != null)
            {
                LoadSnapshots(instrumentNode, serial);
                var snapshotsNode = instrumentNode.Nodes["Snapshots," + serial];
                if (snapshotsNode != null)
                    treeViewNavigator.SelectedNode = snapshotsNode;
                else
                    treeViewNavigator.SelectedNode = instrumentNode;
                treeViewNavigator.Select();
                treeViewNavigator.Focus();
            }
        }


        #endregion
        #region Event handlers

        /// <summary>
        /// closes the form
        /// </summary>
        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        ///  loads the navigator for selecting views
        /// </summary>
        private void NavigatorLoad()
        {
            // Clearing the tree discards every instrument's read-time children. Instruments come
            // back as bare nodes named Instrument,<folder>, where the folder is the one the open
            // step creates from the serial number.
            treeViewNavigator.Nodes.Clear();

            treeViewNavigator.Nodes.Add("Home", Language.Home);
            treeViewNavigator.Nodes.Add("Help", Language.Help);

            // Load known instruments

            TreeNode ninstruments = treeViewNavigator.Nodes.Add("Connect", Language.Instrument_s);

            DirectoryInfo[] dirInstruments = new DirectoryInfo(Configuration.Folders._InstrumentsRoot).GetDirectories();
            connectControl.ClearInstruments(dirInstruments.Length);
            foreach (DirectoryInfo dirInstrument in dirInstruments)
            {
                // The Default and Firmware folders are skipped, ignoring case. ClearInstruments
                // still receives the full folder count, skipped folders included.
                if (!(dirInstrument.Name.Equals("Default", StringComparison.CurrentCultureIgnoreCase)) && !(dirInstrument.Name.Equals("Firmware", StringComparison.CurrentCultureIgnoreCase)))
                {
                    ninstruments.Nodes.Add("Instrument," + dirInstrument.Name, dirInstrument.Name);
                    connectControl.AddInstrument(dirInstrument.Name);
                }
            }

            ninstruments.Expand();
        }

        /// <summary>
        /// Refreshes only the connect view's list and leaves the tree as it is. It then offers the
        /// attached instrument to the instrument view again.
        /// </summary>
        private void UpdateInstrumentList()
        {
            DirectoryInfo[] dirInstruments = new DirectoryInfo(Configuration.Folders._InstrumentsRoot).GetDirectories();
            connectControl.ClearInstruments(dirInstruments.Length);
            foreach (DirectoryInfo dirInstrument in dirInstruments)
            {
                if (!(dirInstrument.Name.Equals("Default", StringComparison.CurrentCultureIgnoreCase)) && !(dirInstrument.Name.Equals("Firmware", StringComparison.CurrentCultureIgnoreCase)))
                {
                    connectControl.AddInstrument(dirInstrument.Name);
                }
            }
            if (_device_present)
            {
                instrumentControl.DeviceArrived(Global.MyInstrument);
            }
        }

        /// <summary>
        /// Reads the whole file into memory and closes the reader before handing the bytes to the
        /// configuration view.
        /// </summary>
        private void ShowConfigurationFromFile(CtlConfig control, string fileName)
        {
            BinaryReader br = new BinaryReader(File.Open(fileName, FileMode.Open));
            Byte[] data = br.ReadBytes((int)br.BaseStream.Length);
            br.Close();

            control.SetConfigBin(data);
        }

        /// <summary>
        /// Returns the Connect node's child named Instrument,serial, or null when there is none.
        /// The string indexer of TreeNodeCollection gives null for an absent key, and the catch
        /// turns the NullReferenceException from an absent Connect node into null as well.
        /// </summary>
        TreeNode FindInstrumentNode(string serialNo)
        {
            try
            {
                return treeViewNavigator.Nodes["Connect"].Nodes["Instrument," + serialNo];
            }
            catch { }
            return null;
        }

        private void treeViewNavigator_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Splits the node name on commas. Instrument,A1 gives key Instrument and serial A1;
            // Snapshot,A1,F adds snapshot folder F; SnapshotDatalog,A1,F,3 adds session 3. Split
            // always returns at least one element, so the length test always passes.
            TreeView tvNavigator = (TreeView)sender;

            string[] parts = tvNavigator.SelectedNode.Name.Split(",".ToCharArray());
            if (parts.Length >= 1)
            {

                switch (parts[0])
                {
                    case "Debug":
                        ChangeView("Debug");
                        break;

                    case "Home":
                        ChangeView("Home");
                        break;

                    case "Connect":
                        ChangeView("Connect");
                        break;

                    case "Instrument":
                        // Selecting an instrument first rebuilds its snapshot nodes, so its
                        // snapshot view exists before any of those nodes can be chosen.
                        LoadSnapshots(tvNavigator.SelectedNode, parts[1]);
                        ChangeView("ConnectOrOffline", parts[1]);
                        break;

                    case "Summary":
                        ChangeView("Summary");
                        break;

                    case "Config":
                        ChangeView("Config");
                        break;

                    case "Datalog":
                        // The Datalog node shows the list of sessions, and a DatalogSession child
                        // shows the datalog view itself.
                        ChangeView("Sessions");
                        break;

                    case "GasTable":
                        ChangeView("GasTable");
                        break;

                    case "Calibration":
                        ChangeView("Calibration");
                        break;

                    case "Help":
                        ChangeView("Help");
                        break;

                    case "Firmware":
                        ChangeView("Firmware");
                        break;

                    case "Logo":
                        ChangeView("Logo");
                        break;

                    case "Features":
                        ChangeView("Features");
                        break;

                    case "DatalogSession":
                        // The session number comes from the second part, and a node without one
                        // loads session 0. int.Parse throws on a part that is not a number.
                        int sessionNo = 0;
                        if (parts.Length >= 2)
                        {
                            sessionNo = int.Parse(parts[1]);
                        }
                        datalogControl.LoadSession(sessionNo);
                        datalogControl.GotoSessionStartPoint();
                        ChangeView("Datalog");
                        break;

                    case "HandS":
                        ChangeView("HandS");
                        break;

                    case "Snapshots":
                        // The second part of each snapshot node name picks that serial's snapshot
                        // view.
                        GetSnapshot(parts[1]).ShowSnapshots();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "Snapshot":
                        // The third part names the snapshot folder that OpenSnapshot opens.
                        GetSnapshot(parts[1]).OpenSnapshot(parts[1], parts[2]);
                        GetSnapshot(parts[1]).ShowNone();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotConfiguration":
                        String fileName = Path.Combine(Path.Combine(Configuration.Folders.SnapshotsRoot(parts[1]), parts[2]), "config.iss");
                        GetSnapshot(parts[1]).ShowConfig();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotSummary":
                        GetSnapshot(parts[1]).ShowSummary();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotGastable":
                        GetSnapshot(parts[1]).ShowGastable();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotSessions":
                        GetSnapshot(parts[1]).ShowSessions();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotDatalog":
                        // Here the session number sits in the fourth part, because parts[1] and
                        // parts[2] hold the serial and the snapshot folder. Without it, session 0
                        // is loaded.
                        int sessionno = 0;
                        if (parts.Length >= 4)
                        {
                            sessionno = int.Parse(parts[3]);
                        }
                        GetSnapshot(parts[1]).LoadSession(sessionno);
                        GetSnapshot(parts[1]).ShowDatalog();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotHandS":
                        GetSnapshot(parts[1]).ShowHandS();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotLogo":
                        GetSnapshot(parts[1]).ShowLogo();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "SnapshotFeatures":
                        GetSnapshot(parts[1]).ShowFeatures();
                        ChangeView("Snapshots", parts[1]);
                        break;

                    case "Service":
                        ChangeView("Service");
                        break;

                    // Any other key hides every view.
                    default:
                        ChangeView("");
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the feature management dialog modally for a fixed serial. The button is hidden at
        /// start-up.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            FormFeatureManage ffm = new FormFeatureManage();
            ffm.SerialNo = "01410469";
            ffm.ShowDialog();
        }

        #endregion

        /// <summary>
        /// When the window is maximised or minimised, RestoreBounds gives the normal-state bounds.
        /// The next start then restores a normal window at its last normal size. The gas table
        /// view's settings replace the saved ones only when it returns some, and Save then writes
        /// everything.
        /// </summary>
        private void SaveSettings()
        {
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.WindowLocation = this.Location;
                Settings.Default.WindowSize = this.Size;
            }
            else
            {
                Settings.Default.WindowLocation = this.RestoreBounds.Location;
                Settings.Default.WindowSize = this.RestoreBounds.Size;
            }

            StringCollection sc = gasTableControl.GetSettings();
            if (sc != null)
            {
                Settings.Default.GasTableView = sc;
            }

            Settings.Default.Save();
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        #region Instrument reader state machine

        /// <summary>
        /// While the instrument is busy it only unlocks the GUI that ReadAll locked. Otherwise it
        /// drops the tree children of the previously open instrument and closes it before opening
        /// the new one.
        /// </summary>
        private void OpenInstrument(string serialNo, bool online)
        {
            // The previous instrument's children are cleared and it is closed before the new open
            // starts, since Global.MyInstrument holds one instrument at a time.
            if (!Global.MyInstrument.IsBusy)
            {
                Global._TEvent.Raise(new TEventArgs("Reading Instrument"));
                TreeNode tnConnections = treeViewNavigator.Nodes["Connect"];
                TreeNode tnInstrument = null;

                // Remove previously loaded instrument
                if (Global.MyInstrument.SerialNo != null)
                {
                    tnInstrument = tnConnections.Nodes["Instrument," + Global.MyInstrument.SerialNo];
                    if (tnInstrument != null)
                    {
                        tnInstrument.Nodes.Clear();
                        tnInstrument = null;
                    }
                    Global.MyInstrument.Close();
                }

                // Empty the summary
                summaryControl.Clear();

                // Open and read the instrument and show some details in the summary view
                Global.MyInstrument.OpenCompleted += MyInstrument_OpenCompleted;
                // The handler is subscribed here and removes itself when it runs, so repeated
                // opens do not stack handlers.
                Global.MyInstrument.OpenBegin(serialNo, online);

            }
            else
            {
                UnlockGUI();
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the handler has run on the UI thread; that
        /// re-entered call takes the else branch.
        /// </summary>
        void MyInstrument_OpenCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_OpenCompleted), new object[] { sender, args });
            }
            else
            {
                // Removing a newly built delegate works because delegate equality compares target
                // and method, so it matches the one added in OpenInstrument.
                Global.MyInstrument.OpenCompleted -= new CommandCompletedHandler(MyInstrument_OpenCompleted);
                try
                {
                    SetIdle();

                    TreeNode tnConnections = treeViewNavigator.Nodes["Connect"];
                    TreeNode tnInstrument = null;

                    // A null serial is treated as a failed open. The throw lands in the catch
                    // below, which unlocks again, marks Summary as Error and shows the message,
                    // ending the chain.
                    if (Global.MyInstrument.SerialNo == null)
                    {
                        UnlockGUI();
                        log.Error("Serial number is null in MyInstrument_OpenCompleted");
                        throw new Exception("Unable to open the specified instrument");
                    }

                    // A negative model code is reported as the wrong instrument. The chain stops
                    // here unless the software licence enables Incorrect_Model_Code, in which case
                    // reading carries on.
                    if (Global.MyInstrument.Status.Model < 0)
                    {
                        CubMessageBox.Show(Language.WrongInstrument, Application.ProductName, MessageBoxButtons.OK);
                        if (!Global.SoftwareLicence.FeatureEnabled(SoftwareLicence.FeatureId.Incorrect_Model_Code))
                        {
                            UnlockGUI();
                            connectControl.UpdateProgress(Language.Summary, Language.Error);
                            return;
                        }
                    }

                    // check PC version number is later or equal to instrument wants
                    if (Global.MyInstrument.Status.NeededPCVersion > new Version(Application.ProductVersion))
                    {
                        // Version compares component by component, so an instrument that needs 1.2
                        // shows this warning when the product version is 1.1.9. Reading continues
                        // either way.
                        CubMessageBox.Show(Language.PCVersionNeeded +
                            Global.MyInstrument.Status.NeededPCVersion + Environment.NewLine +
                            Language.SuggestUpgrade + Environment.NewLine + Environment.NewLine +
                            Language.VersionIncompatibility,
                            Application.ProductName, MessageBoxButtons.OK);
                    }

                    // Show summary
                    summaryControl.SetSummary(Global.MyInstrument);

                    // Save any information we have

                    // Create the instrument directory
                    string instrumentDir = Path.Combine(Configuration.Folders._InstrumentsRoot, Global.MyInstrument.SerialNo);

                    // Only online reads call DeleteLastKnownFiles; offline reads leave the saved
                    // files in the instrument folder as they are.
                    if (Global.MyInstrument.online)
                    {
                        Global.MyInstrument.DeleteLastKnownFiles();
                    }

                    if (!Directory.Exists(instrumentDir))
                    {
                        Directory.CreateDirectory(instrumentDir);
                    }

                    // The status is saved under the serial's folder, which is created just above
                    // if needed.
                    Global.MyInstrument.SaveStatus(Configuration.Folders.StatusFile(Global.MyInstrument.SerialNo));

                    connectControl.UpdateProgress(Language.Instrument, Global.MyInstrument.SerialNo);
                    connectControl.UpdateProgress(Language.Summary, Language.OK);

                    foreach (UCSnapshots snap in _Snapshots)
                    {
                        snap.DeviceArrived(Global.MyInstrument.SerialNo);
                    }

                    // An instrument read for the first time gets a new node, and a known one has
                    // its children cleared. The Summary node is named with the serial, which
                    // HandleDeviceRemoved and ViewSummary look up.
                    tnInstrument = tnConnections.Nodes["Instrument," + Global.MyInstrument.SerialNo];
                    if (tnInstrument == null)
                    {
                        tnInstrument = tnConnections.Nodes.Add("Instrument," + Global.MyInstrument.SerialNo, Global.MyInstrument.SerialNo);
                    }
                    else
                    {
                        tnInstrument.Nodes.Clear();
                    }

                    tnInstrument.Nodes.Add("Summary," + Global.MyInstrument.SerialNo, Language.Summary);
                    // The state is already InstrumentTreeLoadFeatures, set before OpenInstrument
                    // ran, so this call starts the features step.
                    Controller();
                }
                #region instrument open error handling
                catch (Exception Ex)
                {
                    log.Error("Exception open instrument", Ex);
                    UnlockGUI();
                    connectControl.UpdateProgress(Language.Summary, Language.Error);
                    CubMessageBox.Show(Language.Problem_reading_instrument + " - " + Ex.Message, Application.ProductName, MessageBoxButtons.OK);
                }
            }
        }
                #endregion

        /// <summary>
        /// Each read step follows one pattern: set up the view, subscribe a one-shot completion
        /// handler, then start the read. The handler moves to the UI thread, unsubscribes and
        /// reports in the status strip. It then calls the matching Completed method, which saves
        /// and shows the data, adds a tree node and calls Controller.
        /// </summary>
        private void ReadFeatures()
        {
            featureControl.Init(Global.MyInstrument);
            Global.MyInstrument.FeaturesReadCompleted += new CommandCompletedHandler(MyInstrument_FeaturesReadCompleted);
            Global.MyInstrument.FeaturesReadBegin();
        }

        void MyInstrument_FeaturesReadCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_FeaturesReadCompleted), new object[] { sender, args });
            }
            else
            {

                Global.MyInstrument.FeaturesReadCompleted -= new CommandCompletedHandler(MyInstrument_FeaturesReadCompleted);

                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.FeaturesRead_Failed);
                }
                else
                {
                    SetDone(args.ResultCode, Language.FeaturesRead_Done);
                }
                ReadFeaturesCompleted();
            }
        }

        /// <summary>
        /// A null FeatureData only marks Features as not found, and the chain carries on. A failure
        /// while saving or processing asks whether to continue. Cancel unlocks the GUI and returns
        /// without calling Controller, which ends the chain with the state already advanced.
        /// </summary>
        private void ReadFeaturesCompleted()
        {
            string serialNo = Global.MyInstrument.SerialNo;

            TreeNode tnInstrument = FindInstrumentNode(serialNo);

            if (Global.MyInstrument.FeatureData == null)
            {
                connectControl.UpdateProgress(Language.Features, Language.File_not_found);
            }
            else
            {
                try
                {
                    // The features are saved to file before they are processed and loaded into the
                    // view. An exception from any of these three calls lands in the catch.
                    Global.MyInstrument.SaveFeatures(Configuration.Folders.FeatureFile(serialNo));
                    Global.MyInstrument.ProcessFeatureData();
                    featureControl.LoadFeatures();
                    connectControl.UpdateProgress(Language.Features, Language.OK);
                }
                #region config read error handling
                catch (Exception Ex)
                {
                    log.Error("Exception read features", Ex);
                    connectControl.UpdateProgress(Language.Features, Language.Error);
                    if (CubMessageBox.Show(Language.Problem_reading_features + " - " + Ex.Message + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        UnlockGUI();
                        return;
                    }
                }
                #endregion
            }
            if (tnInstrument != null)
            {
                // Only models above 1 get a Features node, whether or not data was read.
                if (Global.MyInstrument.Status.Model > 1)
                    tnInstrument.Nodes.Add("Features", Language.Features);
            }
            Controller();
        }

        private void ReadConfig()
        {
            configControl.Init(Global.MyInstrument);
            Global.MyInstrument.ConfigReadCompleted += new CommandCompletedHandler(MyInstrument_ConfigReadCompleted);
            Global.MyInstrument.ConfigReadBegin();
        }

        void MyInstrument_ConfigReadCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_ConfigReadCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.ConfigReadCompleted -= new CommandCompletedHandler(MyInstrument_ConfigReadCompleted);
                ReadConfigCompleted();
            }
        }

        /// <summary>
        /// Unlike the other read steps, the config completion writes nothing to the status strip.
        /// The view gets the bytes before they are saved to the config file.
        /// </summary>
        private void ReadConfigCompleted()
        {
            string serialNo = Global.MyInstrument.SerialNo;

            TreeNode tnInstrument = FindInstrumentNode(serialNo);

            if (Global.MyInstrument.ConfigData == null)
            {
                connectControl.UpdateProgress(Language.Config, Language.File_not_found);
            }
            else
            {
                try
                {
                    configControl.SetConfigBin(Global.MyInstrument.ConfigData);
                    Global.MyInstrument.SaveConfig(Configuration.Folders.ConfigFile(serialNo));
                    connectControl.UpdateProgress(Language.Config, Language.OK);
                }
                #region config read error handling
                catch (Exception Ex)
                {
                    log.Error("Exception read config", Ex);
                    connectControl.UpdateProgress(Language.Config, Language.Error);
                    if (CubMessageBox.Show(Language.Problem_reading_configuration + " - " + Ex.Message + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        UnlockGUI();
                        return;
                    }
                }
                #endregion
            }
            if (tnInstrument != null)
            {
                // The Config node is added whether the read succeeded, found no data or was
                // continued past an error.
                tnInstrument.Nodes.Add("Config", Language.Configuration);
            }
            Controller();
        }

        /// <summary>
        /// Reached only when the software licence enables InstrumentWrites. The logo view is keyed
        /// by serial, not by the instrument object.
        /// </summary>
        private void ReadLogo()
        {
            logoControl.Init(Global.MyInstrument.SerialNo);
            Global.MyInstrument.LogoReadCompleted += new CommandCompletedHandler(MyInstrument_LogoReadCompleted);
            Global.MyInstrument.LogoReadBegin();
        }

        void MyInstrument_LogoReadCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_LogoReadCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.LogoReadCompleted -= new CommandCompletedHandler(MyInstrument_LogoReadCompleted);
                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.LogoRead_Failed);
                }
                else
                {
                    SetDone(args.ResultCode, Language.LogoRead_Done);
                }
                ReadLogoCompleted();
            }
        }

        private void ReadLogoCompleted()
        {
            string serialNo = Global.MyInstrument.SerialNo;

            TreeNode tnInstrument = FindInstrumentNode(serialNo);

            if (Global.MyInstrument.LogoData == null)
            {
                connectControl.UpdateProgress(Language.Logo, Language.File_not_found);
            }
            else
            {
                try
                {
                    // The logo is saved first, and the view then loads it back from that same
                    // file.
                    Global.MyInstrument.SaveLogo(Configuration.Folders.LogoFile(serialNo));
                    logoControl.LoadFromFile(true, Configuration.Folders.LogoFile(serialNo));
                    connectControl.UpdateProgress(Language.Logo, Language.OK);
                }
                #region config read error handling
                catch (Exception Ex)
                {
                    log.Error("Exception read logo", Ex);
                    connectControl.UpdateProgress(Language.Logo, Language.Error);
                    if (CubMessageBox.Show(Language.Problem_reading_logo + " - " + Ex.Message + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        UnlockGUI();
                        return;
                    }
                }

                #endregion
            }
            if (tnInstrument != null)
            {
                tnInstrument.Nodes.Add("Logo", Language.Logo);
            }
            Controller();
        }

        private void ReadGastable()
        {
            Global.MyInstrument.GastableReadCompleted += new CommandCompletedHandler(MyInstrument_GastableReadCompleted);
            Global.MyInstrument.GastableReadBegin();
        }

        void MyInstrument_GastableReadCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_GastableReadCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.GastableReadCompleted -= new CommandCompletedHandler(MyInstrument_GastableReadCompleted);
                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.GasTableRead_Failed);
                }
                else
                {
                    SetDone(args.ResultCode, Language.GasTableRead_Done);
                }
                ReadGastableCompleted();
            }
        }

        /// <summary>
        /// If the user continues past an invalid gas table, the views are still set up and the node
        /// is still added. A valid table is saved and then checked against the firmware. A
        /// mismatching table is replaced and written back, and that path returns here and finishes
        /// in MyInstrument_GastableWriteCompleted, so the tail below runs once.
        /// </summary>
        private void ReadGastableCompleted()
        {
            string serialNo = Global.MyInstrument.SerialNo;

            TreeNode tnInstrument = FindInstrumentNode(serialNo);

            if (!Global.MyInstrument.Gastable.Valid)
            {
                connectControl.UpdateProgress(Language.Gas_Table, Language.File_not_found_or_corrupt);
                if (CubMessageBox.Show(Language.Problem_reading_gastable + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    UnlockGUI();
                    return;
                }
            }
            else
            {
                Global.MyInstrument.SaveGastable(Configuration.Folders.GasTableFile(serialNo));
                Global.MyInstrument.SaveAdditionalGastable(Configuration.Folders.AdditionalGasTableFile(serialNo));

                connectControl.UpdateProgress(Language.Gas_Table, Language.OK);



                // Version parses 0.4.03 as 0.4.3 and compares numerically. Firmware 0.4.2 is below
                // it and must hold the 8.4 table. Firmware 0.4.3 and 0.4.10 are not below it, and
                // get the 10.0 table if they hold the 8.4 one.
                if (Global.MyInstrument.Firmware < new Version( "0.4.03"))
                {
                    if (!Global.MyInstrument.Gastable.is8point4Table())
                    {
                        // If the replacement table cannot be loaded, a warning is shown and
                        // reading carries on with the table as read.
                        if (!Global.MyInstrument.Gastable.Load8point4Table())
                        {
                            log.Error("Unable to auto-load 8.4 table");
                            CubMessageBox.Show(Language.WrongGasTable);
                        }
                        else
                        {
                            // reload table without forcing a reset
                            log.Debug("Auto-loading 8.4 table into instrument " + Global.MyInstrument.Firmware);
                            Global.MyInstrument.GastableWriteCompleted += new CommandCompletedHandler(MyInstrument_GastableWriteCompleted);
                            Global.MyInstrument.GastableWriteBegin();
                            return;
                        }
                    }
                }
                else
                {
                    if (Global.MyInstrument.Gastable.is8point4Table())
                    {
                        if (!Global.MyInstrument.Gastable.Load10point0Table())
                        {
                            log.Error("Unable to auto-load 10.0 table");
                            CubMessageBox.Show(Language.WrongGasTable);
                        }
                        else
                        {
                            // reload table without forcing a reset
                            log.Debug("Auto-loading 10.0 table into instrument " + Global.MyInstrument.Firmware);
                            Global.MyInstrument.GastableWriteCompleted += new CommandCompletedHandler(MyInstrument_GastableWriteCompleted);
                            Global.MyInstrument.GastableWriteBegin();
                            return;
                        }
                    }
                }


            }

            // gasTableControl takes the saved column settings, which SaveSettings later reads back
            // from it. The configuration view then loads the gas table.
            gasTableControl.Init(Settings.Default.GasTableView, Global.MyInstrument);
            configControl.LoadGastable();
            if (tnInstrument != null)
            {
                if (Global.MyInstrument.Status.Model > 1)
                    tnInstrument.Nodes.Add("GasTable", Language.Gas_Table);
            }
            Controller();
        }

        /// <summary>
        /// Finishes the gas table step after an automatic table write. A failed write stops the
        /// chain with the GUI unlocked. Otherwise the replaced table is saved over the files
        /// written in ReadGastableCompleted, and the same tail runs.
        /// </summary>
        void MyInstrument_GastableWriteCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_GastableWriteCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.GastableWriteCompleted -= new CommandCompletedHandler(MyInstrument_GastableWriteCompleted);
                if (args.ResultCode < 0)
                {
                    CubMessageBox.Show(Language.Failed_to_send_gas_table_to_instrument, Application.ProductName);
                    UnlockGUI();
                    return;
                }

                string serialNo = Global.MyInstrument.SerialNo;

                TreeNode tnInstrument = FindInstrumentNode(serialNo);

                // save the automatically updated table in file
                Global.MyInstrument.SaveGastable(Configuration.Folders.GasTableFile(serialNo));
                Global.MyInstrument.SaveAdditionalGastable(Configuration.Folders.AdditionalGasTableFile(serialNo));

                gasTableControl.Init(Settings.Default.GasTableView, Global.MyInstrument);
                configControl.LoadGastable();
                if (tnInstrument != null)
                {
                    if (Global.MyInstrument.Status.Model > 1)
                        tnInstrument.Nodes.Add("GasTable", Language.Gas_Table);
                }
                Controller();
            }
        }
        /// <summary>
        /// Runs synchronously: it reads nothing from the instrument and only sets up the firmware
        /// view, so it calls Controller directly in the same call stack.
        /// </summary>
        private void ViewFirmware()
        {
            string serialNo = Global.MyInstrument.SerialNo;
            TreeNode tnInstrument = FindInstrumentNode(serialNo);
            try
            {
                firmwareControl.Init(Global.MyInstrument);
                connectControl.UpdateProgress(Language.Firmware, Language.OK);
            }
            #region config read error handling
            catch (Exception Ex)
            {
                log.Error("Exception view firmware", Ex);
                connectControl.UpdateProgress(Language.Firmware, Language.Error);
                if (CubMessageBox.Show(Language.Problem_reading_firmware + " - " + Ex.Message + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    UnlockGUI();
                    return;
                }
            }
            #endregion
            if (tnInstrument != null)
            {
                tnInstrument.Nodes.Add("Firmware", Language.Firmware);
            }
            Controller();
        }

        /// <summary>
        /// The HandS node is added before the read starts, because ReadHandSCompleted hands
        /// tnInstrument.Nodes["HandS"] to the view. The chain reaches this step only for models
        /// above 1, so the node exists when it is looked up.
        /// </summary>
        private void ReadHandS()
        {
            handsControl.Init(Global.MyInstrument);
            handsControl.Clear();
            TreeNode tnInstrument = FindInstrumentNode(Global.MyInstrument.SerialNo);
            if (tnInstrument != null)
            {
                if (Global.MyInstrument.Status.Model > 1)
                    tnInstrument.Nodes.Add("HandS", Language.Health_and_Safety);
                tnInstrument.ExpandAll();
            }
            Global.MyInstrument.HandSReadCompleted += new CommandCompletedHandler(MyInstrument_HandSReadCompleted);
            Global.MyInstrument.HandSReadBegin();
        }

        void MyInstrument_HandSReadCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_HandSReadCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.HandSReadCompleted -= new CommandCompletedHandler(MyInstrument_HandSReadCompleted);
                if (args.ResultCode < 0)
                {
                    // Code -1 is shown as the no-health-and-safety message with code 0, so no
                    // error suffix appears. Any other negative code shows its number; -3 gives
                    // (Error -3).
                    if (args.ResultCode == -1)
                    {
                        SetDone(0, Language.No_Health_and_Safety);
                    }
                    else
                    {
                        SetDone(args.ResultCode, Language.HealthSafetyRead_Failed);
                    }
                }
                else
                {
                    SetDone(args.ResultCode, Language.HealthSafetyRead_Done);
                }
                ReadHandSCompleted();
            }
        }

        private void ReadHandSCompleted()
        {
            string serialNo = Global.MyInstrument.SerialNo;

            TreeNode tnInstrument = FindInstrumentNode(serialNo);

            if (Global.MyInstrument.HandSData == null)
            {
                Global._TEvent.Raise(new TEventArgs("Health and Safety not found"));
                connectControl.UpdateProgress(Language.Health_and_Safety, Language.none);
                // With no data, the view is still given the null data, a true flag and no tree
                // node.
                handsControl.SetData(true,Global.MyInstrument.HandSData, null, "HandSSession");
            }
            else
            {
                try
                {
                    // The data is decoded as UTF-8 only to build the event message.
                    Global._TEvent.Raise(new TEventArgs("Health and Safety" + Encoding.GetEncoding("utf-8").GetString(Global.MyInstrument.HandSData)));
                    handsControl.SetData(Global.MyInstrument.online,Global.MyInstrument.HandSData,tnInstrument.Nodes["HandS"],"HandSSession");
                    handsControl.SetInstrumentSerial(Global.MyInstrument.SerialNo);
                    Global.MyInstrument.SaveHandS(Configuration.Folders.HandSFile(serialNo));
                    connectControl.UpdateProgress(Language.Health_and_Safety, Language.OK);
                }
                #region hands read error handling
                catch (Exception Ex)
                {
                    log.Error("Exception read h and s", Ex);
                    connectControl.UpdateProgress(Language.Health_and_Safety, Language.none);
                    if (CubMessageBox.Show(Language.Problem_reading_hs + " - " + Ex.Message + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        UnlockGUI();
                        return;
                    }
                }
                #endregion
            }
            Controller();
        }

        /// <summary>
        /// The factory, user, select and flow calibration steps only report success or failure
        /// here. Their Completed methods just call Controller, except the user step, which first
        /// checks for a saved file.
        /// </summary>
        private void ReadFactoryCal()
        {
            Global.MyInstrument.ReadFactoryCalCompleted += new CommandCompletedHandler(MyInstrument_ReadFactoryCalCompleted);
            Global.MyInstrument.ReadFactoryCalBegin();
        }

        void MyInstrument_ReadFactoryCalCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_ReadFactoryCalCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.ReadFactoryCalCompleted -= new CommandCompletedHandler(MyInstrument_ReadFactoryCalCompleted);

                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.FactoryCalRead_Failed);
                    connectControl.UpdateProgress(Language.Factory_Cal, Language.Error);

                }
                else
                {
                    SetDone(args.ResultCode, Language.FactoryCalRead_Done);
                    connectControl.UpdateProgress(Language.Factory_Cal, Language.OK);

                }
                ReadFactoryCalCompleted();
            }
        }

        private void ReadFactoryCalCompleted()
        {
            Controller();
        }

        private void ReadUserCal()
        {
            Global.MyInstrument.ReadUserCalCompleted += new CommandCompletedHandler(MyInstrument_ReadUserCalCompleted);
            Global.MyInstrument.ReadUserCalBegin();
        }

        void MyInstrument_ReadUserCalCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_ReadUserCalCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.ReadUserCalCompleted -= new CommandCompletedHandler(MyInstrument_ReadUserCalCompleted);
                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.UserCalRead_Failed);
                    connectControl.UpdateProgress(Language.User_Cal,Language.none);
                }
                else
                {
                    SetDone(args.ResultCode, Language.UserCalRead_Done);
                    connectControl.UpdateProgress(Language.User_Cal, Language.OK);
                }
                ReadUserCalCompleted();
            }
        }

        /// <summary>
        /// The Calibration node appears only when a user calibration file exists on disk for the
        /// serial, whether or not this read succeeded.
        /// </summary>
        private void ReadUserCalCompleted()
        {
            TreeNode tnInstrument = FindInstrumentNode(Global.MyInstrument.SerialNo);
            if (tnInstrument != null && File.Exists(Configuration.Folders.UserCalFile(Global.MyInstrument.SerialNo)))
            {
                tnInstrument.Nodes.Add("Calibration", Language.Calibration);
            }
            Controller();
        }
        
        private void ReadSelectCal()
        {
            Global.MyInstrument.ReadSelectCalCompleted += new CommandCompletedHandler(MyInstrument_ReadSelectCalCompleted);
            Global.MyInstrument.ReadSelectCalBegin();
        }
        

        void MyInstrument_ReadSelectCalCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_ReadSelectCalCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.ReadSelectCalCompleted -= new CommandCompletedHandler(MyInstrument_ReadSelectCalCompleted);
                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.TigerSelectCalRead_Failed);
                    connectControl.UpdateProgress(Language.TigerSelect_Cal, Language.none);
                }
                else
                {
                    SetDone(args.ResultCode, Language.TigerSelectCalRead_Done);
                    connectControl.UpdateProgress(Language.TigerSelect_Cal, Language.OK);
                }
                ReadSelectCalCompleted();
            }
        }

        private void ReadSelectCalCompleted()
        {
            Controller();
        }

        private void ReadFlowCal()
        {
            Global.MyInstrument.ReadFlowCalCompleted += new CommandCompletedHandler(MyInstrument_ReadFlowCalCompleted);
            Global.MyInstrument.ReadFlowCalBegin();
        }

        void MyInstrument_ReadFlowCalCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_ReadFlowCalCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.ReadFlowCalCompleted -= new CommandCompletedHandler(MyInstrument_ReadFlowCalCompleted);

                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.FlowCalRead_Failed);
                    connectControl.UpdateProgress(Language.Flow_Cal, Language.Error);

                }
                else
                {
                    SetDone(args.ResultCode, Language.FlowCalRead_Done);
                    connectControl.UpdateProgress(Language.Flow_Cal, Language.OK);

                }
                ReadFlowCalCompleted();
            }
        }

        private void ReadFlowCalCompleted()
        {
            Controller();
        }

        /// <summary>
        /// The Datalog node is added before the read, because the sessions view attaches its
        /// session nodes to it. This step runs for every model and licence.
        /// </summary>
        private void ReadDatalog()
        {
            datalogControl.Clear();

            TreeNode tnInstrument = FindInstrumentNode(Global.MyInstrument.SerialNo);

            if (tnInstrument != null)
            {
                tnInstrument.Nodes.Add("Datalog", Language.Datalog);
                tnInstrument.ExpandAll();
            }

            Global.MyInstrument.DatalogReadCompleted += new CommandCompletedHandler(MyInstrument_DatalogReadCompleted);
            Global.MyInstrument.DatalogReadBegin();
        }

        void MyInstrument_DatalogReadCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CommandCompletedHandler(MyInstrument_DatalogReadCompleted), new object[] { sender, args });
            }
            else
            {
                Global.MyInstrument.DatalogReadCompleted -= new CommandCompletedHandler(MyInstrument_DatalogReadCompleted);
                if (args.ResultCode < 0)
                {
                    SetDone(args.ResultCode, Language.DatalogRead_Failed);
                }
                else
                {
                    SetDone(args.ResultCode, Language.DatalogRead_Done);
                }
                ReadDatalogCompleted();
            }
        }
        

        private void ReadDatalogCompleted()
        {
            string serialNo = Global.MyInstrument.SerialNo;

            TreeNode tnInstrument = FindInstrumentNode(serialNo);

            // Absent data still goes through Init and SetDatalog, so both views are set up again
            // for this instrument, with a null tree node.
            if (Global.MyInstrument.DatalogData == null)
            {
                Global._TEvent.Raise(new TEventArgs("Datalog not found"));
                connectControl.UpdateProgress(Language.Datalog, Language.none);
                _SessionsView.Init(Global.MyInstrument, Global.MyInstrument.DatalogData, Global.MyInstrument.online, null, "DatalogSession");
                datalogControl.SetDatalog(Global.MyInstrument.online, Global.MyInstrument.DatalogData, _SessionsView.Sessions);
            }
            else
            {
                try
                {
                    Global._TEvent.Raise(new TEventArgs("Datalog" + Encoding.GetEncoding("utf-8").GetString(Global.MyInstrument.DatalogData)));
                    // The sessions view receives the Datalog node created in ReadDatalog, and the
                    // datalog view shares its Sessions list.
                    _SessionsView.Init(Global.MyInstrument, Global.MyInstrument.DatalogData, Global.MyInstrument.online, tnInstrument.Nodes["Datalog"], "DatalogSession");
                    datalogControl.SetDatalog(Global.MyInstrument.online, Global.MyInstrument.DatalogData, _SessionsView.Sessions);
                    datalogControl.SetInstrumentSerial(Global.MyInstrument.SerialNo);
                    Global.MyInstrument.SaveDatalog(Configuration.Folders.DatalogFile(serialNo));
                    connectControl.UpdateProgress(Language.Datalog, Language.OK);
                }
                #region datalog read error handling
                catch (Exception Ex)
                {
                    log.Error("Exception read datalog", Ex);
                    connectControl.UpdateProgress(Language.Datalog, Language.none);
                    if (CubMessageBox.Show(Language.Problem_reading_datalog + " - " + Ex.Message + Environment.NewLine + Language.Do_you_want_to_continue, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        UnlockGUI();
                        return;
                    }
                }
                #endregion
            }
            Controller();
        }

        /// <summary>
        /// Rebuilds the snapshot nodes for the open instrument, expands its node and continues
        /// synchronously.
        /// </summary>
        private void ViewSnapshots()
        {
            string serialNo = Global.MyInstrument.SerialNo;
            TreeNode tnInstrument = FindInstrumentNode(serialNo);


            LoadSnapshots(tnInstrument, serialNo);
            tnInstrument.ExpandAll();
            Controller();
        }

        /// <summary>
        /// Collapses the whole tree and selects the instrument's Summary node. The selection raises
        /// AfterSelect, which shows the summary view. Controller runs last with the state already
        /// None, so it does nothing.
        /// </summary>
        private void ViewSummary()
        {
            string serialNo = Global.MyInstrument.SerialNo;
            treeViewNavigator.CollapseAll();

            TreeNode tn = FindInstrumentNode(serialNo);

            if (tn != null)
            {

                TreeNode[] tns = tn.Nodes.Find("Summary," + serialNo, false);

                if ((tns != null) && (tns.Length > 0))
                {
                    treeViewNavigator.SelectedNode = tns[0];
                    treeViewNavigator.Select();
                    treeViewNavigator.Focus();
                }
            }
            tn.Expand();
            Controller();
        }

        /// <summary>
        /// Works like ViewSummary, but selects the Config node.
        /// </summary>
        private void ViewConfig()
        {
            string serialNo = Global.MyInstrument.SerialNo;
            treeViewNavigator.CollapseAll();

            TreeNode tn = FindInstrumentNode(serialNo);
   
            if (tn != null)
            {

                TreeNode[] tns = tn.Nodes.Find("Config", false);

                if ((tns != null) && (tns.Length > 0))
                {
                    treeViewNavigator.SelectedNode = tns[0];
                    treeViewNavigator.Select();
                    treeViewNavigator.Focus();
                }
            }
            tn.Expand();
            Controller();
        }

        /// <summary>
        /// Starts the reader chain: stores the target in the static fields, sets the first state,
        /// locks the GUI and runs the first step. The GUI stays locked until the summary step or a
        /// failure unlocks it.
        /// </summary>
        private void ReadAll(string serialNo, bool online)
        {
            _SelectedSerialNo = serialNo;
            _SelectedOnline = online;
            _NextControllerState = ControllerState.InstrumentTreeOpen;
            LockGUI();
            Controller();
        }
        /// <summary>
        /// Runs the step named by _NextControllerState. For an online model 2 read with all
        /// licences, the order is: open, features, config, logo, gas table, factory cal, user cal,
        /// select cal, flow cal, firmware view, datalog, health and safety, service, snapshots, ask
        /// snapshot, and finally summary.
        /// </summary>
        private void Controller()
        {
            switch (_NextControllerState)
            {
                default:
                    break;

                case ControllerState.InstrumentTreeOpen:
                    _NextControllerState = ControllerState.InstrumentTreeLoadFeatures;
                    OpenInstrument(_SelectedSerialNo, _SelectedOnline);
                    break;


                case ControllerState.InstrumentTreeLoadFeatures:
                    _NextControllerState = ControllerState.InstrumentTreeLoadConfig;
                    ReadFeatures();
                    break;

                case ControllerState.InstrumentTreeLoadConfig:
                    _NextControllerState = ControllerState.InstrumentTreeLoadLogo;
                    ReadConfig();
                    
                    break;

                // Models below 2 skip the gas table step. Without the InstrumentWrites licence the
                // logo is not read and no Logo node is added; the next step is posted with
                // BeginInvoke and runs after this call returns.
                case ControllerState.InstrumentTreeLoadLogo:
                    if (Global.MyInstrument.Status.Model < 2)
                        _NextControllerState = ControllerState.InstrumentTreeViewFirmware;
                    else
                        _NextControllerState = ControllerState.InstrumentTreeLoadGastable;
                    
                        if (Global.SoftwareLicence.FeatureEnabled(SoftwareLicence.FeatureId.InstrumentWrites))
                            ReadLogo();
                        else
                        BeginInvoke(new nulldelegate(Controller));
                    break;

                case ControllerState.InstrumentTreeLoadGastable:
                    _NextControllerState = ControllerState.InstrumentTreeViewFirmware;
                    ReadGastable();
                    break;

                // The state named for the firmware reads the factory calibration; the firmware
                // view itself runs in InstrumentTreeLoadFlow.
                case ControllerState.InstrumentTreeViewFirmware:
                    _NextControllerState = ControllerState.InstrumentTreeLoadFactory;
                    ReadFactoryCal();
                    break;


                case ControllerState.InstrumentTreeLoadFactory:
                    _NextControllerState = ControllerState.InstrumentTreeLoadUser;
                    ReadUserCal();
                    break;

                // The select calibration is read for every model. Models below 2 then go to
                // InstrumentTreeLoadFlow, which views the firmware, so they skip the flow
                // calibration read.
                case ControllerState.InstrumentTreeLoadUser:
                    if (Global.MyInstrument.Status.Model < 2)
                        _NextControllerState = ControllerState.InstrumentTreeLoadFlow;
                    else
                        _NextControllerState = ControllerState.InstrumentTreeLoadSelect;

                    ReadSelectCal();
                    break;

                case ControllerState.InstrumentTreeLoadSelect:
                    _NextControllerState = ControllerState.InstrumentTreeLoadFlow;
                    ReadFlowCal();
                    break;


                case ControllerState.InstrumentTreeLoadFlow:
                    _NextControllerState = ControllerState.InstrumentTreeLoadDatalog;
                    ViewFirmware();
                    break;


                // Health and safety follows only when the instrument licence enables datalogging
                // or health and safety and the model is above 1. Otherwise the service step comes
                // next.
                case ControllerState.InstrumentTreeLoadDatalog:
                    if ((Global.MyInstrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Datalogging)) ||
                       (Global.MyInstrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Health_and_Safety))
                        )
                        {
                        if (Global.MyInstrument.Status.Model > 1)
                            {
                            _NextControllerState = ControllerState.InstrumentTreeLoadHandS;
                            }
                        else
                        _NextControllerState = ControllerState.InstrumentTreeViewService;
                        }
                    else
                        _NextControllerState = ControllerState.InstrumentTreeViewService;
                    ReadDatalog();
                    break;

                case ControllerState.InstrumentTreeLoadHandS:
                    _NextControllerState = ControllerState.InstrumentTreeViewService;
                    ReadHandS();
                    break;

                // Adds a Service node when the software licence enables FieldService. This step
                // reads nothing, so the next step is posted with BeginInvoke.
                case ControllerState.InstrumentTreeViewService:
                    if (_AllowSnapshots)
                    {
                        _NextControllerState = ControllerState.InstrumentTreeViewSnapshots;
                    }
                    else
                    {
                        _NextControllerState = ControllerState.InstrumentTreeViewSummary;
                    }

                        if (Global.SoftwareLicence.FeatureEnabled(SoftwareLicence.FeatureId.FieldService))
                            {
                            TreeNode tnInstrument = FindInstrumentNode(Global.MyInstrument.SerialNo);
                            _ServiceView.Init(Global.MyInstrument);
                            tnInstrument.Nodes.Add("Service", Language.Service);
                            tnInstrument.ExpandAll();
                        }

                    BeginInvoke(new nulldelegate(Controller));

                    break;

                // Snapshot nodes are loaded for both online and offline reads, but only online
                // reads go on to offer a new snapshot.
                case ControllerState.InstrumentTreeViewSnapshots:
                    if (_SelectedOnline)
                    {
                        _NextControllerState = ControllerState.InstrumentTreeAskSnapshot;
                    }
                    else
                    {
                        _NextControllerState = ControllerState.InstrumentTreeViewSummary;
                    }
                    ViewSnapshots();
                    break;

                // Moves to taking a snapshot when the serial has no snapshot folder yet, or when
                // the user answers Yes. The new folder name is the current time as day, short
                // month, year, then hour, minute and second without separators. It is new unless
                // two reads fall within the same second. A busy instrument skips the question.
                case ControllerState.InstrumentTreeAskSnapshot:
                    _NextControllerState = ControllerState.InstrumentTreeViewSummary;
                    if (!Global.MyInstrument.IsBusy)
                    {
                        string serialNo = Global.MyInstrument.SerialNo;
                        TreeNode tnInstrument = FindInstrumentNode(serialNo);

                        // Only allow possible snapshot locations to be in this folder
                        snapshotsRoot = Configuration.Folders.SnapshotsRoot(serialNo);

                        bool NewSnapshots = false;
                        if (!Directory.Exists(snapshotsRoot))
                        {
                            NewSnapshots = true;
                        }

                        // Default snapshot location is Configuration.Folders.SnapshotsRoot
                        snapshotRoot = Path.Combine(snapshotsRoot, DateTime.Now.ToString("dd MMM yyyy HHmmss"));

                        // grab snapshot if necessary
                        if (!Directory.Exists(snapshotRoot))
                        {
                            if (NewSnapshots || (CubMessageBox.Show(Language.Create_Snapshot_Question + Environment.NewLine + Language.Create_Snapshot_Reason, Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes))
                            {
                                _NextControllerState = ControllerState.InstrumentTreeFirmwareSnapped;
                            }
                        }
                    }
                    BeginInvoke(new nulldelegate(Controller));
                    break;

                // Takes the snapshot, then rebuilds the snapshot nodes so the new one appears, and
                // moves on to the summary.
                case ControllerState.InstrumentTreeFirmwareSnapped:
                    Global.MyInstrument.CreateSnapshot();
                    NewSnapshot();
                    _NextControllerState = ControllerState.InstrumentTreeViewSummary;

                    BeginInvoke(new nulldelegate(Controller));
                    break;


                // Ends the chain: unlocks the GUI and sets None before ViewSummary, so its own
                // Controller call does nothing. The connect list is then refreshed, and a warning
                // is shown if the instrument reports setup inhibited.
                case ControllerState.InstrumentTreeViewSummary:
                    UnlockGUI();
                    _NextControllerState = ControllerState.None;
                    ViewSummary();
                    UpdateInstrumentList();
                    if (Global.MyInstrument.Status.InhibitSetup)
                    {
                        CubMessageBox.Show(Language.Settings_cannot_adjust + Environment.NewLine + Language.Disconnect_and_reconnect, Language.Setup_Inhibited);
                    }
                    break;

                // Both of these states end the chain without doing anything.
                case ControllerState.None:
                    break;

                case ControllerState.InstrumentTreeReViewSnapshots:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the snapshot nodes of the open instrument after a snapshot is taken, either by
        /// the chain or through the instrument view's snapshot event.
        /// </summary>
        private void NewSnapshot()
        {
            TreeNode tnInstrument = FindInstrumentNode(Global.MyInstrument.SerialNo);
            LoadSnapshots(tnInstrument, Global.MyInstrument.SerialNo);
        }

        #endregion

        delegate void mydelegate(string stage, string msg);

        /// <summary>
        /// Matches Controller's signature, so that it can be posted with BeginInvoke.
        /// </summary>
        delegate void nulldelegate();
    }
}
