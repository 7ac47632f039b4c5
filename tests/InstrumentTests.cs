/*
 * Calls Instrument directly, without the main window, against the copied device: opening,
 * features, config, gas table, datalog and offline opening. Each test gets its own
 * InstrumentFixture, since xUnit makes a new class instance per test, and Dispose removes it
 * again.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Configuration;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The core jobs, through Instrument as the program calls it, on the stand-in.</summary>
    public class InstrumentTests : IDisposable
    {
        readonly InstrumentFixture fx = new InstrumentFixture();

        public void Dispose() { fx.Dispose(); }

        [Fact]
        public void OpenOnlineReadsSerialModelAndFirmware()
        {
            // Ping returns zero or more when the device is present. The serial, model and firmware
            // come from the copied sample.
            Assert.True(Instrument.Ping() >= 0);
            Instrument instrument = fx.OpenOnline();
            Assert.Equal("12-3456", instrument.SerialNo);
            Assert.Equal(2, instrument.Status.Model);
            Assert.Equal(new Version(0, 4, 10), instrument.Firmware);
        }

        [Fact]
        public void NoInstrumentMeansNoPing()
        {
            // With the variable cleared there is no device: Ping is negative and an online Open
            // returns -1.
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", null);
            Assert.True(Instrument.Ping() < 0);
            Assert.Equal(-1, new Instrument().Open(null, true));
        }

        [Fact]
        public void FeaturesWithBadHashEnableNothing()
        {
            Instrument instrument = fx.OpenOnline();
            // The Hash line does not match this licence text. After the write, the read back and
            // processing, no feature is enabled, including Health_and_Safety.
            string licence = "SerialNo=12-3456\nWhenCreated=today\nFeature=DL|Datalogging|1\nFeature=Health_and_Safety|H&S|1\nHash=0123456789abcdef0123456789abcdef";
            Assert.Equal(1, instrument.FeaturesWrite(licence));
            Assert.Equal(1, instrument.FeaturesRead());
            // The features are saved to the serial's feature file before ProcessFeatureData runs.
            instrument.SaveFeatures(Folders.FeatureFile(instrument.SerialNo));
            instrument.ProcessFeatureData();
            Assert.Empty(instrument.InstrumentLicence.Features);
            Assert.False(instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Health_and_Safety));
        }

        [Fact]
        public void ConfigReadChangeWriteReadsBack()
        {
            Instrument instrument = fx.OpenOnline();
            Assert.Equal(1, instrument.ConfigRead());
            instrument.Config.StartupText = "HELLO";
            instrument.Config.BacklightTimer = 17;
            instrument.Config.ZoneName[5] = "TANK 5";
            // A write returns zero or more on success. A second, freshly opened instrument must
            // read the changes back from the device.
            Assert.True(instrument.ConfigWrite() >= 0);

            Instrument again = fx.OpenOnline();
            Assert.Equal(1, again.ConfigRead());
            Assert.Equal("HELLO", again.Config.StartupText);
            Assert.Equal(17, again.Config.BacklightTimer);
            Assert.Equal("TANK 5", again.Config.ZoneName[5]);
        }

        [Fact]
        public void GasTableReadSavesAndLoadsAsIsg()
        {
            Instrument instrument = fx.OpenOnline();
            Assert.Equal(1, instrument.GastableRead());
            Assert.Equal(5, instrument.Gastable.DataTable.Rows.Count);
            // The sample's table is not the 8.4 one. Saved as .isg, it must validate against the
            // firmware and reload with the same five rows, Acetaldehyde first.
            Assert.False(instrument.Gastable.is8point4Table());

            string file = Folders.GasTableFile(instrument.SerialNo);
            instrument.SaveGastable(file);
            Assert.True(Gastable.IsValidISG(file, instrument.Firmware));
            Gastable loaded = new Gastable();
            loaded.LoadISG(file, instrument.Firmware);
            Assert.Equal(5, loaded.DataTable.Rows.Count);
            Assert.Equal("Acetaldehyde", loaded.DataTable.Rows[0][Language.GT_COL_Gas_name]);
        }

        [Fact]
        public void DatalogReadsIntoSessions()
        {
            Instrument instrument = fx.OpenOnline();
            Assert.Equal(1, instrument.DatalogRead());
            // The raw datalog bytes are decoded as ASCII and split into sessions. The sample has
            // two, the second a Tiger Select session in Tank Farm with six rows.
            ArrayList sessions = Session.GetSessions(Encoding.ASCII.GetString(instrument.DatalogData), true);
            Assert.Equal(2, sessions.Count);
            Session second = (Session)sessions[1];
            Assert.Equal("Tank Farm", second.zoneName);
            Assert.True(second.isTigerSelect);
            Assert.Equal(6, second.Data.Rows.Count);
        }

        [Fact]
        public void OpenOfflineFromSavedFiles()
        {
            Instrument instrument = fx.OpenOnline();
            string serial = instrument.SerialNo;
            instrument.SaveStatus(Folders.StatusFile(serial));
            instrument.ConfigRead();
            instrument.SaveConfig(Folders.ConfigFile(serial));
            // Status and config are saved first and then the device is removed, so the offline
            // open can use only the saved files.
            Environment.SetEnvironmentVariable("T1IF_INSTRUMENT", null);

            Instrument offline = new Instrument();
            Assert.Equal(1, offline.Open(serial, false));
            Assert.Equal(2, offline.Status.Model);
            Assert.Equal(1, offline.ConfigRead());
            // The config bytes read offline must equal those read online.
            Assert.Equal(instrument.ConfigData, offline.ConfigData);
        }
    }
}
