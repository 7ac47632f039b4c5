using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The program as its users run it: the main window and the Read chain.</summary>
    public class FormMainTests : IDisposable
    {
        readonly InstrumentFixture fx = new InstrumentFixture();
        readonly string oldDirectory = Environment.CurrentDirectory;
        FormMain form;

        public FormMainTests()
        {
            Environment.CurrentDirectory = fx.Root;
        }

        public void Dispose()
        {
            if (form != null)
                form.Dispose();
            Environment.CurrentDirectory = oldDirectory;
            fx.Dispose();
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        TreeView Start()
        {
            form = new FormMain();
            form.Show();
            Application.DoEvents();
            return Field<TreeView>(form, "treeViewNavigator");
        }

        [Fact]
        public void StartShowsHomeHelpAndInstruments()
        {
            Directory.CreateDirectory(Path.Combine(fx.Root, "Instruments", "01-0001"));
            Directory.CreateDirectory(Path.Combine(fx.Root, "Instruments", "Default"));
            TreeView navigator = Start();
            Assert.Equal(new[] { "Home", "Help", "Connect" }, navigator.Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal(new[] { "Instrument,01-0001" }, navigator.Nodes["Connect"].Nodes.Cast<TreeNode>().Select(n => n.Name));
        }

        static void WaitFor(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < until && !done())
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Presses Read on the Connect view and waits for the chain to reach the summary.</summary>
        TreeView Read()
        {
            TreeView navigator = Start();
            navigator.SelectedNode = navigator.Nodes["Connect"];
            Application.DoEvents();
            Button read = Field<Button>(Field<CtlConnect>(form, "connectControl"), "buttonRead");
            Assert.True(read.Enabled);
            read.PerformClick();
            WaitFor(() => navigator.SelectedNode != null && navigator.SelectedNode.Name.StartsWith("Summary"));
            Assert.Equal("Summary,12-3456", navigator.SelectedNode.Name);
            return navigator;
        }

        [Fact]
        public void ReadTakesTheInstrumentThroughToItsSummary()
        {
            TreeView navigator = Read();

            TreeNode instrument = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"];
            string[] nodes = instrument.Nodes.Cast<TreeNode>().Select(n => n.Name.Split(',')[0]).ToArray();
            foreach (string expected in new[] { "Summary", "Features", "Config", "GasTable", "Firmware", "Datalog", "Snapshots" })
                Assert.Contains(expected, nodes);

            string folder = Path.Combine(fx.Root, "Instruments", "12-3456");
            foreach (string file in new[] { "status.txt", "features.isu", "config.iss", "gastable.isg", "datalog.isd", "Factory.isc" })
                Assert.True(File.Exists(Path.Combine(folder, file)), file);
            Assert.Single(Directory.GetDirectories(Path.Combine(folder, "Snapshots")));
        }

        [Fact]
        public void UnpluggingDropsTheDeviceNodesAndTurnsReadOff()
        {
            TreeView navigator = Read();
            TreeNode instrument = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"];
            Button read = Field<Button>(Field<CtlConnect>(form, "connectControl"), "buttonRead");

            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", null);
            WaitFor(() => !read.Enabled);
            Assert.False(read.Enabled);
            Assert.Null(instrument.Nodes["Summary,12-3456"]);
            Assert.Null(instrument.Nodes["Config"]);

            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", fx.Device);
            WaitFor(() => read.Enabled);
            Assert.True(read.Enabled);
        }
    }
}
