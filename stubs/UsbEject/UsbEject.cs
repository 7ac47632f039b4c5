// Stand-in for UsbEject.Library (Windows USB volume enumeration), which no package registry serves.
// Only what CtlHelp.FindUSBDrive calls: VolumeDeviceClass.Devices lists the mounted removable
// volumes, taken from DriveInfo (DriveType.Removable, as on Windows) and, on Linux, from the mounts
// under /media and /run/media in /proc/mounts (Mono's DriveInfo leaves most of those out).
// LogicalDrive is the mount path without a trailing separator ("E:" on Windows).
using System.Collections.Generic;
using System.IO;

namespace UsbEject.Library
{
    public class Volume
    {
        public Volume(string logicalDrive) { LogicalDrive = logicalDrive; }
        public string LogicalDrive { get; }
        public bool IsUsb { get { return true; } }
    }

    public class VolumeDeviceClass
    {
        public List<Volume> Devices
        {
            get
            {
                List<string> paths = new List<string>();
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.Removable && drive.IsReady)
                        paths.Add(drive.RootDirectory.FullName);
                }
                if (File.Exists("/proc/mounts"))
                {
                    foreach (string line in File.ReadAllLines("/proc/mounts"))
                    {
                        string[] fields = line.Split(' ');
                        string mount = fields.Length > 1 ? fields[1].Replace("\\040", " ") : "";
                        if (mount.StartsWith("/media/") || mount.StartsWith("/run/media/"))
                            paths.Add(mount);
                    }
                }
                List<Volume> volumes = new List<Volume>();
                foreach (string path in paths)
                {
                    string logical = path.Length > 1 ? path.TrimEnd('\\', '/') : path;
                    if (!volumes.Exists(v => v.LogicalDrive == logical))
                        volumes.Add(new Volume(logical));
                }
                return volumes;
            }
        }
    }
}
