/*
 * Drives the main form through its navigator tree the way a user would. Each test selects nodes,
 * calls Application.DoEvents so the selection handlers run, and clicks buttons it looks up by
 * field name with Field. Read or Start returns the navigator, and the tests check results both in
 * the controls and in the files under the saved instrument folder and the device folder. When a
 * test calls Read or Start a second time it disposes form first, then looks up its controls on
 * form again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The instrument node's offline Skip, the calibration view and a snapshot's sessions.</summary>
    public class NavigatorTests : ProgramTests
    {
        /// <summary>
        /// Passing an empty name returns the saved folder of 12-3456 itself, which the calibration
        /// test uses to copy every file it holds.
        /// </summary>
        string Saved(string file)
        {
            return Path.Combine(fx.Root, "Instruments", "12-3456", file);
        }

        [Fact]
        public void SkipOnASavedInstrumentReadsItsFilesThroughToTheSummary()
        {
            // The first Read leaves 12-3456 saved on disk; the program is then started again with
            // T1IF_INSTRUMENT cleared, so only the saved files are there to read.
            Read();
            form.Dispose();
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", null);
            TreeView navigator = Start();
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"];
            // DoEvents lets the selection's handlers run before the connect view's visibility is
            // checked.
            Application.DoEvents();
            CtlConnect connect = Field<CtlConnect>(form, "connectControl");
            Button skip = Field<Button>(connect, "buttonSkip");
            Assert.True(connect.Visible && skip.Visible);

            skip.PerformClick();
            // Skip finishes after the click returns, so the test waits for the navigator to move
            // to a Summary node instead of asserting at once.
            WaitFor(() => navigator.SelectedNode != null && navigator.SelectedNode.Name.StartsWith("Summary"));
            Assert.Equal("Summary,12-3456", navigator.SelectedNode.Name);
            TreeNode datalog = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Datalog"];
            Assert.Equal(2, datalog.Nodes.Count);
            Assert.True(File.Exists(Saved("user.isc")) && File.Exists(Saved("Factory.isc")));
            // Single also proves that Skip created exactly one snapshot folder.
            Assert.Single(Directory.GetDirectories(Saved("Snapshots")));
        }

        [Fact]
        public void CalibrationShowsTheSavedPointsAndSendWritesTheUserPoints()
        {
            TreeView navigator = Read();
            // The saved points are shown while another program holds user.isc open for reading.
            using (File.Open(Saved("user.isc"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Selecting inside the using block makes the view read user.isc while this handle
                // shares the file only for reading.
                navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Calibration"];
                Application.DoEvents();
            }
            CtlCalibration calibration = Field<CtlCalibration>(form, "calibrationControl");
            Assert.True(calibration.Visible);
            TextBox point2 = Field<TextBox>(calibration, "tbUserPoint2");
            // The expected text is taken from the saved file's own bytes (the Int32 at offset 14),
            // so the check holds whatever value the file contains.
            Assert.Equal(BitConverter.ToInt32(File.ReadAllBytes(Saved("user.isc")), 14).ToString(), point2.Text);

            point2.Text = "4321";
            Field<Button>(calibration, "buttonSend").PerformClick();
            Assert.Equal(4321, BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(fx.Device, "user.isc")), 14));
            // The saved copy must match the device file byte for byte, so Send also updates the
            // saved instrument folder.
            Assert.Equal(File.ReadAllBytes(Path.Combine(fx.Device, "user.isc")), File.ReadAllBytes(Saved("user.isc")));

            // A second saved instrument, without its factory points, opened offline while
            // 12-3456 stays connected: its view starts empty, says so, and never writes the
            // instrument.
            string other = Path.Combine(fx.Root, "Instruments", "99-0002");
            Directory.CreateDirectory(other);
            foreach (string f in Directory.GetFiles(Saved("")))
                File.Copy(f, Path.Combine(other, Path.GetFileName(f)));
            // Without Factory.isc, the second instrument's view has to report the file as not
            // found or corrupt.
            File.Delete(Path.Combine(other, "Factory.isc"));
            // The copied status.txt is rewritten to name 99-0002, so the copy appears as its own
            // instrument node.
            File.WriteAllText(Path.Combine(other, "status.txt"), File.ReadAllText(Saved("status.txt")).Replace("12-3456", "99-0002"));
            form.Dispose();
            navigator = Read();
            // Showing 12-3456's calibration first fills the shared calibrationControl, so the
            // later checks show that 99-0002's values replaced it.
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Calibration"];
            Application.DoEvents();
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,99-0002"];
            Application.DoEvents();
            Field<Button>(Field<CtlConnect>(form, "connectControl"), "buttonSkip").PerformClick();
            WaitFor(() => navigator.SelectedNode != null && navigator.SelectedNode.Name == "Summary,99-0002");
            // Told collects the messages the user is shown while the action runs; one of them must
            // carry the not-found text.
            Assert.Contains(Told(() =>
            {
                navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,99-0002"].Nodes["Calibration"];
                Application.DoEvents();
            }), m => m.Contains(Language.File_not_found_or_corrupt));
            calibration = Field<CtlCalibration>(form, "calibrationControl");
            // Factory point 2 reads 0 because 99-0002 has no Factory.isc.
            Assert.Equal("0", Field<Label>(calibration, "labelFactPoint2").Text);
            Field<TextBox>(calibration, "tbUserPoint2").Text = "5555";
            Field<Button>(calibration, "buttonSend").PerformClick();
            // The device file still holds 4321 from the first Send, so the offline view's Send did
            // not reach the connected instrument.
            Assert.Equal(4321, BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(fx.Device, "user.isc")), 14));
        }

        [Fact]
        public void DeletingSessionOneOfASnapshotLeavesSessionTwoShown()
        {
            TreeView navigator = Read();
            TreeNode snapshot = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Snapshots,12-3456"].Nodes[0];
            navigator.SelectedNode = snapshot;
            Application.DoEvents();
            // Single fails if selecting the snapshot opened no view in form's _Snapshots list, or
            // more than one.
            UCSnapshots snapshots = Field<System.Collections.ArrayList>(form, "_Snapshots").Cast<UCSnapshots>().Single();
            ToolStripMenuItem deleteSession = Field<ToolStripMenuItem>(Field<UCSessions>(snapshots, "_SessionsView"), "deleteSessionToolStripMenuItem");

            // A folder in the way of the rewrite's temporary file: the user is told, both sessions stay.
            string blocked = Path.Combine(Directory.GetDirectories(Saved("Snapshots")).Single(), "datalog.isd.tmp");
            // A file cannot be created where a folder of the same name exists, so the rewrite
            // fails.
            Directory.CreateDirectory(blocked);
            Assert.Contains(Told(() => deleteSession.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.EndsWith(" 1")).PerformClick()),
                m => m.Contains(Language.Failed_Delete));
            // After the failed delete, both session items remain in the menu.
            Assert.Equal(2, deleteSession.DropDownItems.Count);
            // Removing the folder lets the next delete of session 1 succeed.
            Directory.Delete(blocked);

            deleteSession.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.EndsWith(" 1")).PerformClick();

            // Exactly one session node must remain under the snapshot's sessions node.
            TreeNode sessions = snapshot.Nodes.Cast<TreeNode>().Single(n => n.Name.StartsWith("SnapshotSessions"));
            navigator.SelectedNode = sessions.Nodes.Cast<TreeNode>().Single();
            Application.DoEvents();
            CtlDatalog datalog = Field<CtlDatalog>(snapshots, "_DatalogView");
            // The remaining node shows session 2 with its own zone, not the deleted session's
            // data.
            Assert.Equal("2", Field<Label>(datalog, "labelSessionId").Text);
            Assert.Equal("Tank Farm", Field<Label>(datalog, "labelZoneName").Text);
        }
    }
}
