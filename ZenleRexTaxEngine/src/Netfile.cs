using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// NETFILE and the 2D barcode: the checks that stop a return from being filed, the return's data
	/// as the barcode and the NETFILE service carry them, and the transmission to the service.
	/// The data are plain text, one "key,value" line each: the identification (SIN, LNAME, FNAME,
	/// INIT, DOB, LANG, MS, ADDR, CITY, PROV, PC, RES, SPSIN) then the T1 lines by number
	/// (non-zero ones, and always 150, 236, 260, 435 and 484 or 485). A Québec resident's TP-1 goes
	/// to Revenu Québec's service the same way: "TP1,year", the identification, then the TP_D lines
	/// (non-zero ones, and always 199, 275, 299, 450 and 474 or 475).
	/// </summary>
	public partial class TaxProcessor
	{
		/// <summary>
		/// The setting holding the NETFILE service's address.
		/// </summary>
		public const string NetfileUrlKey = "NetfileUrl";

		/// <summary>
		/// The setting holding the address of Revenu Québec's service, which takes the TP-1.
		/// </summary>
		public const string NetfileQCUrlKey = "NetfileQCUrl";

		/// <summary>
		/// The table of the NETFILE-only lines, present between ProcessNetfileOnlyLines and PostProcessNetfile.
		/// </summary>
		public const string NetfileOnlyTable = "NetfileOnly";

		static readonly string[] t1Tables = { "UserIncome", "UserNetIncome", "UserTaxableIncome", "UserFederalTax", "UserNetFederalTax", "UserTaxResult" };
		static readonly int[] shownLines = { 150, 236, 260, 435 };
		static readonly string[] tp1Tables = { "TP_D" };
		static readonly int[] tp1ShownLines = { 199, 275, 299, 450 };
		int netfileDepth;

		/// <summary>
		/// The address of the NETFILE service (the stand-in on this machine unless the setting says otherwise).
		/// </summary>
		public static string NetfileUrl
		{
			get { return ApplicationStorage.GetProperty(NetfileUrlKey) ?? "http://127.0.0.1:8413/"; }
		}

		/// <summary>
		/// The address of Revenu Québec's service (the stand-in's TP-1 path on this machine unless the setting says otherwise).
		/// </summary>
		public static string NetfileQCUrl
		{
			get { return ApplicationStorage.GetProperty(NetfileQCUrlKey) ?? "http://127.0.0.1:8413/tp1/"; }
		}

		static bool Fr
		{
			get { return TaxEngineNLS.IsFrensh; }
		}

		/// <summary>
		/// Adds the lines only NETFILE and the barcode need (table NetfileOnly: tax year, province
		/// codes, language and marital-status codes); <see cref="PostProcessNetfile"/> removes them.
		/// Calls nest: the lines go with the last PostProcessNetfile.
		/// </summary>
		public virtual void ProcessNetfileOnlyLines()
		{
			if (engine == null  ||  netfileDepth++ > 0)
			{
				return;
			}
			DataTable tab = new DataTable(NetfileOnlyTable);
			foreach (string c in new string[] { "Year", "Prov", "MailProv", "Lang", "MS" })
			{
				tab.Columns.Add(c, typeof(string));
			}
			string lang = Str("Language");
			tab.Rows.Add(TaxEngineManager.TAX_YEARST, ProvSymbol, engine.ProvicialSymbol(Str("ProvTerr")),
				lang.StartsWith("F", StringComparison.OrdinalIgnoreCase) ? "F" : "E", Str("MaritalStatus"));
			if (engine.DataCache.Tables.Contains(NetfileOnlyTable))
			{
				engine.DataCache.Tables.Remove(NetfileOnlyTable);
			}
			engine.DataCache.Tables.Add(tab);
		}

		public virtual void PostProcessNetfile()
		{
			if (engine == null  ||  netfileDepth == 0  ||  --netfileDepth > 0)
			{
				return;
			}
			if (engine.DataCache.Tables.Contains(NetfileOnlyTable))
			{
				engine.DataCache.Tables.Remove(NetfileOnlyTable);
			}
		}

		string Str(string col)
		{
			return engine.GetString("UserInfo", col).Trim();
		}

		/// <summary>
		/// The SIN as its nine digits ("" when there is none).
		/// </summary>
		string SinText(string col)
		{
			int sin = engine.GetInt("UserInfo", col);
			return sin <= 0 ? string.Empty : sin.ToString("000000000");
		}

		/// <summary>
		/// True for nine digits whose Luhn sum is a multiple of 10.
		/// </summary>
		public static bool IsValidSin(string sin)
		{
			if (sin == null  ||  !Regex.IsMatch(sin, "^[0-9]{9}$")  ||  sin == "000000000")
			{
				return false;
			}
			int sum = 0;
			for (int i = 0; i < 9; i++)
			{
				int d = (sin[i] - '0') * (i % 2 == 1 ? 2 : 1);
				sum += d > 9 ? d - 9 : d;
			}
			return sum % 10 == 0;
		}

		static bool IsDate(string s)
		{
			DateTime d;
			return DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)  &&  d.Year <= TaxEngineManager.TAX_YEAR;
		}

		/// <summary>
		/// The errors that stop the return from being filed by NETFILE (or its barcode from being printed).
		/// </summary>
		public virtual StringCollection ValidateForNetfile(bool isQuebec)
		{
			StringCollection err = new StringCollection();
			if (engine == null)
			{
				return err;
			}
			string sin = SinText("SIN");
			if (sin.Length == 0)
			{
				err.Add(Fr ? "Le numéro d'assurance sociale manque." : "The social insurance number is missing.");
			}
			else if (!IsValidSin(sin))
			{
				err.Add(Fr ? "Le numéro d'assurance sociale " + sin + " n'est pas valide." : "The social insurance number " + sin + " is not valid.");
			}
			Need(err, Str("FirstName"), "Le prénom manque.", "The first name is missing.");
			Need(err, Str("LastName"), "Le nom de famille manque.", "The last name is missing.");
			string dob = Str("DateOfBirth");
			if (dob.Length == 0)
			{
				err.Add(Fr ? "La date de naissance manque." : "The date of birth is missing.");
			}
			else if (!IsDate(dob))
			{
				err.Add(Fr ? "La date de naissance n'est pas valide." : "The date of birth is not valid.");
			}
			Need(err, Str("StreetName") + Str("PoBox") + Str("RR"), "L'adresse manque.", "The mailing address is missing.");
			Need(err, Str("City"), "La ville manque.", "The city is missing.");
			Need(err, engine.ProvicialSymbol(Str("ProvTerr")), "La province de l'adresse manque.", "The province of the mailing address is missing.");
			string pc = Str("PostalCode").Replace(" ", "").ToUpperInvariant();
			if (pc.Length == 0)
			{
				err.Add(Fr ? "Le code postal manque." : "The postal code is missing.");
			}
			else if (!Regex.IsMatch(pc, "^[A-Z][0-9][A-Z][0-9][A-Z][0-9]$"))
			{
				err.Add(Fr ? "Le code postal " + pc + " n'est pas valide." : "The postal code " + pc + " is not valid.");
			}
			Need(err, ProvSymbol, "La province de résidence au 31 décembre manque.", "The province of residence on December 31 is missing.");
			if (isQuebec != (ProvSymbol == "QC")  &&  ProvSymbol.Length > 0)
			{
				err.Add(Fr ? "La province de résidence a changé; ouvrez la déclaration de nouveau." : "The province of residence changed; open the return again.");
			}
			if (IsMaried)
			{
				string sp = SinText("SpouseSIN");
				if (sp.Length > 0  &&  !IsValidSin(sp))
				{
					err.Add(Fr ? "Le NAS de l'époux ou du conjoint " + sp + " n'est pas valide." : "The spouse's SIN " + sp + " is not valid.");
				}
			}
			return err;
		}

		static void Need(StringCollection err, string value, string fr, string en)
		{
			if (value.Length == 0)
			{
				err.Add(Fr ? fr : en);
			}
		}

		/// <summary>
		/// What the return may lack without stopping the filing.
		/// </summary>
		public virtual StringCollection GetNetfileWarnings()
		{
			StringCollection warn = new StringCollection();
			if (engine == null)
			{
				return warn;
			}
			if (engine.GetValue("UserIncome", "Line150") == 0.0)
			{
				warn.Add(Fr ? "Aucun revenu n'est déclaré (ligne 150)." : "No income is reported (line 150).");
			}
			if (Str("Confirmation").Length > 4)
			{
				warn.Add(Fr ? "La déclaration a déjà été transmise (confirmation " + Str("Confirmation") + ")." : "The return was already filed (confirmation " + Str("Confirmation") + ").");
			}
			return warn;
		}

		static string Amount(double v)
		{
			return v.ToString("0.00", CultureInfo.InvariantCulture);
		}

		static string Clean(string s)
		{
			return s.Replace(",", " ").Replace("\n", " ").Replace("\r", "").Trim();
		}

		/// <summary>
		/// The return's data as the NETFILE service takes them and the 2D barcode carries them
		/// (with <paramref name="tp1"/> the TP-1's, as Revenu Québec's service takes them).
		/// </summary>
		public virtual string GenNetfileData(bool tp1 = false)
		{
			if (engine == null)
			{
				return string.Empty;
			}
			ProcessNetfileOnlyLines();
			try
			{
				StringBuilder b = new StringBuilder();
				b.Append(tp1 ? "TP1," : "T1,").Append(engine.GetString(NetfileOnlyTable, "Year")).Append('\n');
				string addr = (Str("AptNumb").Length > 0 ? Str("AptNumb") + "-" : "") + Str("StreetNumb") + " " + Str("StreetName");
				if (Str("PoBox").Length > 0)
				{
					addr += " PO Box " + Str("PoBox");
				}
				if (Str("RR").Length > 0)
				{
					addr += " RR " + Str("RR");
				}
				string[] id = { "SIN", SinText("SIN"), "LNAME", Str("LastName"), "FNAME", Str("FirstName"), "INIT", Str("Initial"),
					"DOB", Str("DateOfBirth"), "LANG", engine.GetString(NetfileOnlyTable, "Lang"), "MS", engine.GetString(NetfileOnlyTable, "MS"),
					"ADDR", addr, "CITY", Str("City"), "PROV", engine.GetString(NetfileOnlyTable, "MailProv"),
					"PC", Str("PostalCode").Replace(" ", "").ToUpperInvariant(), "RES", engine.GetString(NetfileOnlyTable, "Prov"),
					"SPSIN", IsMaried ? SinText("SpouseSIN") : "" };
				for (int i = 0; i < id.Length; i += 2)
				{
					if (Clean(id[i + 1]).Length > 0)
					{
						b.Append(id[i]).Append(',').Append(Clean(id[i + 1])).Append('\n');
					}
				}
				int[] shown = tp1 ? tp1ShownLines : shownLines;
				int refundLine = tp1 ? 474 : 484;
				bool refund = engine.GetValue(tp1 ? "TP_D" : "UserTaxResult", "Line" + (refundLine + 1)) == 0.0;
				SortedDictionary<int, double> lines = new SortedDictionary<int, double>();
				foreach (string t in tp1 ? tp1Tables : t1Tables)
				{
					DataTable tab = engine.DataCache.Table(t);
					if (tab == null)
					{
						continue;
					}
					foreach (DataColumn c in tab.Columns)
					{
						Match m = Regex.Match(c.ColumnName, "^Line([0-9]{3})$");
						if (!m.Success)
						{
							continue;
						}
						int line = int.Parse(m.Groups[1].Value);
						double v = engine.GetValue(t, c.ColumnName);
						if (!lines.ContainsKey(line)  &&  (v != 0.0  ||  Array.IndexOf(shown, line) >= 0  ||  line == (refund ? refundLine : refundLine + 1)))
						{
							lines[line] = v;
						}
					}
				}
				foreach (KeyValuePair<int, double> l in lines)
				{
					b.Append(l.Key).Append(',').Append(Amount(l.Value)).Append('\n');
				}
				return b.ToString();
			}
			finally
			{
				PostProcessNetfile();
			}
		}

		public virtual string GenBarCodeData()
		{
			return GenNetfileData();
		}

		/// <summary>
		/// The data of the supplementary barcodes: with <paramref name="first"/> the provincial lines
		/// (ProvNetFile mapping, by field code), else the NETFILE fields of the return's forms.
		/// </summary>
		public virtual string GenBarCodeDataForSFD(bool first)
		{
			StringBuilder b = new StringBuilder();
			if (engine == null)
			{
				return string.Empty;
			}
			if (first)
			{
				foreach (DataRow r in GetProvNetFileTable().Rows)
				{
					double v = engine.GetValue(r["Table"].ToString(), r["Col"].ToString());
					if (v != 0.0)
					{
						b.Append(r["Field"]).Append(',').Append(Amount(v)).Append('\n');
					}
				}
				return b.ToString();
			}
			foreach (string t in new string[] { "Netfile", "NETFILE" })
			{
				DataTable tab = engine.DataCache.Table(t);
				for (int i = 0; tab != null  &&  i < tab.Columns.Count; i++)
				{
					string v = Clean(engine.GetString(t, tab.Columns[i].ColumnName));
					if (v.Length > 0  &&  v != "0"  &&  v != "No")
					{
						b.Append(tab.Columns[i].ColumnName.TrimStart('L')).Append(',').Append(v).Append('\n');
					}
				}
			}
			return b.ToString();
		}

		/// <summary>
		/// 0, 1 (provincial lines) or 2 (and the forms' NETFILE fields) supplementary barcodes.
		/// </summary>
		public virtual int SFDBarCodeCount
		{
			get
			{
				if (engine == null)
				{
					return 0;
				}
				if (GenBarCodeDataForSFD(false).Length > 0)
				{
					return 2;
				}
				return GenBarCodeDataForSFD(true).Length > 0 ? 1 : 0;
			}
		}

		/// <summary>
		/// True when the return can carry a 2D barcode: it passes the NETFILE checks and its data fit two symbols.
		/// </summary>
		public virtual bool canGenBarCode()
		{
			if (engine == null  ||  ValidateForNetfile(ProvSymbol == "QC").Count > 0)
			{
				return false;
			}
			return GenBarCodeData().Length < 1336;
		}

		/// <summary>
		/// Sends the return to the NETFILE service at <paramref name="url"/> (with <paramref name="tp1"/> the
		/// TP-1 to Revenu Québec's service). On acceptance the confirmation number and time go to
		/// UserInfo.Confirmation / FileTmDt (the TP-1's to EfileInfo.ConfirmQC / FileTimeQC) and no error is
		/// answered; otherwise the service's errors (or why it could not be reached) and nothing is stored.
		/// </summary>
		public virtual StringCollection TransmitNetfile(string url, bool tp1 = false)
		{
			StringCollection err = new StringCollection();
			string answer;
			try
			{
				using (WebClient wc = new WebClient())
				{
					wc.Encoding = Encoding.UTF8;
					wc.Headers[HttpRequestHeader.ContentType] = "text/plain; charset=utf-8";
					answer = wc.UploadString(url, GenNetfileData(tp1));
				}
			}
			catch (WebException ex)
			{
				err.Add((Fr ? "Le service NETFILE (" + url + ") ne répond pas: " : "The NETFILE service (" + url + ") cannot be reached: ") + ex.Message);
				return err;
			}
			string[] lines = answer.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length > 0  &&  lines[0].StartsWith("OK "))
			{
				engine.SetData(tp1 ? "EfileInfo" : "UserInfo", tp1 ? "ConfirmQC" : "Confirmation", lines[0].Substring(3).Trim());
				engine.SetData(tp1 ? "EfileInfo" : "UserInfo", tp1 ? "FileTimeQC" : "FileTmDt", DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
				return err;
			}
			for (int i = 1; i < lines.Length; i++)
			{
				err.Add(lines[i]);
			}
			if (err.Count == 0)
			{
				err.Add(Fr ? "Réponse inattendue du service NETFILE." : "Unexpected answer from the NETFILE service.");
			}
			return err;
		}
	}
}
