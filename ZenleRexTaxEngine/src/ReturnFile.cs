using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using Mono.Data.Sqlite;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// A return file (.13t): an SQLite database with a table Info (key, value: TaxYear, Edition and,
	/// with a password, Salt and Check) and a table Returns (sin, data), one row per return in the
	/// order saved, the first being the return opened first. The data of a return is a blob
	/// (<see cref="ReturnData"/>), encrypted with AES when the file has a password: the key and the
	/// check value are derived from the password and the salt.
	/// </summary>
	public class SQLiteDbDriver
	{
		public string FilePath;
		public string Password;
		SqliteConnection conn;
		byte[] key;

		public SQLiteDbDriver(string file) : this(file, null)
		{
		}

		public SQLiteDbDriver(string file, string password)
		{
			FilePath = file;
			Password = password ?? string.Empty;
		}

		/// <summary>
		/// Opens the file; throws when it does not exist, and Exception("PASSWORD") when the file has
		/// a password and this one is missing or wrong.
		/// </summary>
		public virtual void Open()
		{
			if (!File.Exists(FilePath))
			{
				throw new FileNotFoundException(FilePath);
			}
			Close();
			conn = new SqliteConnection("Data Source=" + FilePath + ";Version=3");
			conn.Open();
			try
			{
				string salt = GetInfo("Salt");
				if (salt != null)
				{
					byte[] check;
					DeriveKey(System.Convert.FromBase64String(salt), out check);
					if (Password.Length == 0  ||  System.Convert.ToBase64String(check) != GetInfo("Check"))
					{
						throw new Exception("PASSWORD");
					}
				}
			}
			catch
			{
				Close();
				throw;
			}
		}

		public virtual void Close()
		{
			if (conn != null)
			{
				conn.Dispose();
				conn = null;
			}
			key = null;
		}

		/// <summary>
		/// Creates the file, with no return, for this year and edition, protected by the password if
		/// there is one; it stays open.
		/// </summary>
		public virtual void CreateNewDb()
		{
			Close();
			SqliteConnection.CreateFile(FilePath);
			conn = new SqliteConnection("Data Source=" + FilePath + ";Version=3");
			conn.Open();
			Execute("CREATE TABLE Info (key TEXT PRIMARY KEY, value TEXT)");
			Execute("CREATE TABLE Returns (sin INTEGER UNIQUE, data BLOB)");
			SetInfo("TaxYear", TaxEngineManager.TAX_YEARST);
			SetInfo("Edition", TaxApplication.ProductVersion.ToString());
			if (Password.Length > 0)
			{
				byte[] salt = new byte[16];
				byte[] check;
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				{
					rng.GetBytes(salt);
				}
				DeriveKey(salt, out check);
				SetInfo("Salt", System.Convert.ToBase64String(salt));
				SetInfo("Check", System.Convert.ToBase64String(check));
			}
		}

		/// <summary>
		/// The returns stored in the file, the first opened first.
		/// </summary>
		public virtual List<UserId> ListUsers(object filter)
		{
			List<UserId> users = new List<UserId>();
			using (SqliteCommand cmd = Command("SELECT sin FROM Returns ORDER BY rowid"))
			using (SqliteDataReader rd = cmd.ExecuteReader())
			{
				while (rd.Read())
				{
					users.Add(new UserId(System.Convert.ToInt32(rd.GetValue(0))));
				}
			}
			return users;
		}

		/// <summary>
		/// The tax year the file was written for.
		/// </summary>
		internal string TaxYear
		{
			get { return GetInfo("TaxYear"); }
		}

		/// <summary>
		/// The data of the return with this SIN, decrypted; throws when the file has none.
		/// </summary>
		internal byte[] ReadReturn(int sin)
		{
			using (SqliteCommand cmd = Command("SELECT data FROM Returns WHERE sin = @sin", "@sin", sin))
			{
				byte[] data = cmd.ExecuteScalar() as byte[];
				if (data == null)
				{
					throw new Exception("No return for SIN " + sin + " in " + FilePath);
				}
				return Crypt(data, false);
			}
		}

		/// <summary>
		/// Writes the data of a return in place of the one stored under <paramref name="oldSin"/>,
		/// or after the others when there is none.
		/// </summary>
		internal void WriteReturn(int oldSin, int sin, byte[] data)
		{
			data = Crypt(data, true);
			using (SqliteTransaction tr = Conn.BeginTransaction())
			{
				if (oldSin != sin)
				{
					using (SqliteCommand cmd = Command("DELETE FROM Returns WHERE sin = @sin", "@sin", sin))
					{
						cmd.ExecuteNonQuery();
					}
				}
				int n;
				using (SqliteCommand cmd = Command("UPDATE Returns SET sin = @sin, data = @data WHERE sin = @old", "@sin", sin, "@data", data, "@old", oldSin))
				{
					n = cmd.ExecuteNonQuery();
				}
				if (n == 0)
				{
					using (SqliteCommand cmd = Command("INSERT INTO Returns (sin, data) VALUES (@sin, @data)", "@sin", sin, "@data", data))
					{
						cmd.ExecuteNonQuery();
					}
				}
				tr.Commit();
			}
		}

		/// <summary>
		/// A value of the Info table; null when missing.
		/// </summary>
		internal string GetInfo(string name)
		{
			using (SqliteCommand cmd = Command("SELECT value FROM Info WHERE key = @key", "@key", name))
			{
				object v = cmd.ExecuteScalar();
				return v == null  ||  v is DBNull ? null : v.ToString();
			}
		}

		void SetInfo(string name, string value)
		{
			using (SqliteCommand cmd = Command("INSERT OR REPLACE INTO Info (key, value) VALUES (@key, @value)", "@key", name, "@value", value))
			{
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The connection, opened (and the password checked) on first use.
		/// </summary>
		SqliteConnection Conn
		{
			get
			{
				if (conn == null)
				{
					Open();
				}
				return conn;
			}
		}

		/// <summary>
		/// A command with its parameters given as name, value pairs.
		/// </summary>
		SqliteCommand Command(string sql, params object[] args)
		{
			SqliteCommand cmd = Conn.CreateCommand();
			cmd.CommandText = sql;
			for (int i = 0; i < args.Length; i += 2)
			{
				cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
			}
			return cmd;
		}

		void Execute(string sql)
		{
			using (SqliteCommand cmd = Command(sql))
			{
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Derives the AES key (kept) and the check value stored in the file from the password.
		/// </summary>
		void DeriveKey(byte[] salt, out byte[] check)
		{
			using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(Password, salt, 10000))
			{
				key = kdf.GetBytes(32);
				check = kdf.GetBytes(32);
			}
		}

		/// <summary>
		/// Encrypts (IV first) or decrypts data with the file's key (opening the file derives it); data
		/// as it is without a password.
		/// </summary>
		byte[] Crypt(byte[] data, bool encrypt)
		{
			if (Conn == null  ||  key == null)
			{
				return data;
			}
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				if (encrypt)
				{
					aes.GenerateIV();
					using (ICryptoTransform t = aes.CreateEncryptor())
					{
						byte[] enc = t.TransformFinalBlock(data, 0, data.Length);
						byte[] res = new byte[16 + enc.Length];
						aes.IV.CopyTo(res, 0);
						enc.CopyTo(res, 16);
						return res;
					}
				}
				byte[] iv = new byte[16];
				Array.Copy(data, iv, 16);
				aes.IV = iv;
				using (ICryptoTransform t = aes.CreateDecryptor())
				{
					return t.TransformFinalBlock(data, 16, data.Length - 16);
				}
			}
		}
	}

	/// <summary>
	/// The data of a return as bytes: for each value set, its table (and whether the table is
	/// multi-row), row, column, type and value, then the lists of added federal and provincial forms.
	/// </summary>
	internal static class ReturnData
	{
		public static byte[] Write(DataSet data, StringCollection fedForms, StringCollection provForms)
		{
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(ms))
			{
				foreach (DataTable tab in data.Tables)
				{
					for (int r = 0; r < tab.Rows.Count; r++)
					{
						foreach (DataColumn col in tab.Columns)
						{
							if (tab.Rows[r].IsNull(col))
							{
								continue;
							}
							object v = tab.Rows[r][col];
							w.Write(tab.TableName);
							w.Write(TaxDataRep.IsMulti(tab));
							w.Write(r);
							w.Write(col.ColumnName);
							w.Write(v is double ? '$' : v is int ? 'i' : 'T');
							w.Write(v is IFormattable ? ((IFormattable)v).ToString(v is double ? "R" : null, CultureInfo.InvariantCulture) : v.ToString());
						}
					}
				}
				w.Write(string.Empty);
				foreach (StringCollection list in new StringCollection[] { fedForms, provForms })
				{
					w.Write(list.Count);
					foreach (string s in list)
					{
						w.Write(s);
					}
				}
			}
			return ms.ToArray();
		}

		/// <summary>
		/// Puts the values into the data (tables and columns missing are added) and the form lists.
		/// </summary>
		public static void Read(byte[] bytes, TaxDataRep data, StringCollection fedForms, StringCollection provForms)
		{
			using (BinaryReader rd = new BinaryReader(new MemoryStream(bytes)))
			{
				string t;
				while ((t = rd.ReadString()).Length > 0)
				{
					DataTable tab = data.EnsureTable(t, rd.ReadBoolean());
					int row = rd.ReadInt32();
					string c = rd.ReadString();
					char type = rd.ReadChar();
					string v = rd.ReadString();
					DataColumn col = tab.Columns[c] ?? tab.Columns.Add(c, type == '$' ? typeof(double) : type == 'i' ? typeof(int) : typeof(string));
					while (tab.Rows.Count <= row)
					{
						tab.Rows.Add(tab.NewRow());
					}
					tab.Rows[row][col] = col.DataType == typeof(string) ? (object)v : System.Convert.ChangeType(double.Parse(v, CultureInfo.InvariantCulture), col.DataType, CultureInfo.InvariantCulture);
				}
				foreach (StringCollection list in new StringCollection[] { fedForms, provForms })
				{
					list.Clear();
					for (int n = rd.ReadInt32(); n > 0; n--)
					{
						list.Add(rd.ReadString());
					}
				}
			}
		}
	}

	/// <summary>
	/// Identity of one return in a file.
	/// </summary>
	public class UserId
	{
		public int SIN;

		public UserId()
		{
		}

		public UserId(int sin)
		{
			SIN = sin;
		}
	}

	/// <summary>
	/// Check of a file's schema against the product.
	/// </summary>
	public static class SchemaVersion
	{
		/// <summary>
		/// Throws when the file was not written by this year's program of this edition.
		/// </summary>
		public static void VersionCheck(SQLiteDbDriver db, ProductVersionType version)
		{
			if (db.TaxYear != TaxEngineManager.TAX_YEARST  ||  db.GetInfo("Edition") != version.ToString())
			{
				throw new Exception("Schema version mismatch: " + db.FilePath);
			}
		}
	}

	/// <summary>
	/// NETFILE validation hooks of a return.
	/// </summary>
	public interface NetfileEfileHandlerInterface
	{
		void ProcessNetfileOnlyLines();
		StringCollection ValidateForNetfile(bool isQuebec);
		void PostProcessNetfile();
	}

	/// <summary>
	/// E-file defaults of the preparer.
	/// </summary>
	public class EfileSettings
	{
		public string DefaultCity = string.Empty;
		public string DefaultProvince = string.Empty;
		public string DiscounterNumber = string.Empty;
	}
}
