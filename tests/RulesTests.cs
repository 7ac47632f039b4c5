/*
 * Checks the parsing and decoding rules directly on Instrument, Session, Gastable and Config,
 * without any form. Each test writes or builds its input, calls the class and asserts on the
 * values returned. The fixture belongs to the test instance and is released in Dispose, which
 * xUnit calls after each test because it constructs the class anew for every test.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The rules the core jobs rest on: status parsing, session parsing, table validity, config decoding.</summary>
    public class RulesTests : IDisposable
    {
        readonly InstrumentFixture fx = new InstrumentFixture();

        public void Dispose() { fx.Dispose(); }

        [Fact]
        public void StatusErrorsFailTheOpen()
        {
            string status = Path.Combine(fx.Device, "status.txt");
            // A row with no separator is an error, so Open returns -1.
            File.WriteAllText(status, "SerialNo=12-3456\r\nModel=2\r\nthis row has no separator\r\nFirmwareVersion=V0.4.10\r\n");
            Assert.Equal(-1, new Instrument().Open(null, true));

            // A Model that is not a number is tolerated: Open still returns 1, and Model reads -1.
            File.WriteAllText(status, "SerialNo=12-3456\r\nModel=two\r\nFirmwareVersion=V0.4.10\r\n");
            Instrument instrument = new Instrument();
            Assert.Equal(1, instrument.Open(null, true));
            Assert.Equal(-1, instrument.Status.Model);
        }

        [Fact]
        public void SessionParsingSkipsBadHeadersAndStrayReadings()
        {
            string log =
                "5,9.9\n" +                                            // reading before any session
                "Session,2,7,Zone X,2024-03-05 09:00:00,60,Good\n" +   // not a version 1 header
                "Session,1,8,Zone Y,2024-03-05\n" +                    // too few fields
                "Session,1,9,Zone Z,not a date,10,Good,ppm,50.5,25.5,0,5000\n" +
                "0,1.5\n10,> 200\n" +
                "Session,1,9,Zone Z,2024-03-05 10:00:00,10,Good\n";    // same session number continues
            // A comma-decimal culture proves that values such as 50.5 parse the same whatever the
            // thread's culture; the finally block restores the culture even if parsing throws.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");   // comma decimals
            ArrayList sessions;
            try { sessions = Session.GetSessions(log, true); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            // Only the session 9 header is accepted, and its repeated header continues that
            // session instead of adding a second one.
            Assert.Single(sessions);
            Session s = (Session)sessions[0];
            Assert.Equal("9", s.sessionNo);
            // A start time that cannot be parsed falls back to a fixed default rather than
            // dropping the session.
            Assert.Equal(new DateTime(1980, 1, 1), s.startTime);
            Assert.Equal(5.0, s.eventThreshold);
            Assert.Equal(50.5, s.upperAlarm);
            Assert.Equal(25.5, s.lowerAlarm);
            // Only the two readings after the header count; the stray reading before any session
            // is not kept.
            Assert.Equal(2, s.Data.Rows.Count);
            // A reading such as > 200 is kept as text for the maximum.
            Assert.Equal("> 200", s.maxReadingAsString);
        }

        [Fact]
        public void IsgValidityFollowsFirmware()
        {
            Instrument instrument = fx.OpenOnline();
            instrument.GastableRead();
            string table10 = Path.Combine(fx.Root, "ten.isg");
            instrument.SaveGastable(table10);
            string table84 = Path.Combine(fx.Root, "eight.isg");
            // GetAsInstrumentData(1) writes the table in the older instrument format, unlike
            // SaveGastable.
            File.WriteAllBytes(table84, instrument.Gastable.GetAsInstrumentData(1));

            Version older = new Version(0, 3, 45), newer = new Version(0, 4, 10);
            // Each table is valid only for its own firmware generation, and LoadISG returns null
            // for a mismatched table instead of loading it.
            Assert.True(Gastable.IsValidISG(table10, newer));
            Assert.False(Gastable.IsValidISG(table10, older));
            Assert.True(Gastable.IsValidISG(table84, older));
            Assert.False(Gastable.IsValidISG(table84, newer));
            Assert.Null(new Gastable().LoadISG(table84, newer));
        }

        [Fact]
        public void ConfigDecodingKeepsDefaultsForShortDataAndClampsRanges()
        {
            Config config = new Config();
            // Out-of-range values go in before encoding, so decoding shows the clamp: 99 returns
            // as 30 and 50 returns as 900.
            config.BacklightTimer = 99;
            config.CalibrationSPAN1 = 50;
            config.StartupText = "KEPT";
            byte[] bin = config.GetBin();

            Config decoded = new Config();
            decoded.SetBin(bin);
            Assert.Equal(30, decoded.BacklightTimer);
            Assert.Equal(900, decoded.CalibrationSPAN1);
            Assert.Equal("KEPT", decoded.StartupText);

            Config shortData = new Config();
            // Data this short leaves BacklightTimer at a fresh Config's default and ZoneName still
            // 128 characters long.
            shortData.SetBin(new byte[] { 8, 0, 0, 0 });
            Assert.Equal(new Config().BacklightTimer, shortData.BacklightTimer);
            Assert.Equal(128, shortData.ZoneName.Length);
        }
    }
}
