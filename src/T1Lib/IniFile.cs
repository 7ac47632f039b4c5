/*
 * Both methods scan the whole file line by line, taking a trimmed line wrapped in brackets as a
 * section header and the text before the first '=' as a key. A missing file reads as the default
 * value and is created on the first write. Writing always rewrites the entire file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace T1Lib
{
	/// <summary>
	/// Reads and writes keys of a Windows-style .ini file ([Section] then key=value lines);
	/// section and key names match without regard to case.
	/// </summary>
	public static class IniFile
	{
		public static string IniReadString(string file, string section, string key, string defaultValue)
		{
			if (!File.Exists(file))
				return defaultValue;
			string current = null;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					// Every header resets the current section, so repeated blocks of a section are
					// all searched, and lines before any header never match.
					current = line.Substring(1, line.Length - 2).Trim();
				}
				else if (current != null && string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
				{
					// eq > 0 skips lines without '=' or starting with it; "a = b=c" gives key "a"
					// and value "b=c".
					int eq = line.IndexOf('=');
					if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
						return line.Substring(eq + 1).Trim();
				}
			}
			return defaultValue;
		}

		public static void IniWriteString(string file, string section, string key, string value)
		{
			List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
			int sectionAt = -1;
			int insertAt = -1;
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					// Only the first block of a matching section is searched and extended.
					if (sectionAt >= 0)
						break;
					if (string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
						sectionAt = insertAt = i + 1;
				}
				else if (sectionAt >= 0)
				{
					int eq = line.IndexOf('=');
					if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
					{
						// The line is rewritten as key=value with the caller's spelling of the key
						// and no spaces.
						lines[i] = key + "=" + value;
						File.WriteAllLines(file, lines.ToArray());
						return;
					}
					// Blank lines do not advance insertAt: with "[Help]", "a=1", "", "[X]" it ends
					// at 2, so the new key goes before the blank line.
					if (line.Length > 0)
						insertAt = i + 1;
				}
			}
			// An absent section is appended at the end, with the key directly under its header.
			if (sectionAt < 0)
			{
				lines.Add("[" + section + "]");
				insertAt = lines.Count;
			}
			lines.Insert(insertAt, key + "=" + value);
			File.WriteAllLines(file, lines.ToArray());
		}
	}
}
