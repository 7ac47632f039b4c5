using System;
using System.Runtime.InteropServices;

namespace Tiger
{
	/// <summary>
	/// Application-wide objects shared by the views, and the struct/byte conversions the
	/// instrument file formats use.
	/// </summary>
	public static class Global
	{
		public static string AppName = "Tiger";
		public static ILockableForm FormMain;
		public static Instrument MyInstrument = new Instrument();
		public static SoftwareLicence SoftwareLicence = new SoftwareLicence();
		public static TEvent _TEvent = new TEvent();
		public static string FeatureManageLogin = "";
		public static string FeatureManagePassword = "";

		/// <summary>Copies a struct (or simple value) into its packed bytes.</summary>
		public static byte[] RawSerialize(object anything)
		{
			int size = Marshal.SizeOf(anything);
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(anything, buffer, false);
				byte[] data = new byte[size];
				Marshal.Copy(buffer, data, 0, size);
				return data;
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>Reads a struct of type t from data at pos; throws when data is too short.</summary>
		public static object RawDeserialize(byte[] data, int pos, Type t)
		{
			int size = Marshal.SizeOf(t);
			if (data == null || pos < 0 || data.Length - pos < size)
			{
				throw new ArgumentException("Not enough data for " + t.Name);
			}
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.Copy(data, pos, buffer, size);
				return Marshal.PtrToStructure(buffer, t);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}
	}
}
