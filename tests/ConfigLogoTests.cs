using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The configuration and logo views: what is read is what Send writes back.</summary>
    public class ConfigLogoTests : ProgramTests
    {
        Config DeviceConfig()
        {
            Config config = new Config();
            config.SetBin(File.ReadAllBytes(Path.Combine(fx.Device, "config.ini")));
            return config;
        }

        [Fact]
        public void ConfigReadThenSendKeepsTheResponseFactorAndTheVolume()
        {
            Config config = DeviceConfig();
            config.CalibrationResponseFactor = 0.5;
            File.WriteAllBytes(Path.Combine(fx.Device, "config.ini"), config.GetBin());
            Assert.Equal(232, config.SoundVolume);

            TreeView navigator = Read();
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Config"];
            Application.DoEvents();
            CtlConfig view = Field<CtlConfig>(form, "configControl");
            Assert.Equal(0.5m, Field<NumericUpDown>(view, "udCalResponseFactor").Value);

            Field<Button>(view, "buttonSend").PerformClick();
            WaitFor(() => navigator.Enabled);

            config = DeviceConfig();
            Assert.Equal(0.5, config.CalibrationResponseFactor);
            Assert.Equal(232, config.SoundVolume);
        }
    }
}
