/*
 * Runs the program's main window. Start builds the navigator, and Read takes the device through
 * connection and reading. The tests check the navigator's nodes and the files Read saves. They
 * also check that a Read while a command runs leaves the window usable, and that removing and
 * restoring the device turns Read off and on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The program as its users run it: the main window and the Read chain.</summary>
    public class FormMainTests : ProgramTests
    {
        [Fact]
        public void StartShowsHomeHelpAndInstruments()
        {
            // A serial-number folder is listed under Connect; the Default folder is expected to be
            // left out.
            Directory.CreateDirectory(Path.Combine(fx.Root, "Instruments", "01-0001"));
            Directory.CreateDirectory(Path.Combine(fx.Root, "Instruments", "Default"));
            TreeView navigator = Start();
            // The top-level nodes must appear in exactly this order.
            Assert.Equal(new[] { "Home", "Help", "Connect" }, navigator.Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal(new[] { "Instrument,01-0001" }, navigator.Nodes["Connect"].Nodes.Cast<TreeNode>().Select(n => n.Name));
        }

        [Fact]
        public void ReadTakesTheInstrumentThroughToItsSummary()
        {
            TreeView navigator = Read();

            TreeNode instrument = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"];
            // Instrument child nodes are named kind,serial or just kind, so only the part before
            // the comma is compared.
            string[] nodes = instrument.Nodes.Cast<TreeNode>().Select(n => n.Name.Split(',')[0]).ToArray();
            foreach (string expected in new[] { "Summary", "Features", "Config", "GasTable", "Firmware", "Datalog", "Snapshots" })
                Assert.Contains(expected, nodes);

            string folder = Path.Combine(fx.Root, "Instruments", "12-3456");
            // The Read chain is expected to save each of these into the instrument's own folder,
            // along with exactly one snapshot folder.
            foreach (string file in new[] { "status.txt", "features.isu", "config.iss", "gastable.isg", "datalog.isd", "Factory.isc" })
                Assert.True(File.Exists(Path.Combine(folder, file)), file);
            Assert.Single(Directory.GetDirectories(Path.Combine(folder, "Snapshots")));

            // Read again while the instrument is still busy with a firmware write, as the Firmware
            // view's Send starts it: nothing is read and the window is not left locked.
            Global.MyInstrument.FirmwareData = new byte[] { 1 };
            Global.MyInstrument.FirmwareWriteBegin();
            navigator.SelectedNode = navigator.Nodes["Connect"];
            Application.DoEvents();
            // Read is clicked through the Connect view's button, which is reachable only after the
            // Connect node is selected.
            Field<Button>(Field<CtlConnect>(form, "connectControl"), "buttonRead").PerformClick();
            Assert.True(navigator.Enabled);
            // The firmware write is left to finish, so the next test does not find the instrument
            // busy.
            WaitFor(() => !Global.MyInstrument.CommandRunning);
        }

        [Fact]
        public void UnpluggingDropsTheDeviceNodesAndTurnsReadOff()
        {
            TreeView navigator = Read();
            TreeNode instrument = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"];
            Button read = Field<Button>(Field<CtlConnect>(form, "connectControl"), "buttonRead");

            // Clearing the variable makes the device vanish. The program notices this on its own,
            // so the test polls until Read turns off.
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", null);
            WaitFor(() => !read.Enabled);
            Assert.False(read.Enabled);
            // The device's Summary and Config nodes are expected to be removed from the instrument
            // node.
            Assert.Null(instrument.Nodes["Summary,12-3456"]);
            Assert.Null(instrument.Nodes["Config"]);

            // Restoring the folder brings the device back, and Read is expected to turn on again.
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", fx.Device);
            WaitFor(() => read.Enabled);
            Assert.True(read.Enabled);
        }
    }
}
