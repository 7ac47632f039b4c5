using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using log4net;
using Configuration;

namespace Tiger
{
    /// <summary>
    /// One firmware release filed under Folders.FirmwareUpgradeFolder()/&lt;release&gt;/.
    /// </summary>
    public class FirmwareUpgradeDetail
    {
        public string FilePath { get; set; }
        public Version FirmwareVersion { get; set; }
        public string ReleaseNotes { get; set; }
    }

    /// <summary>
    /// Firmware releases kept on disk, in the folder layout FormFirmwareUpgrade files its downloads
    /// in: one folder per release number holding the firmware file, releasenotes.txt and index.txt
    /// (the firmware file's name). The web check downloads a release not yet on disk the same way.
    /// </summary>
    public class FirmwareUpgradeChecker
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FirmwareUpgradeChecker));

        static FirmwareUpgradeChecker _me;

        private FirmwareUpgradeChecker()
        {
        }

        public static FirmwareUpgradeChecker GetChecker()
        {
            if (_me == null)
            {
                _me = new FirmwareUpgradeChecker();
            }

            return _me;
        }

        /// <summary>
        /// Newest first. Folders whose name is not a version, or without index.txt, are skipped.
        /// </summary>
        public List<FirmwareUpgradeDetail> ListAvailableUpgrades()
        {
            List<FirmwareUpgradeDetail> upgrades = new List<FirmwareUpgradeDetail>();
            if (!Directory.Exists(Folders.FirmwareUpgradeFolder()))
            {
                return upgrades;
            }

            foreach (DirectoryInfo di in new DirectoryInfo(Folders.FirmwareUpgradeFolder()).GetDirectories())
            {
                string index = Path.Combine(di.FullName, "index.txt");
                string notes = Path.Combine(di.FullName, "releasenotes.txt");
                Version version;
                if (!File.Exists(index) || !Version.TryParse(di.Name.TrimStart('V'), out version))
                {
                    continue;
                }

                FirmwareUpgradeDetail detail = new FirmwareUpgradeDetail();
                detail.FirmwareVersion = new Version(version.Major, version.Minor, Math.Max(version.Build, 0));
                detail.FilePath = Path.Combine(di.FullName, File.ReadAllText(index));
                detail.ReleaseNotes = File.Exists(notes) ? File.ReadAllText(notes) : "";
                upgrades.Add(detail);
            }
            upgrades.Sort(delegate(FirmwareUpgradeDetail a, FirmwareUpgradeDetail b) { return b.FirmwareVersion.CompareTo(a.FirmwareVersion); });
            return upgrades;
        }

        /// <summary>
        /// The newest release on disk when it is newer than the instrument's firmware ("V0.4.3"),
        /// else null.
        /// </summary>
        public FirmwareUpgradeDetail CheckForNewFirmware(string instrumentFirmware)
        {
            List<FirmwareUpgradeDetail> upgrades = ListAvailableUpgrades();
            Version current;
            if (upgrades.Count > 0 && Version.TryParse(instrumentFirmware.TrimStart('V'), out current) && upgrades[0].FirmwareVersion > current)
            {
                return upgrades[0];
            }
            return null;
        }

        public void CheckNewFirmwareAvailableOnWeb()
        {
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(CheckWeb));
            t.Name = "Check Web Firmware Update";
            t.Start();
        }

        /// <summary>
        /// Asks the web service for the latest release and, when its folder is not there yet,
        /// downloads it to the Personal folder and files it as FormFirmwareUpgrade does.
        /// </summary>
        private void CheckWeb()
        {
            WSClient ws = new WSClient();
            try
            {
                XmlNode xmlResponse = ws.CheckTigerFirmwareUpdate();

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlResponse.OuterXml);
                String methodResult = xmlDoc.SelectSingleNode(@"/methodResponse/methodResult").InnerText;

                if (methodResult.StartsWith("OK"))
                {
                    String release = xmlDoc.SelectSingleNode(@"/methodResponse/Software/ReleaseNo").InnerText;
                    String url = xmlDoc.SelectSingleNode(@"/methodResponse/Software/PathToRelease").InnerText;
                    String notes = xmlDoc.SelectSingleNode(@"/methodResponse/Software/ReleaseNotes").InnerText;

                    if (Directory.Exists(Path.Combine(Folders.FirmwareUpgradeFolder(), release)))
                    {
                        log.Debug("Firmware " + release + " already downloaded");
                        return;
                    }
                    log.Debug("Start firmware download " + url);
                    new WebClient().DownloadFile(new Uri(url), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetFileName(url)));
                    if (FormFirmwareUpgrade.SaveUpgrade(url, release, notes) == "")
                    {
                        OnNewVersionDownloadFailedEvent("Download failed");
                    }
                }
                else
                {
                    log.Error("Bad web response " + methodResult);
                    OnNewVersionDownloadFailedEvent("Internet connection unavailable");
                }
            }
            catch (Exception e)
            {
                log.Error("Web exception", e);
                OnNewVersionDownloadFailedEvent("Internet connection unavailable");
            }
        }

        public delegate void NewVersionFailedEventHandler(String message);

        public event NewVersionFailedEventHandler NewVersionDownloadFailedEvent;

        private void OnNewVersionDownloadFailedEvent(String message)
        {
            if (NewVersionDownloadFailedEvent != null)
            {
                NewVersionDownloadFailedEvent(message);
            }
        }
    }
}
