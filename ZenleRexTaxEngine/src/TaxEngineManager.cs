using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// One open return: its data (<see cref="TaxDataRep"/>), the processor that computes it, the
	/// spouse's return it is linked to, and the notices it sends after a change. A write
	/// (<see cref="SetData(string, string, int, object)"/>) runs the processor, then raises
	/// <see cref="ProcessColumnChanged"/> for each value that changed and
	/// <see cref="TaxApplication.ProcessEndProcessing"/>, unless processing is suspended.
	/// </summary>
	public class TaxEngineManager
	{
		public static int TAX_YEAR = 2013;
		public static string TAX_YEARST = "2013";
		public static bool DesignMode;

		/// <summary>
		/// A value that changed: the table, the column, the row (-1 for a single-row table) and the value.
		/// </summary>
		public class ProcessColumnChangedEventArgs : EventArgs
		{
			public string tableName;
			public string columnName;
			public int row;
			public object newValue;
		}

		public delegate void ProcessColumnChangedEventHandler(object sender, ProcessColumnChangedEventArgs args);

		/// <summary>
		/// Raised after a change for each value that changed, unless notifications are disabled.
		/// </summary>
		public event ProcessColumnChangedEventHandler ProcessColumnChanged;

		/// <summary>
		/// The processor of the return; set by the processor's constructor.
		/// </summary>
		public TaxProcessor taxProcessor;

		TaxDataRep data = new TaxDataRep();
		int id;
		bool suspended;
		int transactions;
		bool dataSaved = true;
		string fileName = string.Empty;
		string password = string.Empty;
		SQLiteDbDriver db;
		int savedSin;
		TaxEngineManager spouse;
		bool linked;
		List<ProcessColumnChangedEventArgs> changes = new List<ProcessColumnChangedEventArgs>();
		StringCollection excluded = new StringCollection();
		StringCollection fedForms = new StringCollection();
		StringCollection provForms = new StringCollection();
		Dictionary<string, TaxFormProcessor> formProcessors = new Dictionary<string, TaxFormProcessor>();
		DataTable printMapping;

		/// <summary>
		/// A return with the given id; -1 makes the blank return used while none is open.
		/// </summary>
		internal TaxEngineManager(int retId)
		{
			id = retId;
			foreach (DataTable tab in data.Tables)
			{
				tab.ColumnChanging += OnColumnChanging;
			}
		}

		/// <summary>
		/// Records a value that changes (not one written again unchanged, nor one of a row not yet
		/// added) for the next notices; it is a change to save unless a processor is being built.
		/// </summary>
		void OnColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			DataTable tab = (DataTable)sender;
			if (e.Row.RowState == DataRowState.Detached  ||  Equals(e.Row[e.Column], e.ProposedValue ?? DBNull.Value))
			{
				return;
			}
			ProcessColumnChangedEventArgs a = new ProcessColumnChangedEventArgs();
			a.tableName = tab.TableName;
			a.columnName = e.Column.ColumnName;
			a.row = TaxDataRep.IsMulti(tab) ? tab.Rows.IndexOf(e.Row) : -1;
			a.newValue = e.ProposedValue;
			changes.Add(a);
			dataSaved = dataSaved  &&  Loading;
		}

		#region Reading and writing data
		/// <summary>
		/// The open return with this id; null when none is open with it.
		/// </summary>
		TaxEngineManager For(int retId)
		{
			return retId == id ? this : TaxApplication.EngineForId(retId);
		}

		/// <summary>
		/// The typed empty value of a column: 0.0, 0 or "".
		/// </summary>
		static object Empty(DataColumn col)
		{
			if (col.DataType == typeof(double))
			{
				return 0.0;
			}
			return col.DataType == typeof(int) ? (object)0 : string.Empty;
		}

		public object GetData(string t, string c)
		{
			return GetData(t, c, 0);
		}

		/// <summary>
		/// The value in a row (-1 = row 0); never null: an empty amount is 0.0, an empty text "".
		/// </summary>
		public object GetData(string t, string c, int row)
		{
			DataTable tab = data.Table(t);
			DataColumn col = tab == null ? null : tab.Columns[c];
			if (col == null)
			{
				return string.Empty;
			}
			if (row < 0)
			{
				row = 0;
			}
			if (row >= tab.Rows.Count  ||  tab.Rows[row].IsNull(col))
			{
				return Empty(col);
			}
			return tab.Rows[row][col];
		}

		/// <summary>
		/// A value of another open return; the empty value when no return has that id.
		/// </summary>
		public object GetData(int retId, string t, string c)
		{
			return (For(retId) ?? TaxApplication.Blank).GetData(t, c);
		}

		public object GetPrintData(string t, string c)
		{
			return GetData(t, c);
		}

		static double ToDouble(object v)
		{
			if (v is double)
			{
				return (double)v;
			}
			if (v is int)
			{
				return (int)v;
			}
			double d;
			return double.TryParse(v.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d) ? d : 0.0;
		}

		public double GetValue(string t, string c)
		{
			return ToDouble(GetData(t, c));
		}

		/// <summary>
		/// The value as a number; 0 when empty or not a number.
		/// </summary>
		public double GetValue(string t, string c, int row)
		{
			return ToDouble(GetData(t, c, row));
		}

		public string GetString(string t, string c)
		{
			return GetData(t, c).ToString();
		}

		public string GetString(string t, string c, int row)
		{
			return GetData(t, c, row).ToString();
		}

		public int GetInt(string t, string c)
		{
			return (int)GetValue(t, c);
		}

		public int GetInt(string t, string c, int row)
		{
			return (int)GetValue(t, c, row);
		}

		public int GetNumber(string t, string c)
		{
			return GetInt(t, c);
		}

		public int GetNumber(string t, string c, int row)
		{
			return GetInt(t, c, row);
		}

		public int GetNumber(int retId, string t, string c)
		{
			return (For(retId) ?? TaxApplication.Blank).GetInt(t, c);
		}

		/// <summary>
		/// The sum of a column over all rows of a table.
		/// </summary>
		public double GetMultiValue(string t, string c)
		{
			double sum = 0.0;
			for (int i = RowCount(t) - 1; i >= 0; i--)
			{
				sum += GetValue(t, c, i);
			}
			return sum;
		}

		/// <summary>
		/// The sum of Amount in a *Details table.
		/// </summary>
		public double GetDetailedAmount(string detailsTable)
		{
			return GetMultiValue(detailsTable, "Amount");
		}

		/// <summary>
		/// True for a box that is checked: a value other than empty, "No", "N", "0", "false" or "###".
		/// </summary>
		public bool IsChecked(string t, string c)
		{
			string v = GetString(t, c).Trim();
			return v.Length > 0  &&  Array.IndexOf(new string[] { "no", "n", "0", "false", "###" }, v.ToLowerInvariant()) < 0;
		}

		public void SetData(string t, string c, object v)
		{
			SetData(t, c, -1, v);
		}

		/// <summary>
		/// Writes a value (row -1 = row 0; rows of a multi-row table are added up to
		/// <paramref name="row"/>, a Seq column numbering them from 0), then recalculates and notifies unless processing is suspended.
		/// A table or column the schema lacks is added on its first write.
		/// </summary>
		public void SetData(string t, string c, int row, object v)
		{
			DataTable tab = data.EnsureTable(t, row > 0);
			if (tab.Columns[c] == null)
			{
				TaxDataRep.EnsureColumn(tab, c, v);
				tab.ColumnChanging -= OnColumnChanging;
				tab.ColumnChanging += OnColumnChanging;
			}
			if (row < 0)
			{
				row = 0;
			}
			while (tab.Rows.Count <= row)
			{
				DataRow r = tab.NewRow();
				if (tab.Columns["Seq"] != null  &&  tab.Columns["Seq"].DataType == typeof(int))
				{
					r["Seq"] = tab.Rows.Count;
				}
				tab.Rows.Add(r);
			}
			DataColumn col = tab.Columns[c];
			object val = Convert(v, col.DataType);
			tab.Rows[row][col] = val;
			if (t == "UserInfo"  &&  c == "Language"  &&  TaxApplication.CurrentEngineManager == this)
			{
				TaxApplication.SetLanguage(GetString("UserInfo", "Language"));
			}
			Process(t);
		}

		/// <summary>
		/// Writes into another open return (the spouse's); nothing when no return has that id.
		/// </summary>
		public void SetData(int retId, string t, string c, object v)
		{
			SetData(retId, t, c, -1, v);
		}

		public void SetData(int retId, string t, string c, int row, object v)
		{
			TaxEngineManager e = For(retId);
			if (e != null)
			{
				e.SetData(t, c, row, v);
			}
		}

		/// <summary>
		/// A value converted to a column's type; empty or unreadable numbers become DBNull.
		/// </summary>
		static object Convert(object v, Type type)
		{
			if (v == null  ||  v == DBNull.Value)
			{
				return DBNull.Value;
			}
			if (type == typeof(string))
			{
				return v is IFormattable ? ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture) : v.ToString();
			}
			if (v is bool)
			{
				v = (bool)v ? 1 : 0;
			}
			string s = v.ToString().Trim();
			double d;
			if (!(v is IConvertible)  ||  s.Length == 0)
			{
				return DBNull.Value;
			}
			if (v is string)
			{
				if (!double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
				{
					return DBNull.Value;
				}
			}
			else
			{
				d = System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
			}
			return type == typeof(int) ? (object)(int)Math.Round(d) : d;
		}

		public int RowCount(string t)
		{
			DataTable tab = data.Table(t);
			return tab == null ? 0 : tab.Rows.Count;
		}

		/// <summary>
		/// The table, or null when the return has none of that name.
		/// </summary>
		public DataTable FindTable(string t)
		{
			return data.Table(t);
		}

		public bool IsMultiRowTable(string t)
		{
			return TaxDataRep.IsMulti(data.Table(t));
		}

		/// <summary>
		/// True for the amounts the user may enter below zero: the losses and the net amounts of a
		/// business, a rental or a partnership.
		/// </summary>
		public bool CanBeNegative(string t, string c)
		{
			return IsNumeric(t, c)  &&  (t.StartsWith("T2") || t.StartsWith("T776") || t == "T5013"
				|| (t == "UserIncome"  &&  Array.IndexOf(new string[] { "Line122", "Line126", "Line135", "Line137", "Line139", "Line141", "Line143" }, c) >= 0));
		}

		public bool IsNumeric(string t, string c)
		{
			DataTable tab = data.Table(t);
			DataColumn col = tab == null ? null : tab.Columns[c];
			return col != null  &&  col.DataType != typeof(string);
		}

		/// <summary>
		/// The 1-based row of the dependant with these names; 0 when there is none.
		/// </summary>
		public int FindT778Index(string fname, string lname)
		{
			for (int i = 0; i < RowCount("Dependant"); i++)
			{
				if (GetString("Dependant", "fname", i) == fname  &&  GetString("Dependant", "lname", i) == lname)
				{
					return i + 1;
				}
			}
			return 0;
		}

		public TaxDataRep DataCache
		{
			get { return data; }
		}

		public DataTableCollection FedTables
		{
			get { return data.Tables; }
		}

		public DataTable PrintMappingTable
		{
			get { return printMapping; }
			set { printMapping = value; }
		}
		#endregion

		#region Recalculation and notifications
		/// <summary>
		/// True while writes do not recalculate (suspended, or inside a transaction).
		/// </summary>
		public bool IsProcessingSuspended
		{
			get { return suspended  ||  transactions > 0; }
		}

		/// <summary>
		/// Runs the processor and sends the notices, unless processing is suspended.
		/// </summary>
		void Process(string table)
		{
			if (IsProcessingSuspended)
			{
				return;
			}
			if (taxProcessor != null)
			{
				taxProcessor.Calculate(table);
			}
			Notify();
		}

		/// <summary>
		/// Raises the column notices gathered since the last one, then ProcessEndProcessing.
		/// </summary>
		void Notify()
		{
			List<ProcessColumnChangedEventArgs> list = changes;
			changes = new List<ProcessColumnChangedEventArgs>();
			if (DisableNotification)
			{
				return;
			}
			if (ProcessColumnChanged != null)
			{
				foreach (ProcessColumnChangedEventArgs a in list)
				{
					ProcessColumnChanged(this, a);
				}
			}
			TaxApplication.RaiseEndProcessing(this);
		}

		public void RefreshTable(string t)
		{
			Process(t);
		}

		public void RefreshReturn()
		{
			Process(null);
		}

		/// <summary>
		/// Recalculates the spouse's return after an input change of a linked return.
		/// </summary>
		public void RefreshIfLinkedReturn(string t)
		{
			if (IsLinkedReturns  &&  spouse != null)
			{
				TaxApplication.RaiseRefreshLinked(this, true);
				spouse.Process(t);
				TaxApplication.RaiseRefreshLinked(this, false);
			}
		}

		public void SuspendProcessing()
		{
			suspended = true;
		}

		public void SuspendProcessing(bool suspend)
		{
			suspended = suspend;
		}

		/// <summary>
		/// Ends the suspension and recalculates the return.
		/// </summary>
		public void ResumeProcessing()
		{
			suspended = false;
			Process(null);
		}

		/// <summary>
		/// Starts a batch of writes: processing waits until the matching <see cref="CommitTransaction"/>.
		/// </summary>
		public void StartTransaction()
		{
			transactions++;
		}

		/// <summary>
		/// Ends a batch of writes and recalculates once the outermost one ends. There is no rollback.
		/// </summary>
		public void CommitTransaction()
		{
			if (transactions > 0)
			{
				transactions--;
			}
			Process(null);
		}

		public bool DisableNotification { get; set; }

		/// <summary>
		/// True while a processor is built.
		/// </summary>
		public bool Loading { get; set; }

		/// <summary>
		/// Leaves a table out of the output (QC schedules that are not needed).
		/// </summary>
		public void ExcludeTable(string t)
		{
			if (!excluded.Contains(t))
			{
				excluded.Add(t);
			}
		}

		public void ClearExcludeList()
		{
			excluded.Clear();
		}

		public bool IsExcluded(string t)
		{
			return excluded.Contains(t);
		}
		#endregion

		#region The return and the spouse's return
		/// <summary>
		/// Makes the open return with this SIN current; its id, or -1 when none has it.
		/// </summary>
		public int Activate(int sin)
		{
			TaxApplication.Activate(sin);
			TaxEngineManager e = TaxApplication.Engine(sin);
			return e == null ? -1 : e.ID;
		}

		public int SIN
		{
			get { return GetInt("UserInfo", "SIN"); }
			set { SetData("UserInfo", "SIN", value); }
		}

		/// <summary>
		/// The return's id; -1 when it is not open.
		/// </summary>
		public int ID
		{
			get { return id; }
		}

		public string ReturnName
		{
			get { return (GetString("UserInfo", "FirstName") + " " + GetString("UserInfo", "LastName")).Trim(); }
		}

		/// <summary>
		/// The file of the open return with this name (this return's when none has it).
		/// </summary>
		public string FileName(string returnName)
		{
			foreach (TaxEngineManager e in TaxApplication.Returns)
			{
				if (e.ReturnName == returnName)
				{
					return e.fileName;
				}
			}
			return fileName;
		}

		/// <summary>
		/// The password of the return's file; "" for none. A change applies at the next Save As.
		/// </summary>
		public string Password
		{
			get { return password; }
			set { password = value ?? string.Empty; }
		}

		public int NumberOfReturns()
		{
			return TaxApplication.Returns.Count;
		}

		/// <summary>
		/// Closes the return and its file: it leaves the open returns and gets id -1.
		/// </summary>
		public void Close()
		{
			CloseDb();
			if (spouse != null  &&  spouse.spouse == this)
			{
				spouse.spouse = null;
				spouse.linked = false;
			}
			TaxApplication.Remove(this);
			id = -1;
		}

		/// <summary>
		/// Closes the connection to the return's file; a later Save opens it again.
		/// </summary>
		public void CloseDb()
		{
			if (db != null)
			{
				db.Close();
			}
		}

		public void CloseDriverDb()
		{
			CloseDb();
		}

		/// <summary>
		/// Writes the return to its file, in place of what was stored for it; throws when the
		/// return has no file or the write fails.
		/// </summary>
		public void Save()
		{
			if (db == null)
			{
				throw new InvalidOperationException("The return has no file");
			}
			WriteTo(db, savedSin);
		}

		/// <summary>
		/// Writes the return into a file (a new one, or the one of the linked return) that becomes
		/// the return's file.
		/// </summary>
		public void SaveAsToDb(SQLiteDbDriver db)
		{
			WriteTo(db, SIN);
			this.db = db;
			fileName = db.FilePath;
			Password = db.Password;
		}

		void WriteTo(SQLiteDbDriver file, int oldSin)
		{
			int sin = SIN;
			file.WriteReturn(oldSin, sin, ReturnData.Write(data, fedForms, provForms));
			savedSin = sin;
			dataSaved = true;
		}

		/// <summary>
		/// Loads the return stored in a file under this SIN; the file becomes the return's file.
		/// </summary>
		internal void Load(SQLiteDbDriver file, int sin)
		{
			ReturnData.Read(file.ReadReturn(sin), data, fedForms, provForms);
			foreach (DataTable tab in data.Tables)
			{
				tab.ColumnChanging -= OnColumnChanging;
				tab.ColumnChanging += OnColumnChanging;
			}
			changes.Clear();
			db = file;
			fileName = file.FilePath;
			Password = file.Password;
			savedSin = sin;
			dataSaved = true;
		}

		/// <summary>
		/// False when the return has changes not saved.
		/// </summary>
		public bool DataSaved
		{
			get { return dataSaved  ||  id == -1; }
		}

		/// <summary>
		/// Records the return's file and puts it first in the recent returns ("title|path").
		/// </summary>
		public void AddFileToHistory(string path)
		{
			fileName = path;
			dataSaved = true;
			TaxApplication.AddRecentReturn(ReturnName, path);
		}

		/// <summary>
		/// Forgets the file of the return (a new return has none).
		/// </summary>
		public void RemoveFileFromHistory()
		{
			fileName = string.Empty;
			db = null;
		}

		/// <summary>
		/// What a new return takes from last year's: "Table column ..." copies the columns of every
		/// row, "from>to" into another column.
		/// </summary>
		static readonly string[] lastYearData = {
			"UserInfo Title FirstName Initial LastName SIN DateOfBirth Language MaritalStatus CareOf AptNumb StreetNo StreetNumb"
				+ " StreetName PoBox RR City ProvTerr PostalCode PhoneHome PhoneWork PhExt ResDec31 ResCur ResSelf Citizen"
				+ " ElectionsCanada GSTCredit SpouseFirstName SpouseLastName SpouseSIN SpouseDOB SpouseSelfEmployed ThemeCL",
			"Dependant fname lname dob relat sin_d infirm infdesc addr child",
			"UserSchedule7 Line13>Line1",
			"UserSchedule9 ToNextY>FromLastY" };

		/// <summary>
		/// Fills the return with the identification and carry-forward amounts of the first return of
		/// last year's file; throws Exception("PASSWORD") for a file with another password, and
		/// when the file is not last year's.
		/// </summary>
		public void ImportFromLastYear(string file, string password)
		{
			SQLiteDbDriver last = new SQLiteDbDriver(file, password);
			try
			{
				last.Open();
				if (last.TaxYear != (TAX_YEAR - 1).ToString())
				{
					throw new Exception("Not a " + (TAX_YEAR - 1) + " return file: " + file);
				}
				List<UserId> users = last.ListUsers(null);
				if (users.Count == 0)
				{
					throw new Exception("No return in " + file);
				}
				TaxDataRep old = new TaxDataRep();
				ReturnData.Read(last.ReadReturn(users[0].SIN), old, new StringCollection(), new StringCollection());
				StartTransaction();
				try
				{
					foreach (string line in lastYearData)
					{
						string[] cols = line.Split(' ');
						DataTable tab = old.Tables[cols[0]];
						for (int r = 0; r < tab.Rows.Count; r++)
						{
							for (int i = 1; i < cols.Length; i++)
							{
								string[] names = cols[i].Split('>');
								if (tab.Columns[names[0]] != null  &&  !tab.Rows[r].IsNull(names[0]))
								{
									SetData(cols[0], names[names.Length - 1], r, tab.Rows[r][names[0]]);
								}
							}
						}
					}
				}
				finally
				{
					CommitTransaction();
				}
			}
			finally
			{
				last.Close();
			}
		}

		/// <summary>
		/// Recalculates the return with its processor, rebuilt for a new province.
		/// </summary>
		public void ReInitIODbFromMemory()
		{
			Process(null);
		}

		/// <summary>
		/// Drops the processors of the return (the province changed).
		/// </summary>
		public void ClearProcessors()
		{
			formProcessors.Clear();
			taxProcessor = null;
		}

		/// <summary>
		/// The processor of one copy of a form; null when the return has none.
		/// </summary>
		public TaxFormProcessor GetProcessor(string formKey, int instance)
		{
			TaxFormProcessor p;
			return formProcessors.TryGetValue(formKey + "#" + instance, out p) ? p : null;
		}

		/// <summary>
		/// Registers the processor of one copy of a form.
		/// </summary>
		public void SetProcessor(string formKey, int instance, TaxFormProcessor proc)
		{
			formProcessors[formKey + "#" + instance] = proc;
		}

		/// <summary>
		/// Adds the Québec tables; the schema always holds them, so nothing is left to add.
		/// </summary>
		public void AddQuebecDB()
		{
		}

		/// <summary>
		/// The code of the province of residence on December 31 ("ON", "QC", ...).
		/// </summary>
		public string ProvSymbol
		{
			get { return ProvicialSymbol(GetString("UserInfo", "ResDec31")); }
		}

		static readonly string[] provinces = {
			"NL", "Newfoundland and Labrador", "Terre-Neuve-et-Labrador", "PE", "Prince Edward Island", "Île-du-Prince-Édouard",
			"NS", "Nova Scotia", "Nouvelle-Écosse", "NB", "New Brunswick", "Nouveau-Brunswick", "QC", "Quebec", "Québec",
			"ON", "Ontario", "Ontario", "MB", "Manitoba", "Manitoba", "SK", "Saskatchewan", "Saskatchewan", "AB", "Alberta", "Alberta",
			"BC", "British Columbia", "Colombie-Britannique", "YT", "Yukon", "Yukon", "NT", "Northwest Territories", "Territoires du Nord-Ouest",
			"NU", "Nunavut", "Nunavut" };

		/// <summary>
		/// The letters of a name in lower case: accented letters lose their accent, or are dropped
		/// with <paramref name="dropAccented"/> (as in the names whose accents were lost).
		/// </summary>
		static string Plain(string s, bool dropAccented)
		{
			StringBuilder b = new StringBuilder();
			foreach (char ch in dropAccented ? s : s.Normalize(NormalizationForm.FormD))
			{
				if (char.IsLetter(ch)  &&  ch < 128)
				{
					b.Append(char.ToLowerInvariant(ch));
				}
			}
			return b.ToString();
		}

		/// <summary>
		/// The code of a province or territory named in English or French, or already a code; ""
		/// when the name is none of them. Case, dashes, accents and lost accented letters
		/// ("Qubec") do not matter.
		/// </summary>
		public string ProvicialSymbol(string provinceName)
		{
			string p = Plain(provinceName ?? string.Empty, false);
			for (int i = 0; p.Length > 0  &&  i < provinces.Length; i += 3)
			{
				for (int j = i; j < i + 3; j++)
				{
					if (p == Plain(provinces[j], false)  ||  p == Plain(provinces[j], true))
					{
						return provinces[i];
					}
				}
			}
			return string.Empty;
		}

		public bool IsMaried
		{
			get
			{
				string ms = GetString("UserInfo", "MaritalStatus");
				return ms == "1"  ||  ms == "2";
			}
		}

		public bool IsBankrupt
		{
			get { return GetString("UserInfo", "BankruptDt").Length == 8; }
		}

		public bool IsOpen
		{
			get { return id != -1; }
		}

		public bool IsLinkedReturns
		{
			get { return linked  &&  spouse != null; }
			set { linked = value; }
		}

		/// <summary>
		/// The id of the linked spouse's return; -1 when there is none.
		/// </summary>
		public int SpouseReturnId
		{
			get { return spouse == null ? -1 : spouse.ID; }
		}

		public TaxEngineManager SpouseEngineMgr
		{
			get { return spouse; }
		}

		/// <summary>
		/// Links this return to the open return with the spouse's SIN.
		/// </summary>
		public void LinkReturns(int spouseSin)
		{
			TaxEngineManager sp = TaxApplication.Engine(spouseSin);
			if (sp != null  &&  sp != this)
			{
				spouse = sp;
				linked = true;
			}
		}

		/// <summary>
		/// Unlinks this return and its spouse's, both ways.
		/// </summary>
		public void UnlinkReturns()
		{
			if (spouse != null  &&  spouse.spouse == this)
			{
				spouse.spouse = null;
				spouse.linked = false;
			}
			spouse = null;
			linked = false;
		}

		/// <summary>
		/// Opens an empty return for the spouse, linked both ways to this one; its id.
		/// </summary>
		public int NewSpouseReturn()
		{
			TaxEngineManager sp = TaxApplication.CreateReturn();
			spouse = sp;
			sp.spouse = this;
			linked = sp.linked = true;
			return sp.ID;
		}

		public bool SinExists(int sin)
		{
			return TaxApplication.Engine(sin) != null;
		}

		public void AddFedForm(string key)
		{
			if (!fedForms.Contains(key))
			{
				fedForms.Add(key);
			}
		}

		public void RemoveFedForm(string key)
		{
			fedForms.Remove(key);
		}

		/// <summary>
		/// The optional federal forms the user added.
		/// </summary>
		public StringCollection GetFedForms()
		{
			return fedForms;
		}

		public void AddProvForm(string key)
		{
			if (!provForms.Contains(key))
			{
				provForms.Add(key);
			}
		}

		public void RemoveProvForm(string key)
		{
			provForms.Remove(key);
		}

		public StringCollection GetProvForms()
		{
			return provForms;
		}

		/// <summary>
		/// Asks the UI to show a form.
		/// </summary>
		public void GotoForm(object sender, string formKey)
		{
			TaxApplication.RaiseChangeForm(sender, formKey);
		}

		/// <summary>
		/// Sends the text of a message, in the current language, to the UI.
		/// </summary>
		public void ReportError(TaxEngineSeverity sev, MSGID msg)
		{
			TaxApplication.RaiseError(this, TaxEngineNLS.ErrorMessage(msg), sev);
		}

		public void ReportError1(TaxEngineSeverity sev, MSGID msg, string info)
		{
			TaxApplication.RaiseError(this, TaxEngineNLS.ErrorMessage1(msg, info), sev);
		}

		/// <summary>
		/// The NETFILE checks of the return: its processor's.
		/// </summary>
		public NetfileEfileHandlerInterface NetfileEfileHandler
		{
			get { return taxProcessor ?? new TaxProcessor(null, -1); }
		}
		#endregion
	}
}
