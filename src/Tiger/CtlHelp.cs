/*
 * Builds the help page: product name, version, licence holder and licence features, buttons that
 * open a manual or web pages outside the program, a support form, a language override kept in
 * options.ini, upgrade notices and an export of the Configuration.Folders.LogRoot folder. The
 * constructor localizes text, sets up the language choice and starts the firmware and software
 * upgrade checks. Their events are passed to the UI thread when needed, where they update a label
 * and the upgrade buttons. Load fills the labels and feature list and sets the options path the
 * buttons read. The support button and the form's Closed event swap two panels.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Tiger
{
    /// <summary>
    /// Summary description for UserControlHelp.
    /// </summary>
    public class CtlHelp : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Non-null while a manual viewer started here is taken to be running, and while it is set
        /// a click only brings that window forward. The Exited handler, a refused start and a
        /// failed start all set it back to null.
        /// </summary>
        private Process helpProcess = null;
        /// <summary>
        /// Like adobeProcess, this holds only the last started process so the next click can
        /// dispose it before starting another. Disposing releases the handle and leaves the opened
        /// page open.
        /// </summary>
        private Process webSupportProcess = null;
        private Process adobeProcess = null;
        /// <summary>
        /// Set in Load, so it is still null while the constructor runs; the constructor and the
        /// language handlers build the same path themselves. Either way it follows
        /// Environment.CurrentDirectory at that moment.
        /// </summary>
        private string optionsFilePath;

        private System.ComponentModel.IContainer components = null;
        private T1ControlLib.CtlHeader ctlHeader;
        private System.Windows.Forms.ListView listViewFeatures;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnUpgrade;
        private System.Windows.Forms.TextBox tbUpgradeDetail;
        private System.Windows.Forms.Button btnReleaseNotes;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.Button buttonManual;
        private System.Windows.Forms.Button buttonWebSupport;
        private System.Windows.Forms.Button buttonAdobe;
        private System.Windows.Forms.Panel panel0;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelRegisteredTo;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.Label labelApplicationVersion;
        private System.Windows.Forms.Label labelApplicationName;
        private System.Windows.Forms.Panel panel2;
        private TechSupport.ctlSupport ctlSupport1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnWriteTigerPC;
        private System.Windows.Forms.Label lblWebResult;
        private System.Windows.Forms.CheckBox cbAuto;
        private System.Windows.Forms.ComboBox cbLanguage;

        /// <summary>
        /// Called by LoadHelpManual with the main window handle of the viewer it is still tracking.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        public CtlHelp()
        {
            InitializeComponent();
            // The support form starts hidden; only btnSupport_Click shows it, and its Closed event
            // hides it again.
            panel2.Visible = false;
            ctlSupport1.Closed += new TechSupport.ctlSupport.ClosedEventHandler(ctlSupport1_Closed);

            // The headers were added to the list as 1, 3, 2, so columnHeader3 is the second column
            // (status) and columnHeader2 the third (expiry).
            columnHeader1.Text = Language.Feature_Name;
            columnHeader3.Text = Language.Status;
            columnHeader2.Text = Language.Valid_Until;
            label1.Text = Language.Registered_to + ":";
            btnUpgrade.Text = Language.Install_Upgrade;
            btnReleaseNotes.Text = Language.View_Release_Notes;
            btnSupport.Text = Language.Contact_Technical_Support;
            btnWriteTigerPC.Text = Language.WriteTigerPC;
            buttonManual.Text = Language.View_Manual;
            buttonWebSupport.Text = Language.Web_Support;
            buttonAdobe.Text = Language.Abobe_Web_Site;

            // Both stay disabled until HandleNewVersionDownloaded sees a known new version.
            btnUpgrade.Enabled = false;
            btnReleaseNotes.Enabled = false;

            // Location of language options ptional on "userlevel" licence
            // Language.Culture.Name e.g. en-GB "Auto"
            if (Global.SoftwareLicence.FeatureEnabled(SoftwareLicence.FeatureId.LEVEL))
            {
                groupBox1.Visible = true;
                // Every specific culture the framework knows is listed, and the box shows each
                // item's ToString, which for CultureInfo is its name, such as fr-FR.
                cbLanguage.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
                // The handler is attached only after the list is filled, and no item is selected
                // here, so filling the list writes nothing to options.ini.
                cbLanguage.SelectedIndexChanged += new EventHandler(cbLanguage_SelectedIndexChanged);

                string language = T1Lib.IniFile.IniReadString(Path.Combine(Environment.CurrentDirectory, "options.ini"), "Language", "Override", "Auto");
                // Setting Checked to true raises CheckedChanged, which writes Auto back to the
                // file; a stored culture name leaves the box unchecked and writes nothing.
                cbAuto.Checked = language.Equals("Auto");
            }
            else
            {
                groupBox1.Visible = false;
            }

            ctlSupport1.SetLanguageStrings(Language.ResourceManager, Language.Culture);
            // UpgradeCheck runs after the buttons were disabled above, so a download already on
            // disk can enable them again straight away.
            UpgradeCheck();
        }

        private void ctlSupport1_Closed(object sender)
        {
            panel2.Visible = false;
            panel1.Visible = true;
        }

        private void CtlHelp_Load(object sender, System.EventArgs e)
        {
            // fill the grey header bar
            ctlHeader.Init(Language.Help, "");

            //init options local path
            optionsFilePath = Path.Combine(Environment.CurrentDirectory, "options.ini");

            labelApplicationName.Text = Application.ProductName;
            labelApplicationVersion.Text = Language.Version + " " + Application.ProductVersion;
            labelCopyright.Text = Language.Copyright;
            // An invalid licence shows a message in place of a name; a valid licence with no
            // holder shows an empty label.
            if (Global.SoftwareLicence.Valid())
            {
                if (Global.SoftwareLicence.LicenceHolder != null)
                {
                    labelRegisteredTo.Text = Global.SoftwareLicence.LicenceHoldersName;
                }
                else
                {
                    labelRegisteredTo.Text = "";
                }
            }
            else
            {
                labelRegisteredTo.Text = Language.Invalid_licence_file;
            }
            LoadFeatures();
        }

        /// <summary>
        /// Clears the three placeholder rows from InitializeComponent and adds one row per licence
        /// feature: the name, then Status(), then the expiry's ToString, matching the column order.
        /// A null feature list leaves the view empty.
        /// </summary>
        private void LoadFeatures()
        {
            listViewFeatures.Items.Clear();
            if (Global.SoftwareLicence.Features != null)
            {
                foreach (Feature feature in Global.SoftwareLicence.Features)
                {
                    ListViewItem item = listViewFeatures.Items.Add(feature.name);
                    item.SubItems.Add(feature.Status());
                    item.SubItems.Add(feature.ExpiryDate.ToString());
                }
            }
        }

        /// <summary>
        /// Keeps at most one tracked viewer. The first click creates the process, enables exit
        /// events before Start so the Exited handler can clear the field, and starts it. Later
        /// clicks, while the field is set, only raise its window.
        /// </summary>
        private void LoadHelpManual()
        {
            string manualPath;

            // Path or URL comes from options.ini [Help] Manual. SetOpener hands it to the shell (to
            // xdg-open outside Windows), so the associated viewer or browser handles it.
            manualPath = T1Lib.IniFile.IniReadString(optionsFilePath, "Help", "Manual", "http://www.vendor.example/Portals/0/docs/PhoCheck Tiger Manual WEB.pdf");

            if (helpProcess == null)
            {
                helpProcess = new Process();
                SetOpener(helpProcess.StartInfo, manualPath);
                helpProcess.Exited += new EventHandler(helpProcess_Exited);
                helpProcess.EnableRaisingEvents = true;
                // Start returns false when no new process was created, for example when the shell
                // hands the file to a running program, and throws when nothing could be started.
                // The field is cleared so the next click tries again.
                try
                {
                    if (!helpProcess.Start())
                    {
                        helpProcess = null;
                    }
                }
                catch (Exception ex)
                {
                    helpProcess = null;
                    CubMessageBox.Show(ex.Message);
                }
            }
            else
            {
                // Reading MainWindowHandle throws if the process has already ended before Exited
                // cleared the field; any exception here is ignored and nothing is shown.
                try
                {
                    SetForegroundWindow(helpProcess.MainWindowHandle);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each click starts a new process for the address under [Help] Service Centre. A failed
        /// start shows the exception text and leaves the new object in the field.
        /// </summary>
        private void LoadWebSupportWebSite()
        {
            string serviceCentreAddress;

            serviceCentreAddress = T1Lib.IniFile.IniReadString(optionsFilePath, "Help", "Service Centre", "http://www.vendor.example/ServiceSupport/AuthorisedServiceCentres/tabid/107/Default.aspx");

            if (webSupportProcess != null)
                webSupportProcess.Dispose();
            webSupportProcess = new Process();
            SetOpener(webSupportProcess.StartInfo, serviceCentreAddress);
            try
            {
                webSupportProcess.Start();
            }
            catch (Exception ex)
            {
                CubMessageBox.Show(ex.Message);
            }
        }

        private void LoadAdobeWebSite()
        {
            string adobeAddress;

            adobeAddress = T1Lib.IniFile.IniReadString(optionsFilePath, "Help", "Adobe", "http://www.adobe.com/products/reader/");

            if (adobeProcess != null)
                adobeProcess.Dispose();
            adobeProcess = new Process();
            SetOpener(adobeProcess.StartInfo, adobeAddress);
            try
            {
                adobeProcess.Start();
            }
            catch (Exception ex)
            {
                CubMessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Windows opens an address given as the file name through the shell. Mono cannot, so
        /// elsewhere xdg-open is started with the address.
        /// </summary>
        private static void SetOpener(ProcessStartInfo startInfo, string address)
        {
            // On Windows the address itself becomes FileName. Elsewhere FileName becomes xdg-open
            // and the address is wrapped in quotes, so an address containing spaces, like the
            // default manual one, reaches xdg-open as one argument.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                startInfo.FileName = address;
            }
            else
            {
                startInfo.FileName = "xdg-open";
                startInfo.Arguments = "\"" + address + "\"";
                startInfo.UseShellExecute = false;
            }
        }

        /// <summary>
        /// Raised only because EnableRaisingEvents was set; clearing the field lets the next click
        /// start a new viewer.
        /// </summary>
        private void helpProcess_Exited(object sender, EventArgs e)
        {
            helpProcess = null;
        }

        private void buttonManual_Click(object sender, EventArgs e)
        {
            LoadHelpManual();
        }

        private void buttonWebSupport_Click(object sender, EventArgs e)
        {
            LoadWebSupportWebSite();
        }

        private void buttonAdobe_Click(object sender, EventArgs e)
        {
            LoadAdobeWebSite();
        }

        /// <summary>
        /// Starts the downloaded version first and then closes this application; nothing happens
        /// while no new version is known.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            if (UpgradeChecker.GetChecker().NewVersion != null)
            {
                UpgradeChecker.GetChecker().NewVersion.Start();
                Application.Exit();
            }
        }

        /// <summary>
        /// Both checkers come from GetChecker and are shared. Firmware reports only failures here.
        /// If a software download is already on disk it is shown at once and no check starts;
        /// otherwise both handlers are attached before the check begins, so no event raised during
        /// it is missed.
        /// </summary>
        private void UpgradeCheck()
        {
            FirmwareUpgradeChecker fchk;
            fchk = FirmwareUpgradeChecker.GetChecker();
            fchk.NewVersionDownloadFailedEvent += new FirmwareUpgradeChecker.NewVersionFailedEventHandler(this.fchk_NewVersionDownloadFailedEvent);
            fchk.CheckNewFirmwareAvailableOnWeb();

            UpgradeChecker chk;
            chk = UpgradeChecker.GetChecker();
            // is a new version already there, downloaded to disk?
            if (chk.isNewVersionDownloaded())
            {
                HandleNewVersionDownloaded();
            }
            else
            {
                // upgrade software: listen for "new" events
                chk.NewVersionDownloadFailedEvent += new UpgradeChecker.NewVersionFailedEventHandler(this.chk_NewVersionDownloadFailedEvent);
                chk.NewVersionDownloadedEvent += new UpgradeChecker.NewVersionDownloadedEventHandler(chk_NewVersionDownloadedEvent);

                // start checking
                chk.CheckNewVersionAvailableOnWeb();
            }
        }

        private void fchk_NewVersionDownloadFailedEvent(string message)
        {
            HandleNewVersionDownloadFailed(message);
        }

        private void chk_NewVersionDownloadFailedEvent(string message)
        {
            HandleNewVersionDownloadFailed(message);
        }

        private delegate void HandleNewVersionDownloadFailedDelegate(string message);
        /// <summary>
        /// Checker events can be raised off the UI thread. When InvokeRequired is true, the method
        /// calls itself again on the UI thread through a blocking Invoke, and only that call sets
        /// the label.
        /// </summary>
        private void HandleNewVersionDownloadFailed(string message)
        {
            if (this.InvokeRequired)
            {
                HandleNewVersionDownloadFailedDelegate del = new HandleNewVersionDownloadFailedDelegate(HandleNewVersionDownloadFailed);
                this.Invoke(del, new object[] { message });
            }
            else
            {
                lblWebResult.Text = message;
            }
        }


        private void chk_NewVersionDownloadedEvent()
        {
            HandleNewVersionDownloaded();
        }

        private delegate void HandleNewVersionDownloadedDelegate();
        /// <summary>
        /// Marshals to the UI thread in the same way. It runs from UpgradeCheck or from the
        /// downloaded event, clears any earlier failure text, and fills the detail box and enables
        /// both buttons only when NewVersion is set.
        /// </summary>
        private void HandleNewVersionDownloaded()
        {
            if (this.InvokeRequired)
            {
                HandleNewVersionDownloadedDelegate del = new HandleNewVersionDownloadedDelegate(HandleNewVersionDownloaded);
                this.Invoke(del);
            }
            else
            {
                lblWebResult.Text = "";
                if (UpgradeChecker.GetChecker().NewVersion != null)
                {
                    tbUpgradeDetail.Text = Language.A_new_version_is_available + Environment.NewLine + UpgradeChecker.GetChecker().NewVersion.FileVersion;
                    btnReleaseNotes.Enabled = true;
                    btnUpgrade.Enabled = true;
                }
            }
        }

        private void btnReleaseNotes_Click(object sender, EventArgs e)
        {
            if (UpgradeChecker.GetChecker().NewVersion != null)
            {
                FormReleaseNotes dlg = new FormReleaseNotes();
                dlg.SetText(UpgradeChecker.GetChecker().NewVersion.ReleaseNotes);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
        }

        /// <summary>
        /// The recipient comes from options.ini [Help] SupportEmail, the mail server from SmtpServer
        /// and SmtpPort beside it. The support form replaces the
        /// main panel until its Closed event swaps them back.
        /// </summary>
        private void btnSupport_Click(object sender, EventArgs e)
        {
            ctlSupport1.SendTo = T1Lib.IniFile.IniReadString(optionsFilePath, "Help", "SupportEmail", "technical.support@vendor.example");
            ctlSupport1.SmtpServer = T1Lib.IniFile.IniReadString(optionsFilePath, "Help", "SmtpServer", "localhost");
            // SmtpPort must be an integer string; int.Parse throws on anything else, before the
            // form is cleared or shown.
            ctlSupport1.SmtpPort = int.Parse(T1Lib.IniFile.IniReadString(optionsFilePath, "Help", "SmtpPort", "25"));
            ctlSupport1.ClearForm();

            panel2.Visible = true;
            panel1.Visible = false;
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Preselects the first USB volume that already holds the expected folder, lets the user
        /// confirm or change the destination, then copies LogRoot into it. A copy error shows its
        /// message, and files copied before the error stay in place.
        /// </summary>
        private void btnWriteTigerPC_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // if a memory stick is connected, it is likely to be the destination -> set root dir
            string usbDestination = FindUSBDrive();
            if (string.IsNullOrEmpty(usbDestination) == false)
            {
                dlg.RootFolder = System.Environment.SpecialFolder.MyComputer;
                // dlg wants us to do this: "It only applies when the SelectedPath property is null or empty. "
                dlg.SelectedPath = usbDestination; 
            }

            dlg.Description = Language.SelectApplicationFolder;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string source = Configuration.Folders.LogRoot;
                string destination = dlg.SelectedPath; // User is expected to have diredcted dlg to tha dir and pressed the 'make folder' button

                try
                {
                    CopyFolder(source, destination);
                    CubMessageBox.Show(Language.ApplicationFilesExported);
                }
                catch (Exception ex)
                {
                    CubMessageBox.Show(Language.ProblemExportingApplication + ex.Message);
                }
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Returns that folder on the first USB volume where it exists, or an empty string. The
        /// separator is appended first because combining a bare drive such as E: with a name gives
        /// the drive-relative E:fscommand; with it the result is E:\fscommand\Tiger\software.
        /// </summary>
        private string FindUSBDrive()
        {
            foreach (UsbEject.Library.Volume device in new UsbEject.Library.VolumeDeviceClass().Devices)
            {
                if (device.IsUsb)
                {
                    // "fscommand\Tiger\software" <- Does this exists on the device
                    string drive = device.LogicalDrive + Path.DirectorySeparatorChar.ToString();
                    drive = Path.Combine(drive, "fscommand"); ;
                    drive = Path.Combine(drive, "Tiger");
                    drive = Path.Combine(drive, "software");
                    if (Directory.Exists(drive))
                    {
                        return drive;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Copies recursively. It creates dest_folder if needed, overwrites files of the same name,
        /// and repeats for each subfolder except those named exactly Instruments or LiveUpdate, at
        /// any depth. Example: LogRoot\Data\a.txt lands in dest\Data\a.txt, while
        /// LogRoot\LiveUpdate is left out.
        /// </summary>
        private void CopyFolder(string src_folder, string dest_folder)
        {
            if (Directory.Exists(dest_folder) == false)
            {
                Directory.CreateDirectory(dest_folder);
            }

            // copy files
            foreach (string file in Directory.GetFiles(src_folder))
            {
                File.Copy(file, Path.Combine(dest_folder, Path.GetFileName(file)), true);
            }

            // copy subdirs
            foreach (string folder in Directory.GetDirectories(src_folder))
            {
                string folderName = "";
                // get last part of path after separator (equiivalent to Path.GetFileName) but for folders
                int pos = folder.LastIndexOf(Path.DirectorySeparatorChar);
                if (pos >= 0)
                {
                    folderName = folder.Substring(pos + 1);
                }
                // skip unwanted folders (Instruments, LiveUpdate, ...)

                if ((folderName != "Instruments") && (folderName != "LiveUpdate"))
                {
                    CopyFolder(folder, Path.Combine(dest_folder, folderName));
                }
            }
        }

        /// <summary>
        /// Checking the box stores Auto. Unchecking it stores the current list selection, or leaves
        /// the file as it was when nothing is selected. Only the file changes, so the choice
        /// applies after a restart.
        /// </summary>
        private void cbAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (cbAuto.Checked)
            {
                //autp add app path so that readlocations will know where options.ini is
                T1Lib.IniFile.IniWriteString(Path.Combine(Environment.CurrentDirectory, "options.ini"), "Language", "Override", "Auto");
                return;
            }

            // user choice is stored in options.ini
            CultureInfo culture = (CultureInfo)cbLanguage.SelectedItem;
            if (culture != null)
            {
                //autp add app path so that readlocations will know where options.ini is
                T1Lib.IniFile.IniWriteString(Path.Combine(Environment.CurrentDirectory, "options.ini"), "Language", "Override", culture.Name);
            }
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // user choice is stored in options.ini
            CultureInfo culture = (CultureInfo)cbLanguage.SelectedItem;

            // While Auto is checked, picking from the list still writes Auto, so the box takes
            // precedence; a cleared selection also counts as Auto.
            if ((culture == null) || cbAuto.Checked)
            {
                //autp add app path so that readlocations will know where options.ini is
                T1Lib.IniFile.IniWriteString(Path.Combine(Environment.CurrentDirectory, "options.ini"), "Language", "Override", "Auto");
                return;
            }

            T1Lib.IniFile.IniWriteString(Path.Combine(Environment.CurrentDirectory, "options.ini"), "Language", "Override", culture.Name);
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.listViewFeatures = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.tbUpgradeDetail = new System.Windows.Forms.TextBox();
            this.btnReleaseNotes = new System.Windows.Forms.Button();
            this.btnSupport = new System.Windows.Forms.Button();
            this.buttonManual = new System.Windows.Forms.Button();
            this.buttonWebSupport = new System.Windows.Forms.Button();
            this.buttonAdobe = new System.Windows.Forms.Button();
            this.panel0 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblWebResult = new System.Windows.Forms.Label();
            this.btnWriteTigerPC = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbAuto = new System.Windows.Forms.CheckBox();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelRegisteredTo = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelApplicationVersion = new System.Windows.Forms.Label();
            this.labelApplicationName = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ctlSupport1 = new TechSupport.ctlSupport();
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.panel0.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewFeatures
            // 
            this.listViewFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader2});
            this.listViewFeatures.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.listViewFeatures.Location = new System.Drawing.Point(23, 126);
            this.listViewFeatures.Name = "listViewFeatures";
            this.listViewFeatures.Size = new System.Drawing.Size(571, 130);
            this.listViewFeatures.TabIndex = 48;
            this.listViewFeatures.UseCompatibleStateImageBehavior = false;
            this.listViewFeatures.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Feature Name";
            this.columnHeader1.Width = 169;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Status";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Valid Until";
            this.columnHeader2.Width = 200;
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(451, 462);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(134, 26);
            this.btnUpgrade.TabIndex = 55;
            this.btnUpgrade.Text = "Install Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // tbUpgradeDetail
            // 
            this.tbUpgradeDetail.Location = new System.Drawing.Point(23, 423);
            this.tbUpgradeDetail.Multiline = true;
            this.tbUpgradeDetail.Name = "tbUpgradeDetail";
            this.tbUpgradeDetail.ReadOnly = true;
            this.tbUpgradeDetail.Size = new System.Drawing.Size(368, 65);
            this.tbUpgradeDetail.TabIndex = 56;
            // 
            // btnReleaseNotes
            // 
            this.btnReleaseNotes.Location = new System.Drawing.Point(451, 423);
            this.btnReleaseNotes.Name = "btnReleaseNotes";
            this.btnReleaseNotes.Size = new System.Drawing.Size(134, 26);
            this.btnReleaseNotes.TabIndex = 57;
            this.btnReleaseNotes.Text = "View Release Notes";
            this.btnReleaseNotes.UseVisualStyleBackColor = true;
            this.btnReleaseNotes.Click += new System.EventHandler(this.btnReleaseNotes_Click);
            // 
            // btnSupport
            // 
            this.btnSupport.Location = new System.Drawing.Point(426, 28);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(134, 38);
            this.btnSupport.TabIndex = 58;
            this.btnSupport.Text = "Contact Technical Support";
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // buttonManual
            // 
            this.buttonManual.Location = new System.Drawing.Point(23, 285);
            this.buttonManual.Name = "buttonManual";
            this.buttonManual.Size = new System.Drawing.Size(134, 26);
            this.buttonManual.TabIndex = 62;
            this.buttonManual.Text = "View Manual";
            this.buttonManual.UseVisualStyleBackColor = true;
            this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
            // 
            // buttonWebSupport
            // 
            this.buttonWebSupport.Location = new System.Drawing.Point(23, 317);
            this.buttonWebSupport.Name = "buttonWebSupport";
            this.buttonWebSupport.Size = new System.Drawing.Size(134, 26);
            this.buttonWebSupport.TabIndex = 63;
            this.buttonWebSupport.Text = "Web Support";
            this.buttonWebSupport.UseVisualStyleBackColor = true;
            this.buttonWebSupport.Click += new System.EventHandler(this.buttonWebSupport_Click);
            // 
            // buttonAdobe
            // 
            this.buttonAdobe.Location = new System.Drawing.Point(23, 349);
            this.buttonAdobe.Name = "buttonAdobe";
            this.buttonAdobe.Size = new System.Drawing.Size(134, 26);
            this.buttonAdobe.TabIndex = 64;
            this.buttonAdobe.Text = "Adobe Web Site";
            this.buttonAdobe.UseVisualStyleBackColor = true;
            this.buttonAdobe.Click += new System.EventHandler(this.buttonAdobe_Click);
            // 
            // panel0
            // 
            this.panel0.AutoSize = true;
            this.panel0.Controls.Add(this.panel1);
            this.panel0.Controls.Add(this.panel2);
            this.panel0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel0.Location = new System.Drawing.Point(0, 48);
            this.panel0.Name = "panel0";
            this.panel0.Size = new System.Drawing.Size(1517, 672);
            this.panel0.TabIndex = 59;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.lblWebResult);
            this.panel1.Controls.Add(this.btnWriteTigerPC);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tbUpgradeDetail);
            this.panel1.Controls.Add(this.btnReleaseNotes);
            this.panel1.Controls.Add(this.btnUpgrade);
            this.panel1.Controls.Add(this.btnSupport);
            this.panel1.Controls.Add(this.buttonManual);
            this.panel1.Controls.Add(this.buttonWebSupport);
            this.panel1.Controls.Add(this.buttonAdobe);
            this.panel1.Controls.Add(this.labelRegisteredTo);
            this.panel1.Controls.Add(this.labelCopyright);
            this.panel1.Controls.Add(this.labelApplicationVersion);
            this.panel1.Controls.Add(this.listViewFeatures);
            this.panel1.Controls.Add(this.labelApplicationName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1517, 672);
            this.panel1.TabIndex = 59;
            // 
            // lblWebResult
            // 
            this.lblWebResult.Location = new System.Drawing.Point(23, 510);
            this.lblWebResult.Name = "lblWebResult";
            this.lblWebResult.Size = new System.Drawing.Size(368, 16);
            this.lblWebResult.TabIndex = 61;
            this.lblWebResult.Text = " ";
            // 
            // btnWriteTigerPC
            // 
            this.btnWriteTigerPC.Location = new System.Drawing.Point(451, 510);
            this.btnWriteTigerPC.Name = "btnWriteTigerPC";
            this.btnWriteTigerPC.Size = new System.Drawing.Size(134, 38);
            this.btnWriteTigerPC.TabIndex = 60;
            this.btnWriteTigerPC.Text = "Write TigerPC to memory stick";
            this.btnWriteTigerPC.UseVisualStyleBackColor = true;
            this.btnWriteTigerPC.Click += new System.EventHandler(this.btnWriteTigerPC_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbAuto);
            this.groupBox1.Controls.Add(this.cbLanguage);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(604, 285);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(156, 263);
            this.groupBox1.TabIndex = 59;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Override language";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // cbAuto
            // 
            this.cbAuto.AutoSize = true;
            this.cbAuto.Location = new System.Drawing.Point(9, 71);
            this.cbAuto.Name = "cbAuto";
            this.cbAuto.Size = new System.Drawing.Size(48, 17);
            this.cbAuto.TabIndex = 7;
            this.cbAuto.Text = "Auto";
            this.cbAuto.UseVisualStyleBackColor = true;
            this.cbAuto.CheckedChanged += new System.EventHandler(this.cbAuto_CheckedChanged);
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(9, 30);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(121, 21);
            this.cbLanguage.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 219);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 41);
            this.label2.TabIndex = 5;
            this.label2.Text = "Restart TigerPC for selection to take effect";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 58;
            this.label1.Text = "Registered to:";
            // 
            // labelRegisteredTo
            // 
            this.labelRegisteredTo.AutoSize = true;
            this.labelRegisteredTo.Location = new System.Drawing.Point(177, 91);
            this.labelRegisteredTo.Name = "labelRegisteredTo";
            this.labelRegisteredTo.Size = new System.Drawing.Size(93, 13);
            this.labelRegisteredTo.TabIndex = 57;
            this.labelRegisteredTo.Text = "labelRegisteredTo";
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new System.Drawing.Point(21, 68);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(73, 13);
            this.labelCopyright.TabIndex = 56;
            this.labelCopyright.Text = "labelCopyright";
            // 
            // labelApplicationVersion
            // 
            this.labelApplicationVersion.AutoSize = true;
            this.labelApplicationVersion.Location = new System.Drawing.Point(21, 41);
            this.labelApplicationVersion.Name = "labelApplicationVersion";
            this.labelApplicationVersion.Size = new System.Drawing.Size(116, 13);
            this.labelApplicationVersion.TabIndex = 55;
            this.labelApplicationVersion.Text = "labelApplicationVersion";
            // 
            // labelApplicationName
            // 
            this.labelApplicationName.AutoSize = true;
            this.labelApplicationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelApplicationName.Location = new System.Drawing.Point(21, 16);
            this.labelApplicationName.Name = "labelApplicationName";
            this.labelApplicationName.Size = new System.Drawing.Size(129, 13);
            this.labelApplicationName.TabIndex = 54;
            this.labelApplicationName.Text = "labelApplicationName";
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.Controls.Add(this.ctlSupport1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1517, 672);
            this.panel2.TabIndex = 59;
            // 
            // ctlSupport1
            // 
            this.ctlSupport1.AutoSize = true;
            this.ctlSupport1.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctlSupport1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlSupport1.Location = new System.Drawing.Point(0, 0);
            this.ctlSupport1.Name = "ctlSupport1";
            this.ctlSupport1.SendTo = null;
            this.ctlSupport1.Size = new System.Drawing.Size(754, 672);
            this.ctlSupport1.TabIndex = 0;
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(1517, 48);
            this.ctlHeader.TabIndex = 39;
            // 
            // CtlHelp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.panel0);
            this.Controls.Add(this.ctlHeader);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CtlHelp";
            this.Size = new System.Drawing.Size(1517, 720);
            this.Load += new System.EventHandler(this.CtlHelp_Load);
            this.panel0.ResumeLayout(false);
            this.panel0.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
