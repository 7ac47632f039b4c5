/*
 * Builds a throwaway setup for each test: a temporary root holding a copy of the sample device
 * files and the program's instruments folder. The environment variable and the static folder
 * settings are pointed at that root. These settings and Global.FormMain are process-wide, so
 * parallel test runs are turned off for the assembly. Dispose clears the variable and deletes the
 * root.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tiger.Tests
{
    /// <summary>
    /// A temporary copy of the sample instrument in stubs/T1IF, played by libT1IF.so, and a
    /// temporary instruments root for the program's own files.
    /// </summary>
    public class InstrumentFixture : IDisposable
    {
        /// <summary>
        /// Each fixture gets a fresh folder, so tests never share files; the device copy and the
        /// instruments root both live under it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "tiger-test-" + Guid.NewGuid().ToString("N"));
        public readonly string Device;

        public InstrumentFixture()
        {
            Device = Path.Combine(Root, "device");
            Directory.CreateDirectory(Device);
            string sample = Path.Combine(RepoRoot(), "stubs", "T1IF", "sample");
            foreach (string f in Directory.GetFiles(sample))
                File.Copy(f, Path.Combine(Device, Path.GetFileName(f)));
            // The variable points libT1IF.so at this copy; clearing it makes the instrument
            // disappear.
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", Device);
            // The program's folders are static settings, so each fixture repoints them to its own
            // root.
            Configuration.Folders._InstrumentsRoot = Path.Combine(Root, "Instruments");
            Configuration.Folders.LogRoot = Root;
            Directory.CreateDirectory(Configuration.Folders._InstrumentsRoot);
            // No is the default answer to message boxes, so none can block a test; a test may set
            // a different answer.
            CubMessageBox.AutoAnswer = System.Windows.Forms.DialogResult.No;
            // The program reports through Global.FormMain. A do-nothing form is installed once if
            // none is set, and later fixtures keep it.
            if (Global.FormMain == null)
                Global.FormMain = new QuietForm();
        }

        public static string RepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's folder until it reaches a folder holding
            // Tiger.csproj.
            while (!File.Exists(Path.Combine(dir, "Tiger.csproj")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        /// <summary>Opens the stand-in instrument as the program does and makes its folder.</summary>
        public Instrument OpenOnline()
        {
            Instrument instrument = new Instrument();
            // Open with no serial and online set to true must return 1; the serial it reads names
            // the folder made next.
            Assert.Equal(1, instrument.Open(null, true));
            Directory.CreateDirectory(Path.Combine(Configuration.Folders._InstrumentsRoot, instrument.SerialNo));
            return instrument;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", null);
            // Delete errors, such as files still held open, are ignored, so Dispose never fails a
            // test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Lock and unlock do nothing, and both callbacks return 0.
        /// </summary>
        class QuietForm : ILockableForm
        {
            public void LockGUI() { }
            public void UnlockGUI() { }
            public int MyProgress(int max, int step) { return 0; }
            public int StatusCallback(string msg, int code) { return 0; }
        }
    }
}
