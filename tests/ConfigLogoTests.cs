using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The configuration and logo views: what is read is what Send writes back.</summary>
    public class ConfigLogoTests : ProgramTests
    {
        /// <summary>
        /// Parses config.ini from the fixture's device folder afresh on each call, so a call after
        /// Send sees what Send wrote.
        /// </summary>
        Config DeviceConfig()
        {
            Config config = new Config();
            config.SetBin(File.ReadAllBytes(Path.Combine(fx.Device, "config.ini")));
            return config;
        }

        [Fact]
        public void ConfigReadThenSendKeepsTheResponseFactorTheVolumeAndTheClockSync()
        {
            Config config = DeviceConfig();
            config.CalibrationResponseFactor = 0.5;
            config.ClockSync = Config.ClockSyncSetting.SyncUser;
            File.WriteAllBytes(Path.Combine(fx.Device, "config.ini"), config.GetBin());
            // The volume is not edited here; this pins the fixture's value so the later check
            // shows Send kept it.
            Assert.Equal(232, config.SoundVolume);

            TreeView navigator = Read();
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Config"];
            // Lets the selection change build the config view before its fields are read.
            Application.DoEvents();
            CtlConfig view = Field<CtlConfig>(form, "configControl");
            Assert.Equal(0.5m, Field<NumericUpDown>(view, "udCalResponseFactor").Value);

            Field<Button>(view, "buttonSend").PerformClick();
            // Waits up to 60 seconds for the navigator to be enabled again, taken as the sign that
            // Send has finished.
            WaitFor(() => navigator.Enabled);

            config = DeviceConfig();
            Assert.Equal(0.5, config.CalibrationResponseFactor);
            Assert.Equal(232, config.SoundVolume);
            Assert.Equal(Config.ClockSyncSetting.SyncUser, config.ClockSync);
        }

        [Fact]
        public void RejectedLogoIsNotSentAndOneOpenElsewhereIs()
        {
            string deviceLogo = Path.Combine(fx.Device, "logo.bmp");
            byte[] logo = File.ReadAllBytes(deviceLogo);
            TreeView navigator = Read();
            // Without the InstrumentWrites licence the logo is neither read nor given a node.
            Assert.Null(navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Logo"]);

            // The view FormMain made, shown as its node would show it and holding the
            // instrument's logo as a read would leave it.
            CtlLogo view = Field<CtlLogo>(form, "logoControl");
            view.Init("12-3456");
            view.Show();
            string read = Path.Combine(fx.Root, "read.bmp");
            File.Copy(deviceLogo, read);
            view.LoadFromFile(true, read);

            string wrongDepth = Path.Combine(fx.Root, "colour.bmp");
            using (Bitmap colour = new Bitmap(128, 64, PixelFormat.Format24bppRgb))
                colour.Save(wrongDepth, ImageFormat.Bmp);
            view.LoadFromFile(true, wrongDepth);

            Field<Button>(view, "buttonSend").PerformClick();
            WaitFor(() => navigator.Enabled);
            // The device's logo must still match the bytes read before the rejected image was
            // loaded.
            Assert.Equal(logo, File.ReadAllBytes(deviceLogo));

            // An accepted logo that another program holds open for reading is shown and sent.
            string other = Path.Combine(fx.Root, "other.bmp");
            // Flipping the last byte makes this file differ from the device's logo, so the final
            // check passes only if this file was sent.
            logo[logo.Length - 1] ^= 0xFF;
            File.WriteAllBytes(other, logo);
            // The load and send happen while this read-shared handle is open.
            using (File.Open(other, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                view.LoadFromFile(true, other);
                Field<Button>(view, "buttonSend").PerformClick();
                WaitFor(() => navigator.Enabled);
            }
            Assert.Equal(logo, File.ReadAllBytes(deviceLogo));
        }
    }
}
