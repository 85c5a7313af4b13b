using System;
using System.Collections.Generic;
using System.IO;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// The application's folder and the user's settings. Settings persist as "key=value" lines in
	/// a file under the user's home folder.
	/// </summary>
	public static class ApplicationStorage
	{
		const string SaveDirKey = "TaxFileSaveDir";
		static Dictionary<string, string> props;

		/// <summary>
		/// The folder of the application, ending with a separator.
		/// </summary>
		public static string InstallDir
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// The settings file: ~/.zenlerex/settings2013.txt.
		/// </summary>
		static string SettingsFile
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("HOME");
				if (string.IsNullOrEmpty(home))
				{
					home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				}
				return Path.Combine(home, ".zenlerex", "settings" + TaxEngineManager.TAX_YEARST + ".txt");
			}
		}

		static Dictionary<string, string> Props
		{
			get
			{
				if (props == null)
				{
					props = new Dictionary<string, string>();
					if (File.Exists(SettingsFile))
					{
						foreach (string line in File.ReadAllLines(SettingsFile))
						{
							int i = line.IndexOf('=');
							if (i > 0)
							{
								props[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
							}
						}
					}
				}
				return props;
			}
		}

		/// <summary>
		/// A setting, or null when it is not set.
		/// </summary>
		public static string GetProperty(string key)
		{
			string val;
			return Props.TryGetValue(key, out val) ? val : null;
		}

		/// <summary>
		/// Sets a setting and writes the settings file; a null value removes the setting.
		/// </summary>
		public static void SetProperty(string key, string value)
		{
			if (value == null)
			{
				Props.Remove(key);
			}
			else
			{
				Props[key] = value;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Props)
			{
				lines.Add(p.Key + "=" + p.Value.Replace("\n", "\\n"));
			}
			File.WriteAllLines(SettingsFile, lines.ToArray());
		}

		/// <summary>
		/// Forgets the settings read so far, so the next read loads the file again.
		/// </summary>
		internal static void Reload()
		{
			props = null;
		}

		/// <summary>
		/// The folder of the last Save As (the home folder when none was saved), ending with a
		/// separator as callers append file names to it.
		/// </summary>
		public static string TaxFileSaveDir
		{
			get
			{
				string dir = GetProperty(SaveDirKey) ?? Environment.GetEnvironmentVariable("HOME") ?? string.Empty;
				return dir.Length == 0  ||  dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
			}
			set { SetProperty(SaveDirKey, value); }
		}

		/// <summary>
		/// Hands the string back as it is; it decodes nothing.
		/// </summary>
		public static string Reverse(string s)
		{
			return s;
		}
	}
}
