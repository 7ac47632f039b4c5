/*
 * Exercises the Help view, the feature-management wizard and the service view. OpenHelp writes an
 * options.ini Help section before Start so the Help view has its settings. Outside helpers capture
 * what the program sends: a python SMTP server for mail, and a script on PATH for opened links.
 * Process-wide changes are undone in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The Help view's support mail and links, feature management and the service view.</summary>
    public class HelpTests : ProgramTests
    {
        CtlHelp OpenHelp(string options)
        {
            // The options are written before Start, so they are in place when the window comes up.
            File.WriteAllText(Path.Combine(fx.Root, "options.ini"), "[Help]\n" + options);
            TreeView navigator = Start();
            navigator.SelectedNode = navigator.Nodes["Help"];
            Application.DoEvents();
            return Field<CtlHelp>(form, "helpControl");
        }

        [Fact]
        public void SupportSendMailsTheIssueWithBothFilesToTheSmtpStandIn()
        {
            string mail = Path.Combine(fx.Root, "mail");
            // A python3 SMTP server script is started on port 0. It is expected to store each
            // message it receives in the mail folder as an .eml file.
            ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(InstrumentFixture.RepoRoot(), "stubs", "Smtp", "smtp.py") + "\" --port 0 \"" + mail + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process smtp = Process.Start(info))
            {
                try
                {
                    // The server's first output line carries the chosen port; the line is split at
                    // colons and commas and the second piece is taken.
                    string port = smtp.StandardOutput.ReadLine().Split(':', ',')[1];
                    CtlHelp help = OpenHelp("SupportEmail=support@test.example\nSmtpPort=" + port + "\n");
                    Field<Button>(help, "btnSupport").PerformClick();
                    TechSupport.ctlSupport support = Field<TechSupport.ctlSupport>(help, "ctlSupport1");
                    Field<TextBox>(support, "tbEmail").Text = "user@test.example";
                    Field<TextBox>(support, "tbSubject").Text = "Pump stops";
                    Field<TextBox>(support, "tbIssue").Text = "The pump stops after a minute.";
                    // Two small files are attached through the list box, so the message must carry
                    // both names.
                    foreach (string name in new[] { "first.txt", "second.csv" })
                    {
                        File.WriteAllText(Path.Combine(fx.Root, name), name);
                        Field<ListBox>(support, "lbFiles").Items.Add(Path.Combine(fx.Root, name));
                    }
                    Field<Button>(support, "btnSend").PerformClick();

                    // The result label must report success, and exactly one message file must
                    // exist, holding the addresses, subject, text and both file names.
                    Assert.Equal("write ok", Field<Label>(support, "lblResult").Text);
                    string message = File.ReadAllText(Assert.Single(Directory.GetFiles(mail, "*.eml")));
                    foreach (string part in new[] { "To: support@test.example", "From: user@test.example", "Subject: Pump stops", "The pump stops after a minute.", "first.txt", "second.csv" })
                        Assert.Contains(part, message);
                }
                finally
                {
                    // The server is killed in finally, so its process never outlives the test,
                    // whether or not the test passed.
                    smtp.Kill();
                }
            }
        }

        [Fact]
        public void LinkButtonsStartTheOpenerWithTheirOptionsAddresses()
        {
            string bin = Path.Combine(fx.Root, "bin");
            string opened = Path.Combine(fx.Root, "opened.txt");
            Directory.CreateDirectory(bin);
            // A shell script named xdg-open is put first on PATH. It appends its first argument to
            // opened.txt, so each link button's address can be read back.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + opened + "\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                CtlHelp help = OpenHelp("Manual=file:///tmp/Tiger Manual.pdf\nService Centre=http://localhost/centres\nAdobe=http://localhost/reader\n");
                foreach (string button in new[] { "buttonManual", "buttonWebSupport", "buttonAdobe" })
                {
                    Field<Button>(help, button).PerformClick();
                    // The opener runs as its own process. Each click waits until the file gains a
                    // line before the next click, which keeps the lines in button order.
                    int lines = File.Exists(opened) ? File.ReadAllLines(opened).Length : 0;
                    WaitFor(() => File.Exists(opened) && File.ReadAllLines(opened).Length > lines);
                }
                Assert.Equal(new[] { "file:///tmp/Tiger Manual.pdf", "http://localhost/centres", "http://localhost/reader" }, File.ReadAllLines(opened));
            }
            finally
            {
                // PATH is process-wide and later tests run in the same process, so it is restored
                // in finally.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void ManageFeaturesCancelLeavesTheMainWindowEnabled()
        {
            Start();
            // As CtlFeature's Manage button, which only the feature-management licence shows.
            FormFeatureManage manage = new FormFeatureManage();
            manage.SerialNo = "12-3456";
            UCFeatureManage wizard = Field<UCFeatureManage>(manage, "ucFeatureManage1");
            string prompt = null;
            // BeginInvoke queues the clicks to run once ShowDialog's message loop is pumping.
            // ShowDialog blocks until Cancel closes the dialog.
            form.BeginInvoke(new MethodInvoker(() =>
            {
                // No licence server answers: Next shows the error, Next again the start prompt.
                Field<Button>(wizard, "buttonNext").PerformClick();
                Field<Button>(wizard, "buttonNext").PerformClick();
                prompt = Field<Label>(wizard, "labelMessage").Text;
                Field<Button>(wizard, "buttonCancel").PerformClick();
            }));
            manage.ShowDialog();

            Assert.Equal("Press 'Next' to retrieve the existing licence details from the licence server", prompt);
            // After Cancel the main window must be enabled again.
            Assert.True(form.Enabled);
        }

        [Fact]
        public void ServiceReadFlowShowsTheMessageForAShortBlob()
        {
            // A flow file only five bytes long is written; the service view must report it with a
            // message rather than fail.
            File.WriteAllBytes(Path.Combine(fx.Device, "flow.dat"), new byte[] { 1, 0, 0, 0, 24 });
            Start();
            // As FormMain does behind the FieldService licence.
            UCService service = Field<UCService>(form, "_ServiceView");
            // The view is given its own opened instrument and shown directly, then DoEvents lets
            // it lay out.
            service.Init(fx.OpenOnline());
            service.Show();
            Application.DoEvents();

            Field<Button>(service, "buttonReadFlow").PerformClick();

            Assert.Equal("Invalid flow calibration settings", Field<TextBox>(service, "textBoxResult").Text);
        }

        [Fact]
        public void ServiceDefaultSendsADefaultLogoThatAnotherProgramHoldsOpen()
        {
            string folder = Path.Combine(fx.Root, "Instruments", "Default");
            Directory.CreateDirectory(folder);
            byte[] logo = File.ReadAllBytes(Path.Combine(fx.Device, "logo.bmp"));
            // Flipping the last byte makes the default logo differ from the device's, so the final
            // check proves the default logo was sent.
            logo[logo.Length - 1] ^= 0xFF;
            File.WriteAllBytes(Path.Combine(folder, "logo.bmp"), logo);
            Start();
            // As FormMain does behind the FieldService licence.
            UCService service = Field<UCService>(form, "_ServiceView");
            service.Init(fx.OpenOnline());
            service.Show();
            Application.DoEvents();

            // Yes answers every confirmation that the Default button raises.
            CubMessageBox.AutoAnswer = DialogResult.Yes;
            // The logo is held open with read sharing while the button sends it, so the send must
            // still be able to read it.
            using (File.Open(Path.Combine(folder, "logo.bmp"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Field<Button>(service, "btnDefault").PerformClick();
                // The navigator is enabled again when the send completes, so the file stays open
                // until then.
                WaitFor(() => Field<TreeView>(form, "treeViewNavigator").Enabled);
            }
            Assert.Equal(logo, File.ReadAllBytes(Path.Combine(fx.Device, "logo.bmp")));
        }
    }
}
