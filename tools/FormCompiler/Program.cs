using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace FormCompiler
{
	/// <summary>
	/// Turns the plain-text form layouts (forms/&lt;Folder&gt;/*.txt) into the binary .tfd files the
	/// program loads. Each component is filled by its own Read from a named-value reader and saved
	/// through TaxComponentCollection.SaveToFile, so the files are what the components themselves
	/// write. Usage: FormCompiler &lt;forms folder&gt; &lt;output Support/Forms folder&gt;.
	///
	/// A layout file holds one component a line; "#" starts a comment:
	///   Page W H fed|prov|clear [landscape]      world size and background (default 1275 1650)
	///   Title "English" "French"                 the two title labels at the top
	///   Label X,Y "text" [size=14] [bold] [lang=E|F]
	///   Input X,Y Table.Column [ft=in|out|comp|link|none] [link=KEY] [fn=..]   amount line
	///   Text X,Y Table.Column [w=300] [fn=Date|NUM|..] [right]                text field
	///   Check X,Y Table.Column name=VALUE        writes VALUE when checked, "###" when cleared
	///   Button X,Y "English" ["French"] link=KEY [Table.Column] [fn=..]
	///   Line X,Y X2,Y2   Rect X,Y X2,Y2
	///   Link X,Y "text" link=KEY fn=Link [URL=address]   a text link to a form (or a web address)
	///   Group ROLE|Table.Column ... End          a TaxFormCRAPrintElm holding the lines between
	///   Amt Y "label" Table.Column ..., Field Y "label" Table.Column ..., YesNo Y "label" Table.Column
	///                                            a row: label at the left, then an amount line
	///                                            (x 1050), a text field (x 420) or boxes Yes and No;
	///   PLine Y "label" Table.Column             the same as Amt, printed, in a Group bound to the column
	///   Include Folder/name                      the lines of another layout (forms/Folder/name.txt)
	/// row=N gives a field of a multi-row table its row (plus the page's row when printed).
	/// Any other key=value is handed to Read under that name (e.g. MaxLength=9, OPTS=9).
	/// list.txt in a folder names blank titled pages, one a line: "file.tfd | English | French".
	/// </summary>
	public static class Program
	{
		static string root;
		static readonly Dictionary<string, Func<TaxFormComponent>> Types = new Dictionary<string, Func<TaxFormComponent>> {
			{ "Label", () => new TaxFormLabel() }, { "Input", () => new TaxFormInputLine() },
			{ "Text", () => new TaxFormText() }, { "Check", () => new CheckBox() },
			{ "Button", () => new TaxFormButton() }, { "Line", () => new TaxFormLine() },
			{ "Rect", () => new TaxFormRectangle() }, { "Date", () => new TaxFormDate() },
			{ "Cells", () => new TaxFormCells() }, { "SIN", () => new TaxFormSIN() },
			{ "Image", () => new TaxFormImage() }, { "Clear", () => new TaxFormClearArea() }, { "Link", () => new TaxFormLink() } };

		static readonly string[] FieldTypes = { "", "in", "out", "none", "any", "comp", "link", "insl", "linkonly" };

		public static int Main(string[] args)
		{
			int n = 0, errors = 0;
			root = args[0];
			foreach (string dir in Directory.GetDirectories(args[0]))
			{
				if (Path.GetFileName(dir).StartsWith("_")) continue; // parts that layouts include
				string folder = Path.GetFileName(dir), outDir = Path.Combine(args[1], folder);
				Directory.CreateDirectory(outDir);
				var pages = new Dictionary<string, List<string>>();
				string list = Path.Combine(dir, "list.txt");
				if (File.Exists(list))
					foreach (string l in File.ReadAllLines(list))
					{
						string[] p = l.Split('|');
						if (p.Length == 3 && !l.StartsWith("#"))
							pages[Path.GetFileNameWithoutExtension(p[0].Trim())] = new List<string> { "Title \"" + p[1].Trim() + "\" \"" + p[2].Trim() + "\"" };
					}
				foreach (string f in Directory.GetFiles(dir, "*.txt"))
					if (f != list)
						pages[Path.GetFileNameWithoutExtension(f)] = new List<string>(File.ReadAllLines(f));
				var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (var pg in pages)
				{
					// A name that differs from another only by case (T2125p2, T2125P2) goes to a
					// folder of its own, as build tools take such names for the same file.
					string file = Path.Combine(seen.Add(pg.Key) ? outDir : Path.Combine(args[1], "_case", folder), pg.Key + ".tfd");
					try
					{
						Directory.CreateDirectory(Path.GetDirectoryName(file));
						Compile(folder, pg.Key, pg.Value).SaveToFile(file);
						n++;
					}
					catch (Exception ex)
					{
						Console.Error.WriteLine(folder + "/" + pg.Key + ": " + ex.Message);
						File.Delete(file);
						errors++;
					}
				}
			}
			Console.WriteLine("FormCompiler: " + n + " layouts written to " + args[1]);
			return errors == 0 ? 0 : 1;
		}

		static TaxComponentWinCollection Compile(string folder, string name, List<string> lines)
		{
			// The T1 pages, summaries and federal schedules of a province's folder are federal forms.
			bool fed = folder == "Federal" || Regex.IsMatch(name, "^(T1Gen|5005-|summary)");
			var col = new TaxComponentWinCollection(fed, 1275, 1650);
			List<TaxFormComponent> group = null;
			string role = null;
			foreach (string line in Expand(lines))
			{
				if (line.Length == 0 || line.StartsWith("#")) continue;
				var v = Parse(line, out string type, out List<string> texts, out List<string> points);
				if (type == "Page")
				{
					string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					col = new TaxComponentWinCollection(p[3] == "fed", int.Parse(p[1]), int.Parse(p[2]));
					col.IsTransparent = p[3] == "clear";
					col.IsLandscape = line.EndsWith("landscape");
				}
				else if (type == "Title")
				{
					col.Add(Make("Label", "Label 60,60 size=24 bold lang=E \"" + texts[0] + "\""));
					col.Add(Make("Label", "Label 60,60 size=24 bold lang=F \"" + (texts.Count > 1 ? texts[1] : texts[0]) + "\""));
				}
				else if (type == "Group")
				{
					group = new List<TaxFormComponent>();
					role = line.Substring(5).Trim();
				}
				else if (type == "End")
				{
					var sel = new TaxComponentWinCollection();
					foreach (var c in group) { sel.Add(c); col.Add(c); }
					var elm = new TaxFormCRAPrintElm(sel);
					int dot = role.IndexOf('.');
					elm.TableName = dot < 0 ? role : role.Substring(0, dot);
					elm.ColumName = dot < 0 ? "" : role.Substring(dot + 1);
					col.Add(elm);
					group = null;
				}
				else
				{
					var c = Make(type, line);
					if (group != null) group.Add(c); else col.Add(c);
				}
			}
			return col;
		}

		/// <summary>
		/// The shorthand rows: "Amt Y "label" Table.Column ..." is a label and an amount line on one
		/// row, "Field" the same with a text field, "YesNo" a label and two check boxes Yes and No.
		/// </summary>
		static IEnumerable<string> Expand(List<string> lines)
		{
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.StartsWith("Include "))
				{
					foreach (string l in Expand(new List<string>(File.ReadAllLines(Path.Combine(root, line.Substring(8).Trim() + ".txt")))))
						yield return l;
					continue;
				}
				Match m = Regex.Match(line, "^(Amt|Field|YesNo|PLine) (\\d+) (\"[^\"]*\") ?(.*)$");
				if (!m.Success) { yield return line; continue; }
				string y = m.Groups[2].Value, rest = m.Groups[4].Value;
				if (m.Groups[1].Value == "PLine") yield return "Group " + rest.Split(' ')[0];
				yield return "Label 60," + y + " " + m.Groups[3].Value;
				if (m.Groups[1].Value == "Amt") yield return "Input 1050," + y + " " + rest;
				else if (m.Groups[1].Value == "PLine") { yield return "Input 1050," + y + " ft=out " + rest; yield return "End"; }
				else if (m.Groups[1].Value == "Field") yield return "Text 420," + y + " " + rest;
				else
				{
					yield return "Check 900," + y + " name=Yes " + rest;
					yield return "Label 925," + y + " \"Yes / Oui\"";
					yield return "Check 1050," + y + " name=No " + rest;
					yield return "Label 1075," + y + " \"No / Non\"";
				}
			}
		}

		static TaxFormComponent Make(string type, string line)
		{
			if (!Types.ContainsKey(type)) throw new Exception("unknown component: " + line);
			var c = Types[type]();
			try { c.Read(new TextReader(Parse(line, out type, out _, out _))); }
			catch (NullReferenceException) { } // controls that ask an engine for their value; all fields are read by then
			return c;
		}

		/// <summary>
		/// Splits a line into the values its component's Read asks for, under their Read names.
		/// </summary>
		static Dictionary<string, string> Parse(string line, out string type, out List<string> texts, out List<string> points)
		{
			var v = new Dictionary<string, string>();
			texts = new List<string>();
			points = new List<string>();
			var flags = new List<string>();
			type = null;
			foreach (Match m in Regex.Matches(line, "(\\w+)=\"([^\"]*)\"|\"([^\"]*)\"|(\\S+)"))
			{
				string t = m.Groups[4].Value;
				if (m.Groups[1].Success) v[m.Groups[1].Value] = m.Groups[2].Value;
				else if (m.Groups[3].Success) texts.Add(m.Groups[3].Value);
				else if (type == null) type = t;
				else if (t.Contains("=")) v[t.Substring(0, t.IndexOf('='))] = t.Substring(t.IndexOf('=') + 1);
				else if (Regex.IsMatch(t, "^-?[\\d.]+,-?[\\d.]+$")) points.Add(t);
				else if (Regex.IsMatch(t, "^[A-Za-z]\\w*\\.\\w+$")) { v["TableName"] = t.Split('.')[0]; v["ColumnName"] = t.Split('.')[1]; }
				else flags.Add(t);
			}
			string w = Get(v, "w"), h = Get(v, "h"), size = Get(v, "size");
			bool bold = flags.Contains("bold"), input = type == "Input";
			var d = new Dictionary<string, string> {
				{ "Color", "" }, { "Language", Get(v, "lang") ?? "B" }, { "FontFamily", "Arial" }, { "IsBold", bold ? "1" : "0" },
				{ "IsItalic", "0" }, { "Size", size ?? "14" }, { "FontSize", size ?? "12" }, { "RoundCorner", "N" },
				{ "Width", w ?? (type == "Text" ? "300" : type == "Button" ? "110" : type == "Check" ? "18" : type == "Line" || type == "Rect" ? "1" : "145") },
				{ "Height", h ?? (type == "Check" ? "18" : type == "Button" ? "24" : "23") },
				{ "DecimalPoint", "110" }, { "TextAttr1", ((flags.Contains("right") ? 4 : 2) | (bold ? 1 : 0)).ToString() },
				{ "TextAttr2", "0" }, { "MaxLength", "0" }, { "x_off", "0" }, { "OPTS", "0" }, { "FormType", "" },
				{ "Name", Get(v, "name") ?? "" }, { "FunctionName", Get(v, "fn") ?? "" }, { "Link", Get(v, "link") ?? "" },
				{ "Label", texts.Count > 0 ? texts[0] : "" }, { "TextEn", texts.Count > 0 ? texts[0] : "" },
				{ "TextFr", texts.Count > 1 ? texts[1] : texts.Count > 0 ? texts[0] : "" } };
			// Fields default to typed input, or to a linked field when they name a link. Write keeps
			// the binding, link and field type only of a component with a table or a function name,
			// so a button without a table gets the function name "Link".
			string ft = Get(v, "ft") ?? (d["Link"].Length > 0 && type != "Button" ? "link" : type == "Button" ? "any" : "in");
			d["FieldType"] = Array.IndexOf(FieldTypes, ft).ToString();
			if (type == "Button" && !v.ContainsKey("TableName") && d["FunctionName"].Length == 0) d["FunctionName"] = "Link";
			if (points.Count > 0) foreach (string k in new[] { "Origin", "Location", "Pt1", "Point1" }) d[k] = points[0];
			if (points.Count > 1) foreach (string k in new[] { "Pt2", "Point2" }) d[k] = points[1];
			foreach (var kv in v) d[kv.Key] = kv.Value;
			d["Header"] = (((d.ContainsKey("TableName") && d["TableName"].Length > 0) || d["FunctionName"].Length > 0 ? 1 : 0)
				| (v.ContainsKey("row") ? 2 | int.Parse(v["row"]) << 4 : 0)).ToString(); // row=N: the component's row id
			return d;
		}

		static string Get(Dictionary<string, string> v, string k)
		{
			return v.TryGetValue(k, out string s) ? s : null;
		}

		/// <summary>
		/// TaxFormBaseCheckBox.ToString gives "TaxFormBaseCheckBox", a name GetId does not know, so
		/// a check box could not be saved; this one gives the name GetId maps to id 6.
		/// </summary>
		class CheckBox : TaxFormCheckBox
		{
			public override string ToString() { return "TaxFormCheckBox"; }
		}

		/// <summary>
		/// Answers each Read call from the values of one text line, by name; missing names give an
		/// empty string or zero.
		/// </summary>
		class TextReader : TaxFormWriterReader
		{
			readonly Dictionary<string, string> v;
			public TextReader(Dictionary<string, string> values) { v = values; }
			string S(string n) { return v.TryGetValue(n, out string s) ? s : ""; }
			float F(string s) { return s.Length == 0 ? 0f : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
			public override string ReadString(string name) { return S(name); }
			public override float ReadFloat(string name) { return F(S(name)); }
			public override int ReadInt(string name) { return (int)F(S(name)); }
			public override byte ReadByte(string name) { return (byte)F(S(name)); }
			public override STPointF ReadPointF(string name)
			{
				string[] p = (S(name).Length > 0 ? S(name) : "0,0").Split(',');
				return new STPointF(F(p[0]), F(p[1]));
			}
			public override STPoint ReadPoint(string name) { return ReadPointF(name).PT; }
			public override int GetNewFormId(string name) { return ReadInt(name); }
			public override void NewForm(byte id) { }
			public override void EndForm() { }
			public override void StartHeader() { }
			public override void EndHeader() { }
			public override void Write(string name, string val) { }
			public override void Write(string name, float val) { }
			public override void Write(string name, int val) { }
			public override void Write(string name, STPoint val) { }
			public override void Write(string name, STPointF val) { }
			public override void Write(string name, byte val) { }
			public override void Flush() { }
			public override void Close() { }
		}
	}
}
