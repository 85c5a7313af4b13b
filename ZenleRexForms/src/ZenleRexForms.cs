/*
 * Describes tax forms as sets of page-layout files and manages their tabs. A ZenleRexForm holds a
 * form's file list, engine row, descriptions and load state, and ZenleRexForms builds TaxFormPage
 * objects and tab pages for it through the page collection. Subclasses supply the form table
 * through AllForms; adding a form creates its pages, registers this object as the tab's callback,
 * and tags the tab with the form. Tab callbacks record the active form in the static currentId and
 * redo the layout when the scale factor changes, while engine events reload the active form's
 * pages after processing unless a load is in progress. StudioTaxProvForms adds provincial form
 * tracking, barcode touch-ups and condensed print tables, and Dispose unhooks the static engine
 * events.
 */
using System;
using System.IO;
using System.Collections.Generic;	
using System.Collections.Specialized;
using System.Data;
using System.Drawing;

using ZenleRex.TaxEngine;
using ZenleRex.Graphics;			

namespace ZenleRex.Forms
{
	public class ZenleRexForm
	{
		/// <summary>
		/// Builds a single-file form: simple is true, so AddForms and AddForm build it through
		/// AddSimpleForm with one page. row starts at -1 and is passed unchanged to TaxFormPage.
		/// </summary>
		public ZenleRexForm(int id, string name, string formFile, string enDesc, string frDesc, bool optional)
		{
			this._id = id;
			this.name = name;
			this.simple = true;
 			this.bloaded = false;
			this.changed = false;
			this.frDesc = frDesc;
			this.enDesc = enDesc;
			this.optional = optional;
			this.formFiles = new string[1];
			this.formFiles[0] = formFile;
			this.tps = new TaxFormPage[1];
			this.row = -1;
			this._currentScale = 0f;
		}

		/// <summary>
		/// Builds a two-file form, handled as multi-page through AddMultiForm, with row -1.
		/// </summary>
		public ZenleRexForm(int id, string name, string formFile1,string formFile2, string enDesc, string frDesc, bool optional)
		{
			this._id = id;
			this.name = name;
			this.formFiles = new string[2];
			this.tps = new TaxFormPage[2];
			this.formFiles[0] = formFile1;
			this.formFiles[1] = formFile2;
			this.simple = false;
			this.bloaded = false;
			this.changed = false;
			this.frDesc = frDesc;
			this.enDesc = enDesc;
			this.optional = optional;
			this.row = -1;
			this._currentScale = 0f;
		}

		/// <summary>
		/// Keeps a reference to the given array rather than a copy and sizes tps to match.
		/// Instances built from one static array, as the fishing form is, therefore share it, and
		/// the TaxForms setter writes into that shared array.
		/// </summary>
		public ZenleRexForm(int id, string name, int row, string[] fFiles, string enDesc, string frDesc, bool optional)
		{
			this._id = id;
			this.name = name;
			this.formFiles = fFiles;
			this.tps = new TaxFormPage[fFiles.Length];
			this.simple = false;
			this.bloaded = false;
			this.changed = false;
			this.frDesc = frDesc;
			this.enDesc = enDesc;
			this.optional = optional;
			this.row = row;
			this._currentScale = 0f;
		}

		/// <summary>
		/// Leaves formFiles and tps null. The S5 form assigns both through TpsFiles right after
		/// this constructor, and any other caller must do the same before the form is added,
		/// printed or disposed.
		/// </summary>
		public ZenleRexForm(int id, string name, int row, string enDesc, string frDesc, bool optional)
		{
			this._id = id;
			this.name = name;
			this.simple = false;
			this.bloaded = false;
			this.changed = false;
			this.frDesc = frDesc;
			this.enDesc = enDesc;
			this.optional = optional;
			this.row = row;
			this._currentScale = 0f;
		}

		public ZenleRexForm(int id, string name, string formFile, string enDesc, string frDesc)
			: this(id, name, formFile, enDesc, frDesc, false)
		{
		}

		public ZenleRexForm(int id, string name, int row, string[] fFiles, string enDesc, string frDesc)
			: this(id, name, row, fFiles, enDesc, frDesc, false)
		{
		}


		/// <summary>
		/// Holds the ID of the form whose tab was last entered or repainted. ProcessEndProcessing
		/// reloads only the pages of that form.
		/// </summary>
		public	static		int currentId;
		public	string		name;
		private	bool bloaded;
		public	bool changed;
		public	bool simple;
		public	bool optional;
		public	string frDesc;
		public	string enDesc;
		public string[] formFiles;
		public int row;
		/// <summary>
		/// Once the form is loaded, slot i holds the page built from formFiles[i].
		/// </summary>
		public TaxFormPage[] tps; //to store all the forms included in one tab.
		private int _id;

		/// <summary>
		/// Replaces the file list and allocates a new, empty tps array of the same length, so pages
		/// built earlier are no longer referenced by the form.
		/// </summary>
		protected string[] TpsFiles
		{
			set
			{
				formFiles = value;
				tps = new TaxFormPage[formFiles.Length];
			}
		}


		/// <summary>
		/// Overwrites file names in place only when the new array has the same length; a mismatch
		/// is silently ignored, and tps is left as it was. For example, ReplaceFedForms gives FS6
		/// two files, which takes effect only if FS6 was built with two.
		/// </summary>
		public string[] TaxForms
		{
			set
			{
				if (formFiles.Length != value.Length)
				{
					return;
				}
				for (int i = 0; i < value.Length; ++i)
				{
					formFiles[i] = value[i];
				}
			}
		}

		public int ID
		{
			get { return this._id; }
		}

		/// <summary>
		/// Setting loaded to false also zeroes the cached scale. The next Reset then redoes the
		/// layout instead of returning early on an equal scale.
		/// </summary>
		public bool loaded
		{
			get { return bloaded; }
			set
			{
				bloaded = value;
				if (!bloaded) _currentScale = 0f;
			}
		}

		/// <summary>
		/// Takes the English text when the app language is English and the French text otherwise,
		/// then returns what follows the first colon with leading spaces trimmed. For example,
		/// "Schedule3(attach.): Capital Gains (or Losses)" gives "Capital Gains (or Losses)", and
		/// text without a colon is returned whole.
		/// </summary>
		public string Desc
		{
			get 
			{
				string desc;

				if (TaxApplication.taxFormLanguage == TaxFormLanguage.English)
					desc = enDesc;
				else
					desc = frDesc;

				if (desc.IndexOf(":") == -1)
					return desc;

				return desc.Substring(desc.IndexOf(":")+1).TrimStart(new char [] {' '});
			}
		}

		/// <summary>
		/// Returns the part before the first colon and is used as the tab caption; the example
		/// above gives "Schedule3(attach.)".
		/// </summary>
		public string ShortDesc
		{
			get 
			{
				string desc;
				if (TaxApplication.taxFormLanguage == TaxFormLanguage.English)
					desc = enDesc;
				else
					desc = frDesc;
				if (desc.IndexOf(":") == -1)
					return desc;

				return desc.Substring(0, desc.IndexOf(":"));
			}
		}

		/// <summary>
		/// Holds the last scale applied by Reset, which compares it with the current scale to skip
		/// a redundant layout. Setting loaded to false resets it to 0.
		/// </summary>
		private float _currentScale;

		public float CurrentScale
		{
			get { return _currentScale; }
			set { _currentScale = value; }
		}

		/// <summary>
		/// Appends every file name to col and returns a parallel array holding the engine row each
		/// page prints with. Overrides change which files and rows are printed.
		/// </summary>
		public virtual int[] AddPrintForms(StringCollection col)
		{
			int [] pages = new int[formFiles.GetLength(0)];
			int i = 0;
			foreach(string s  in formFiles)
			{
				col.Add(s);
				pages[i++] = this.row;
			}
			return pages;
		}
	}


	public abstract class ZenleRexForms : TabPageCallbackInterface
	{
		protected TabPageColInterface pageCol;

		protected int deviceWidth;
		protected int deviceHeight;
		protected string tfdFileRepository;
        /// <summary>
        /// Is true between ProcessStartLoading and ProcessEndLoading, and keeps
        /// ProcessEndProcessing from reloading pages while a file loads.
        /// </summary>
        private bool isLoading;

		public abstract void FormAdded(string name);

		public abstract void FormRemoved(string name);

		public abstract ZenleRexForm[] AllForms
		{
			get;
		}

		/// <summary>
		/// Subscribes to static TaxApplication events, which keep a reference to this object until
		/// Dispose unsubscribes. Pages are built through the taxEngine property rather than the
		/// argument passed here.
		/// </summary>
		public ZenleRexForms(TaxEngineManager taxEngine, TabPageColInterface pages, int deviceWidth, int deviceHeight)
		{
			this.pageCol = pages;
			this.deviceWidth = deviceWidth;
			this.deviceHeight = deviceHeight;
			this.isLoading = false;
			// Points to the Forms directory under the install directory; every page path is this
			// prefix followed by a form file name such as "Federal\\t2121p1.tfd".
			this.tfdFileRepository = ApplicationStorage.InstallDir +
				"Support" + sep + "Forms" + sep;

			TaxApplication.ProcessEndProcessing += 
				new TaxApplication.ProcessEndProcessingEventHandler(this.taxEngine_ProcessEndProcessing);
			TaxApplication.ProcessStartLoading +=
				new TaxApplication.ProcessStartLoadingEventHandler(this.taxEngine_ProcessStartLoading);
			TaxApplication.ProcessEndLoading +=
				new TaxApplication.ProcessEndLoadingEventHandler(this.taxEngine_ProcessEndLoading);

        }

		/// <summary>
		/// Leaves pageCol null and the device size at 0, and subscribes to no events. Members that
		/// add, remove or lay out tabs need the other constructor.
		/// </summary>
		public ZenleRexForms()
		{
			this.isLoading = false;
			this.tfdFileRepository = ApplicationStorage.InstallDir +
				"Support" + sep + "Forms" + sep;
		}


		/// <summary>
		/// Is read on every use, so pages and lookups use whichever engine manager is current at
		/// that moment.
		/// </summary>
		protected TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}

		/// <summary>
		/// Marks every non-null form unloaded, which also clears its cached scale, without touching
		/// tabs or pages.
		/// </summary>
		public void InitForms()
		{
			ZenleRexForm[] forms  = AllForms;
			foreach(ZenleRexForm frm in forms)
			{
				if (frm != null)
				{
					frm.loaded = false;
				}
			}
		}

		/// <summary>
		/// Returns early for a loaded form, so a repeated call does not create a second tab.
		/// Otherwise it builds one page (page index 0) from formFiles[0] and wraps it in a tab
		/// captioned with ShortDesc and named by the form name, the key that Get, Remove and
		/// FormAdded use.
		/// </summary>
		private void AddSimpleForm(int idx)
		{
			ZenleRexForm theForm = AllForms[idx];
			if (theForm.loaded)
			{
				return;
			}

			int row = theForm.row;
			TaxFormPage tp = new TaxFormPage(taxEngine , row, 
				deviceWidth, deviceHeight, 0, this.tfdFileRepository +
				theForm.formFiles[0], true);

			TabPageInterface tpPanel = pageCol.CreatePage(theForm.ShortDesc, tp);
			tpPanel.InitCallBack(this);
			tpPanel.Name = theForm.name;

			pageCol.Add(tpPanel);
			tpPanel.Selected = true;
			FormAdded(tpPanel.Name);

			// Stores and tags the form only after the tab has been added and selected. OnEnter and
			// OnRepaint find the form through the tab's Tag and return early while it is null.
			theForm.tps[0] = tp;
			theForm.loaded = true;
			tpPanel.Tag = theForm;
			tp.Tag = theForm;
		}

		/// <summary>
		/// Builds one page per file, passing the file's index as the page number, and hands the
		/// whole array to a single tab. Pages are reloaded only after the tab joins the collection,
		/// and unlike the simple path only the tab gets the form as Tag.
		/// </summary>
		private void AddMultiForm(int idx)
		{
			ZenleRexForm theForm = AllForms[idx];
			if (theForm.loaded)
			{
				return;
			}

			int length = theForm.formFiles.GetLength(0);
			int count;
			for (count = 0; count < length; ++count)
			{
				int row = theForm.row;

				theForm.tps[count] = new TaxFormPage(taxEngine , row, 
					deviceWidth, deviceHeight, count, 
					tfdFileRepository + theForm.formFiles[count], true);
			}


			TabPageInterface tp = pageCol.CreatePage(theForm.ShortDesc, theForm.tps);
			tp.InitCallBack(this);
			tp.Name = theForm.name;

			pageCol.Add(tp);

			for (int i = 0; i < length; ++i)
			{
				theForm.tps[i].Reload();
			}

			tp.Selected = true;
			FormAdded(tp.Name);

			theForm.loaded = true;
			tp.Tag = theForm;
		}


		/// <summary>
		/// Opens tabs, in AllForms order, for every non-null form that is neither optional nor
		/// loaded. Optional forms open only through AddForm or GoToForms.
		/// </summary>
		public virtual void AddForms()
		{
			ZenleRexForm[] forms = this.AllForms;
			for(int i = 0; i < forms.Length; ++i)
			{
				if ((forms[i] != null) && (!forms[i].optional) && (!forms[i].loaded))
				{
					if (forms[i].simple)
					{
						this.AddSimpleForm(i);
					}
					else
				{
						this.AddMultiForm(i);
				}
				}
			}
		}

		/// <summary>
		/// Opens the first form whose name matches exactly and is not yet loaded; when there is
		/// none, nothing happens.
		/// </summary>
		public void AddForm(string frm)
		{
			ZenleRexForm[] forms = AllForms;
			for(int i = 0; i < forms.Length; ++i)
			{
				if ((forms[i] != null) && frm.Equals(forms[i].name) && (!forms[i].loaded))
				{
					if (forms[i].simple)
					{
						this.AddSimpleForm(i);
					}
					else
					{
						this.AddMultiForm(i);
					}
					break;
				}
			}
		}

		public void PrintForm(System.Drawing.Graphics grph, string frm, int paperWidth, int paperHeight)
		{
			string fileName = string.Empty;
			int row = 0;
			ZenleRexForm [] forms = this.AllForms;
			foreach (ZenleRexForm form in forms)
			{
                if (frm.Equals(form.name))
                {
                    for (int i = 0; i < form.formFiles.Length; ++i)
                    {
                        fileName = form.formFiles[i];
                        row = form.row;
                        if (fileName.Length != 0)
                        {
                            TaxFormPage page = new TaxFormPage(taxEngine, row, paperWidth, paperHeight,
                                0, this.tfdFileRepository + fileName, true);

                            throw new Exception("x,y offsets not provided for printing");
                        }
                    }
                }
			}
		}
	
		/// <summary>
		/// Acts only if the page collection actually removed a tab with that name. Every form with
		/// that name is then marked unloaded so AddForm can open it again, and FormRemoved is
		/// called once.
		/// </summary>
		public void RemoveForm(string frm)
		{
			if (pageCol.Remove(frm))
			{
				ZenleRexForm[] forms = AllForms;
				for(int i = 0; i < forms.Length; ++i)
				{
                    if ((forms[i] != null) && (forms[i].name.Equals(frm)))
                    {
						forms[i].loaded = false;
					}
				}

                FormRemoved(frm);
			}
		}

		/// <summary>
		/// Searches linearly and returns the first non-null form with exactly that name, or null.
		/// </summary>
		public ZenleRexForm FindForm(string name)
		{
			ZenleRexForm[] forms = AllForms;
			for(int i = 0; i < forms.Length; ++i)
			{
				if ((forms[i] != null) && (forms[i].name.Equals(name)))
				{
					return forms[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Selects the tab if one is already open. Otherwise, if any form has that name, it is
		/// opened, selected and reported through added; true means the name was known, false that
		/// no form has it.
		/// </summary>
		public virtual bool GoToForms(string toForm, out bool added)
		{
			added = false;
			TabPageInterface tpPanel = pageCol.Get(toForm);
			if (tpPanel != null)
			{
				tpPanel.Selected = true;
				return true;
			}

			ZenleRexForm[] forms = AllForms;
			for(int i = 0; i < forms.Length; ++i)
			{
				if ((forms[i] != null) && forms[i].name.Equals(toForm))
				{
					this.AddForm(toForm);
					added = true;
					tpPanel = pageCol.Get(toForm);
					if (tpPanel != null)
					{
						tpPanel.Selected = true;
					}

					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Does nothing when there is no page collection or it holds no pages.
        /// </summary>
        public virtual void UpdateLanguage(bool isFrensh)
        {
            if ((pageCol == null) || (pageCol.Count == 0)) return;
            pageCol.UpdateLanguage(isFrensh);
        }

		public virtual StringCollection PrintForms
		{
			get
			{
				return new StringCollection();
			}
		}

		public virtual StringCollection GetPrintForms(TaxProcessor processor) 
		{
			return PrintForms;
		}

		/// <summary>
		/// Must be overridden; the base version throws, as does BuildCondensedPrintForms, which
		/// StudioTaxProvForms overrides.
		/// </summary>
		public virtual StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
		{
			throw new ApplicationException("Need to override this functions");
		}

		public virtual StringCollection GetRecordPrintForms(TaxProcessor processor)
		{
			return new StringCollection();
		}

		public virtual void BuildCondensedPrintForms(TaxProcessor processor, ZenleRexDynamicFormMgr frm)
		{
			throw new ApplicationException("Need to override this functions");
		}

		/// <summary>
		/// Runs when the engine finishes processing. It is skipped while a file is loading or the
		/// UI is suspended, and when the sender is an engine manager other than the current one; a
		/// sender that is not an engine manager still passes. Only the loaded form whose ID equals
		/// currentId has its pages reloaded.
		/// </summary>
		private void taxEngine_ProcessEndProcessing(object sender)
		{
            if ((this.isLoading) || (TaxApplication.SuspendUI)) return;

            TaxEngineManager engine = sender as TaxEngineManager;
            if ((engine != null) && (engine != TaxApplication.CurrentEngineManager)) return;

			ZenleRexForm[] forms = AllForms;
			foreach(ZenleRexForm f in forms)
			{
				if ((f == null) || 
					(ZenleRexForm.currentId != f.ID) ||
					(!f.loaded))
					continue;

				if (f.tps != null)
				{
					for (int i = 0; i < f.tps.Length; ++i)
					{
						f.tps[i].Reload();
					}
				}
			}
		}

        private void taxEngine_ProcessEndLoading(object sender)
        {
            this.isLoading = false;
        }

        /// <summary>
        /// Pairs with taxEngine_ProcessEndLoading to bracket a file load, so that engine processing
        /// during the load causes no page reloads.
        /// </summary>
        private void taxEngine_ProcessStartLoading(object sender, string filename)
        {
            this.isLoading = true;
        }

		/// <summary>
		/// Tab callback: marks the tab's form as current, reloads all its pages so they show
		/// current engine values, then redoes the layout if the scale has changed. Tabs without a
		/// form in Tag are ignored.
		/// </summary>
		public void OnEnter(object sender)
		{
			TabPageInterface tpPanel = sender as TabPageInterface;
			if (tpPanel == null) return;
			ZenleRexForm f = tpPanel.Tag as ZenleRexForm;
			if (f == null) return;

			ZenleRexForm.currentId = f.ID;
			for (int i = 0; i < f.tps.Length; ++i)
			{
				f.tps[i].Reload();
			}
			
			this.Reset(f, tpPanel);
		}

		/// <summary>
		/// Handles focus exactly like entering the tab, including the reload.
		/// </summary>
		public void OnGotFocus(object sender)
		{
			this.OnEnter(sender);
		}

		/// <summary>
		/// Removing a newly created delegate works because delegate equality compares target and
		/// method, so this undoes the constructor's subscriptions. Then it disposes the pages of
		/// forms still marked loaded, skipping empty slots.
		/// </summary>
		public void Dispose()
		{
			TaxApplication.ProcessEndProcessing -= 
				new TaxApplication.ProcessEndProcessingEventHandler(this.taxEngine_ProcessEndProcessing);
			TaxApplication.ProcessStartLoading -=
				new TaxApplication.ProcessStartLoadingEventHandler(this.taxEngine_ProcessStartLoading);
			TaxApplication.ProcessEndLoading -=
				new TaxApplication.ProcessEndLoadingEventHandler(this.taxEngine_ProcessEndLoading);

			ZenleRexForm[] forms = this.AllForms;
			foreach(ZenleRexForm frm in forms)
			{
				if ((frm != null) && (frm.loaded) &&
					(frm.tps != null))
				{
					for (int i = 0; i < frm.tps.Length; ++i)
					{
						if (frm.tps[i] != null)
							frm.tps[i].Dispose();
					}
				}
			}
		}

		/// <summary>
		/// ScaleFactor is a percentage, so 150 gives 1.5, and an unchanged scale returns at once.
		/// Pages are stacked vertically with a 20-pixel gap: with deviceHeight 1000 and scale 1.5,
		/// height is 1500, and page i sits at y = 1520 * i with size (width + 20, 1520). PreReset
		/// and Reset bracket the moves on the tab.
		/// </summary>
		private void Reset(ZenleRexForm frm, TabPageInterface tpPanel)
		{
			float SCALE_FACTOR = TaxFormComponent.ScaleFactor/100f;
			if (frm.CurrentScale == SCALE_FACTOR)
				return;
			frm.CurrentScale = SCALE_FACTOR;

			tpPanel.PreReset();

			int height = (int)(deviceHeight * SCALE_FACTOR);
			int width = (int)(deviceWidth *  SCALE_FACTOR);
			for(int i = 0; i < frm.tps.Length; ++i)
			{
				frm.tps[i].Location = new Point(0, (height + 20) * i);
				frm.tps[i].Size = new Size(width + 20, height + 20);
			}

			tpPanel.Reset();
		}

		/// <summary>
		/// Works like OnEnter but without reloading pages: it marks the form current and redoes the
		/// layout only if the scale changed.
		/// </summary>
		public void OnRepaint(object sender)
		{
            TabPageInterface tpPanel = sender as TabPageInterface;
            if (tpPanel == null) return;
            ZenleRexForm f = tpPanel.Tag as ZenleRexForm;
            if (f == null) return;
            ZenleRexForm.currentId = f.ID;
			this.Reset(f, tpPanel);
		}

		/// <summary>
		/// Unboxing needs the exact boxed type, so only a boxed double or int converts. Anything
		/// else, including null, a float or a long, is written to debug output and yields 0.
		/// </summary>
		protected double ToDbl(object val)
		{
			try
			{
				return (double)val;
			}
			catch(Exception e)
			{
                System.Diagnostics.Debug.WriteLine(e.Message);
			}

			try
			{
				return (int)val;

			}
			catch(Exception e)
			{
				System.Diagnostics.Debug.WriteLine(e.Message);
			}

			return 0;
		}

		/// <summary>
		/// Converts whatever GetData returns through its text, parsed by double.TryParse under the
		/// current culture. Unparsable text and magnitudes below 0.0099 both give 0.0; for example,
		/// a value of 0.004 returns 0.
		/// </summary>
		protected double GetValue(string tableName, string columnName)
		{
            double dbl = 0.0;

            if (!double.TryParse(taxEngine.GetData(tableName, columnName).ToString(), out dbl))
                return 0.0;

            if (Zero(dbl))
                return 0.0;

			return dbl;
		}
		
		/// <summary>
		/// Treats values strictly between -0.0099 and 0.0099 as zero, so 0.009 counts as zero and
		/// 0.01 does not; Nzero below is its exact complement.
		/// </summary>
		protected bool Zero(double val)
		{
			return (val > -0.0099 && val < 0.0099);
		}

		protected bool Nzero(double val)
		{
			return !(val > -0.0099 && val < 0.0099);
		}

		/// <summary>
		/// Returns an empty string for any exception from the lookup or from ToString, for example
		/// a null result.
		/// </summary>
		protected string GetString(string tableName, string columnName)
		{
			try
			{
				return taxEngine.GetData(tableName, columnName).ToString();
			}
			catch(Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns an empty string when the column is missing, because the indexer throws; a DBNull
		/// value also gives empty text through its ToString.
		/// </summary>
		protected string GetString(DataRow row, string columnName)
		{
			try
			{
				return row[columnName].ToString();
			}
			catch(Exception)
			{
			}
			return string.Empty;
		}
        
        private static char sep = Path.DirectorySeparatorChar;
	}

    /// <summary>
    /// Marks a page region between pt1 and pt2 for TouchUpPage. The three-argument constructor
    /// makes a region shifted vertically by off; the two-argument one makes a region to delete,
    /// with y_off 0.
    /// </summary>
    public struct BarCodeSpace
    {
        public BarCodeSpace(STPoint p1, STPoint p2, int off)
        {
            this.pt1 = p1;
            this.pt2 = p2;
            this.y_off = off;
            this.Delete = false;
        }

        public BarCodeSpace(STPoint p1, STPoint p2)
        {
            this.pt1 = p1;
            this.pt2 = p2;
            this.y_off = 0;
            this.Delete = true;
        }

        public STPoint pt1;
        public STPoint pt2;
        public float y_off;
        public bool Delete;
    }

    /// <summary>
    /// Records each provincial form opened or closed with the engine through FormAdded and
    /// FormRemoved, and AddForms reopens the recorded list.
    /// </summary>
    public abstract class StudioTaxProvForms : ZenleRexForms
    {
        protected bool PrintAll;

        public StudioTaxProvForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) :
                base(taxEngine, tabG, deviceWidth, deviceHeight)
        {
            this.PrintAll = false;
        }

        public override void FormAdded(string name)
        {
            this.taxEngine.AddProvForm(name);
        }

        /// <summary>
        /// These page file paths are relative to the forms directory and virtual, so subclasses can
        /// point them at other files.
        /// </summary>
        public virtual string T1P1
        {
            get { return "Federal\\T1GenP1.tfd"; }
        }

        public virtual string T1P2
        {
            get { return "Federal\\T1GenP2.tfd"; }
        }

        public virtual string T1P3
        {
            get { return "Federal\\T1GenP3.tfd"; }
        }

        public virtual string T1P4
        {
            get { return "Federal\\T1GenP4.tfd"; }
        }

		public virtual string T1PD2
		{
			get { return "Federal\\T1GenPD2.tfd"; }
		}

		public virtual string T1PD3
		{
			get { return "Federal\\T1GenPD3.tfd"; }
		}


        /// <summary>
        /// Swaps the file lists of FS6 and FS13 when those forms exist. Through the TaxForms
        /// setter, a list whose length differs from the form's current list is ignored.
        /// </summary>
        public virtual void ReplaceFedForms(ZenleRexForms forms)
        {
            ZenleRexForm frm = forms.FindForm("FS6");
            if (frm != null)
            {
                frm.TaxForms = new string[] { "Federal\\5000-s6-p1.tfd", 
											  "Federal\\5000-s6-p2.tfd" };
            }

            frm = forms.FindForm("FS13");
            if (frm != null)
            {
                frm.TaxForms = new string[] { "Federal\\5000-s13.tfd" };
            }
        }

        /// <summary>
        /// Gives three delete regions for T1 page 1 when printing condensed; the non-condensed
        /// variant below keeps only the first region.
        /// </summary>
        public virtual BarCodeSpace[] BarCodeOffsetP1
        {
            get
            {
                BarCodeSpace[] bars = new BarCodeSpace[3];
                STPoint p1 = new STPoint(46,965);
                STPoint p2 = new STPoint(1260,1400);
                bars[0] = new BarCodeSpace(p1, p2);

                p1 = new STPoint(56,35);
                p2 = new STPoint(1223,137);
                bars[1] = new BarCodeSpace(p1, p2);

                p1 = new STPoint(51, 592);
                p2 = new STPoint(675, 967);
                bars[2] = new BarCodeSpace(p1, p2);
                return bars;

            }
        }

        public virtual BarCodeSpace[] BarCodeOffsetP1_nocond
        {
            get
            {
                BarCodeSpace[] bars = new BarCodeSpace[1];
                STPoint p1 = new STPoint(46, 965);
                STPoint p2 = new STPoint(1260, 1400);
                bars[0] = new BarCodeSpace(p1, p2);
                return bars;

            }
        }

        /// <summary>
        /// Combines one delete region with four regions moved by ShiftY using the listed offsets.
        /// </summary>
        public virtual BarCodeSpace[] BarCodeOffsetP3
        {
            get
            {
                BarCodeSpace[] bars = new BarCodeSpace[5];
                // Tiff image line
                // Schedule image(the scanned image at the top)
                STPoint p1 = new STPoint(42, 28);
                STPoint p2 = new STPoint(796, 162);
                bars[0] = new BarCodeSpace(p1, p2);

                // box 52, 53
                p1 = new STPoint(32, 1070);
                p2 = new STPoint(1279, 1465);
                int off = 25;
                bars[1] = new BarCodeSpace(p1, p2, off);

                // box 50 , 51
                p1 = new STPoint(32, 1021);
                p2 = new STPoint(440, 1095);
                off = 25;
                bars[2] = new BarCodeSpace(p1, p2, off);

                // box 54
                p1 = new STPoint(42, 150);
                p2 = new STPoint(1279, 1053);
                off = -100;
                bars[3] = new BarCodeSpace(p1, p2, off);

                // box 55
                p1 = new STPoint(32, 1007);
                p2 = new STPoint(1232, 1590);
                off = -75;
                bars[4] = new BarCodeSpace(p1, p2, off);

                return bars;
            }
        }

        /// <summary>
        /// Matches the page name by substring, checked in the order P1, P3, P4, so only the first
        /// matching branch runs. P1 deletes or shifts its barcode regions (three when condensed,
        /// one otherwise), and when condensed it also appends T1RC.tfd to the page. P3 and P4
        /// replace label text at a fixed point, with P4 getting "3" when condensed and "5"
        /// otherwise.
        /// </summary>
        public virtual void TouchUpPage(string pageName, TaxFormPage pt, bool isCondensed)
        {
            if (pageName.IndexOf("T1GenP1") != -1)
            {
                BarCodeSpace[] bars = this.BarCodeOffsetP1;
                if (isCondensed == false)
                    bars = this.BarCodeOffsetP1_nocond;
                for (int i = 0; i < bars.Length; ++i)
                {
                    if (bars[i].Delete)
                    {
                        pt.DeleteWhithin(bars[i].pt1, bars[i].pt2);
                    }
                    else
                    {
                        pt.ShiftY(bars[i].pt1, bars[i].pt2, bars[i].y_off);
                    }
                }

                if (isCondensed == true)
                {
                    pt.AppendList(ApplicationStorage.InstallDir + "Support\\Forms\\Federal\\T1RC.tfd");
                }
            }
            else if (pageName.IndexOf("T1GenP3") != -1)
            {
                pt.SubstLabel(new Point(1190, 48), "3", "4");
            }
            else if (pageName.IndexOf("T1GenP4") != -1)
            {
                if (isCondensed == true)
                {
                    pt.SubstLabel(new Point(1190, 47), "4", "3");
                }
                else
                {
                    pt.SubstLabel(new Point(1190, 47), "4", "5");
                }

            }
        }

        public override void FormRemoved(string name)
        {
            this.taxEngine.RemoveProvForm(name);
        }

        /// <summary>
        /// Opens the mandatory forms, then every provincial form the engine has recorded. When any
        /// tab exists it then selects tab 0, overriding the selection each add made.
        /// </summary>
        public override void AddForms()
        {
            base.AddForms();
            StringCollection provFormList = this.taxEngine.GetProvForms();
            foreach (string form in provFormList)
            {
                this.AddForm(form);
            }
            if (this.pageCol.Count != 0) pageCol.Get(0).Selected = true;
        }

        /// <summary>
        /// Unlike the base version, always returns true and sets added whenever no tab existed,
        /// even when AddForm finds no form of that name.
        /// </summary>
        public override bool GoToForms(string toForm, out bool added)
        {
            bool found = false;
            added = false;
            TabPageInterface tpPanel = this.pageCol.Get(toForm);
            if (tpPanel != null)
            {
                tpPanel.Selected = true;
                found = true;
            }

            if (!found)
            {
                added = true;
                this.AddForm(toForm);
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first row that refers to a non-empty value: a "$" or "$/c" amount
        /// outside ±0.0099, a non-zero "N" integer, or a checked "B" box. Rows missing Table, Col
        /// or Type and rows of any other type are skipped, and an empty array gives false.
        /// </summary>
        protected bool PrintIt(DataRow[] rows)
        {
            foreach (DataRow row in rows)
            {
                if (row.IsNull("Table") || row.IsNull("Col") || row.IsNull("Type"))
                    continue;

                string tableName = (string)row["Table"];
                string col = (string)row["Col"];
                string type = (string)row["Type"];
                switch (type)
                {
                    case "$":
                    case "$/c":
                        if (this.Nzero(this.GetValue(tableName, col)))
                            return true;
                        break;
                    case "N":
                        if (taxEngine.GetInt(tableName, col) != 0)
                            return true;
                        break;
                    case "B":
                        if (taxEngine.IsChecked(tableName, col) == false)
                            continue;
                        return true;
                }			
            }
            return false;
        }

        /// <summary>
        /// Copies each row's Field, Table, Col and Type into the dynamic table. Null entries, such
        /// as the S2 row cleared in BuildCondensedPrintForms, are skipped, and a null Type becomes
        /// an empty string.
        /// </summary>
        protected void AddRows(DataTable dt, DataRow[] rows, ZenleRexDynamicFormMgr frm)
        {
            foreach (DataRow row in rows)
            {
                if (row == null)
                    continue;

                string line = (string)row["Field"];
                string pgName = (string)row["Table"];
                string col = (string)row["Col"];
                string type = (!row.IsNull("Type") ? (string)row["Type"] : string.Empty);
                frm.AddRow(dt, line, pgName, col, type);
            }
        }

        protected virtual bool PrintS2
        {
            get
            {
                return this.Nzero(this.GetValue("PS2", "Line1")) ||
                        this.Nzero(this.GetValue("PS2", "Line2")) ||
                        this.Nzero(this.GetValue("PS2", "Line3")) ||
                        this.Nzero(this.GetValue("PS2", "Line4")) ||
                        (this.Nzero(this.GetValue("PS2", "Line8")) &&
                          (this.GetValue("PS2", "Line8") != 1.0)) ||
                        this.Nzero(this.GetValue("PS2", "Line9"));
            }
        }

        /// <summary>
        /// Builds the condensed provincial section in order: S2, S11, form 428 and form 479, each
        /// only when it has data, then the subclass's AddSpecificForms. Each group title goes to
        /// the first table added in that group and is then cleared, so the schedules share one
        /// heading and the forms another. Captions follow the app language.
        /// </summary>
        public override void BuildCondensedPrintForms(TaxProcessor processor, ZenleRexDynamicFormMgr frm)
        {
            // Requires the processor to be a TaxFormProcessor; the cast throws otherwise.
            DataTable netFileList = ((TaxFormProcessor)processor).GetProvNetFileTable();

			string scheduleStr = "Schedule ";
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.French)
				scheduleStr = "Annexe ";

			DataRow[] rows;
			DataTable dt;
			string title = this.ScheduleTitle;

            if (this.PrintS2)
            {
                rows = netFileList.Select("Table = 'PS2'", "Field ASC");

                // Drops the first row whose Field is "5912" when its engine value is exactly 1, by
                // setting it to null so that AddRows skips it.
                for (int i = 0; i < rows.Length; ++i)
                {
                    DataRow row = rows[i];
                    if (row["Field"].Equals("5912"))
                    {
                        string tableName = row["Table"].ToString();
                        string col = row["Col"].ToString();
                        double val = this.taxEngine.GetValue(tableName, col);
                        if (val == 1)
                        {
                            rows[i] = null;
                        }
                        break;
                    }
                }

                dt = frm.EmptyTable(scheduleStr + "(S2)");
                AddRows(dt, rows, frm);
                frm.AddFormFromDT(dt, title, scheduleStr + "(S2)");
				title = string.Empty;
            }

            if (this.Nzero(this.GetValue("PS11", "Line13")) ||
                this.Nzero(this.GetValue("PS11", "Line2")) ||
                this.Nzero(this.GetValue("PS11", "Line3")) ||
                this.Nzero(this.GetValue("PS11", "Line4")) ||
                this.Nzero(this.GetValue("PS11", "Line20")))
            {
                rows = netFileList.Select("Table = 'PS11'", "Field ASC");
                dt = frm.EmptyTable(scheduleStr + "(S11)");
                AddRows(dt, rows, frm);
                frm.AddFormFromDT(dt, title, scheduleStr + "(S11)");
				title = string.Empty;
            }

 			string formStr = "Form ";
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.French)
				formStr = "Formulaire ";
			
            // Resetting the title here gives the form group its own heading, whether or not a
            // schedule used the schedule heading.
            title = this.FormTitle;
            // Form 428 takes the P428 rows except column polit, every UserFederalTax row, and rows
            // whose TabOv is P428. The polit row goes to form 479 instead.
            rows = netFileList.Select("(Table = 'P428' and Col <> 'polit') or " +
                                        "Table = 'UserFederalTax' or TabOv = 'P428'", "Field ASC");

			if (PrintIt(rows))
			{
				dt = frm.EmptyTable(formStr + "428");
				AddRows(dt, rows, frm);
				frm.AddFormFromDT(dt, title, formStr + "428");
				title = string.Empty;
			}

			rows = netFileList.Select("Table = 'P479' or Col = 'polit' or TabOv = 'P479'", "Field ASC");
			if (PrintIt(rows))
			{
				dt = frm.EmptyTable(formStr + "479");
				AddRows(dt, rows, frm);
				frm.AddFormFromDT(dt, title, formStr + "479");
				title = string.Empty;
			}
            // Receives the title still pending, which is empty if form 428 or 479 was printed.
            AddSpecificForms (frm, netFileList, title);
        }

        /// <summary>
        /// Hook for additional tables; the base version adds nothing.
        /// </summary>
        protected virtual void AddSpecificForms(ZenleRexDynamicFormMgr frm, DataTable tab, string title)
        {
        }

        /// <summary>
        /// Returns the group heading in English when the app language is English and in French
        /// otherwise; FormTitle below does the same for forms.
        /// </summary>
        protected string ScheduleTitle
        {
            get
            {
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.English)
                    return "Provincial and Territorial Schedules";
                return "Annexes provinciales et territoriales";
            }
        }

        protected string FormTitle
        {
            get
            {
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.English)
                    return "Provincial and Territorial forms";
                return "Formulaires provinciaux et territoriaux";
            }
        }

        protected static string s2Enlabel = "Schedule 2: Amounts Transferred From Your Spouse or Common-law Partner";
        protected static string s2Frlabel = "Annexe 2: Montants transférés de votre époux ou conjoint de fait";
        protected static string s11Enlabel = "Schedule 11: Tuition and Education Amounts";
        protected static string s11Frlabel = "Annexe 11: Frais de scolarité et montant relatif aux études";
        protected static string wrkEnLabel = "Provincial Worksheet";
        protected static string wrkFrLabel = "Grilles de calcul provinciales";
    }
}
