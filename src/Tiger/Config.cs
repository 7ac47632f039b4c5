/*
 * Holds one instrument configuration and converts it to and from a fixed-size packed binary
 * record. GetBin writes every field in a set order with BinaryWriter, and SetBin reads the same
 * order back, so any change of layout must be made in both. SetBin always starts from the
 * defaults, reads until the data runs out, then bounds a few values to the config screen's ranges
 * and rebuilds the parked soft menu. SoftMenuPark is derived from SoftMenuA and SoftMenuB, so
 * BuildParkedMenu has to run again after either of them is edited.
 */
using System;
using System.IO;
using System.Text;

namespace Tiger
{
    // Instrument configuration (config.ini / config.iss) and its packed little-endian byte layout.
    public class Config
    {
        /// <summary>
        /// Each setting is stored as one byte holding its numeric value, for example Timed is 3 and
        /// h12 is 2; SetBin casts the byte straight back, so a property can hold a number its enum
        /// does not name.
        /// </summary>
        public enum BacklightSetting { Unknown = 0, Off, On, Timed, Ambient }
        public enum SoundOnKeySetting { Off = 0, On }
        public enum SoundOnAlarmSetting { Off = 0, On }
        public enum SoundOnThresholdSetting { Off = 0, On }
        public enum UnitsSetting { PPM = 0 }
        public enum LockSetting { Disable = 0, Enable }
        public enum TimeFormatSetting { Unknown = 0, h24, h12 }
        public enum ClockSyncSetting { SyncLocal = 0, SyncGMT, SyncUser }
        public enum SleepBetweenReadingsSetting { Off = 0 }
        public enum AutoLogStartSetting { Data = 0 }
        public enum TemperatureUnitsSetting { Celsius = 0 }
        public enum CalibrationSPAN2EnabledSetting { Enable = 1 }
        public enum ZeroOnCarbonCanisterSetting { Disable = 0, Enable }
        public enum ZeroOnPowerSetting { Disable = 0, Enable }
        public enum ZeroSetting { Unknown = 0, Off, Track }
        public enum LampSetting { Unknown = 0 }
        public enum LogfullSetting { Unknown = 0, Alarm, Overwrite }
        public enum VibrateSetting { Unknown = 0, Off, On }
        public enum TWASTELSetting { Enable = 1 }
        public enum LogModeSetting { Normal = 0 }
        public enum TigerSelectSTEL { Enable = 1 }

        /// <summary>
        /// Soft key items. Unknown is 0 so zero-filled slots are empty.
        /// </summary>
        public enum SoftMenuItemSetting
        {
            /// <summary>
            /// The 16 named items run from OnOff = 1 to ResponseFactor = 16, exactly the length of
            /// SoftMenuPark, so the parked menu can hold every item even when A and B are empty.
            /// </summary>
            Unknown = 0, OnOff, Information, ZONEVISIBLE, HSSAFETY, GAS, SLEEP, ZERO, DATALOG, OPTIONS,
            MULTILOG, PeakHold, Average, TigerSelect, StealthMode, TACMode, ResponseFactor
        }

        /// <summary>
        /// 128 names of 17 bytes take 2176 of the record's 2437 bytes.
        /// </summary>
        private const int ZoneCount = 128;
        private const int StartupTextWidth = 21;    // 20 characters and a NUL
        /// <summary>
        /// Each width includes the NUL that WriteString always leaves, so gas IDs keep 39
        /// characters and zone names 16.
        /// </summary>
        private const int GasIdWidth = 40;
        private const int ZoneNameWidth = 17;

        /// <summary>
        /// Not serialised; set from the instrument status.
        /// </summary>
        public Version FirmwareVersion { get; set; }

        /// <summary>
        /// The first four bytes of the record; SetBin stores whatever is there and nothing in this
        /// class chooses a layout by it.
        /// </summary>
        public int FileVersion { get; set; }
        public BacklightSetting Backlight { get; set; }
        public SoundOnKeySetting SoundOnKey { get; set; }
        public SoundOnAlarmSetting SoundOnAlarm { get; set; }
        public SoundOnThresholdSetting SoundOnThreshold { get; set; }
        public UnitsSetting Units { get; set; }
        public LockSetting Lock { get; set; }
        public LockSetting SleepOnComms { get; set; }
        public LockSetting SelectMode { get; set; }
        public TimeFormatSetting TimeFormat { get; set; }
        public ClockSyncSetting ClockSync { get; set; }
        public SleepBetweenReadingsSetting SleepBetweenReadings { get; set; }
        public AutoLogStartSetting AutoLogStart { get; set; }
        public TemperatureUnitsSetting TemperatureUnits { get; set; }
        public CalibrationSPAN2EnabledSetting CalibrationSPAN2Enabled { get; set; }
        public ZeroOnCarbonCanisterSetting ZeroOnCarbonCanister { get; set; }
        public ZeroOnPowerSetting ZeroOnPower { get; set; }
        public ZeroSetting Zero { get; set; }
        public LampSetting Lamp { get; set; }
        public LogfullSetting Logfull { get; set; }
        public VibrateSetting Vibrate { get; set; }
        public TWASTELSetting TwaStel { get; set; }
        public LogModeSetting LogMode { get; set; }
        public TigerSelectSTEL TigerSelectSTELSetting { get; set; }
        public bool AlarmLatchEnable { get; set; }

        public int BacklightTimer { get; set; }         // minutes, 1-30
        public int ElectrodeStack { get; set; }
        public int SoundVolume { get; set; }            // 0-255
        public int ReadingIntervalValue { get; set; }
        public int CalibrationSPAN1 { get; set; }       // ppb x 10, 900-11000
        public int CalibrationSPAN2 { get; set; }       // 950-5250
        public int CalibrationRH { get; set; }
        public int CalibrationTEMP { get; set; }
        public int TigerSelectSPAN1 { get; set; }
        public int STELTime { get; set; }
        public int TWATime { get; set; }
        /// <summary>
        /// Written and read as four bytes through the UInt32 calls.
        /// </summary>
        public uint EventThreshold { get; set; }

        public double CalibrationResponseFactor { get; set; }   // 0.1-10
        public double ResponseFactor { get; set; }              // 0.1-10
        public double LowerAlarm { get; set; }
        public double UpperAlarm { get; set; }
        /// <summary>
        /// Stored in the 16-byte form BinaryWriter uses for decimal.
        /// </summary>
        public decimal ZeroTrackingValue { get; set; }

        /// <summary>
        /// Both are stored only to the second in WriteDate's six-byte form, so fractions of a
        /// second are lost through GetBin and SetBin.
        /// </summary>
        public DateTime TimeValue { get; set; }
        public DateTime DateValue { get; set; }

        public string StartupText { get; set; }
        public string CalibrationGasId { get; set; }
        public string TigerSelectGasId { get; set; }
        /// <summary>
        /// Only SetDefaults assigns these arrays, and it makes new ones on every SetBin, so an
        /// array held from before a SetBin keeps the old contents.
        /// </summary>
        public string[] ZoneName { get; private set; }

        public SoftMenuItemSetting[] SoftMenuA { get; private set; }
        public SoftMenuItemSetting[] SoftMenuB { get; private set; }
        public SoftMenuItemSetting[] SoftMenuPark { get; private set; }

        /// <summary>
        /// FirmwareVersion is set only here; SetDefaults and SetBin leave it alone.
        /// </summary>
        public Config()
        {
            FirmwareVersion = new Version(0, 0, 0);
            SetDefaults();
        }

        /// <summary>
        /// Every value lies inside the config screen's control ranges, because the screen shows a
        /// new Config before any data arrives.
        /// </summary>
        private void SetDefaults()
        {
            FileVersion = 8;
            Backlight = BacklightSetting.Timed;
            SoundOnKey = SoundOnKeySetting.On;
            SoundOnAlarm = SoundOnAlarmSetting.On;
            SoundOnThreshold = SoundOnThresholdSetting.On;
            Units = UnitsSetting.PPM;
            Lock = LockSetting.Disable;
            SleepOnComms = LockSetting.Disable;
            SelectMode = LockSetting.Disable;
            TimeFormat = TimeFormatSetting.h24;
            ClockSync = ClockSyncSetting.SyncLocal;
            SleepBetweenReadings = SleepBetweenReadingsSetting.Off;
            AutoLogStart = AutoLogStartSetting.Data;
            TemperatureUnits = TemperatureUnitsSetting.Celsius;
            CalibrationSPAN2Enabled = CalibrationSPAN2EnabledSetting.Enable;
            ZeroOnCarbonCanister = ZeroOnCarbonCanisterSetting.Disable;
            ZeroOnPower = ZeroOnPowerSetting.Disable;
            Zero = ZeroSetting.Off;
            Lamp = LampSetting.Unknown;
            Logfull = LogfullSetting.Overwrite;
            Vibrate = VibrateSetting.On;
            TwaStel = TWASTELSetting.Enable;
            LogMode = LogModeSetting.Normal;
            TigerSelectSTELSetting = TigerSelectSTEL.Enable;
            AlarmLatchEnable = false;

            BacklightTimer = 5;
            ElectrodeStack = 0;
            SoundVolume = 232;
            ReadingIntervalValue = 1;
            CalibrationSPAN1 = 1000;
            CalibrationSPAN2 = 5000;
            CalibrationRH = 100;
            CalibrationTEMP = 20;
            TigerSelectSPAN1 = 1000;
            STELTime = 15;
            TWATime = 8;
            EventThreshold = 100000;

            CalibrationResponseFactor = 1.0;
            ResponseFactor = 1.0;
            LowerAlarm = 50.0;
            UpperAlarm = 100.0;
            ZeroTrackingValue = 0.5m;

            // The instant is taken each time defaults are applied, and it is the fallback SetBin
            // later hands to ReadDate.
            TimeValue = DateTime.Now;
            DateValue = TimeValue;

            StartupText = "";
            CalibrationGasId = "Isobutylene";
            TigerSelectGasId = "Isobutylene";
            ZoneName = new string[ZoneCount];
            for (int i = 0; i < ZoneCount; i++)
            {
                ZoneName[i] = "";
            }

            // A and B have 12 slots each, matching the 12 bytes per menu in the record;
            // SoftMenuPark is never serialised. By default A holds items 1 to 5 and B items 6 to
            // 9, the remaining slots staying Unknown.
            SoftMenuA = new SoftMenuItemSetting[12];
            SoftMenuB = new SoftMenuItemSetting[12];
            SoftMenuPark = new SoftMenuItemSetting[16];
            SoftMenuItemSetting[] a = { SoftMenuItemSetting.OnOff, SoftMenuItemSetting.Information, SoftMenuItemSetting.ZONEVISIBLE, SoftMenuItemSetting.HSSAFETY, SoftMenuItemSetting.GAS };
            SoftMenuItemSetting[] b = { SoftMenuItemSetting.SLEEP, SoftMenuItemSetting.ZERO, SoftMenuItemSetting.DATALOG, SoftMenuItemSetting.OPTIONS };
            a.CopyTo(SoftMenuA, 0);
            b.CopyTo(SoftMenuB, 0);
            // With the defaults the parked menu gets MULTILOG to ResponseFactor, items 10 to 16,
            // followed by nine Unknown slots.
            BuildParkedMenu();
        }

        /// <summary>
        /// Fills SoftMenuPark with every item that is in neither SoftMenuA nor SoftMenuB, in enum
        /// order, padded with Unknown.
        /// </summary>
        public void BuildParkedMenu()
        {
            // Clearing sets every slot to 0, which is Unknown, so slots not filled below read as
            // empty.
            Array.Clear(SoftMenuPark, 0, SoftMenuPark.Length);
            int n = 0;
            // Enum.GetValues returns the values in ascending numeric order, which gives the parked
            // items their enum order.
            foreach (SoftMenuItemSetting item in Enum.GetValues(typeof(SoftMenuItemSetting)))
            {
                // An item already placed in A or B, even more than once, is left out; the n test
                // keeps writes inside the 16 slots.
                if ((item != SoftMenuItemSetting.Unknown) && (n < SoftMenuPark.Length) &&
                    (Array.IndexOf(SoftMenuA, item) < 0) && (Array.IndexOf(SoftMenuB, item) < 0))
                {
                    SoftMenuPark[n++] = item;
                }
            }
        }

        /// <summary>
        /// The record is 4 version bytes, 24 setting bytes, 48 of integers, 32 of doubles, 16 of
        /// decimal, 12 of dates, 24 menu bytes, 101 of text and 2176 of zone names, 2437 bytes in
        /// all.
        /// </summary>
        public byte[] GetBin()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);

            // BinaryWriter writes integers little-endian, four bytes for an int.
            w.Write(FileVersion);

            // A byte's position here is the index SetBin reads it from, Backlight at 0 up to
            // AlarmLatchEnable at 23.
            byte[] settings =
            {
                (byte)Backlight, (byte)SoundOnKey, (byte)SoundOnAlarm, (byte)SoundOnThreshold, (byte)Units,
                (byte)Lock, (byte)SleepOnComms, (byte)SelectMode, (byte)TimeFormat, (byte)ClockSync,
                (byte)SleepBetweenReadings, (byte)AutoLogStart, (byte)TemperatureUnits, (byte)CalibrationSPAN2Enabled,
                (byte)ZeroOnCarbonCanister, (byte)ZeroOnPower, (byte)Zero, (byte)Lamp, (byte)Logfull, (byte)Vibrate,
                (byte)TwaStel, (byte)LogMode, (byte)TigerSelectSTELSetting, (byte)(AlarmLatchEnable ? 1 : 0)
            };
            w.Write(settings);

            // Eleven Int32 values and then EventThreshold as a UInt32, 48 bytes.
            w.Write(BacklightTimer);
            w.Write(ElectrodeStack);
            w.Write(SoundVolume);
            w.Write(ReadingIntervalValue);
            w.Write(CalibrationSPAN1);
            w.Write(CalibrationSPAN2);
            w.Write(CalibrationRH);
            w.Write(CalibrationTEMP);
            w.Write(TigerSelectSPAN1);
            w.Write(STELTime);
            w.Write(TWATime);
            w.Write(EventThreshold);

            // Four 8-byte doubles followed by the 16-byte decimal.
            w.Write(CalibrationResponseFactor);
            w.Write(ResponseFactor);
            w.Write(LowerAlarm);
            w.Write(UpperAlarm);
            w.Write(ZeroTrackingValue);

            WriteDate(w, TimeValue);
            WriteDate(w, DateValue);

            // Exactly 12 slots per menu are written, the size SetDefaults gives A and B.
            for (int i = 0; i < 12; i++)
            {
                w.Write((byte)SoftMenuA[i]);
            }
            for (int i = 0; i < 12; i++)
            {
                w.Write((byte)SoftMenuB[i]);
            }

            // Fixed widths of 21, 40 and 40, then 17 for each zone.
            WriteString(w, StartupText, StartupTextWidth);
            WriteString(w, CalibrationGasId, GasIdWidth);
            WriteString(w, TigerSelectGasId, GasIdWidth);
            for (int i = 0; i < ZoneCount; i++)
            {
                WriteString(w, ZoneName[i], ZoneNameWidth);
            }

            // Flush before ToArray so every written byte is in the stream.
            w.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Resets to the defaults, then reads as far as the data goes, so a short or null array
        /// keeps the defaults for the missing tail. Values are then clamped to the screen's ranges.
        /// FirmwareVersion is left unchanged.
        /// </summary>
        public void SetBin(byte[] data)
        {
            // Runs before the null test, so even null data resets every field and replaces the
            // ZoneName and menu arrays.
            SetDefaults();
            if (data == null)
            {
                return;
            }

            // Reading past the end throws EndOfStreamException, an IOException, which stops
            // loading: with 30 bytes the version and 24 setting bytes are taken, the first
            // ReadInt32 finds only 2 bytes and throws, and every later field keeps its default.
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            try
            {
                FileVersion = r.ReadInt32();

                // ReadExact is needed for blocks because ReadBytes returns a short array at the
                // end of data instead of throwing.
                byte[] s = ReadExact(r, 24);
                Backlight = (BacklightSetting)s[0];
                SoundOnKey = (SoundOnKeySetting)s[1];
                SoundOnAlarm = (SoundOnAlarmSetting)s[2];
                SoundOnThreshold = (SoundOnThresholdSetting)s[3];
                Units = (UnitsSetting)s[4];
                Lock = (LockSetting)s[5];
                SleepOnComms = (LockSetting)s[6];
                SelectMode = (LockSetting)s[7];
                TimeFormat = (TimeFormatSetting)s[8];
                ClockSync = (ClockSyncSetting)s[9];
                SleepBetweenReadings = (SleepBetweenReadingsSetting)s[10];
                AutoLogStart = (AutoLogStartSetting)s[11];
                TemperatureUnits = (TemperatureUnitsSetting)s[12];
                CalibrationSPAN2Enabled = (CalibrationSPAN2EnabledSetting)s[13];
                ZeroOnCarbonCanister = (ZeroOnCarbonCanisterSetting)s[14];
                ZeroOnPower = (ZeroOnPowerSetting)s[15];
                Zero = (ZeroSetting)s[16];
                Lamp = (LampSetting)s[17];
                Logfull = (LogfullSetting)s[18];
                Vibrate = (VibrateSetting)s[19];
                TwaStel = (TWASTELSetting)s[20];
                LogMode = (LogModeSetting)s[21];
                TigerSelectSTELSetting = (TigerSelectSTEL)s[22];
                // Any nonzero byte counts as true, while GetBin always writes 1.
                AlarmLatchEnable = (s[23] != 0);

                BacklightTimer = r.ReadInt32();
                ElectrodeStack = r.ReadInt32();
                SoundVolume = r.ReadInt32();
                ReadingIntervalValue = r.ReadInt32();
                CalibrationSPAN1 = r.ReadInt32();
                CalibrationSPAN2 = r.ReadInt32();
                CalibrationRH = r.ReadInt32();
                CalibrationTEMP = r.ReadInt32();
                TigerSelectSPAN1 = r.ReadInt32();
                STELTime = r.ReadInt32();
                TWATime = r.ReadInt32();
                EventThreshold = r.ReadUInt32();

                CalibrationResponseFactor = r.ReadDouble();
                ResponseFactor = r.ReadDouble();
                LowerAlarm = r.ReadDouble();
                UpperAlarm = r.ReadDouble();
                ZeroTrackingValue = r.ReadDecimal();  // IOException for invalid decimal bits

                // The fallback is the instant SetDefaults just took, so an impossible stored date
                // gives the load time.
                TimeValue = ReadDate(r, TimeValue);
                DateValue = ReadDate(r, DateValue);

                // Both blocks are read before either is assigned, so if B is cut short the
                // exception leaves A at its defaults as well.
                byte[] a = ReadExact(r, 12);
                byte[] b = ReadExact(r, 12);
                for (int i = 0; i < 12; i++)
                {
                    SoftMenuA[i] = (SoftMenuItemSetting)a[i];
                    SoftMenuB[i] = (SoftMenuItemSetting)b[i];
                }

                StartupText = ReadString(r, StartupTextWidth);
                CalibrationGasId = ReadString(r, GasIdWidth);
                TigerSelectGasId = ReadString(r, GasIdWidth);
                for (int i = 0; i < ZoneCount; i++)
                {
                    ZoneName[i] = ReadString(r, ZoneNameWidth);
                }
            }
            catch (IOException)
            {
                // short or damaged data: the rest keeps its defaults
            }

            // The bounds apply after the catch, to defaults and to partly or fully read data
            // alike, and only these eight values are bounded: a stored BacklightTimer of 0 becomes
            // 1 and a CalibrationSPAN1 of 12000 becomes 11000.
            BacklightTimer = Clamp(BacklightTimer, 1, 30);
            SoundVolume = Clamp(SoundVolume, 0, 255);
            CalibrationSPAN1 = Clamp(CalibrationSPAN1, 900, 11000);
            CalibrationSPAN2 = Clamp(CalibrationSPAN2, 950, 5250);
            CalibrationResponseFactor = Clamp(CalibrationResponseFactor, 0.1, 10.0);
            ResponseFactor = Clamp(ResponseFactor, 0.1, 10.0);
            LowerAlarm = Clamp(LowerAlarm, 0.0, 4999.9);
            UpperAlarm = Clamp(UpperAlarm, 0.1, 5000.0);
            // Must run after loading because the parked menu depends on the A and B just read.
            BuildParkedMenu();
        }

        private static int Clamp(int value, int min, int max)
        {
            // Clamp(45, 1, 30): Max gives 45 and Min gives 30; Clamp(0, 1, 30) gives 1.
            return Math.Min(Math.Max(value, min), max);
        }

        // NaN becomes min.
        private static double Clamp(double value, double min, double max)
        {
            // Written as a negated test so NaN takes this branch; positive infinity returns max
            // and negative infinity min.
            if (!(value >= min))
            {
                return min;
            }
            return (value > max) ? max : value;
        }

        private static byte[] ReadExact(BinaryReader r, int count)
        {
            // Turning the short array into EndOfStreamException lets SetBin's IOException handler
            // stop the load.
            byte[] b = r.ReadBytes(count);
            if (b.Length < count)
            {
                throw new EndOfStreamException();
            }
            return b;
        }

        // ASCII, truncated to width - 1 so at least one NUL terminates it.
        private static void WriteString(BinaryWriter w, string text, int width)
        {
            // A 20-character zone name with width 17 keeps its first 16 characters and ends in a
            // zero byte; Encoding.ASCII writes '?' for characters outside ASCII, and null text
            // writes all zeros.
            byte[] b = new byte[width];
            byte[] s = Encoding.ASCII.GetBytes(text ?? "");
            Array.Copy(s, b, Math.Min(s.Length, width - 1));
            w.Write(b);
        }

        private static string ReadString(BinaryReader r, int width)
        {
            byte[] b = ReadExact(r, width);
            // Without a NUL all width bytes become the string; with one, any bytes after it are
            // ignored.
            int len = Array.IndexOf(b, (byte)0);
            return Encoding.ASCII.GetString(b, 0, (len < 0) ? width : len);
        }

        // 6 bytes: year - 2000, month, day, hour, minute, second. Years outside 2000-2255 are clamped.
        private static void WriteDate(BinaryWriter w, DateTime d)
        {
            // Month and day are kept when the year is clamped, so the stored date can be
            // impossible, such as 29 February moved to 2255, which is not a leap year, and
            // ReadDate then returns its fallback.
            w.Write((byte)(Clamp(d.Year, 2000, 2255) - 2000));
            w.Write((byte)d.Month);
            w.Write((byte)d.Day);
            w.Write((byte)d.Hour);
            w.Write((byte)d.Minute);
            w.Write((byte)d.Second);
        }

        // An impossible date keeps the fallback.
        private static DateTime ReadDate(BinaryReader r, DateTime fallback)
        {
            byte[] b = ReadExact(r, 6);
            try
            {
                // The constructor throws ArgumentOutOfRangeException for month 0 or 13, day 31 in
                // a 30-day month or hour 24; the six bytes are consumed either way, so the fields
                // after stay aligned.
                return new DateTime(b[0] + 2000, b[1], b[2], b[3], b[4], b[5]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return fallback;
            }
        }
    }
}
