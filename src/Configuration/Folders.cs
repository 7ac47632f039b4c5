/*
 * Builds absolute paths for each instrument's files: the instruments root, then a folder named by
 * the serial number, then a fixed file or folder name. Both roots are taken from the process's
 * current directory when the class is initialised, so a later change of current directory does not
 * move them. Nothing here creates folders or looks at the disk.
 */
using System.IO;

namespace Configuration
{
	/// <summary>
	/// Where the program keeps its files: one folder per instrument under the instruments root,
	/// holding the copies read from it under the same names a snapshot uses.
	/// </summary>
	public static class Folders
	{
		/// <summary>
		/// Public and writable, so assigning it changes every path built afterwards; LogRoot does
		/// not follow it.
		/// </summary>
		public static string _InstrumentsRoot = Path.Combine(Directory.GetCurrentDirectory(), "Instruments");
		public static string LogRoot = Directory.GetCurrentDirectory();

		static string InstrumentFile(string serialNo, string name)
		{
			// For serial "A123" and "config.iss" this gives root\A123\config.iss.
			return Path.Combine(Path.Combine(_InstrumentsRoot, serialNo), name);
		}

		public static string SnapshotsRoot(string serialNo) { return InstrumentFile(serialNo, "Snapshots"); }
		public static string StatusFile(string serialNo) { return InstrumentFile(serialNo, "status.txt"); }
		public static string FeatureFile(string serialNo) { return InstrumentFile(serialNo, "features.isu"); }
		public static string ConfigFile(string serialNo) { return InstrumentFile(serialNo, "config.iss"); }
		public static string LogoFile(string serialNo) { return InstrumentFile(serialNo, "logo.bmp"); }
		public static string GasTableFile(string serialNo) { return InstrumentFile(serialNo, "gastable.isg"); }
		public static string AdditionalGasTableFile(string serialNo) { return InstrumentFile(serialNo, "AddGas.asg"); }
		public static string DatalogFile(string serialNo) { return InstrumentFile(serialNo, "datalog.isd"); }
		public static string HandSFile(string serialNo) { return InstrumentFile(serialNo, "hand.csv"); }
		public static string FirmwareFile(string serialNo) { return InstrumentFile(serialNo, "firmware.isf"); }
		public static string FactoryCalFile(string serialNo) { return InstrumentFile(serialNo, "Factory.isc"); }
		public static string UserCalFile(string serialNo) { return InstrumentFile(serialNo, "user.isc"); }
		public static string SelectCalFile(string serialNo) { return InstrumentFile(serialNo, "select.isc"); }
		public static string FlowCalFile(string serialNo) { return InstrumentFile(serialNo, "Flow.isc"); }

		public static string FirmwareUpgradeFolder()
		{
			// Sits directly under the root, beside the per-serial folders rather than inside one.
			return Path.Combine(_InstrumentsRoot, "Firmware");
		}
	}
}
