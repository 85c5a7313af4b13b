using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// The open returns, the current one, the form language, the product flags and the events
	/// the UI subscribes to. While no return is open, <see cref="CurrentEngineManager"/> is a
	/// blank return with ID -1, so reads never fail.
	/// </summary>
	public static class TaxApplication
	{
		public delegate void ProcessEndProcessingEventHandler(object sender);
		public delegate void ProcessStartLoadingEventHandler(object sender, string filename);
		public delegate void ProcessEndLoadingEventHandler(object sender);
		public delegate void ProcessErrorEventHandler(object sender, string msg, TaxEngineSeverity sev);
		public delegate void ProcessChangeFormEventHandler(object sender, string toForm);
		public delegate void RefreshLinkedReturnsEventHandler(object sender);

		/// <summary>
		/// After a recalculation: forms reload their values.
		/// </summary>
		public static event ProcessEndProcessingEventHandler ProcessEndProcessing;
		public static event ProcessStartLoadingEventHandler ProcessStartLoading;
		public static event ProcessEndLoadingEventHandler ProcessEndLoading;
		/// <summary>
		/// A message for the user, already in the current language.
		/// </summary>
		public static event ProcessErrorEventHandler ProcessError;
		/// <summary>
		/// The UI is asked to show a form.
		/// </summary>
		public static event ProcessChangeFormEventHandler ProcessChangeForm;
		public static event RefreshLinkedReturnsEventHandler RefreshLinkedReturnsToStart;
		public static event RefreshLinkedReturnsEventHandler RefreshLinkedReturnsEnd;

		/// <summary>
		/// Language of the forms and messages, from UserInfo.Language of the current return.
		/// </summary>
		public static TaxFormLanguage taxFormLanguage = TaxFormLanguage.English;
		public static ProductVersionType ProductVersion = ProductVersionType.Plus;
		public static bool IsProductVersionNetfile = true;
		public static EfileSettings EfileSettings = new EfileSettings();

		static List<TaxEngineManager> returns = new List<TaxEngineManager>();
		static TaxEngineManager blank;
		static TaxEngineManager current;
		static int nextId;

		internal static List<TaxEngineManager> Returns
		{
			get { return returns; }
		}

		/// <summary>
		/// The current return; the blank one (ID -1) when none is open.
		/// </summary>
		public static TaxEngineManager CurrentEngineManager
		{
			get { return current ?? Blank; }
		}

		/// <summary>
		/// The blank return (ID -1) that stands for no return.
		/// </summary>
		internal static TaxEngineManager Blank
		{
			get
			{
				if (blank == null)
				{
					blank = new TaxEngineManager(-1);
				}
				return blank;
			}
		}

		/// <summary>
		/// The form language as an int, cast to TaxFormLanguage for drawing.
		/// </summary>
		public static int FormLanguage
		{
			get { return (int)taxFormLanguage; }
			set { taxFormLanguage = (TaxFormLanguage)value; }
		}

		public static bool SuspendUI { get; set; }

		/// <summary>
		/// Sets the language from a UserInfo.Language value ("English" or "Francais").
		/// </summary>
		internal static void SetLanguage(string lang)
		{
			taxFormLanguage = lang.StartsWith("Fr", StringComparison.OrdinalIgnoreCase) ? TaxFormLanguage.French : TaxFormLanguage.English;
		}

		/// <summary>
		/// Adds an empty return to the open ones.
		/// </summary>
		internal static TaxEngineManager CreateReturn()
		{
			TaxEngineManager e = new TaxEngineManager(nextId++);
			returns.Add(e);
			return e;
		}

		/// <summary>
		/// Opens an empty return and makes it current.
		/// </summary>
		public static TaxEngineManager NewReturn(bool makeCurrent)
		{
			TaxEngineManager e = CreateReturn();
			current = e;
			return e;
		}

		/// <summary>
		/// Opens the return stored in a file under the user's SIN; its id. It becomes current
		/// through <see cref="Activate"/>.
		/// </summary>
		public static int Load(SQLiteDbDriver db, UserId user)
		{
			if (ProcessStartLoading != null)
			{
				ProcessStartLoading(null, db.FilePath);
			}
			TaxEngineManager e = CreateReturn();
			try
			{
				e.Load(db, user.SIN);
			}
			catch
			{
				returns.Remove(e);
				throw;
			}
			finally
			{
				if (ProcessEndLoading != null)
				{
					ProcessEndLoading(null);
				}
			}
			return e.ID;
		}

		/// <summary>
		/// Makes the open return with this SIN current and takes its language.
		/// </summary>
		public static void Activate(int sin)
		{
			TaxEngineManager e = Engine(sin);
			if (e != null)
			{
				current = e;
				SetLanguage(e.GetString("UserInfo", "Language"));
			}
		}

		/// <summary>
		/// The open return with this SIN, or null.
		/// </summary>
		public static TaxEngineManager Engine(int sin)
		{
			return returns.Find(e => e.SIN == sin);
		}

		/// <summary>
		/// The open return with this id, or null.
		/// </summary>
		public static TaxEngineManager EngineForId(int retId)
		{
			return retId == -1 ? null : returns.Find(e => e.ID == retId);
		}

		public static void RemoveReturnById(int retId)
		{
			TaxEngineManager e = EngineForId(retId);
			if (e != null)
			{
				e.Close();
			}
		}

		/// <summary>
		/// Takes a closed return out; the first one left becomes current.
		/// </summary>
		internal static void Remove(TaxEngineManager e)
		{
			returns.Remove(e);
			if (current == e)
			{
				current = returns.Count > 0 ? returns[0] : null;
			}
		}

		/// <summary>
		/// Fills the list of dependants (T778List) of the current return.
		/// </summary>
		public static void InitListOfdependants()
		{
			InitListOfdependants(CurrentEngineManager);
		}

		/// <summary>
		/// Fills T778List, the names the pick lists offer, from the Dependant table.
		/// </summary>
		public static void InitListOfdependants(TaxEngineManager engMgr)
		{
			System.Data.DataTable list = engMgr.FindTable("T778List");
			if (list == null)
			{
				return;
			}
			list.Rows.Clear();
			for (int i = 0; i < engMgr.RowCount("Dependant"); i++)
			{
				list.Rows.Add(engMgr.GetString("Dependant", "fname", i), engMgr.GetString("Dependant", "lname", i));
			}
		}

		/// <summary>
		/// The recent return files, most recent first, as "title|path".
		/// </summary>
		public static StringCollection RecentReturns
		{
			get
			{
				StringCollection col = new StringCollection();
				string s = ApplicationStorage.GetProperty("RecentReturns");
				if (!string.IsNullOrEmpty(s))
				{
					col.AddRange(s.Split('\n'));
				}
				return col;
			}
		}

		internal static void AddRecentReturn(string title, string path)
		{
			List<string> list = new List<string>();
			list.Add(title + "|" + path);
			foreach (string s in RecentReturns)
			{
				if (!s.EndsWith("|" + path)  &&  list.Count < 10)
				{
					list.Add(s);
				}
			}
			ApplicationStorage.SetProperty("RecentReturns", string.Join("\n", list.ToArray()));
		}

		internal static void RaiseEndProcessing(object sender)
		{
			if (ProcessEndProcessing != null)
			{
				ProcessEndProcessing(sender);
			}
		}

		internal static void RaiseRefreshLinked(object sender, bool start)
		{
			RefreshLinkedReturnsEventHandler h = start ? RefreshLinkedReturnsToStart : RefreshLinkedReturnsEnd;
			if (h != null)
			{
				h(sender);
			}
		}

		internal static void RaiseError(object sender, string msg, TaxEngineSeverity sev)
		{
			if (ProcessError != null)
			{
				ProcessError(sender, msg, sev);
			}
		}

		internal static void RaiseChangeForm(object sender, string form)
		{
			if (ProcessChangeForm != null)
			{
				ProcessChangeForm(sender, form);
			}
		}
	}
}
