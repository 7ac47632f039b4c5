using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>Drives the program as its users run it: the main window on the stand-in instrument.</summary>
    public abstract class ProgramTests : IDisposable
    {
        protected readonly InstrumentFixture fx = new InstrumentFixture();
        readonly string oldDirectory = Environment.CurrentDirectory;
        protected FormMain form;

        protected ProgramTests()
        {
            Environment.CurrentDirectory = fx.Root;
        }

        public virtual void Dispose()
        {
            if (form != null)
                form.Dispose();
            Environment.CurrentDirectory = oldDirectory;
            fx.Dispose();
        }

        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs the action and returns the messages logged meanwhile, CubMessageBox's among them.</summary>
        protected static string[] Told(Action action)
        {
            log4net.Appender.MemoryAppender messages = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(messages);
            try
            {
                action();
            }
            finally
            {
                log4net.LogManager.ResetConfiguration();
            }
            return messages.GetEvents().Select(e => e.RenderedMessage).ToArray();
        }

        protected virtual TreeView Start()
        {
            // The update checkers are the program's singletons; each test's main window gets its
            // own, as the program's one window does, so no earlier window's handlers run.
            typeof(UpgradeChecker).GetField("_me", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(FirmwareUpgradeChecker).GetField("_me", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            form = new FormMain();
            form.Show();
            Application.DoEvents();
            return Field<TreeView>(form, "treeViewNavigator");
        }

        protected static void WaitFor(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < until && !done())
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Presses Read on the Connect view and waits for the chain to reach the summary.</summary>
        protected TreeView Read()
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
    }
}
