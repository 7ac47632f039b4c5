/*
 * Loads, holds and saves one table of gas records as a DataTable, moving it between three forms: a
 * CSV file read through the ODBC text driver, the packed binary ISG layout, and a separate stream
 * of side-table records carrying six extra limits per gas. The binary readers decode fixed-layout
 * structs and divide most stored integers by 1000, and GetAsInstrumentData reverses this by
 * multiplying by 1000 and rounding. The date in the ISG header decides whether a table counts as
 * an 8.4 table or a newer one, which governs which files the log-folder search picks up and which
 * versions IsValidISG accepts. GetAsInstrumentData builds the main buffer and the side buffer in
 * one pass, so SaveAdditionalISG and GetAddGasData rely on it having run. Full loads start with
 * Clear, so an instance holds one table at a time.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// One instance can be reloaded many times. Clear resets the table, headings, flags and Valid,
    /// but FileVersion, the table date and the side buffer keep their last values until later calls
    /// replace them.
    /// </summary>
    public class Gastable
    {
        /// <summary>
        /// Shared by all instances; the failure paths below log here before they throw, return
        /// false or return null.
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Gastable));

        /// <summary>
        /// Set only once a load has finished; Clear drops it, so a failed load or a load of a
        /// missing file leaves it false.
        /// </summary>
        private bool _Valid = false;
        /// <summary>
        /// Raw headings: either the first CSV line split on every comma, with quotes not honoured,
        /// or a fixed list of short field names for ISG loads. These are not the DataTable's column
        /// names.
        /// </summary>
        public string[] _Headings;
        /// <summary>
        /// The live table. It is null before the first load and after a failed ISG load, and each
        /// full load replaces it with a new object rather than reusing it.
        /// </summary>
        private DataTable _dt = null;

        // International support side tables.
        private byte[] AdditionalGasData;       // negotiated

        /// <summary>
        /// The two flags are always set and cleared together. They become true only once at least
        /// one side-table record has been decoded into a row.
        /// </summary>
        public bool HasFrenchHS { get; private set; }
        public bool HasGermanHS { get; private set; }
        /// <summary>
        /// Set from the file header by LoadISG only, and used by GetAsInstrumentData when no write
        /// version is given. Clear does not reset it, so after LoadCSV it still holds the last ISG
        /// version, or 0 if none was ever read.
        /// </summary>
        public int FileVersion { get; private set; }

        // maximum permissable lenght for the gas name as stored in the
        // file. boost.serialisation imposes a few more bytes -
        // MaxGasNameLength is an empirically derived constant
        private const int MaxGasNameLength = 79;

        // maximum permissable length for the gas abbreviation as stored
        // in the file. boost.serialisation imposes a few more bytes -
        // MaxGasAbbreviationLength is an empirically derived constant
        private const int MaxGasAbbreviationLength = 39;

        // maximum permissable length for the gas formula as stored in the
        // file. boost.serialisation imposes a few more bytes -
        // MaxGasFormulaLength is an empirically derived constant
        private const int MaxGasFormulaLength = 9 + 10;

        // size of the factor array
        private const int MaxFactors = 4;

        // binary file format means that the file is packed structures.  we need to pack everything
        // down to 1 byte.  anything more than 1 byte is split with high and low bytes


        // ISG binary file format was introduced to improve file write performance on the 8051
        // architecture which had to write the ISG file to flash after renegotating gas tables
        // with the computer.

        private void Clear()
        {
            // The old table is emptied as well as dropped, so a caller still holding the object
            // from the DataTable property sees it with no rows after a reload.
            _Headings = null;
            if (_dt != null)
            {
                _dt.Clear();
                _dt = null;
            }

            HasGermanHS = false;
            HasFrenchHS = false;
            Valid = false;
        }

        /// <summary>
        /// The setter is protected, so only this class and its subclasses can mark a table as
        /// loaded.
        /// </summary>
        public bool Valid { get { return _Valid; } 
        protected set { _Valid = value; }
        }

        /// <summary>
        /// Returns the live table, not a copy. Edits made through it, such as selection or limit
        /// changes, are what SaveCSV and GetAsInstrumentData write out.
        /// </summary>
        public DataTable DataTable { get { return _dt; } }

        /// <summary>
        /// Set from the ISG header. MinValue means there is no date, either because the file was
        /// version 1 or earlier or because no ISG file has been loaded. Clear leaves it unchanged.
        /// </summary>
        private DateTime _tableDateTime = DateTime.MinValue;
        public string TableVersion { get { 
                // Formats with the current culture's long date and short time. With no date, the
                // localized unknown text is returned instead.
                if (_tableDateTime > DateTime.MinValue)
                    return _tableDateTime.ToLongDateString() + " " + _tableDateTime.ToShortTimeString();
                else return Language.Unknown; } }

        /// <summary>
        /// Turns one cell into CSV text. Null and DBNull become an empty field, and text containing
        /// a comma is wrapped in double quotes so the comma is not read as a separator. For
        /// example, 1,2-dichloroethane is written with quotes, while Benzene is written bare.
        /// </summary>
        static private string GetWriteableValue(object o)
        {
            if (o == null || o == DBNull.Value)
                return "";
            if (o.ToString().IndexOf(",") == -1)
                return o.ToString();
            return "\"" + o.ToString() + "\"";
        }
        /// <summary>
        /// Writes a header line of column names and then one line per row in table order, with
        /// every field passed through GetWriteableValue. It needs a loaded table, and it overwrites
        /// the file rather than appending. Numbers use the current culture, so where the decimal
        /// mark is a comma a value such as 2,5 is written quoted.
        /// </summary>
        public void SaveCSV(string fname)
        {
            StreamWriter sw = new StreamWriter(fname, false);
            string []tokens = new string [_dt.Columns.Count];
            for(int i = 0; i < _dt.Columns.Count; i++)
                tokens[i] = GetWriteableValue(_dt.Columns[i].ColumnName);
            sw.WriteLine(string.Join(",", tokens));

            for (int index = 0; index < _dt.Rows.Count; index++)
            {
                tokens = new string[_dt.Columns.Count];
                for (int col = 0; col < _dt.Columns.Count; col++)
                    tokens[col] = GetWriteableValue(_dt.Rows[index][col]);
                sw.WriteLine(string.Join(",", tokens));
            }
            sw.Close();
        }

        /// <summary>
        /// One gas record exactly as it is stored in an ISG file. Field order is byte order, and
        /// Pack = 1 removes padding. The strings are fixed-width ANSI fields whose SizeConst
        /// includes the terminator, so a name keeps at most 79 characters. Reordering or retyping
        /// any field breaks reading of existing files.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable()]
        private struct GastableRowStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Gastable.MaxGasNameLength + 1)]
            public string Name;												// gas name

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Gastable.MaxGasAbbreviationLength + 1)]
            public string Abbreviation;			    // abbreviated gas name

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Gastable.MaxGasFormulaLength + 1)]
            public string Formula;			        // gas formula

            public int mw;								                                                    // molecular weight * 1000
            /// <summary>
            /// Four lamp factors. LoadISG maps indexes 0 to 3 onto the 8.4, 9.8, 10.6 and 11.7 lamp
            /// columns in that order, and GetAsInstrumentData fills them back the same way.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxFactors)]
            public int[] factor;			                                                                // PID lamp response factor * 1000

            public int high_alarm;											                                // required high alarm (ppm) * 1000
            public int low_alarm;											                                // required low alarm (ppm) * 1000

            // PPM STEL and TWA values for EH40. STEL first * 1000
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] EH_PPM;

            // MG/M3 STEL and TWA values for EH40. STEL first * 1000
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] EH_MG;

            // PPM STEL and TWA values for OSHA. STEL first * 1000
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] OS_PPM;                                                                            

            // MG/M3 STEL and TWA values for OSHA. STEL first * 1000
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] OS_MG;                                                                             

            // PPM STEL and TWA values for NIOSH. STEL first * 1000
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] NIOSH_PPM;                                                                         

            // MG/M3 STEL and TWA values for NIOSH. STEL first * 1000
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] NIOSH_MG;                                                                          

            public int Group;							// gas group identifier
            /// <summary>
            /// ISL is the only numeric field stored without the factor of 1000, and it maps to an
            /// int column.
            /// </summary>
            public int ISL;                                                            // PID Internal Standard Library index value
            public int LEL;                                                            // %LEL value * 1000
            public int Gain;							// LEL gain * 1000
            public int LEL_Halarm;					// High %LEL alarm in %LEL * 1000
            public int LEL_Lalarm;					// Low %LEL alarm in %LEL * 1000
            public int high_mg_alarm;				// required high alarm (mg/m3) * 1000
            public int low_mg_alarm;				// required low alarm (mg/m3) * 1000


            /// <summary>
            /// GetAsInstrumentData writes only records whose SEL is non-zero, so an ISG file
            /// produced here holds selected gases only.
            /// </summary>
            public int SEL;							// Selected. 0 = not selected, 1 = selected.
        };

        /// <summary>
        /// Six extra limits per gas, each scaled by 1000, packed into 24 bytes. They sit inline
        /// after each main record in version 3 or later files; otherwise they travel as a separate
        /// stream of records in row order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable()]
        private struct GastableRowAdditionalStruct
        {
            public int VME_PPM;
            public int VME_MG;
            public int VLE_PPM;
            public int VLE_MG;
            public int AGW_PPM;
            public int AGW_MG;
        }

        /// <summary>
        /// Six-byte block that follows the version number in version 2 or later headers. The year
        /// byte holds the offset from 2000, so only years 2000 to 2255 fit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable()]
        public struct GasTableVersionBlob
        {
            public byte DateYear;  
            public byte DateMonth;
            public byte DateDay; 
            public byte TimeHour;
            public byte TimeMinute; 
            public byte TimeSecond; 
        }
        
        /// <summary>
        /// Reads a CSV gas table into the 31 typed main columns. The side-table and translated-name
        /// columns are not created here. Read and driver failures are not caught and reach the
        /// caller.
        /// </summary>
        public DataTable LoadCSV(string fname)
        {
            Clear();

            // A new table is created even when the file is missing, so the result is never null.
            // In that case it has no columns and Valid stays false.
            _dt = new System.Data.DataTable();

            if (File.Exists(fname))
            {
                // The columns are created with their types before Fill, so Fill converts the
                // driver's values into these types. Fill matches source columns by name, so a CSV
                // heading must equal the localized column name to land here; any other heading is
                // added as an extra column.
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_Gas_name, typeof(string)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_Abbreviation, typeof(string)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_Formula, typeof(string)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_Molecular_weight, typeof(float)));
                // The lamp columns here use fixed literal names, while LoadISG uses the localized
                // lamp names.
                _dt.Columns.Add(new System.Data.DataColumn("8-4 lamp", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("10-2 lamp", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("10-6 lamp", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("11-7 lamp", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_high_alarm_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_low_alarm_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_EH40_STEL_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_EH40_TWA_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_EH40_STEL_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_EH40_TWA_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_OSHA_STEL_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_OSHA_TWA_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_OSHA_STEL_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_OSHA_TWA_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_NIOSH_STEL_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_NIOSH_TWA_ppm, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_NIOSH_STEL_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_NIOSH_TWA_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("GROU", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("ISL", typeof(int)));
                _dt.Columns.Add(new System.Data.DataColumn("LEL", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("GAIN", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("LEL_Halarm", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn("LEL_Lalarm", typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_high_alarm_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_low_alarm_mg, typeof(float)));
                _dt.Columns.Add(new System.Data.DataColumn(Language.GT_COL_Select, typeof(bool)));

                // read the entire contents of the input file
                StreamReader sr = new StreamReader(fname);
                // The whole file is read into memory, and the split uses the platform newline, so
                // a file with different line endings stays as one line.
                String input = sr.ReadToEnd();
                sr.Close();
                String[] lines = input.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                if (lines.Length < 1)
                {
                    log.Error("LoadCSV has invalid line " + input);
                    throw new Exception();
                }
                // Only records the raw first line; the column names actually used come from Fill.
                _Headings = lines[0].Split(",".ToCharArray());

                // The lines are copied to a fresh temp file, because the text driver opens a table
                // as a file within a directory. The copy has a unique name and is deleted in the
                // finally block.
                string tempFile = Path.GetTempFileName();
                StreamWriter swTemp = new StreamWriter(tempFile);
                for (int i = 0; i < lines.Length; i++)
                    swTemp.WriteLine(lines[i]);
                swTemp.Close();

                // load it back up as a DataTable
                fname = tempFile;
                String path = Path.GetDirectoryName(fname);
                String file = Path.GetFileName(fname);

                // Dbq names the directory and the SELECT names the file, which is why the temp
                // path is split into directory and file name above.
                string connectionString = "Driver={Microsoft Text Driver (*.txt; *.csv)};Dbq=" + path + ";Extensions=asc,csv,tab,txt;Persist Security Info=False";

                OdbcConnection conn = new OdbcConnection(connectionString);

                try
                {
                    conn.Open();
                    OdbcDataAdapter da = new OdbcDataAdapter("SELECT * FROM [" + file + "]", conn);
                    // Fill appends rows to the prepared _dt. A conversion or driver failure throws
                    // from here; the finally block still closes the connection and deletes the
                    // copy, and Valid stays false.
                    da.Fill(_dt);
                }
                finally
                {
                    conn.Close();

                    // clean up temp file //
                    File.Delete(tempFile);
                }

                Valid = true;
            }
            return _dt;
        }

        /// <summary>
        /// Classifies the loaded table by comparing its header date with a fixed cutoff. A table
        /// with no date, that is MinValue, is before the cutoff and so counts as an 8.4 table.
        /// </summary>
        public bool is8point4Table()
        {
            System.DateTime t8point4DateTime = new System.DateTime(2011, 10, 1); // Oct 2011

            return (_tableDateTime < t8point4DateTime);
        }

        // these date checks are becuase instruments renegotiate the gas tables when they power on, so the version can change.
        // as such we can have poorly formed reports so we only permit a report to be generated if the date has not changed for the
        // duration of the monitoring period.
        static public bool is8point4Table(System.DateTime dt)
        {
            // Uses the same cutoff as the instance method, so the two must change together.
            // MinValue, which ReadISGFileVersion returns for version 1 files, counts as 8.4.
            System.DateTime t8point4DateTime = new System.DateTime(2011, 10, 1); // Oct 2011

            return (dt < t8point4DateTime);
        }

        /// <summary>
        /// Reads only the header of an ISG file: the 4-byte version and, for version 2 or later,
        /// the 6-byte date. No records are touched. Version 0 or 1 gives MinValue. It throws when
        /// the date cannot be decoded or does not form a valid date, for example when the month
        /// byte is 0.
        /// </summary>
        static System.DateTime ReadISGFileVersion(string fname)
        {
            DateTime dt = DateTime.MinValue;
            using (FileStream fs = File.OpenRead(fname))
            {
                BinaryReader br = new BinaryReader(fs);

                // read version number //
                Byte[] version_buffer = br.ReadBytes(4);

                // ReadBytes returns fewer bytes at end of file rather than throwing, so this
                // length check is what catches files shorter than four bytes.
                if (version_buffer.Length != 4)
                {
                    log.Error("ISG file - unable to read filem version");
                    throw new Exception();
                }

                // This local has the same name as the FileVersion property, but in this static
                // method only the local is set and no instance state changes.
                int FileVersion = (int)Global.RawDeserialize(version_buffer, 0, typeof(int));
                if (FileVersion > 1)
                {
                    GasTableVersionBlob table_datetime = new GasTableVersionBlob();
                    Byte[] datetime_buffer = br.ReadBytes(Marshal.SizeOf(table_datetime));

                    try
                    {
                        table_datetime = (GasTableVersionBlob)Global.RawDeserialize(datetime_buffer, 0, typeof(GasTableVersionBlob));
                        dt = new DateTime(table_datetime.DateYear + 2000, table_datetime.DateMonth, table_datetime.DateDay,
                            table_datetime.TimeHour, table_datetime.TimeMinute, table_datetime.TimeSecond);
                    }
                    catch
                    {
                        log.Error("ISG file - unable to read datetime");
                        throw new Exception("Invalid gastable datetime");
                    }
                }
                else
                {
                    dt = DateTime.MinValue;
                }
            }
            return dt;
        }
        /// <summary>
        /// Searches the log root's .isg files, in the order Directory.GetFiles returns them, and
        /// loads the first one of the wanted kind into this instance. A header failure on any file
        /// throws out of the loop and ends the search. When nothing matches, false is returned, but
        /// _dt still holds whatever the last LoadISG attempt left.
        /// </summary>
        private bool LoadSpecificTable(bool old_table)
        {
            foreach (string filename in Directory.GetFiles(Configuration.Folders.LogRoot, "*.isg"))
            {
                System.DateTime dt = ReadISGFileVersion(filename);

                if (old_table == true && is8point4Table(dt) == true)
                {
                    // An 8.4 match is accepted without looking at its rows.
                    LoadISG(filename);
                    return true;
                }
                else if (old_table == false && is8point4Table(dt) == false)
                {
                    // A newer table must also load with at least one row, and its first row must
                    // be the expected gas; otherwise the search moves to the next file. LoadISG
                    // catches its own errors and leaves _dt null, which is why _dt is checked for
                    // null.
                    LoadISG(filename);

                    // we want to check that this version is valid - first record should be acetaldehyde
                    if (_dt == null || _dt.Rows.Count == 0)
                        continue;
                    string gasname = _dt.Rows[0][Language.GT_COL_Gas_name].ToString();
                    // The comparison is ordinal and case-sensitive. The first row is in file
                    // order, which for files written by GetAsInstrumentData is ascending name
                    // order.
                    if (String.Equals("Acetaldehyde", gasname))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Any exception from the search, such as a bad header in one file, is logged and reported
        /// as false.
        /// </summary>
        public bool Load8point4Table()
        {
            try
            {
                return LoadSpecificTable(true);
            }
            catch (Exception exx)
            {
                log.Error("Exception reading 8.4 table " + exx.Message);
            }
            return false;
        }
        /// <summary>
        /// Same as Load8point4Table, but looks for a table dated on or after the cutoff that passes
        /// the first-row check.
        /// </summary>
        public bool Load10point0Table()
        {
            try
            {
                return LoadSpecificTable(false);
            }
            catch (Exception exx)
            {
                log.Error("Exception reading 10.0 table " + exx.Message);
            }
            return false;
        }

        /// <summary>
        /// Checks that a file's table kind fits the given version. Below the threshold only 8.4
        /// tables pass, and at or above it only newer tables pass. For example, a version 1 file
        /// has no date, counts as 8.4, and is accepted only for versions below the threshold. An
        /// unreadable header gives false.
        /// </summary>
        static public bool IsValidISG(string fname, Version versionNumber)
        {
            System.DateTime dt;
            try
            {
                dt = ReadISGFileVersion(fname);
            }
            catch (Exception e)
            {
                // A file that is not a gas table, such as an exported CSV, is simply not valid.
                log.Error("Unable to read gas table " + fname, e);
                return false;
            }

            // The string parses as 0.4.3, and Version compares component by component, so 0.4.10
            // counts as at or above the threshold and 0.4.2 as below it.
            Version version403 = new Version("0.4.03");
            if (versionNumber < version403)
            {
                // only 8.4 tables are permitted
                if (is8point4Table(dt) == false)
                    return false;
            }
            else
            {
                // no 8.4 tables permitted
                if (is8point4Table(dt) == true)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Returns null without calling Clear when the file does not fit, so the previously loaded
        /// table, flags and Valid are kept.
        /// </summary>
        public DataTable LoadISG(string fname, Version versionNumber)
        {
            if (IsValidISG(fname, versionNumber) == false)
                return null;
            return LoadISG(fname);
        }
        /// <summary>
        /// Decodes a binary ISG file into a new table with 39 columns: the 31 main columns, six
        /// side-table columns, and two translated-name columns that are never filled here. A
        /// missing file gives an empty table with no columns, and any header or I/O failure gives
        /// null. A bad single record is logged and skipped, so the table can have fewer rows than
        /// the file holds.
        /// </summary>
        public DataTable LoadISG(string fname)
        {
            Clear();

            _dt = new System.Data.DataTable();
            FileStream fs = null;
            try
            {
                if (File.Exists(fname))
                {
                    // binary version read 
                    string headings = "GAS,ABR,FOR,mw,factor0,factor1,factor2,factor3,high_alarm,low_alarm,EH_PPM0,EH_PPM1,EH_MG0,EH_MG1,OS_PPM0,OS_PPM1,OS_MG0,OS_MG1,NIOSH_PPM0,NIOSH_PPM1,NIOSH_MG0,NIOSH_MG1,GROU,ISL,LEL,GAIN,LEL_Halarm,LEL_Lalarm,high_mg_alarm,low_mg_alarm,SEL";

                    // These short names describe the binary fields and are kept only in _Headings;
                    // the table itself uses the localized names below.
                    _Headings = headings.Split(",".ToCharArray());

                    DataColumn dc1 = _dt.Columns.Add(Language.GT_COL_Gas_name, typeof(string));
                    DataColumn dc2 = _dt.Columns.Add(Language.GT_COL_Abbreviation, typeof(string));
                    DataColumn dc3 = _dt.Columns.Add(Language.GT_COL_Formula, typeof(string));
                    DataColumn dc4 = _dt.Columns.Add(Language.GT_COL_Molecular_weight, typeof(float));

                    DataColumn dc5 = _dt.Columns.Add(Language.GT_COL_8_4_lamp, typeof(float));
                    DataColumn dc6 = _dt.Columns.Add(Language.GT_COL_9_8_lamp, typeof(float));
                    DataColumn dc7 = _dt.Columns.Add(Language.GT_COL_10_6_lamp, typeof(float));
                    DataColumn dc8 = _dt.Columns.Add(Language.GT_COL_11_7_lamp, typeof(float));

                    DataColumn dc9 = _dt.Columns.Add(Language.GT_COL_high_alarm_ppm, typeof(float));
                    DataColumn dc10 = _dt.Columns.Add(Language.GT_COL_low_alarm_ppm, typeof(float));

                    DataColumn dc11 = _dt.Columns.Add(Language.GT_COL_EH40_STEL_ppm, typeof(float));
                    DataColumn dc12 = _dt.Columns.Add(Language.GT_COL_EH40_TWA_ppm, typeof(float));

                    DataColumn dc13 = _dt.Columns.Add(Language.GT_COL_EH40_STEL_mg, typeof(float));
                    DataColumn dc14 = _dt.Columns.Add(Language.GT_COL_EH40_TWA_mg, typeof(float));

                    DataColumn dc15 = _dt.Columns.Add(Language.GT_COL_OSHA_STEL_ppm, typeof(float));
                    DataColumn dc16 = _dt.Columns.Add(Language.GT_COL_OSHA_TWA_ppm, typeof(float));

                    DataColumn dc17 = _dt.Columns.Add(Language.GT_COL_OSHA_STEL_mg, typeof(float));
                    DataColumn dc18 = _dt.Columns.Add(Language.GT_COL_OSHA_TWA_mg, typeof(float));

                    DataColumn dc19 = _dt.Columns.Add(Language.GT_COL_NIOSH_STEL_ppm, typeof(float));
                    DataColumn dc20 = _dt.Columns.Add(Language.GT_COL_NIOSH_TWA_ppm, typeof(float));

                    DataColumn dc21 = _dt.Columns.Add(Language.GT_COL_NIOSH_STEL_mg, typeof(float));
                    DataColumn dc22 = _dt.Columns.Add(Language.GT_COL_NIOSH_TWA_mg, typeof(float));

                    DataColumn dc23 = _dt.Columns.Add("GROU", typeof(float));
                    DataColumn dc24 = _dt.Columns.Add("ISL", typeof(int));
                    DataColumn dc25 = _dt.Columns.Add("LEL", typeof(float));
                    DataColumn dc26 = _dt.Columns.Add("GAIN", typeof(float));
                    DataColumn dc27 = _dt.Columns.Add("LEL_Halarm", typeof(float));
                    DataColumn dc28 = _dt.Columns.Add("LEL_Lalarm", typeof(float));
                    DataColumn dc29 = _dt.Columns.Add(Language.GT_COL_high_alarm_mg, typeof(float));
                    DataColumn dc30 = _dt.Columns.Add(Language.GT_COL_low_alarm_mg, typeof(float));
                    DataColumn dc31 = _dt.Columns.Add(Language.GT_COL_Select, typeof(bool));

                    // The side-table columns exist for every ISG load, so GetAsInstrumentData and
                    // the side-table loaders can address them by name. For version 1 or 2 files
                    // they are filled with 0.
                    DataColumn dc32 = _dt.Columns.Add(Language.GC_COL_VME_PPM, typeof(float));
                    DataColumn dc33 = _dt.Columns.Add(Language.GC_COL_VME_MG, typeof(float));
                    DataColumn dc34 = _dt.Columns.Add(Language.GC_COL_VLE_PPM, typeof(float));
                    DataColumn dc35 = _dt.Columns.Add(Language.GC_COL_VLE_MG, typeof(float));
                    DataColumn dc36 = _dt.Columns.Add(Language.GC_COL_AGW_PPM, typeof(float));
                    DataColumn dc37 = _dt.Columns.Add(Language.GC_COL_AGW_MG, typeof(float));
                    
                    _dt.Columns.Add(Language.GC_COL_FRENCH_NAME, typeof(string));
                    _dt.Columns.Add(Language.GC_COL_GERMAN_NAME, typeof(string));

                    fs = File.OpenRead(fname);
                    BinaryReader br = new BinaryReader(fs);

                    // read version number //
                    Byte[] version_buffer = br.ReadBytes(4);

                    if (version_buffer.Length != 4)
                    {
                        log.Error("ISG file - unable to read filem version");
                        throw new Exception();
                    }

                    // The property is set before the date is decoded, so a load that then fails on
                    // a bad date still leaves the new version recorded.
                    int FileVersion = (int)Global.RawDeserialize(version_buffer, 0, typeof(int));
                    this.FileVersion = FileVersion;

                    // Only version 2 and later carry the date block. Any other version leaves the
                    // date as MinValue, which makes the table count as 8.4.
                    if (FileVersion > 1)
                    {
                        GasTableVersionBlob table_datetime = new GasTableVersionBlob();
                        Byte[] datetime_buffer = br.ReadBytes(Marshal.SizeOf(table_datetime));

                        try
                        {
                            table_datetime = (GasTableVersionBlob)Global.RawDeserialize(datetime_buffer, 0, typeof(GasTableVersionBlob));
                            _tableDateTime = new DateTime(table_datetime.DateYear + 2000, table_datetime.DateMonth, table_datetime.DateDay,
                                table_datetime.TimeHour, table_datetime.TimeMinute, table_datetime.TimeSecond);
                        }
                        catch
                        {
                            log.Error("ISG file - unable to read datetime");
                            throw new Exception("Invalid gastable datetime");
                        }
                    }
                    else
                    {
                        _tableDateTime = DateTime.MinValue;
                    }

                    GastableRowStruct grs = new GastableRowStruct();
                    GastableRowAdditionalStruct grad = new GastableRowAdditionalStruct();
            
                    // Read lengths come from the marshalled layouts, 24 bytes for the side record,
                    // so they follow any change to the struct definitions.
                    int nMarshalledMainSize = Marshal.SizeOf(grs);
                    int nMarshalledAddSize = Marshal.SizeOf(grad);
                    // The loop ends only when a read returns no bytes. Each pass consumes one
                    // record whether or not it decodes, so a bad record cannot stall the loop.
                    while (true)
                    {
                        try
                        {
                            Byte[] buffer = br.ReadBytes(nMarshalledMainSize);
                            if (buffer.Length == 0)
                                break;

                            // A one-byte placeholder stands in for version 1 and 2 files, where no
                            // side record follows each main record.
                            Byte[] bufferAdditional = new Byte[1];
                            if (FileVersion > 2)
                            {
                                bufferAdditional = br.ReadBytes(nMarshalledAddSize);
                            }

                            // A trailing fragment shorter than a full record is dropped with a
                            // console message, and the next read then returns nothing and ends the
                            // loop. For version 3 or later, a main record without its full side
                            // record is dropped the same way.
                            if (buffer.Length != nMarshalledMainSize || (FileVersion > 2 && bufferAdditional.Length != nMarshalledAddSize))
                            {
                                System.Console.WriteLine("Failed to read enough data");
                                continue;
                            }

                            grs = (GastableRowStruct)Global.RawDeserialize(buffer, 0, typeof(GastableRowStruct));

                            DataRow dr = _dt.NewRow();
                            dr[dc1] = grs.Name;
                            dr[dc2] = grs.Abbreviation;
                            dr[dc3] = grs.Formula;
                            // Stored integers are thousandths, so a stored mw of 44010 becomes
                            // 44.01.
                            dr[dc4] = (float)grs.mw / 1000;
                            dr[dc5] = (float)grs.factor[0] / 1000;
                            dr[dc6] = (float)grs.factor[1] / 1000;
                            dr[dc7] = (float)grs.factor[2] / 1000;
                            dr[dc8] = (float)grs.factor[3] / 1000;
                            dr[dc9] = (float)grs.high_alarm / 1000;				// required high alarm (ppm) * 1000
                            dr[dc10] = (float)grs.low_alarm / 1000;				// required low alarm (ppm) * 1000

                            dr[dc11] = (float)grs.EH_PPM[0] / 1000;		// PPM STEL and TWA values for EH40. STEL first * 1000
                            dr[dc12] = (float)grs.EH_PPM[1] / 1000;

                            dr[dc13] = (float)grs.EH_MG[0] / 1000;		// MG/M3 STEL and TWA values for EH40. STEL first * 1000
                            dr[dc14] = (float)grs.EH_MG[1] / 1000;

                            dr[dc15] = (float)grs.OS_PPM[0] / 1000;		// PPM STEL and TWA values for OSHA. STEL first * 1000
                            dr[dc16] = (float)grs.OS_PPM[1] / 1000;

                            dr[dc17] = (float)grs.OS_MG[0] / 1000;		// MG/M3 STEL and TWA values for OSHA. STEL first * 1000
                            dr[dc18] = (float)grs.OS_MG[1] / 1000;

                            dr[dc19] = (float)grs.NIOSH_PPM[0] / 1000;	// PPM STEL and TWA values for NIOSH. STEL first * 1000
                            dr[dc20] = (float)grs.NIOSH_PPM[1] / 1000;

                            dr[dc21] = (float)grs.NIOSH_MG[0] / 1000;	    // MG/M3 STEL and TWA values for NIOSH. STEL first * 1000
                            dr[dc22] = (float)grs.NIOSH_MG[1] / 1000;

                            // Group is divided by 1000 on load, and the write side rounds it
                            // back, so 2999 reads back as 2.999 and is written as 2999 again.
                            dr[dc23] = (float)grs.Group / 1000;				// gas group identifier
                            dr[dc24] = grs.ISL;                             // PID Internal Standard Library index value
                            dr[dc25] = (float)grs.LEL / 1000;				// %LEL value * 1000
                            dr[dc26] = (float)grs.Gain / 1000;				// LEL gain * 1000
                            dr[dc27] = (float)grs.LEL_Halarm / 1000;		// High %LEL alarm in %LEL * 1000
                            dr[dc28] = (float)grs.LEL_Lalarm / 1000;		// Low %LEL alarm in %LEL * 1000
                            dr[dc29] = (float)grs.high_mg_alarm / 1000;		// required high alarm (mg/m3) * 1000
                            dr[dc30] = (float)grs.low_mg_alarm / 1000;		// required low alarm (mg/m3) * 1000

                            // SEL goes into the boolean Select column as an int; the write side
                            // turns a true value back into 1.
                            dr[dc31] = grs.SEL;								// Selected. 0 = not selected, 1 = selected.

                            if (FileVersion > 2)
                            {
                                grad = (GastableRowAdditionalStruct)Global.RawDeserialize(bufferAdditional, 0, typeof(GastableRowAdditionalStruct));
                                dr[dc32] = (float)grad.VME_PPM / 1000;
                                dr[dc33] = (float)grad.VME_MG / 1000;
                                dr[dc34] = (float)grad.VLE_PPM / 1000;
                                dr[dc35] = (float)grad.VLE_MG / 1000;
                                dr[dc36] = (float)grad.AGW_PPM / 1000;
                                dr[dc37] = (float)grad.AGW_MG / 1000;
                                // The flags become true on the first row decoded from a version 3
                                // or later file.
                                HasFrenchHS = true;
                                HasGermanHS = true;
                            }
                            else
                            {
                                dr[dc32] = (float)0.0;
                                dr[dc33] = (float)0.0;
                                dr[dc34] = (float)0.0;
                                dr[dc35] = (float)0.0;
                                dr[dc36] = (float)0.0;
                                dr[dc37] = (float)0.0;
                            }

                            if (_dt != null)
                                _dt.Rows.Add(dr);

                        }
                        catch (Exception xx)
                        {
                            log.Error("ISG file - exception decoding row", xx);
                            System.Console.WriteLine(xx.Message);
                        }
                    }
                    br.Close();
                    fs.Close();
                    // Valid is set even when some records were skipped.
                    Valid = true;

                }
            }
            catch (Exception e)
            {
                // Any failure outside a single record, including a bad version or date header,
                // discards the whole table. The method then returns null, and Valid stays false
                // from Clear.
                log.Error("ISG file - exception reading " + fname, e);
                if (fs != null) fs.Close();
                _dt = null;
            }
            return _dt;
        }

        /// <summary>
        /// Fills the six side-table columns of the table that is already loaded, from a file of
        /// 24-byte records matched to rows by position. Clear is not called. With no table loaded,
        /// the exception is logged and nothing changes. Records beyond the row count are ignored,
        /// and if the file runs short the remaining rows keep their current values.
        /// </summary>
        public void LoadAdditionalISG(string filename)
        {
            int nRowIndex = 0;
            FileStream fs = null;
            try
            {
                if (File.Exists(filename))
                {
                    fs = File.OpenRead(filename);
                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs);

                    GastableRowAdditionalStruct grad = new GastableRowAdditionalStruct();
            
                    int nMarshalledAddSize = Marshal.SizeOf(grad);
                    Byte[] bufferAdditional = new Byte[1];

                    // The positions line up only when both files come from one GetAsInstrumentData
                    // pass over the same table, which writes selected rows sorted by name and
                    // their side records in the same order. With an empty table, the body still
                    // runs once, reads one record and stores nothing.
                    do
                    {
                        bufferAdditional = br.ReadBytes(nMarshalledAddSize);
                        if (bufferAdditional.Length != nMarshalledAddSize)
                            break;
                        if (nRowIndex < _dt.Rows.Count)
                        {
                            grad = (GastableRowAdditionalStruct)Global.RawDeserialize(bufferAdditional, 0, typeof(GastableRowAdditionalStruct));

                            _dt.Rows[nRowIndex][Language.GC_COL_VME_PPM] = (float)grad.VME_PPM / 1000;
                            _dt.Rows[nRowIndex][Language.GC_COL_VME_MG] = (float)grad.VME_MG / 1000;
                            _dt.Rows[nRowIndex][Language.GC_COL_VLE_PPM] = (float)grad.VLE_PPM / 1000;
                            _dt.Rows[nRowIndex][Language.GC_COL_VLE_MG] = (float)grad.VLE_MG / 1000;
                            _dt.Rows[nRowIndex][Language.GC_COL_AGW_PPM] = (float)grad.AGW_PPM / 1000;
                            _dt.Rows[nRowIndex][Language.GC_COL_AGW_MG] = (float)grad.AGW_MG / 1000;
                            HasFrenchHS = true;
                            HasGermanHS = true;
                        }
                        ++nRowIndex;
                    } while (nRowIndex < _dt.Rows.Count);

                    br.Close();
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                log.Error("LoadAdditionalISG file - exception decoding", e);
                if (fs != null) fs.Close();
            }
        }
        
        public void SaveISG(string fname)
        {
            // Writes the buffer as raw bytes with no length prefix, replacing any existing file.
            // The write version is the loaded FileVersion capped at 2, and the side buffer is
            // rebuilt for the same rows as a side effect.
            using (System.IO.BinaryWriter fs = new System.IO.BinaryWriter(File.Open(fname, FileMode.Create)))
                fs.Write(this.GetAsInstrumentData());
        }

        public void SaveAdditionalISG(string fname)
        {
            // GetAsInstrumentData runs here only to rebuild AdditionalGasData from the current
            // table; its main buffer is discarded. Together with SaveISG this gives a pair of
            // files that LoadISG followed by LoadAdditionalISG reads back.
            GetAsInstrumentData();
            System.IO.BinaryWriter fs = new System.IO.BinaryWriter(File.Open(fname, FileMode.Create));
            fs.Write(AdditionalGasData);
            fs.Close();
        }

        /// <summary>
        /// The buffer must have the ISG file layout. It goes through a temp file so that LoadISG's
        /// file parsing can be reused. The temp file is deleted once it is loaded.
        /// </summary>
        public void SetFromInstrumentData(Byte[] data)
        {
            // If the buffer cannot be decoded, LoadISG leaves _dt null and Valid false. There is
            // no return value, so callers check Valid or DataTable.
            Clear();

            string fname = Path.GetTempFileName();

            System.IO.BinaryWriter fs = new System.IO.BinaryWriter(File.Open(fname, FileMode.Create));
            fs.Write(data);
            fs.Close();

            LoadISG(fname);
            File.Delete(fname);
        }
        public Byte[] GetAsInstrumentData()
        {
            // Uses the loaded FileVersion as the write version.
            return GetAsInstrumentData(-1);
        }

        public byte[] GetAddGasData()
        {
            // Returns the side buffer last built by GetAsInstrumentData or passed to
            // SetGasAddData, by reference. It is null until one of them has run.
            return AdditionalGasData;
        }

        public void SetGasAddData(byte[] data)
        {
            // Keeps the caller's array by reference and decodes it into the loaded table, one
            // 24-byte record per row in row order. Null clears both flags without touching the
            // columns. Decoding stops when either the records or the rows run out: with 3 rows and
            // 72 bytes all three rows are filled, while with 48 bytes the third row keeps its
            // values.
            AdditionalGasData = data;
            if (data == null)
            {
                HasFrenchHS = false;
                HasGermanHS = false;
            }
            else
            {
                GastableRowAdditionalStruct grad = new GastableRowAdditionalStruct();

                int nMarshalledAddSize = Marshal.SizeOf(grad);

                int nRowIndex = 0;

                for (int startIndex = 0; startIndex < data.Length && nRowIndex < _dt.Rows.Count; ++nRowIndex)
                {
                    Byte[] addcolbuffer = new Byte[nMarshalledAddSize];
                    Array.Copy(data, startIndex, addcolbuffer, 0, nMarshalledAddSize);

                    grad = (GastableRowAdditionalStruct)Global.RawDeserialize(addcolbuffer, 0, typeof(GastableRowAdditionalStruct));

                    _dt.Rows[nRowIndex][Language.GC_COL_VME_PPM] = (float)grad.VME_PPM / 1000;
                    _dt.Rows[nRowIndex][Language.GC_COL_VME_MG] = (float)grad.VME_MG / 1000;
                    _dt.Rows[nRowIndex][Language.GC_COL_VLE_PPM] = (float)grad.VLE_PPM / 1000;
                    _dt.Rows[nRowIndex][Language.GC_COL_VLE_MG] = (float)grad.VLE_MG / 1000;
                    _dt.Rows[nRowIndex][Language.GC_COL_AGW_PPM] = (float)grad.AGW_PPM / 1000;
                    _dt.Rows[nRowIndex][Language.GC_COL_AGW_MG] = (float)grad.AGW_MG / 1000;
                    HasFrenchHS = true;
                    HasGermanHS = true;
                    startIndex += nMarshalledAddSize;
                }
            }
        }

        public Byte[] GetAsInstrumentData(int write_version)
        {
            // Clone copies only the schema, so the filtered rows can be imported without changing
            // _dt.
            DataTable _dtLocal = _dt.Clone();

            // Rows are taken sorted by gas name, and rows whose name is empty or not a string are
            // left out.
            DataRow[] rows = _dt.Select("", "[" + Language.GT_COL_Gas_name + "] ASC");
            if (rows != null)
            {
                foreach (DataRow dr in rows)
                {
                    if (dr[Language.GT_COL_Gas_name] is string && !string.IsNullOrEmpty((string)dr[Language.GT_COL_Gas_name]))
                        _dtLocal.ImportRow(dr);
                }
            }

            // Required to pack them after reading - avoids padding introduced by struct sizes
            // [180112] format module now supports version 2 of ISG tables - which appends date/time of generation to
            // the header. this can then be ignored when firmware loaded if required.

            Byte[] data = new byte[4];      // uint32 version
            // offset tracks where the next block goes in data. The version is written first at
            // offset 0, and the date, when present, follows it at offset 4.
            int offset = 0;
            int dataSetVersion = 1;
            if (write_version < 0)
                dataSetVersion = this.FileVersion;
            else dataSetVersion = write_version;

            if (dataSetVersion > 2)
                dataSetVersion = 2;  // force this version until we're ready to move to the new format


            // [190911] now permit 8.4 and 10.0 tables. we always load version 2 of local ISG files
            // as this is the preferred format, but on this occasion we need to write the file out as
            // version 1.
            AdditionalGasData = new byte[0];

            // With the cap above, a loaded version 3 file is written as version 2 with its date,
            // and a table never loaded from ISG is written as version 0 with no date. Side records
            // are therefore never written inline.
            Byte[] version = Global.RawSerialize(dataSetVersion);

            Array.Copy(version, 0, data, offset, version.Length);
            offset += 4;

            if (dataSetVersion > 1)
            {
                GasTableVersionBlob table_datetime = new GasTableVersionBlob();
                // The year is stored as its offset from 2000 in one byte, matching the + 2000 on
                // read; the other date fields are copied as they are.
                table_datetime.DateYear = (byte)(this._tableDateTime.Year - 2000);
                table_datetime.DateMonth = (byte)this._tableDateTime.Month; ;
                table_datetime.DateDay = (byte)this._tableDateTime.Day;
                table_datetime.TimeHour = (byte)this._tableDateTime.Hour;
                table_datetime.TimeMinute = (byte)this._tableDateTime.Minute;
                table_datetime.TimeSecond = (byte)this._tableDateTime.Second;
                Byte[] datetime_buffer = Global.RawSerialize(table_datetime);

                // Each append allocates a new array one block longer and copies the old contents,
                // so data always has exactly the length written so far.
                Byte[] new_data = new byte[data.Length + Marshal.SizeOf(table_datetime)];
                Array.Copy(data, new_data, data.Length);
                Array.Copy(datetime_buffer, 0, new_data, offset, datetime_buffer.Length);
                data = new_data;
                offset += 6;
            }

            
            int rowCount = _dtLocal.Rows.Count;

            // grs, grad and their arrays are reused for every row. Every field is assigned on each
            // pass, with 0 in the else branches, so nothing carries over from the previous row.
            GastableRowStruct grs = new GastableRowStruct();
            GastableRowAdditionalStruct grad = new GastableRowAdditionalStruct();


            grs.factor = new int[MaxFactors];
            grs.EH_PPM = new int[2];		                                                        // PPM STEL and TWA values for EH40. STEL first * 1000
            grs.EH_MG = new int[2];		                                                             // MG/M3 STEL and TWA values for EH40. STEL first * 1000
            grs.OS_PPM = new int[2];	                                                        // PPM STEL and TWA values for OSHA. STEL first * 1000
            grs.OS_MG = new int[2];		                                                        // MG/M3 STEL and TWA values for OSHA. STEL first * 1000
            grs.NIOSH_PPM = new int[2];	                                                        // PPM STEL and TWA values for NIOSH. STEL first * 1000
            grs.NIOSH_MG = new int[2];		                                                    // MG/M3 STEL and TWA values for NIOSH. STEL first * 1000

            int nRowCount = 0;              // we can give an empty table - dont include empty rows in the count
            for (int nRow = 0; nRow < rowCount; nRow++)
            {
                // Non-string cells such as DBNull become empty strings, and strings are cut to
                // their fixed widths when the struct is marshalled.
                if (_dtLocal.Rows[nRow][Language.GT_COL_Gas_name] is string)				// gas name
                    grs.Name = (string)_dtLocal.Rows[nRow][Language.GT_COL_Gas_name];
                else grs.Name = string.Empty;

                if (_dtLocal.Rows[nRow][Language.GT_COL_Abbreviation] is string)				// abbreviated gas name
                    grs.Abbreviation = (string)_dtLocal.Rows[nRow][Language.GT_COL_Abbreviation];
                else grs.Abbreviation = string.Empty;

                if (_dtLocal.Rows[nRow][Language.GT_COL_Formula] is string)				// gas formula
                    grs.Formula = (string)_dtLocal.Rows[nRow][Language.GT_COL_Formula];
                else grs.Formula = string.Empty;

                // Each value is multiplied by 1000 and 0.5 is added before the cast truncates,
                // which rounds to the nearest thousandth. For example, 2.5 gives 2500.5 and is
                // stored as 2500, and 0.0126 gives about 13.1 and is stored as 13. A cell that is
                // not a float, including DBNull, is written as 0.
                if (_dtLocal.Rows[nRow][Language.GT_COL_Molecular_weight] is float)
                    grs.mw = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_Molecular_weight] * 1000.0f) + 0.5);			// molecular weight * 1000
                else grs.mw = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_8_4_lamp] is float)
                    grs.factor[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_8_4_lamp] * 1000.0f) + 0.5);				// lamp response factor * 1000
                else grs.factor[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_9_8_lamp] is float)
                    grs.factor[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_9_8_lamp] * 1000.0) + 0.5);				// lamp response factor * 1000
                else grs.factor[1] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_10_6_lamp] is float)
                    grs.factor[2] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_10_6_lamp] * 1000.0f) + 0.5);			// lamp response factor * 1000
                else grs.factor[2] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_11_7_lamp] is float)
                    grs.factor[3] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_11_7_lamp] * 1000.0f) + 0.5);			// lamp response factor * 1000
                else grs.factor[3] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_high_alarm_ppm] is float)
                    grs.high_alarm = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_high_alarm_ppm] * 1000.0f) + 0.5);		// required high alarm (ppm) * 1000
                else grs.high_alarm = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_low_alarm_ppm] is float)
                    grs.low_alarm = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_low_alarm_ppm] * 1000.0f) + 0.5);			// required low alarm (ppm) * 1000
                else grs.low_alarm = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_EH40_STEL_ppm] is float)
                    grs.EH_PPM[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_EH40_STEL_ppm] * 1000.0f) + 0.5);		// PPM STEL and TWA values for EH40. STEL first * 1000
                else grs.EH_PPM[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_EH40_TWA_ppm] is float)
                    grs.EH_PPM[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_EH40_TWA_ppm] * 1000.0f) + 0.5);
                else grs.EH_PPM[1] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_EH40_STEL_mg] is float)
                    grs.EH_MG[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_EH40_STEL_mg] * 1000.0f) + 0.5);		// MG/M3 STEL and TWA values for EH40. STEL first * 1000
                else grs.EH_MG[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_EH40_TWA_mg] is float)
                    grs.EH_MG[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_EH40_TWA_mg] * 1000.0f) + 0.5);
                else grs.EH_MG[1] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_OSHA_STEL_ppm] is float)
                    grs.OS_PPM[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_OSHA_STEL_ppm] * 1000.0f) + 0.5);	// PPM STEL and TWA values for OSHA. STEL first * 1000
                else grs.OS_PPM[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_OSHA_TWA_ppm] is float)
                    grs.OS_PPM[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_OSHA_TWA_ppm] * 1000.0f) + 0.5);
                else grs.OS_PPM[1] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_OSHA_STEL_mg] is float)
                    grs.OS_MG[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_OSHA_STEL_mg] * 1000.0f) + 0.5);		// MG/M3 STEL and TWA values for OSHA. STEL first * 1000
                else grs.OS_MG[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_OSHA_TWA_mg] is float)
                    grs.OS_MG[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_OSHA_TWA_mg] * 1000.0f) + 0.5);
                else grs.OS_MG[1] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_STEL_ppm] is float)
                    grs.NIOSH_PPM[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_STEL_ppm] * 1000.0f) + 0.5);	// PPM STEL and TWA values for NIOSH. STEL first * 1000
                else grs.NIOSH_PPM[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_TWA_ppm] is float)
                    grs.NIOSH_PPM[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_TWA_ppm] * 1000.0f) + 0.5);
                else grs.NIOSH_PPM[1] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_STEL_mg] is float)
                    grs.NIOSH_MG[0] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_STEL_mg] * 1000.0f) + 0.5);	// MG/M3 STEL and TWA values for NIOSH. STEL first * 1000
                else grs.NIOSH_MG[0] = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_TWA_mg] is float)
                    grs.NIOSH_MG[1] = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_NIOSH_TWA_mg] * 1000.0f) + 0.5);
                else grs.NIOSH_MG[1] = 0;

                if (_dtLocal.Rows[nRow]["GROU"] is float)
                    grs.Group = (int)(((float)_dtLocal.Rows[nRow]["GROU"] * 1000.0f) + 0.5);			// gas group identifier
                else grs.Group = 0;

                if (_dtLocal.Rows[nRow]["ISL"] is int)
                    grs.ISL = (int)(_dtLocal.Rows[nRow]["ISL"]);                       // PID Internal Standard Library index value
                else grs.ISL = 0;

                if (_dtLocal.Rows[nRow]["LEL"] is float)
                    grs.LEL = (int)(((float)_dtLocal.Rows[nRow]["LEL"] * 1000.0f) + 0.5);				// %LEL value * 1000
                else grs.LEL = 0;

                if (_dtLocal.Rows[nRow]["GAIN"] is float)
                    grs.Gain = (int)(((float)_dtLocal.Rows[nRow]["GAIN"] * 1000.0f) + 0.5);				// LEL gain * 1000
                else grs.Gain = 0;

                if (_dtLocal.Rows[nRow]["LEL_Halarm"] is float)
                    grs.LEL_Halarm = (int)(((float)_dtLocal.Rows[nRow]["LEL_Halarm"] * 1000.0f) + 0.5);	// High %LEL alarm in %LEL * 1000
                else grs.LEL_Halarm = 0;

                if (_dtLocal.Rows[nRow]["LEL_Lalarm"] is float)
                    grs.LEL_Lalarm = (int)(((float)_dtLocal.Rows[nRow]["LEL_Lalarm"] * 1000.0f) + 0.5);	// Low %LEL alarm in %LEL * 1000
                else grs.LEL_Lalarm = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_high_alarm_mg] is float)
                    grs.high_mg_alarm = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_high_alarm_mg] * 1000.0f) + 0.5);		// required high alarm (mg/m3) * 1000
                else grs.high_mg_alarm = 0;

                if (_dtLocal.Rows[nRow][Language.GT_COL_low_alarm_mg] is float)
                    grs.low_mg_alarm = (int)(((float)_dtLocal.Rows[nRow][Language.GT_COL_low_alarm_mg] * 1000.0f) + 0.5);		// required low alarm (mg/m3) * 1000
                else grs.low_mg_alarm = 0;

                // A missing or non-boolean Select value counts as not selected, so that row is
                // skipped below.
                if (_dtLocal.Rows[nRow][Language.GT_COL_Select] is Boolean)
                    grs.SEL = ((bool)_dtLocal.Rows[nRow][Language.GT_COL_Select]) ? 1 : 0;								// Selected. 0 = not selected, 1 = selected.
                else grs.SEL = 0;

                // The side values are scaled the same way for every row, but they are kept only
                // for rows that are written.
                if (_dtLocal.Rows[nRow][Language.GC_COL_VME_PPM] is float)
                    grad.VME_PPM = (int)((float)_dtLocal.Rows[nRow][Language.GC_COL_VME_PPM] * 1000.0f + 0.5);
                else grad.VME_PPM = 0;

                if (_dtLocal.Rows[nRow][Language.GC_COL_VME_MG] is float)
                    grad.VME_MG = (int)((float)_dtLocal.Rows[nRow][Language.GC_COL_VME_MG] * 1000 + 0.5);
                else grad.VME_MG = 0;

                if (_dtLocal.Rows[nRow][Language.GC_COL_VLE_PPM] is float)
                    grad.VLE_PPM = (int)((float)_dtLocal.Rows[nRow][Language.GC_COL_VLE_PPM] * 1000.0f + 0.5);
                else grad.VLE_PPM = 0;

                if (_dtLocal.Rows[nRow][Language.GC_COL_VLE_MG] is float)
                    grad.VLE_MG = (int)((float)_dtLocal.Rows[nRow][Language.GC_COL_VLE_MG] * 1000.0f + 0.5);
                else grad.VLE_MG = 0;

                if (_dtLocal.Rows[nRow][Language.GC_COL_AGW_PPM] is float)
                    grad.AGW_PPM = (int)((float)_dtLocal.Rows[nRow][Language.GC_COL_AGW_PPM] * 1000.0f + 0.5);
                else grad.AGW_PPM = 0;

                if (_dtLocal.Rows[nRow][Language.GC_COL_AGW_MG] is float)
                    grad.AGW_MG = (int)((float)_dtLocal.Rows[nRow][Language.GC_COL_AGW_MG] * 1000.0f + 0.5);
                else grad.AGW_MG = 0;

                // Only selected gases are appended. The main and side records are appended
                // together, so AdditionalGasData holds the same count and order as the records in
                // data.
                if (grs.SEL != 0)
                {
                    Byte[] gs = Global.RawSerialize(grs);

                    Byte[] new_data = new byte[data.Length + Marshal.SizeOf(grs)];
                    Array.Copy(data, new_data, data.Length);
                    Array.Copy(gs, 0, new_data, offset, gs.Length);
                    data = new_data;
                    offset += Marshal.SizeOf(grs);

                    gs = Global.RawSerialize(grad);

                    new_data = new byte[AdditionalGasData.Length + Marshal.SizeOf(grad)];
                    int oldLength = AdditionalGasData.Length;
                    Array.Copy(AdditionalGasData, new_data, AdditionalGasData.Length);
                    Array.Copy(gs, 0, new_data, oldLength, gs.Length);
                    AdditionalGasData = new_data;

                    ++nRowCount;
                }
            }
            // Only the main buffer is returned; the side records stay in AdditionalGasData for
            // GetAddGasData and SaveAdditionalISG.
            return data;
        }
    }
}
