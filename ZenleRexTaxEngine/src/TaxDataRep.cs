using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// The data of one return: a DataSet built from the engine's Schema.txt resource. Tables marked
	/// multi-row hold one row per slip or entry and start empty; the others always have row 0.
	/// Rows of the tables the code reads through typed rows are of the nested row classes.
	/// </summary>
	public class TaxDataRep : DataSet
	{
		const string MultiKey = "MultiRow";
		static List<KeyValuePair<string, string[]>> schema;
		// Tables by name: the DataSet's own lookup by name is slow under Mono, and a return has some 200 tables.
		readonly Dictionary<string, DataTable> byName = new Dictionary<string, DataTable>(StringComparer.Ordinal);

		public TaxDataRep()
		{
			DataSetName = "TaxDataRep";
			foreach (KeyValuePair<string, string[]> t in Schema)
			{
				bool multi = t.Key.EndsWith("*");
				DataTable tab = NewTable(multi ? t.Key.Substring(0, t.Key.Length - 1) : t.Key);
				foreach (string col in t.Value)
				{
					int i = col.IndexOf('/');
					tab.Columns.Add(i < 0 ? col : col.Substring(0, i), ColumnType(i < 0 ? "T" : col.Substring(i + 1)));
				}
				AddTable(tab, multi);
			}
		}

		/// <summary>
		/// The schema lines, "Name[*]" and the "column[/type]" entries, read once.
		/// </summary>
		static List<KeyValuePair<string, string[]>> Schema
		{
			get
			{
				if (schema == null)
				{
					List<KeyValuePair<string, string[]>> list = new List<KeyValuePair<string, string[]>>();
					List<string> cols = null;
					using (Stream s = typeof(TaxDataRep).Assembly.GetManifestResourceStream("ZenleRexTaxEngine.Schema.txt"))
					using (StreamReader rd = new StreamReader(s))
					{
						string line;
						while ((line = rd.ReadLine()) != null)
						{
							if (line.Length == 0  ||  line.StartsWith("#"))
							{
								continue;
							}
							string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
							if (parts[0] != "+")
							{
								cols = new List<string>();
								list.Add(new KeyValuePair<string, string[]>(parts[0], null));
							}
							for (int i = 1; i < parts.Length; i++)
							{
								cols.Add(parts[i]);
							}
							list[list.Count - 1] = new KeyValuePair<string, string[]>(list[list.Count - 1].Key, cols.ToArray());
						}
					}
					schema = list;
				}
				return schema;
			}
		}

		static Type ColumnType(string code)
		{
			return code == "$" ? typeof(double) : code == "i" ? typeof(int) : typeof(string);
		}

		/// <summary>
		/// A table of the given name; typed for the tables the code reads through typed rows.
		/// </summary>
		static DataTable NewTable(string name)
		{
			switch (name)
			{
			case "UserFederalTax": return new TypedTable<UserFederalTaxRow>(name);
			case "UserTaxResult": return new TypedTable<UserTaxResultRow>(name);
			case "UserSchedule9": return new TypedTable<UserSchedule9Row>(name);
			case "T1032": return new TypedTable<T1032Row>(name);
			case "Dependant": return new TypedTable<DependantRow>(name);
			case "DependExp": return new TypedTable<DependExpRow>(name);
			case "FS12": return new TypedTable<FS12Row>(name);
			case "FS12Att": return new TypedTable<FS12AttRow>(name);
			default: return new DataTable(name);
			}
		}

		void AddTable(DataTable tab, bool multi)
		{
			tab.ExtendedProperties[MultiKey] = multi;
			Tables.Add(tab);
			if (!multi)
			{
				tab.Rows.Add(tab.NewRow());
			}
		}

		/// <summary>
		/// True for tables that hold one row per slip or entry.
		/// </summary>
		public static bool IsMulti(DataTable tab)
		{
			return tab != null  &&  tab.ExtendedProperties[MultiKey] is bool  &&  (bool)tab.ExtendedProperties[MultiKey];
		}

		/// <summary>
		/// The table of that name, or null: Tables[name], remembered while it stays in this DataSet.
		/// </summary>
		public DataTable Table(string name)
		{
			DataTable tab;
			if (!byName.TryGetValue(name, out tab)  ||  tab.DataSet != this)
			{
				tab = Tables[name];
				if (tab != null)
				{
					byName[name] = tab;
				}
			}
			return tab;
		}

		/// <summary>
		/// The table, created when the schema lacks it (multi-row when <paramref name="multi"/>).
		/// </summary>
		internal DataTable EnsureTable(string name, bool multi)
		{
			DataTable tab = Table(name);
			if (tab == null)
			{
				tab = NewTable(name);
				AddTable(tab, multi);
			}
			return tab;
		}

		/// <summary>
		/// The column, added on first use when the code builds its name at run time: an amount for a
		/// numeric value, text otherwise.
		/// </summary>
		internal static DataColumn EnsureColumn(DataTable tab, string name, object value)
		{
			DataColumn col = tab.Columns[name];
			if (col == null)
			{
				bool num = value is double  ||  value is int  ||  value is float  ||  value is decimal  ||  value is long;
				col = tab.Columns.Add(name, num ? typeof(double) : typeof(string));
			}
			return col;
		}

		public DataTable T4 { get { return Tables["T4"]; } }
		public DataTable FS12 { get { return Tables["FS12"]; } }
		public DataTable FS12Att { get { return Tables["FS12Att"]; } }
		public DataTable T1013 { get { return Tables["T1013"]; } }
		public DataTable DependExp { get { return Tables["DependExp"]; } }

		/// <summary>
		/// A table whose rows are of a typed row class.
		/// </summary>
		public class TypedTable<TRow> : DataTable where TRow : DataRow
		{
			public TypedTable()
			{
			}

			public TypedTable(string name) : base(name)
			{
			}

			protected override Type GetRowType()
			{
				return typeof(TRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return (DataRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
					null, new object[] { builder }, null);
			}
		}

		/// <summary>
		/// Base of the typed rows: numeric and text access by column name.
		/// </summary>
		public class TypedRow : DataRow
		{
			protected internal TypedRow(DataRowBuilder rb) : base(rb)
			{
			}

			protected double Dbl(string col)
			{
				object v = this[col];
				return v == DBNull.Value ? 0.0 : Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
			}

			protected string Str(string col)
			{
				object v = this[col];
				return v == DBNull.Value ? string.Empty : v.ToString();
			}

			protected bool Null(string col)
			{
				return IsNull(col);
			}
		}

		public class UserFederalTaxRow : TypedRow
		{
			protected internal UserFederalTaxRow(DataRowBuilder rb) : base(rb) { }
			public double Line330 { get { return Dbl("Line330"); } set { this["Line330"] = value; } }
			public double Line330_A { get { return Dbl("Line330_A"); } set { this["Line330_A"] = value; } }
			public double Line330_A2 { get { return Dbl("Line330_A2"); } set { this["Line330_A2"] = value; } }
			public double Line330_FS { get { return Dbl("Line330_FS"); } set { this["Line330_FS"] = value; } }
			public double Line330_M { get { return Dbl("Line330_M"); } set { this["Line330_M"] = value; } }
			public double Line330_M2 { get { return Dbl("Line330_M2"); } set { this["Line330_M2"] = value; } }
			public double Line330_O { get { return Dbl("Line330_O"); } set { this["Line330_O"] = value; } }
			public double Line330_TF { get { return Dbl("Line330_TF"); } set { this["Line330_TF"] = value; } }
			public double Line330_TP { get { return Dbl("Line330_TP"); } set { this["Line330_TP"] = value; } }
			public double Line330_V { get { return Dbl("Line330_V"); } set { this["Line330_V"] = value; } }
			public double Line330_V2 { get { return Dbl("Line330_V2"); } set { this["Line330_V2"] = value; } }
		}

		public class UserTaxResultRow : TypedRow
		{
			protected internal UserTaxResultRow(DataRowBuilder rb) : base(rb) { }
			public double Line484 { get { return Dbl("Line484"); } set { this["Line484"] = value; } }
			public double Line485 { get { return Dbl("Line485"); } set { this["Line485"] = value; } }
		}

		public class UserSchedule9Row : TypedRow
		{
			protected internal UserSchedule9Row(DataRowBuilder rb) : base(rb) { }
			public double Claim { get { return Dbl("Claim"); } set { this["Claim"] = value; } }
			public double FromLastY { get { return Dbl("FromLastY"); } set { this["FromLastY"] = value; } }
			public double FromSp { get { return Dbl("FromSp"); } set { this["FromSp"] = value; } }
			public double ToNextY { get { return Dbl("ToNextY"); } set { this["ToNextY"] = value; } }
			public double ToSp { get { return Dbl("ToSp"); } set { this["ToSp"] = value; } }
		}

		public class T1032Row : TypedRow
		{
			protected internal T1032Row(DataRowBuilder rb) : base(rb) { }
			public double L6804 { get { return Dbl("L6804"); } set { this["L6804"] = value; } }
			public double L_C { get { return Dbl("L_C"); } set { this["L_C"] = value; } }
			public double L_E { get { return Dbl("L_E"); } set { this["L_E"] = value; } }
			public string L_E_1 { get { return Str("L_E_1"); } set { this["L_E_1"] = value; } }
			public bool IsL_E_1Null() { return Null("L_E_1"); }
		}

		public class DependantRow : TypedRow
		{
			protected internal DependantRow(DataRowBuilder rb) : base(rb) { }
			public string fname { get { return Str("fname"); } set { this["fname"] = value; } }
			public string lname { get { return Str("lname"); } set { this["lname"] = value; } }
			public string child { get { return Str("child"); } set { this["child"] = value; } }
			public string dob { get { return Str("dob"); } set { this["dob"] = value; } }
			public bool IschildNull() { return Null("child"); }
			public bool IsdobNull() { return Null("dob"); }
		}

		public class DependExpRow : TypedRow
		{
			protected internal DependExpRow(DataRowBuilder rb) : base(rb) { }
			public double exp { get { return Dbl("exp"); } set { this["exp"] = value; } }
			public bool IsexpNull() { return Null("exp"); }
		}

		public class FS12Row : TypedRow
		{
			protected internal FS12Row(DataRowBuilder rb) : base(rb) { }
			public double Line2 { get { return Dbl("Line2"); } set { this["Line2"] = value; } }
			public double Line4 { get { return Dbl("Line4"); } set { this["Line4"] = value; } }
			public double Line5 { get { return Dbl("Line5"); } set { this["Line5"] = value; } }
		}

		public class FS12AttRow : TypedRow
		{
			protected internal FS12AttRow(DataRowBuilder rb) : base(rb) { }
			public int Seq { get { return (int)Dbl("Seq"); } set { this["Seq"] = value; } }
			public bool IsSeqNull() { return Null("Seq"); }
		}
	}
}
