/*
 * Runs the program's software update, firmware and licence jobs against a local web service. The
 * constructor reserves a free loopback port, points the WebServiceUrl setting at it, starts the
 * service script with python3 serving the releases folder, and waits until the port accepts
 * connections. Each test puts files into releases before Start or Read, then waits for the
 * program's background checks to show their results. Dispose stops the service and removes any
 * LiveUpdate folder beside the program's assembly, so a download from one test does not carry into
 * the next.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ctlFeatureUpdate;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>
    /// The jobs that use the maker's web service, from the program's start, against its stand-in
    /// (stubs/WebService) serving a temporary releases folder on a free port of this machine.
    /// </summary>
    public class WebServiceTests : ProgramTests
    {
        readonly string releases;
        readonly Process service;

        public WebServiceTests()
        {
            releases = Path.Combine(fx.Root, "releases");
            Directory.CreateDirectory(releases);
            // Port 0 makes the system pick a free port; the listener stops at once so the service
            // can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The test host has no Tiger.exe.config, so the setting is pointed here in memory.
            Properties.Settings.Default["WebServiceUrl"] = "http://localhost:" + port + "/Service.asmx";
            string script = Path.Combine(InstrumentFixture.RepoRoot(), "stubs", "WebService", "service.py");
            service = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" \"" + releases + "\" " + port) { UseShellExecute = false });
            // Process.Start returns before the script listens, so connections are retried; a
            // SocketException only means the service is not ready yet.
            WaitFor(() => { try { new TcpClient("localhost", port).Close(); return true; } catch (SocketException) { return false; } });
        }

        public override void Dispose()
        {
            base.Dispose();
            // The service process is killed and then awaited, so it has exited before the next
            // test starts another.
            service.Kill();
            service.WaitForExit();
            // LiveUpdate sits next to the tested assembly, outside fx.Root, so deleting the
            // fixture's folders would not remove it.
            string liveUpdate = Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "LiveUpdate");
            if (Directory.Exists(liveUpdate))
                Directory.Delete(liveUpdate, true);
        }

        [Fact]
        public void SoftwareCheckDownloadsANewerReleaseAndEnablesInstall()
        {
            string exe = Path.Combine(fx.Root, "TigerLTPC.exe");
            // Compiles an empty executable with assembly version 99.0.0 so that the offered
            // release counts as newer.
            CompilerResults built = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe },
                "[assembly: System.Reflection.AssemblyVersion(\"99.0.0\")] class P { static void Main() { } }");
            Assert.Empty(built.Errors);
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // An empty directory name puts the executable at the root of the zip.
                zip.AddFile(exe, "");
                zip.Save(Path.Combine(releases, "Tiger99.0.0.zip"));
            }
            // The .txt with the zip's base name supplies the release notes that the checker
            // reports.
            File.WriteAllText(Path.Combine(releases, "Tiger99.0.0.txt"), "Faster reads");

            Start();
            CtlHelp help = Field<CtlHelp>(form, "helpControl");
            Button install = Field<Button>(help, "btnUpgrade");
            // The check runs after Start returns, so the test waits for Install to become enabled.
            WaitFor(() => install.Enabled);
            Assert.True(install.Enabled);
            Assert.True(Field<Button>(help, "btnReleaseNotes").Enabled);
            Assert.Equal("Faster reads", UpgradeChecker.GetChecker().NewVersion.ReleaseNotes);
        }

        [Fact]
        public void FirmwareCheckFilesTheReleaseThatTheFirmwareViewOffers()
        {
            // A folder named by version, holding the .bin file and releasenotes.txt, makes up one
            // firmware release on the service.
            Directory.CreateDirectory(Path.Combine(releases, "0.4.11"));
            File.WriteAllText(Path.Combine(releases, "0.4.11", "T1_0411.bin"), "firmware 0.4.11");
            File.WriteAllText(Path.Combine(releases, "0.4.11", "releasenotes.txt"), "Longer battery life");

            TreeView navigator = Read();
            string filed = Path.Combine(fx.Root, "Instruments", "Firmware", "0.4.11");
            // The test takes index.txt as the sign that filing is done before it reads the other
            // two files.
            WaitFor(() => File.Exists(Path.Combine(filed, "index.txt")));
            Assert.Equal("firmware 0.4.11", File.ReadAllText(Path.Combine(filed, "T1_0411.bin")));
            Assert.Equal("Longer battery life", File.ReadAllText(Path.Combine(filed, "releasenotes.txt")));

            CtlFirmware firmware = Field<CtlFirmware>(form, "firmwareControl");
            bool shown = false;
            // The handler records Visible on each change, so the assert needs the view to have
            // been shown while the node was selected.
            firmware.VisibleChanged += delegate { shown = firmware.Visible; };
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Firmware"];
            Application.DoEvents();
            Assert.True(shown);
            Assert.Equal(Language.New_firmware_is_available + Environment.NewLine + "0.4.11", Field<TextBox>(firmware, "tbNewFirmware").Text);
        }

        [Fact]
        public void FromServerShowsTheRefusalAndWritesNoLicence()
        {
            TreeView navigator = Read();
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Features"];
            Application.DoEvents();
            string message = null;
            // BeginInvoke queues the dialog steps so they run while the Update click below is
            // still showing the dialog; calling them directly would find no dialog open.
            form.BeginInvoke(new MethodInvoker(delegate
            {
                FormFeatureUpdate dialog = Application.OpenForms.OfType<FormFeatureUpdate>().Single();
                CtlFeatureUpdate wizard = Field<CtlFeatureUpdate>(dialog, "ctlFeatureUpdate1");
                Button next = Field<Button>(wizard, "buttonNext");
                next.PerformClick();    // From Server: the login page
                next.PerformClick();    // asks the service for the licence
                ctlErrorPage error = Field<ctlErrorPage>(wizard, "errorPage");
                // message stays null unless the error page shows, and NotEmpty then fails.
                if (error.Visible)
                    message = Field<Label>(error, "labelMessage").Text;
                // Closing the dialog lets the Update click return so that the asserts can run.
                dialog.Close();
            }));
            Field<Button>(Field<CtlFeature>(form, "featureControl"), "buttonUpdate").PerformClick();

            Assert.NotEmpty(message);
            Assert.False(message.StartsWith("OK"));
            string sample = Path.Combine(InstrumentFixture.RepoRoot(), "stubs", "T1IF", "sample", "feature.isu");
            // The device's feature.isu must still equal the sample, so the refusal wrote no
            // licence.
            Assert.Equal(File.ReadAllText(sample), File.ReadAllText(Path.Combine(fx.Device, "feature.isu")));
        }
    }
}
