using System;
using System.Globalization;
using System.Linq;
using System.Text;
using log4net;


namespace Tiger
{
    /// <summary>
    /// Read and parse summary data from a Ranger instrument.
    /// </summary>
    public class Status
    {         
        /// <summary>
        /// Description of the instrument.
        /// </summary>
        private string _instrumentDesc;
        /// <summary>
        /// Serial number of the instrument.
        /// </summary>
        private string _serialNo;
        /// <summary>
        /// Instrument name
        /// </summary>
        private string _instrumentName;
        /// <summary>
        /// Running time of the instrument since first power on.
        /// </summary>
        private string _runTime;
        /// <summary>
        /// UV lamp type of the instrument.
        /// </summary>
        private string _lampType;
        /// <summary>
        /// Battery status of the instrument. NOT USED.
        /// </summary>
        private string _batteryStatus;
        /// <summary>
        /// UV Lamp status of the instrument, in hours.
        /// </summary>
        private string _lampStatus;
        /// <summary>
        /// Filter lifetime expected
        /// </summary>
        private string _filterStatus;
        /// <summary>
        /// Pump lifetime expected
        /// </summary>
        private string _pumpStatus;
        /// <summary>
        /// Firmware version of the instrument.
        /// </summary>
        private string _firmwareVersion;
 
        /// <summary>
        /// Datalog capacity of the instrument, in number of samples.
        /// </summary>
        private string _datalogCapacity;
        /// <summary>
        /// Datalog rows on of the instrument, in number of samples.
        /// </summary>
        private string _datalogSize;
        /// <summary>
        /// Total file capacity available
        /// </summary>
        private string _fileSystemCapacity;
        /// <summary>
        /// Total free file capacity available
        /// </summary>
        private string _fileSystemFree;
        /// <summary>
        /// Factory calibration date of the instrument.
        /// </summary>
        private string _factCalDate;
        /// <summary>
        /// Factory low gain at zero value of the instrument.
        /// </summary>
        private string _factCalAt0Low;
        /// <summary>
        /// Factory high gain at zero value of the instrument.
        /// </summary>
        private string _factCalAt0High;
        /// <summary>
        /// Factory low gain at 100 value of the instrument.
        /// </summary>
        private string _factCalAt100Low;
        /// <summary>
        /// Factory high gain at 100 value of the instrument.
        /// </summary>
        private string _factCalAt100High;
        /// <summary>
        /// Factory cal at 5000 value of the instrument.
        /// </summary>
        private string _factCalAt5000;
        /// <summary>
        /// Factory cal span1 value of the instrument.
        /// </summary>
        private string _factCalSpan1;
        /// <summary>
        /// Factory cal span2 value of the instrument.
        /// </summary>
        private string _factCalSpan2;
        /// <summary>
        /// User calibration date of the instrument.
        /// </summary>
        private string _userCalDate;
        /// <summary>
        /// Gas used during a two-point user calibration.
        /// </summary>
        private string _userCalGas;
        /// <summary>
        /// User cal span1 value of the instrument.
        /// </summary>
        private string _userCalSpan1;
        /// <summary>
        /// User cal span2 value of the instrument.
        /// </summary>
        private string _userCalSpan2;
        /// <summary>
        /// User low gain at zero value of the instrument.
        /// </summary>
        private string _userCalAt0Low;
        /// <summary>
        /// User high gain at zero value of the instrument.
        /// </summary>
        private string _userCalAt0High;
        /// <summary>
        /// User low gain at span1 value of the instrument.
        /// </summary>
        private string _userCalAtSpan1Low;
        /// <summary>
        /// User high gain at span1 value of the instrument.
        /// </summary>
        private string _userCalAtSpan1High;
        /// <summary>
        /// User cal at span2 value of the instrument.
        /// </summary>
        private string _userCalAtSpan2;
        private string _userCalRH;
        private string _userCalTemp;
        private string _userCalPressure;
        /// <summary>
        /// Current PPB reading of the instrument.
        /// </summary>
        private string _currentReading;
        /// <summary>
        /// Instrument's current time.
        /// </summary>
        private string _clock;
        /// <summary>
        /// Instrument's model type.
        /// </summary>
        private int _model;
        private string _selectCalDate;
        private string _selectCalGas;
        private string _selectCalSpan1;
        private string _selectCalAt0;
        private string _selectCalAtSpan1;
        private string _selectCalAt0Low;
        private string _selectCalAtSpan1Low;
        /// <summary>
        /// Set by the InhibitSetup row. Only a value of "1" turns it on.
        /// </summary>
        public bool InhibitSetup { get; set; }

        /// <summary>
        /// Date of the selected calibration, reformatted for display like the other calibration
        /// dates when it matches the instrument format.
        /// </summary>
        public string SelectCalDate
        {
            get { return _selectCalDate; }
            set { _selectCalDate = value; }
        }

        public string SelectCalGas
        {
            get { return _selectCalGas; }
            set { _selectCalGas = value; }
        }

        public string SelectCalSpan1
        {
            get { return _selectCalSpan1; }
            set { _selectCalSpan1 = value; }
        }

        public string SelectCalAt0
        {
            get { return _selectCalAt0; }
            set { _selectCalAt0 = value; }
        }

        public string SelectCalAtSpan1
        {
            get { return _selectCalAtSpan1; }
            set { _selectCalAtSpan1 = value; }
        }

        public string SelectCalAt0Low
        {
            get { return _selectCalAt0Low; }
            set { _selectCalAt0Low = value; }
        }

        public string SelectCalAtSpan1Low
        {
            get { return _selectCalAtSpan1Low; }
            set { _selectCalAtSpan1Low = value; }
        }
        static readonly ILog log = LogManager.GetLogger(typeof(Status));

        /// <summary>
        /// Starts with the same defaults that each parse restores.
        /// </summary>
        public Status()
        {
            Clear();
        }

        #region "Accessor Methods"
        /// <summary>
        /// Description of the instrument.
        /// </summary>
        public string InstrumentDesc
        {
            get { return _instrumentDesc; }
            private set { _instrumentDesc = value; }
        }
        /// <summary>
        /// Serial number of the instrument.
        /// </summary>
        public string SerialNo
        {
            get { return _serialNo; }
            private set { _serialNo = value; }
        }
       
        /// <summary>
        /// Instrument name
        /// </summary>
        public string InstrumentName
        {
            get { return _instrumentName; }
            private set { _instrumentName = value; }
        }

        /// <summary>
        /// Running time of the instrument since first power on.
        /// </summary>
        public string RunTime
        {
            get { return _runTime; }
            private set { _runTime = value; }
        }
        /// <summary>
        /// Factory calibration date of the instrument.
        /// </summary>
        public string FactCalDate
        {
            get { return _factCalDate; }
            private set { _factCalDate = value; }
        }
        /// <summary>
        /// Battery status of the instrument. NOT USED.
        /// </summary>
        public string BatteryStatus
        {
            get { return _batteryStatus; }
            private set { _batteryStatus = value; }
        }
        /// <summary>
        /// UV lamp type of the instrument.
        /// </summary>
        public string LampType
        {
            get { return _lampType; }
            private set { _lampType = value; }
        }
        /// <summary>
        /// UV Lamp status of the instrument, in hours.
        /// </summary>
        public string LampStatus
        {
            get { return _lampStatus; }
            private set { _lampStatus = value; }
        }

        /// <summary>
        /// Filter lifetime expected
        /// </summary>
        public string FilterStatus
        {
            get { return _filterStatus; }
            private set { _filterStatus = value; }
        }

        /// <summary>
        /// Pump lifetime expected
        /// </summary>
        public string PumpStatus
        {
            get { return _pumpStatus; }
            private set { _pumpStatus = value; }
        }

        /// <summary>
        /// Firmware version of the instrument.
        /// </summary>
        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            private set { _firmwareVersion = value; }
        }
        /// <summary>
        /// Firmware version of the instrument.
        /// </summary>
        public Version Firmware
        {
            // Converts the firmware text into a Version with at most three parts, after dropping a
            // leading "V". Fewer parts fill from the right: "V1.2.3" gives 1.2.3, "2.5" gives
            // 0.2.5 and "7" gives 0.0.7. Four or more parts match no case and give 0.0.0.
            get
            { 
                string version = FirmwareVersion;
                if (version.StartsWith("V"))
                {
                    version = version.Substring(1);
                }
                string[] splitVer = version.Split('.');
                int major = 0; int minor = 0; int point = 0;
                try
                {
                    switch (splitVer.Length)
                    {
                        case 1:
                            point = int.Parse(splitVer[0]);
                            break;
                        case 2:
                            minor = int.Parse(splitVer[0]);
                            point = int.Parse(splitVer[1]);
                            break;
                        case 3:
                            major = int.Parse(splitVer[0]);
                            minor = int.Parse(splitVer[1]);
                            point = int.Parse(splitVer[2]);
                            break;
                    }
                }
                catch (FormatException)
                {
                    Status.log.Error("Version format error " + FirmwareVersion);
                }
                return new Version(major, minor, point);
            }
        }

        public Version NeededPCVersion { get; private set; }

        /// <summary>
        /// Datalog capacity of the instrument, in number of samples.
        /// </summary>
        public string DatalogCapacity
        {
            get { return _datalogCapacity; }
            private set { _datalogCapacity = value; }
        }
        /// <summary>
        /// Datalog size of the instrument, in number of samples.
        /// </summary>
        public string DatalogSize
        {
            get { return _datalogSize; }
            private set { _datalogSize = value; }
        }
        /// <summary>
        /// Total file capacity available
        /// </summary>
        public string FileSystemCapacity
        {
            get { return _fileSystemCapacity; }
            private set { _fileSystemCapacity = value; }
        }
        /// <summary>
        /// Total free file capacity available
        /// </summary>
        public string FileSystemFree
        {
            get { return _fileSystemFree; }
            private set { _fileSystemFree = value; }
        }
        /// <summary>
        /// Factory low gain at zero value of the instrument.
        /// </summary>
        public string FactCalAt0Low
        {
            get { return _factCalAt0Low; }
            private set { _factCalAt0Low = value; }
        }
        /// <summary>
        /// Factory high gain at zero value of the instrument.
        /// </summary>
        public string FactCalAt0High
        {
            get { return _factCalAt0High; }
            private set { _factCalAt0High = value; }
        }
        /// <summary>
        /// Factory low gain at 100 value of the instrument.
        /// </summary>
        public string FactCalAt100Low
        {
            get { return _factCalAt100Low; }
            private set { _factCalAt100Low = value; }
        }
        /// <summary>
        /// Factory high gain at 100 value of the instrument.
        /// </summary>
        public string FactCalAt100High
        {
            get { return _factCalAt100High; }
            private set { _factCalAt100High = value; }
        }
        /// <summary>
        /// Factory cal at 5000 value of the instrument.
        /// </summary>
        public string FactCalAt5000
        {
            get { return _factCalAt5000; }
            private set { _factCalAt5000 = value; }
        }
        /// <summary>
        /// Factory cal span1 value of the instrument.
        /// </summary>
        public string FactCalSpan1
        {
            get { return _factCalSpan1; }
            private set { _factCalSpan1 = value; }
        }
        /// <summary>
        /// Factory cal span2 value of the instrument.
        /// </summary>
        public string FactCalSpan2
        {
            get { return _factCalSpan2; }
            private set { _factCalSpan2 = value; }
        }
        /// <summary>
        /// Gas factor used during factory calibration
        /// </summary>
        public string FactCalGasFactor { get; set; }
        /// <summary>
        /// User calibration date of the instrument.
        /// </summary>
        public string UserCalDate
        {
            get { return _userCalDate; }
            private set { _userCalDate = value; }
        }
        /// <summary>
        /// Gas used during a two-point user calibration.
        /// </summary>
        public string UserCalGas
        {
            get { return _userCalGas; }
            private set { _userCalGas = value; }
        }
        /// <summary>
        /// Gas factor used during user calibration
        /// </summary>
        public string UserCalGasFactor { get; set; } 
        /// <summary>
        /// User cal span1 value of the instrument.
        /// </summary>
        public string UserCalSpan1
        {
            get { return _userCalSpan1; }
            private set { _userCalSpan1 = value; }
        }
        /// <summary>
        /// User cal span2 value of the instrument.
        /// </summary>
        public string UserCalSpan2
        {
            get { return _userCalSpan2; }
            private set { _userCalSpan2 = value; }
        }
        /// <summary>
        /// User low gain at zero value of the instrument.
        /// </summary>
        public string UserCalAt0Low
        {
            get { return _userCalAt0Low; }
            private set { _userCalAt0Low = value; }
        }
        /// <summary>
        /// User high gain at zero value of the instrument.
        /// </summary>
        public string UserCalAt0High
        {
            get { return _userCalAt0High; }
            private set { _userCalAt0High = value; }
        }
        /// <summary>
        /// User low gain at span1 value of the instrument.
        /// </summary>
        public string UserCalAtSpan1Low
        {
            get { return _userCalAtSpan1Low; }
            private set { _userCalAtSpan1Low = value; }
        }
        /// <summary>
        /// User high gain at span1 value of the instrument.
        /// </summary>
        public string UserCalAtSpan1High
        {
            get { return _userCalAtSpan1High; }
            private set { _userCalAtSpan1High = value; }
        }
        /// <summary>
        /// User cal at span2 value of the instrument.
        /// </summary>
        public string UserCalAtSpan2
        {
            get { return _userCalAtSpan2; }
            private set { _userCalAtSpan2 = value; }
        }
        /// <summary>
        /// User RH
        /// </summary>
        public string UserCalRH
        {
            get { return _userCalRH; }
            private set { _userCalRH = value; }
        }
        /// <summary>
        /// User Temp
        /// </summary>
        public string UserCalTemp
        {
            get { return _userCalTemp; }
            private set { _userCalTemp = value; }
        }
        /// <summary>
        /// User Pressure
        /// </summary>
        public string UserCalPressure
        {
            get { return _userCalPressure; }
            private set { _userCalPressure = value; }
        }
        /// <summary>
        /// Current PPB reading of the instrument.
        /// </summary>
        public string CurrentReading
        {
            get { return _currentReading; }
            private set { _currentReading = value; }
        }
        /// <summary>
        /// Instrument's current time.
        /// </summary>
        public string Clock
        {
            get { return _clock; }
            private set { _clock = value; }
        }
        /// <summary>
        /// Instrument's model type.
        /// </summary>
        public int Model
        {
            get { return _model; }
            private set { _model = value; }
        }
        #endregion

        #region "Private Methods"
        private void Clear()
        {
            // InhibitSetup must start false here because parsing can only switch it on.
            InhibitSetup = false;
            // -1 marks the model as not reported.
            Model = -1;
            // "Unknown" is what callers see unless a serial number is parsed.
            InstrumentDesc = "Unknown";
            // Empty strings, not null, so the comparisons with "" at the end of parsing and string
            // operations on these fields work without null checks.
            SerialNo = "";
            InstrumentName = "";
            RunTime = "";
            LampStatus = "";
            FilterStatus = "";
            PumpStatus = "";
            FirmwareVersion = "";
            BatteryStatus = "";
            DatalogSize = "";
            DatalogCapacity = "";
            FileSystemCapacity = "";
            FileSystemFree = "";
            LampType = "";
            FactCalDate = "";
            FactCalAt0Low = "";
            FactCalAt0High = "";
            FactCalAt100Low = "";
            FactCalAt100High = "";
            FactCalAt5000 = "";
            FactCalSpan1 = "";
            FactCalSpan2 = "";
            UserCalDate = "";
            UserCalAt0Low = "";
            UserCalAt0High = "";
            UserCalAtSpan1Low = "";
            UserCalAtSpan1High = "";
            UserCalAtSpan2 = "";
            UserCalGas = "";
            UserCalSpan1 = "";
            UserCalSpan2 = "";
            UserCalRH = "";
            UserCalPressure = "";
            UserCalTemp = "";
            UserCalGasFactor = "";
            FactCalGasFactor = "";
            SelectCalAt0 = "";
            SelectCalAtSpan1 = "";
            SelectCalDate = "";
            SelectCalGas = "";
            SelectCalSpan1 = "";
            SelectCalAt0Low = "";
            SelectCalAtSpan1Low = "";
            CurrentReading = "";
            Clock = "";
        }
        /// <summary>
        /// Formats the summary data to show user as date/time.
        /// </summary>
        /// <param name="date">The date to format.</param>
        /// <returns>The formatted date as string.</returns>
        private string ReformatDateTime(string date)
        {
            try
            {
                // The instrument sends dates as "yyyy/MM/dd HH:mm:ss", parsed with invariant
                // rules. The result is rendered in the current culture for display. Text in any
                // other format is returned unchanged, so these fields may hold either form.
                DateTime time = DateTime.ParseExact(date, "yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                return time.ToString();
            }
            catch (Exception)
            {
                return date;
            }
        }

        private string ReformatDate(string date)
        {
            try
            {
                // Expects "yyyy/MM/dd" only and returns the culture's short date, or the input
                // unchanged when it does not match.
                DateTime time = DateTime.ParseExact(date, "yyyy/MM/dd", DateTimeFormatInfo.InvariantInfo);
                return time.ToShortDateString();
            }
            catch (Exception)
            {
                return date;
            }
        }

        private string ReformatTime(string time)
        {
            try
            {
                // Expects a 24-hour "HH:mm:ss" and returns the culture's long time, or the input
                // unchanged when it does not match.
                DateTime t = DateTime.ParseExact(time, "HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                return t.ToLongTimeString();
            }
            catch (Exception)
            {
                return time;
            }
        }
        #endregion
        #region "Public Methods"
        /// <summary>
        /// Updates the Summary's internal data with data originating from a Ranger instrument.
        /// </summary>
        /// <param name="statusData">The Summary data, originating from an instrument, to use.</param>
        public void FromInstrumentData(byte[] statusData)
        {
            // Every field goes back to its default before parsing, so a value from a previous
            // summary never survives into this one when the row is absent.
            Clear();
            string summary = "";
            try
            {
                // Trailing NUL bytes are stripped because the buffer may be padded beyond the
                // text. Bytes outside the ASCII range decode as '?'.
                summary = Encoding.ASCII.GetString(statusData).TrimEnd('\0');
            }
            catch (Exception ex)
            {
                Status.log.Error("Exception deserializing", ex);
                // The original exception is logged but not passed on, so callers only see this
                // generic message.
                throw new Exception("Invalid status data");
            }

            NeededPCVersion = new Version(0, 0, 0, 0);
            // Rows in the summary data are separated by \r\n
            foreach (string row in summary.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the first '=' separates key from value, so a value may itself contain '='.
                // Key and value are both trimmed of surrounding whitespace.
                int sep = row.IndexOf('=');
                if (sep < 0)
                {
                    Status.log.Error("Invalid summary row " + row);
                    // A single line without '=' aborts the whole parse. Fields set from earlier
                    // rows stay filled in, and later rows are not read.
                    throw new Exception("Invalid summary");
                }

                string[] splitData = new string[2];
                splitData[0] = row.Substring(0, sep).Trim();
                splitData[1] = row.Substring(sep + 1).Trim();

                // Keys must match exactly, including case and the spacing inside names such as
                // "FactCalAt0 (low gain)". Unknown keys are ignored. When a key repeats, the last
                // row wins, except InhibitSetup.
                switch (splitData[0])
                {
                    case "Model":
                        // Model stays -1 when it is missing or not an integer, which marks it as
                        // unknown.
                        try { Model = int.Parse(splitData[1]); }
                        catch (FormatException) { Model = -1; }
                        break;
                    case "SerialNo":
                        SerialNo = splitData[1];
                        break;
                    case "InstrumentName":
                        InstrumentName = splitData[1];
                        break;
                    case "RunTime":
                        RunTime = splitData[1];
                        break;
                    case "BatteryStatus":
                        BatteryStatus = splitData[1];
                        break;
                    case "LampType":
                        LampType = splitData[1];
                        break;
                    case "LampStatus":
                        LampStatus = splitData[1];
                        break;
                    case "FilterStatus":
                        FilterStatus = splitData[1];
                        break;
                    case "PumpStatus":
                        PumpStatus = splitData[1];
                        break;
                    case "FirmwareVersion":
                        FirmwareVersion = splitData[1];
                        break;
                    case "DatalogCapacity":
                        DatalogCapacity = splitData[1];
                        break;
                    case "DatalogSize":
                        DatalogSize = splitData[1];
                        break;
                    case "FileSystemCapacity":
                        FileSystemCapacity = splitData[1];
                        break;
                    case "FileSystemFree":
                        FileSystemFree = splitData[1];
                        break;
                    case "FactCalDate":
                        FactCalDate = ReformatDateTime(splitData[1]);
                        break;
                    case "FactCalAt0 (low gain)":
                        FactCalAt0Low = splitData[1];
                        break;
                    case "FactCalAt0 (high gain)":
                        FactCalAt0High = splitData[1];
                        break;
                    case "FactCalAt100 (low gain)":
                        FactCalAt100Low = splitData[1];
                        break;
                    case "FactCalAt100 (high gain)":
                        FactCalAt100High = splitData[1];
                        break;
                    case "FactCalAt5000":
                        FactCalAt5000 = splitData[1];
                        break;
                    case "FactCalSpan1":
                        FactCalSpan1 = splitData[1];
                        break;
                    case "FactCalSpan2":
                        FactCalSpan2 = splitData[1];
                        break;
                    case "Gas factor":
                        // The instrument sends the gas factor in tenths: "125" becomes "12.5" and
                        // "7" becomes "0.7". The text is formatted with the current culture, so
                        // the decimal separator can differ from '.'.
                        FactCalGasFactor = (int.Parse(splitData[1].Trim())/10.0).ToString("F1");
                        break;
                    case "UserCalDate":
                        UserCalDate = ReformatDateTime(splitData[1]);
                        break;
                    case "UserCalGas":
                        UserCalGas = splitData[1];
                        break;
                    case "UserGasFactor":
                        // Same tenths scaling as the factory gas factor, for example "10" becomes
                        // "1.0".
                        UserCalGasFactor = (int.Parse(splitData[1].Trim()) / 10.0).ToString("F1");
                        break;
                    case "UserCalSpan1":
                        UserCalSpan1 = splitData[1];
                        break;
                    case "UserCalSpan2":
                        UserCalSpan2 = splitData[1];
                        break;
                    case "UserCalAt0 (low gain)":
                        UserCalAt0Low = splitData[1];
                        break;
                    case "UserCalAt0 (high gain)":
                        UserCalAt0High = splitData[1];
                        break;
                    case "UserCalAtSpan1 (low gain)":
                        UserCalAtSpan1Low = splitData[1];
                        break;
                    case "UserCalAtSpan1 (high gain)":
                        UserCalAtSpan1High = splitData[1];
                        break;
                    case "UserCalAtSpan2":
                        UserCalAtSpan2 = splitData[1];
                        break;
                    case "UserCalRH":
                        UserCalRH = splitData[1];
                        break;
                    case "UserCalTemp":
                        UserCalTemp = splitData[1];
                        break;
                    case "UserCalPressure":
                        UserCalPressure = splitData[1];
                        break;
                    case "CurrentReading":
                        CurrentReading = splitData[1];
                        break;
                    case "DateTime":
                        Clock = ReformatDateTime(splitData[1]);
                        break;
                    case "SelectCalDate":
                        SelectCalDate = ReformatDateTime(splitData[1]);
                        break;
                    case "SelectCalAt0":
                        SelectCalAt0 = splitData[1];
                        break;
                    case "SelectCalAtSpan1":
                        SelectCalAtSpan1 = splitData[1];
                        break;
                    case "SelectCalAt0Low":
                        SelectCalAt0Low = splitData[1];
                        break;
                    case "SelectCalAtSpan1Low":
                        SelectCalAtSpan1Low = splitData[1];
                        break;
                    case "SelectCalSpan1":
                        SelectCalSpan1 = splitData[1];
                        break;
                    case "SelectCalGas":
                        SelectCalGas = splitData[1];
                        break;
                    case "InhibitSetup":
                        // Only the exact value "1" sets the flag. Any other value leaves it as it
                        // was, so once one row sets it, a later "0" does not clear it within the
                        // same parse.
                        if (splitData[1].Equals("1"))
                        {
                            InhibitSetup = true;
                        }
                        break;
                    case "NeedPCVersion":
                        try
                        {
                            // Uses the standard Version format of two to four dot-separated
                            // numbers. Text that fails to parse is ignored silently and the
                            // earlier value is kept.
                            NeededPCVersion = new Version(splitData[1]);
                        }
                        catch
                        {
                        }
                        break;
                }
            }
            // The description stays "Unknown" unless a serial number arrived. With a serial it
            // becomes the serial, and a non-empty instrument name takes precedence over it. A name
            // without a serial is never used for the description.
            if (SerialNo != "")
            {
                InstrumentDesc = SerialNo;
                if (InstrumentName != "")
                {
                    InstrumentDesc = InstrumentName;
                }
            }
        }
        #endregion
    }
}
