/*
 * Reads a flow calibration record from a byte buffer in one of two fixed binary layouts and
 * formats it as readable text. LoadFromBytes picks the layout from the first byte, fills the
 * matching struct and records in version which struct is live; ToString then reads only that
 * struct. Until a load succeeds, version is 0 and ToString returns an empty string.
 */
using System;
using System.Runtime.InteropServices;

namespace Tiger {
    internal class Flow {
        /// <summary>
        /// With Pack = 1 and sequential layout there is no padding, so this record is 4 + 6 + 3 × 4
        /// = 22 bytes, with the int FileVersion first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
		private struct FlowBlob {
			public int FileVersion;
			public byte DateYear;
			public byte DateMonth;
			public byte DateDay;
			public byte TimeHour;
			public byte TimeMinute;
			public byte TimeSecond;
			public int ZeroFlow;
			public int PumpFlow;
			public int FlowValue;
		};
		
		[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
		private struct FlowBlob2 {
			public int FileVersion;
			public byte DateYear;
			public byte DateMonth;
			public byte DateDay;
			public byte TimeHour;
			public byte TimeMinute;
			public byte TimeSecond;
			public int ZeroFlow;
			public int PumpFlow;
			public int FlowValue;
			public int CalPWM;
		};

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Flow));

		/// <summary>
		/// 1 or 2 after a successful load, selecting blob or blob2; 0 before any load.
		/// </summary>
		private int version;
		FlowBlob blob;
		FlowBlob2 blob2;

		public Flow() {
			blob = new FlowBlob();
			blob2 = new FlowBlob2();
		}

		public void LoadFromBytes(byte[] data) {
			// The first byte is the first byte of FileVersion in both layouts. An empty array
			// throws here, outside the try, and any value other than 1 or 2 is ignored, leaving
			// the earlier state unchanged.
			if (data[0] == 1) {
				try {
					blob = (FlowBlob)Global.RawDeserialize(data, 0, typeof(FlowBlob));
					version = 1;
				}
				catch (Exception ex) {
					
					// A failure leaves version as it was, so a record loaded earlier still formats
					// after the exception.
					log.Error("Exception deserializing flow data", ex);
					throw new Exception("Invalid flow calibration settings");
            	}
            }
            else if (data[0] == 2) {
				try {
					blob2 = (FlowBlob2)Global.RawDeserialize(data, 0, typeof(FlowBlob2));
					version = 2;
				}
				catch (Exception ex) {
					
					log.Error("Exception deserializing flow data", ex);
					throw new Exception("Invalid flow calibration settings");
            	}
			}
		}

		public override string ToString() {
			string s = string.Empty;

			switch (version) {
				case 1:
					s += "FileVersion: " + blob.FileVersion.ToString() + Environment.NewLine;
					try {
						// DateYear holds years after 2000, so 23 becomes 2023. A stored month of 0
						// or a day such as 30 in February makes the constructor throw, and the
						// catch prints the raw fields instead.
						DateTime thedate = new DateTime(blob.DateYear + 2000, blob.DateMonth, blob.DateDay, blob.TimeHour, blob.TimeMinute, blob.TimeSecond);
						s += thedate.ToLongDateString() + " " + thedate.ToLongTimeString() + Environment.NewLine;
					}
					catch (ArgumentOutOfRangeException) {
						s += blob.DateYear.ToString() + "/";
						s += blob.DateMonth.ToString() + "/";
						s += blob.DateDay.ToString() + "/";
						s += " " + blob.TimeHour.ToString() + ":";
						s += blob.TimeMinute.ToString() + ":";
						s += blob.TimeSecond.ToString() + Environment.NewLine;
					}

					s += "Zero Flow: " + blob.ZeroFlow.ToString() + Environment.NewLine;
					s += "Pump Flow: " + blob.PumpFlow.ToString() + Environment.NewLine;
					s += "Flow Value: " + blob.FlowValue.ToString() + Environment.NewLine;
					break;
				case 2:
					s += "FileVersion: " + blob2.FileVersion.ToString() + Environment.NewLine;
					try {
						DateTime thedate = new DateTime(blob2.DateYear + 2000, blob2.DateMonth, blob2.DateDay, blob2.TimeHour, blob2.TimeMinute, blob2.TimeSecond);
						s += thedate.ToLongDateString() + " " + thedate.ToLongTimeString() + Environment.NewLine;
					}
					catch (ArgumentOutOfRangeException) {
						s += blob2.DateYear.ToString() + "/";
						s += blob2.DateMonth.ToString() + "/";
						s += blob2.DateDay.ToString() + "/";
						s += " " + blob2.TimeHour.ToString() + ":";
						s += blob2.TimeMinute.ToString() + ":";
						s += blob2.TimeSecond.ToString() + Environment.NewLine;
					}

					s += "Zero Flow: " + blob2.ZeroFlow.ToString() + Environment.NewLine;
					s += "Pump Flow: " + blob2.PumpFlow.ToString() + Environment.NewLine;
					s += "Flow Value: " + blob2.FlowValue.ToString() + Environment.NewLine;
					s += "Cal PWM: " + blob2.CalPWM.ToString() + Environment.NewLine;
					break;
            }
			return s;
		}
	}
}
