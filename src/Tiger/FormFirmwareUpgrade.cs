/*
 * Lets the user pick a firmware release stored on disk or fetch a newer one from a web service.
 * Each release lives in its own subfolder of the firmware upgrade folder, which holds the firmware
 * file, releasenotes.txt and index.txt, and the list view shows those subfolder names. The step
 * field drives a small state machine: button handlers and download callbacks change it, then call
 * ShowPage to match the buttons and prompt. Init must run before the form is used, and FileName
 * joins the chosen release and file into a full path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Xml;


using Configuration;

namespace Tiger
{
	public partial class FormFirmwareUpgrade : Form
	{
		private bool _selected;
		private Instrument _Instrument;

		/// <summary>
		/// ready → checking → gotit, same or error → downloading → downloaded or error; selecting a
		/// list entry moves to selected, and clearing the selection returns to ready.
		/// </summary>
		private enum upgrade_steps
		{
			ready,
			checking,
			gotit,
			error,
			same,
			downloading,
			downloaded,
			selected
		}
		private upgrade_steps step;
		
		private string _filename;

		public FormFirmwareUpgrade()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Existing release folders are loaded before ShowPage so that the ready prompt can tell
		/// whether the list is empty.
		/// </summary>
		public void Init(Instrument instrument)
		{
			_Instrument = instrument;
            lblVersion.Text = _Instrument.FirmwareVersion;

            LoadUpgrades(); //load existing upgrades

			step = upgrade_steps.ready;
			ShowPage();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Hide();
		}

		private void btnCheck_Click(object sender, EventArgs e)
		{
			// btnCheck is relabelled Download in the gotit step, so the same click starts a
			// download there; in every other step the click does nothing.
			switch (step)
			{
				case upgrade_steps.ready:
				case upgrade_steps.error:
					step = upgrade_steps.checking;
					ShowPage();
					CheckForUpdate();
					break;
				case upgrade_steps.gotit:
					step = upgrade_steps.downloading;
					ShowPage();
					StartDownload();
					break;
				default:
					break;
			} 
		}
		
		private void btnViewRelease_Click(object sender, EventArgs e)
		{
			FormReleaseNotes fn = new FormReleaseNotes();
			fn.SetText(notes);

			fn.ShowDialog(this);
			fn.Dispose();
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Hide();
		}

		private void FormFirmwareUpgrade_Load(object sender, EventArgs e)
		{
		}

		public string FileName
		{
			// Builds the path from whatever release and _filename last held, creating the release
			// folder if needed; ReleaseFolder throws if release points outside the upgrade folder.
			get 
			{
				string dir = ReleaseFolder(release);
				if (!Directory.Exists(dir)) 
				{
					Directory.CreateDirectory(dir);
				}
				return Path.Combine(dir, _filename); 
			}
		}

		/// <summary>
		/// Resolves a release subfolder and rejects names that escape the base. GetFullPath
		/// collapses '..' segments, and the prefix carries a trailing separator, so a sibling such
		/// as 'fw2' next to 'fw' fails the check. For example, release '..\x' under base 'fw'
		/// resolves next to 'fw' and throws; an empty release resolves to the base itself, which
		/// lacks the trailing separator and also throws.
		/// </summary>
		private static string ReleaseFolder(string releaseNo)
		{
			string baseDir = Path.GetFullPath(Configuration.Folders.FirmwareUpgradeFolder());
			string dir = Path.GetFullPath(Path.Combine(baseDir, releaseNo));
			string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
			if (!dir.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException("Invalid release number");
			}
			return dir;
		}
      
		private string release;
		private string url;
		private string notes;
		private string type;

		private void CheckForUpdate()
		{
			WSClient ws = new WSClient();
			try
			{
                XmlNode x = ws.CheckTigerFirmwareUpdate();

                XmlDocument d = new XmlDocument();
				d.LoadXml(x.OuterXml);
				// Only a result beginning with OK is read further; any missing node makes
				// InnerText throw NullReferenceException, which the catch below reports as an
				// error.
				if (d.SelectSingleNode("/methodResponse/methodResult").InnerText.StartsWith("OK"))
				{
					release = d.SelectSingleNode("/methodResponse/Software/ReleaseNo").InnerText;
					// Called only for its check: a release number that would escape the upgrade
					// folder throws here and ends in the error step.
					ReleaseFolder(release);
					url = d.SelectSingleNode("/methodResponse/Software/PathToRelease").InnerText;
					notes = d.SelectSingleNode("/methodResponse/Software/ReleaseNotes").InnerText;
					type = d.SelectSingleNode("/methodResponse/Software/SoftwareType").InnerText;
					step = upgrade_steps.gotit;

					// A release already present as a folder name means there is nothing new to
					// download.
					foreach (ListViewItem item in listView1.Items)
					{
						if (release.Equals(item.Text))
						{
							step = upgrade_steps.same;
							break;
						}
					}
					ShowPage();
				}
				else
				{
					tbPrompt.Text = "No upgrade available";
					step = upgrade_steps.error;
					ShowPage();
				}

			}
			catch (Exception x)
			{
				tbPrompt.Text = "Error" + Environment.NewLine + x.Message;
				step = upgrade_steps.error;
				ShowPage();
			}
		}

		/// <summary>
		/// Downloads to the user's Personal folder under the URL's file name; SaveUpgrade later
		/// looks for the file at that same path and moves it.
		/// </summary>
		private void StartDownload()
		{
			WebClient client = new WebClient();
			client.DownloadFileCompleted +=new AsyncCompletedEventHandler(cl_DownloadFileCompleted);
			client.DownloadProgressChanged +=new DownloadProgressChangedEventHandler(cl_DownloadProgressChanged);
			
			Uri uri = new Uri(url);
			string fileName = Path.GetFileName(url);
			client.DownloadFileAsync(uri, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),fileName));
		}

		public delegate void ShowProgressDelegate(int p);
		/// <summary>
		/// When called off the UI thread, re-enters itself through Invoke so that only the thread
		/// owning the progress bar touches it; DownloadComplete and DownloadFailed use the same
		/// pattern.
		/// </summary>
		public void ShowProgress(int p)
		{
			if (InvokeRequired)
			{
				ShowProgressDelegate d = new ShowProgressDelegate(ShowProgress);
				this.Invoke(d,new object[] { p });
			}
			else
			{
				progressBar1.Value = p;
				progressBar1.Refresh();
			}
		}

		private void cl_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			ShowProgress(e.ProgressPercentage);
		}

		public delegate void DownloadCompleteDelegate();
		public void DownloadComplete()
		{
			if (InvokeRequired)
			{
				DownloadCompleteDelegate d = new DownloadCompleteDelegate(DownloadComplete);
				this.Invoke(d);
			}
			else
			{
				// The list is reloaded only after the file has been moved, so the new release
				// folder appears in it.
				if (SaveUpgrade())
				{
					LoadUpgrades();
					step = upgrade_steps.downloaded;
					ShowPage();
				}
				else
				{
					step = upgrade_steps.error;
					tbPrompt.Text = "Download failed";
					ShowPage();
				}
			}
		}

		public delegate void DownloadFailedDelegate(Exception e);
		public void DownloadFailed(Exception e)
		{
			if (InvokeRequired)
			{
				DownloadFailedDelegate d = new DownloadFailedDelegate(DownloadFailed);
				this.Invoke(d,new object[] { e });
			}
			else
			{
				step = upgrade_steps.error;
				tbPrompt.Text = "Download failed" + Environment.NewLine + e.Message;
				ShowPage();
			}
		}

		/// <summary>
		/// Any error reported by WebClient goes to the error step; otherwise the file is moved into
		/// its release folder.
		/// </summary>
		private void cl_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				DownloadFailed(e.Error);
				return;
			}
			DownloadComplete();
		}

		/// <summary>
		/// Sets the buttons and prompt for the current step. A case that doesn't set a control
		/// leaves it as the previous step left it, so the order of transitions matters; the error
		/// case keeps the prompt text written by the code that raised the error.
		/// </summary>
		private void ShowPage()
		{
			switch (step)
			{
				case upgrade_steps.ready:
					btnSend.Enabled = false;
					btnViewRelease.Enabled = false;
					btnCheck.Enabled = true;
					btnCancel.Enabled = true;

					progressBar1.Visible = false;
					if (listView1.Items.Count == 0)
					{
						tbPrompt.Text = "Click \"Check for Updates\" to download updates from server";
					}
					else
					{
                        tbPrompt.Text = "Select an upgrade from the list or Click \"Check for Updates\"";
					}
					break;

				case upgrade_steps.selected: // firmware selected from list
					btnCheck.Enabled = false;
					btnSend.Enabled = true;
					btnViewRelease.Enabled = true;
                    tbPrompt.Text = "Click Open to select new firmware for instrument";
					break;

				case upgrade_steps.checking:
					btnCancel.Enabled = false;
					progressBar1.Visible = false;
					btnSend.Enabled = false;
					btnCheck.Enabled = false;
					btnViewRelease.Enabled = false;
					tbPrompt.Text = "Please wait" + Environment.NewLine + "Checking for upgrade...";
					break;

				case upgrade_steps.error:
					btnCheck.Enabled = true;
					btnCancel.Enabled = true;
					progressBar1.Visible = false;
					btnSend.Enabled = false;
					btnViewRelease.Enabled = false;
					break;

				case upgrade_steps.gotit:
					tbPrompt.Text = "Version " + release + " available to download" + Environment.NewLine + "Click Download to download";
					progressBar1.Visible = false;
					btnCancel.Enabled = true;
					btnSend.Enabled = false;
					btnCheck.Enabled = true;
					btnCheck.Text = "Download";
					btnViewRelease.Enabled = true;
					break;

				case upgrade_steps.same:
					tbPrompt.Text = "No new version available";
					progressBar1.Visible = false;
					btnCancel.Enabled = true;
					btnSend.Enabled = false;
					btnViewRelease.Enabled = false;
					break;

				case upgrade_steps.downloading:

					tbPrompt.Text = "Downloading upgrade file";
					progressBar1.Minimum = 0;
					progressBar1.Maximum = 100;
					progressBar1.Value = 0;
					progressBar1.Visible = true;
					btnCancel.Enabled = false;
					btnCheck.Enabled = false;
					break;

				case upgrade_steps.downloaded:
					tbPrompt.Text = "Select an upgrade from the list";
					btnCancel.Enabled = true;
					break;
			}
		}

		private void LoadUpgrades()
		{
			_selected = false;

			listView1.Items.Clear();
			if (!Directory.Exists(Folders.FirmwareUpgradeFolder()))
			{
				Directory.CreateDirectory(Folders.FirmwareUpgradeFolder());
			}
			DirectoryInfo info = new DirectoryInfo(Folders.FirmwareUpgradeFolder());
			foreach (DirectoryInfo di in info.GetDirectories()) // find up data dirs
			{
				listView1.Items.Add(di.Name);
			}
		}

		private bool SaveUpgrade()
		{
			_filename = SaveUpgrade(url, release, notes);
			return _filename != "";
		}

		/// <summary>
		/// Returns an empty string when the downloaded file is missing or zero bytes long.
		/// Otherwise it copies the file over any existing copy in the release folder, deletes the
		/// original, and writes the notes and the file name beside it; index.txt is what
		/// listView1_SelectedIndexChanged reads back to recover the file name.
		/// </summary>
		internal static string SaveUpgrade(string url, string release, string notes)   // save downloaded file into firmware upgrade dir
		{
			string fileName = Path.GetFileName(url);
			string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName);
			if (File.Exists(file))
			{
				FileInfo info = new FileInfo(file);
				if (info.Length == 0)
				{
					return "";
				}
				string dir = ReleaseFolder(release);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				string fileTo = Path.Combine(dir, fileName);

				File.Copy(file, fileTo, true);
				File.Delete(file);

				fileTo = Path.Combine(dir, "releasenotes.txt");
				StreamWriter s = new StreamWriter(fileTo);
				s.Write(notes);
				s.Close();

				fileTo = Path.Combine(dir, "index.txt");
				StreamWriter i = new StreamWriter(fileTo);
				i.Write(fileName);
				i.Close();
				return fileName;
			}
			return "";
		}

		/// <summary>
		/// Reads the chosen release's notes and file name from its folder. Any read failure
		/// replaces the notes with a fixed message, and _filename stays empty unless index.txt was
		/// read.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listView1.SelectedIndices.Count > 0)
			{
				_selected = true;
				step = upgrade_steps.selected;
				release = listView1.SelectedItems[0].Text;
				notes = "";
				_filename = "";
				try
				{
					string path = Path.Combine(Configuration.Folders.FirmwareUpgradeFolder(),release);
					StreamReader s = new StreamReader(Path.Combine(path, "releasenotes.txt"));
					notes = s.ReadToEnd();
					s.Close();
					s = new StreamReader(Path.Combine(path, "index.txt"));
					_filename = s.ReadToEnd();
					s.Close();
				}
				catch (Exception)
				{
					notes = "No release notes available";
				}
			}
			else
			{
				_selected = false;
				step = upgrade_steps.ready;
			}
			ShowPage();
		}
	}
}
