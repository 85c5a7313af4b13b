using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// A return file (.13t). For now it only knows its path and password: it creates an empty file
	/// and lists no users. The return-file work stores the returns in it.
	/// </summary>
	public class SQLiteDbDriver
	{
		public string FilePath;
		public string Password;

		public SQLiteDbDriver(string file) : this(file, null)
		{
		}

		public SQLiteDbDriver(string file, string password)
		{
			FilePath = file;
			Password = password;
		}

		/// <summary>
		/// Opens the file; throws when it does not exist.
		/// </summary>
		public virtual void Open()
		{
			if (!File.Exists(FilePath))
			{
				throw new FileNotFoundException(FilePath);
			}
		}

		public virtual void Close()
		{
		}

		/// <summary>
		/// Creates the file, empty.
		/// </summary>
		public virtual void CreateNewDb()
		{
			File.WriteAllBytes(FilePath, new byte[0]);
		}

		/// <summary>
		/// The returns stored in the file.
		/// </summary>
		public virtual List<UserId> ListUsers(object filter)
		{
			return new List<UserId>();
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
		/// Throws when the file was not written by this year's program.
		/// </summary>
		public static void VersionCheck(SQLiteDbDriver db, ProductVersionType version)
		{
			string ext = Path.GetExtension(db.FilePath).ToLowerInvariant();
			if (ext != "." + TaxEngineManager.TAX_YEARST.Substring(2) + "t")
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
