using System;
using System.Diagnostics;
using System.IO;

namespace Tiger
{
    /// <summary>
    /// A downloaded TigerPC upgrade: LiveUpdate/Tiger*.zip unpacked into UnzipPath. Sorts newest
    /// first.
    /// </summary>
    public class UpgradeDetail : IComparable
    {
        public string FileVersion { get; set; }
        public string ZipName { get; set; }
        public string UnzipPath { get; set; }

        public Version version
        {
            get { return new Version(FileVersion); }
        }

        /// <summary>
        /// releasenotes.txt, which the web check adds to the zip; "" when the zip has none.
        /// </summary>
        public string ReleaseNotes
        {
            get
            {
                string file = Path.Combine(UnzipPath, "releasenotes.txt");
                return File.Exists(file) ? File.ReadAllText(file) : "";
            }
        }

        /// <summary>
        /// Starts the unpacked TigerLTPC.exe (Mono runs a managed .exe itself).
        /// </summary>
        public void Start()
        {
            Process.Start(Path.Combine(UnzipPath, "TigerLTPC.exe"));
        }

        public int CompareTo(object obj)
        {
            return ((UpgradeDetail)obj).version.CompareTo(version);
        }
    }
}
