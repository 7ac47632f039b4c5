/*
 * Parses a downloaded text datalog into a list of Session objects, each holding its header values
 * and a table of timestamped readings. GetSessions walks the lines in order. A Session line opens
 * a new current session, and later Tiger, Columns, Units, STEL and reading lines apply to it until
 * the next Session line. Readings go through AddRow, which builds the table on first use and
 * tracks the minimum, the maximum and a "> 200" overflow marker. At the end, a session with no
 * numeric reading gets a 0 to 1 range.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using log4net;

namespace Tiger
{
	/// <summary>
	/// A session downloaded from a tiger instrument
	/// </summary>
	public class Session
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Session));

		public int index;
		public string sessionNo = "";
		public DateTime startTime;
		public string zoneName = "";
		public string battery = "";
		public int interval;
		public double upperAlarm;
		public double lowerAlarm;
		/// <summary>
		/// -1 means no threshold. It is replaced only when the header's twelfth field parses.
		/// </summary>
		public double eventThreshold = -1;
		public bool eventLogging;
		public string GasUOM = "";
		public string Stel = "";
		public string gases = "", units = "", readings = "";
		public string lamptype = "";
		public string calibration = "";


		/// <summary>
		/// CreateDataset builds this on first use. Table 0 has the display date, reading text,
		/// DateTime and numeric reading columns in that order, and both AddRow's array and EndTime
		/// rely on that order.
		/// </summary>
		private DataSet data;
		public bool isTigerSelect;
		public bool isTACMode;
		public double maxReading;
		public string maxReadingAsString;
		public double minReading;
		/// <summary>
		/// Becomes true once a reading parses as a number. GetSessions also forces it to true when
		/// it sets the default range.
		/// </summary>
		public bool valid;

		public Session()
		{
		}


		public DateTime EndTime
		{
			get
			{
				// A session with no readings ends where it starts.
				if (Data.Rows.Count == 0)
					return startTime;
				// The Data getter above has already created the dataset, so data is not null here.
				// Column 0 holds date text that AddRow built in the current culture, so it parses
				// back under that same culture.
				return DateTime.Parse((string)data.Tables[0].Rows[data.Tables[0].Rows.Count - 1][0]);
			}
		}

		public DataTable Data
		{
			get
			{
				if(data == null || data.Tables.Count == 0)
					CreateDataset();
				return data.Tables[0];
			}
		}


		/// <summary>
		/// The reading column header is taken from gases and units at this moment, so Columns and
		/// Units lines must come before the first reading to name it. Calling this again drops all
		/// rows and resets the range and valid.
		/// </summary>
		public void CreateDataset()
		{
			data = new DataSet();
			data.Tables.Add();
			data.Tables[0].Columns.Add(Language.DataLog_Date_Col);
			data.Tables[0].Columns.Add(gases.Trim() + " (" + units.Trim() + ")");
			data.Tables[0].Columns.Add("DateTime",typeof(DateTime));
			data.Tables[0].Columns.Add("Reading",typeof(double));
		
			// The range starts at the opposite extremes so that the first parsed reading becomes
			// both the minimum and the maximum.
			minReading = double.MaxValue;
			maxReading = double.MinValue;
		
			valid = false;
		}


		public void AddRow(string[] fields, DateTime dt)
		{
			if(data == null || data.Tables.Count == 0)
				CreateDataset();

			object[] parameters = new object[4];
			parameters[0] = fields[0];

			parameters[2] = dt;

			// replace all blank spaces, this will fix bug about range of session more than 200%
			string readingText = fields[1];
			readingText = readingText.Replace(" ", "");	

			double reading;
			// The invariant culture means "12.5" always reads as twelve and a half, whatever the
			// machine's locale.
			if(Double.TryParse(readingText, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out reading))
			{
				valid = true;
				minReading = minReading < reading?minReading:reading;
				maxReading = maxReading > reading?maxReading:reading;
				// Once set, the "> 200" marker is kept and later numeric maxima do not replace it.
				// For example, the readings 3, 7, "> 200", 9 give min 3, max 9 and the text ">
				// 200".
				if(String.IsNullOrEmpty(maxReadingAsString) || !maxReadingAsString.Equals("> 200"))
				{
					maxReadingAsString = maxReading.ToString();
				}
				// The stored text is formatted by ToString in the current culture, so it can
				// differ from the downloaded text.
				parameters[1] = reading.ToString();
			}
			else
			{
				// NaN fills the numeric column for text readings, and the minimum and maximum are
				// left unchanged.
				reading = Double.NaN;
				parameters[1] = readingText;
				// The original field is tested because the space removal above has already turned
				// "> 200" into ">200".
				if(fields[1].Equals("> 200"))
				{
					maxReadingAsString = "> 200";
				}
			}
			parameters[3] = reading;
			data.Tables[0].Rows.Add(parameters);
		}

		public static ArrayList GetSessions(string data, bool silent)
		{
			ArrayList sessions = new ArrayList();
			Session currentSession = null;
			Global.FormMain.StatusCallback(Language.Processing_datalog,0);

			try
			{
				string[] rows = data.Split("\n".ToCharArray());
				int lineNo = 0;
				foreach (string line in rows)
				{
					lineNo++;
					Global.FormMain.MyProgress(rows.Length, lineNo);

					// parse the values between the commas
					string[] fields = line.Split(',');
					// Lines with fewer than two comma fields, blank lines included, are skipped.
					// This also ensures that line[0] further down exists.
					if(fields.Length >= 2)
					{
						fields[0] = fields[0].Trim();
						if(fields[0] == "Session")
						{
							// if the session is different to the last one or this is the first one
							if((fields.Length >= 3 && (currentSession == null || (fields[2] != currentSession.sessionNo))) && fields[1] == "1" && fields.Length >= 7)
							{
								currentSession = new Session();
								try
								{
									currentSession.index = sessions.Count;
									currentSession.sessionNo = fields[2];
									currentSession.zoneName = fields[3];
									if(!DateTime.TryParse(fields[4], out currentSession.startTime))
									{
										// Invalid DateTime viz. DateTime.MinValue, this will lead to Convert From String error in sql
										if(!silent)
											CubMessageBox.Show(Language.Session + " " + currentSession.sessionNo + " " + Language.Invalid_start_time, Language.WARNING);
										currentSession.startTime = new DateTime(1980, 1, 1);
									}
									// int.Parse throws on a bad interval. The catch then drops
									// this session, which is added to the list only at the end of
									// this block.
									currentSession.interval = int.Parse(fields[5]);
									currentSession.battery = fields[6];
									currentSession.isTigerSelect = false;
									currentSession.isTACMode = false;
									if(fields.Length > 7)
									{
										currentSession.GasUOM = fields[7];
										if(fields.Length > 8)
										{
											// If the parse fails, the alarm stays at zero.
											double.TryParse(fields[8], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out currentSession.upperAlarm);
											if(fields.Length > 9)
											{
												double.TryParse(fields[9], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out currentSession.lowerAlarm);
												if(fields.Length > 10)
												{
													// Field 10 is never read. With exactly eleven fields
													// event logging is off. With more, it turns on only
													// if field 11 parses, and "2500" gives a threshold
													// of 2.5.
													if (fields.Length > 11)
													{
														double threshold;
														if (double.TryParse(fields[11], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out threshold))
														{
															currentSession.eventThreshold = threshold / 1000;
															currentSession.eventLogging = true;
														}
													}
													else
														currentSession.eventLogging = false;
												}
											}
										}
									}
									sessions.Add(currentSession);
								}
								catch(Exception e)
								{
									log.Error("Exception decoding session " + currentSession.sessionNo, e);
									if(!silent)
										CubMessageBox.Show(Language.Session + " " + currentSession.sessionNo +
											" " + Language.skipped + System.Environment.NewLine + e.Message, Application.ProductName);
									// Clearing the current session also drops the reading lines
									// that follow, up to the next Session line that opens a
									// session.
									currentSession = null;
								}
							}
						}
						else if(fields[0] == "Tiger")
						{
							if (fields[1].Trim() == "Select" && currentSession != null)	//set a flag for this session that it's a TigerSelect dll
							{
								currentSession.isTigerSelect = true;
							}

							if (fields[1].Trim() == "TAC Mode" && currentSession != null)
							{
								currentSession.isTACMode = true;
							}
						}
						else if(fields[0] == "Columns")
						{
							if(currentSession != null && fields.Length >= 2)
								currentSession.gases = fields[1];
						}
						else if(fields[0] == "Units")
						{
							if(currentSession != null && fields.Length >= 2)
								currentSession.units = fields[1];
						}
						else if(fields[0] == "STEL")
						{
							if(currentSession != null)
								currentSession.Stel = fields[1];
						}
						else if(char.IsDigit(line[0]) && currentSession != null)
						{
							string[] readingFields = line.Trim().Split(",".ToCharArray());
							int adjust;
							if (!int.TryParse(readingFields[0], out adjust))
								continue;
							DateTime dt = currentSession.startTime.AddSeconds(adjust);
							string[] dRow = new string[2];
							dRow[0] = dt.ToShortDateString() + " " + dt.ToLongTimeString();
							// Only the second field is kept; any further columns on a reading line
							// are ignored.
							dRow[1] = readingFields[1];
							currentSession.AddRow(dRow, dt);
						}
					}
				}

				foreach (Session session in sessions)
				{
					// The dataset is made first, so that making it later can't undo the range set here.
					if (session.data == null)
						session.CreateDataset();
					if (!session.valid)
					{
						session.valid = true;
						session.minReading = 0;
						session.maxReading = 1;
					}
				}
			}
			catch(Exception ex)
			{
				// After an unexpected error, the sessions parsed so far are still returned.
				log.Error("Exception decoding sessions", ex);
				if(!silent)
					CubMessageBox.Show(ex.Message, Application.ProductName);
			}
			Global.FormMain.StatusCallback(Language.Processing_datalog_done,0);
			return sessions;
		}

	}
}
