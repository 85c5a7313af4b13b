/*
 * Builds paged print or display layouts of tax-form components from the tax engine's values. At
 * construction a template file is loaded and its named print elements and title labels are saved
 * as prototypes. AddForm, AddTslipInfo, AddDetailTable and the title helpers then clone those
 * prototypes or form-file elements. They shift each clone vertically to a shared cursor (_nextY)
 * and append it to the current page (_primtiveList). CheckCreateNewPage opens a new page in
 * _formList once the cursor passes the page limit. Callers read the finished pages through
 * FormList.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
	public partial class ZenleRexDynamicFormMgr 
	{

	#region Data

		/// <summary>
		/// Page currently being filled; null until the first form, additional-info block or display
		/// block creates it, and replaced by CheckCreateNewPage.
		/// </summary>
		private TaxComponentCollection _primtiveList;
		/// <summary>
		/// Every page created so far, in order; each entry is a TaxComponentCollection.
		/// </summary>
		private ArrayList _formList;
		private TaxEngineManager _taxEngine;
		/// <summary>
		/// Y cursor where the next row is placed; -1 means nothing has been laid out yet, which
		/// AddForm uses to skip the page check and the leading gap.
		/// </summary>
		private int _nextY;
		/// <summary>
		/// Components of the template file loaded in Init; the prototype fields below are picked
		/// out of it.
		/// </summary>
		private TaxComponentCollection _tempCompList;
		/// <summary>
		/// Prototype print elements, each found by its TableName in Init and cloned for every row
		/// built from it.
		/// </summary>
		private TaxFormCRAPrintElm _three;
		private TaxFormCRAPrintElm _four;
		private TaxFormCRAPrintElm _threeDot;
		private TaxFormCRAPrintElm _fourDot;
		private TaxFormCRAPrintElm _date;
		private TaxFormCRAPrintElm _threeInt;
		private TaxFormCRAPrintElm _fourInt;
		/// <summary>
		/// English and non-English title prototypes, matched by label text TITLE1 or TITLE2.
		/// </summary>
		private TaxFormLabel _title1;
		private TaxFormLabel _title2;
		private TaxFormLabel _title1_fr;
		private TaxFormLabel _title2_fr;
		private TaxFormCRAPrintElm _tslip;
		private TaxFormCRAPrintElm _tslip_i;
		private TaxFormCRAPrintElm _tslip_b;
		private TaxFormCRAPrintElm _tslip_ck;
		private TaxFormCRAPrintElm _tslip_bnt;
		private TaxFormCRAPrintElm _tslip_txt;
		private TaxFormCRAPrintElm _tslip_dd;
		private TaxFormCRAPrintElm _info;
		/// <summary>
		/// Header components copied onto the page at the start of each display layout.
		/// </summary>
		private TaxComponentCollection _fixedList;
		/// <summary>
		/// Maps template table names to slot numbers for Init's switch; static, so it is built once
		/// and shared by all instances.
		/// </summary>
		private static Dictionary<string, int> _sDictionary;

		/// <summary>
		/// Prefix for the embedded resource name, so the lookup follows the assembly's name.
		/// </summary>
		protected static string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

		/// <summary>
		/// Cached print-form definitions, shared by all instances once loaded.
		/// </summary>
		private static DataSet _printFormsDS = null;
        private static DataSet PrintDS
        {
            get
            {
                // Loads only on first access; later calls return the same DataSet, so callers must
                // copy tables before changing them.
                if (_printFormsDS != null)
                    return _printFormsDS;
                Assembly _assembly;
                _assembly = Assembly.GetExecutingAssembly();
                System.IO.Stream oStream = _assembly.GetManifestResourceStream(assemblyName + ".PrintForms.xml");

                _printFormsDS = new DataSet();
                _printFormsDS.ReadXml(oStream);
                return _printFormsDS;
            }
        }

	#endregion 

	#region Construction / Destruction

        /// <summary>
        /// Passing fordisplay true selects the display template and collects header components into
        /// _fixedList.
        /// </summary>
        public ZenleRexDynamicFormMgr(TaxEngineManager eng, bool fordisplay)
        {
            Init(eng, fordisplay);
        }
        /// <summary>
        /// Print layout by default, the same as passing false.
        /// </summary>
        public ZenleRexDynamicFormMgr(TaxEngineManager eng)
        {
            Init(eng, false);
        }
        /// <summary>
        /// Returns a private copy of the named print-form table, with some rows unbound according
        /// to current engine flags.
        /// </summary>
        private static DataTable GetFormTable(string tabName)
        {
            try
            {
                // Copy keeps the row edits below out of the cached DataSet, so one return's flags
                // never leak into the next call.
                DataTable fTable = PrintDS.Tables[tabName].Copy();

                //Hard Code...
                if (tabName.Equals("Schedule6"))
                {
                    // When the flag value is exactly 1.0, the matching rows lose their Tab and Col
                    // values, which detaches them from any engine table and column.
                    if (TaxApplication.CurrentEngineManager.GetValue("FS6", "L387") == 1.0)
                    {
                        DataRow[] rows = fTable.Select("Field='387'");
                        foreach (DataRow r in rows)
                        {
                            r["Tab"] = String.Empty;
                            r["Col"] = String.Empty;
                        }
                    }
                }
                else if (tabName.Equals("Schedule2"))
                {
                    if (TaxApplication.CurrentEngineManager.GetValue("UserSchedule2", "Line8") == 1.0)
                    {
                        DataRow[] rows = fTable.Select("Field='351'");
                        foreach (DataRow r in rows)
                        {
                            r["Tab"] = String.Empty;
                            r["Col"] = String.Empty;
                        }
                    }
                }
                else if (tabName.Equals("T691"))
                {
                    // T691 checks four flags on their own, so any combination of its four fields
                    // can be unbound in one call.
                    if (TaxApplication.CurrentEngineManager.GetValue("T691", "L4") == 1.0)
                    {
                        DataRow[] rows = fTable.Select("Field='6782'");
                        foreach (DataRow r in rows)
                        {
                            r["Tab"] = String.Empty;
                            r["Col"] = String.Empty;
                        }
                    }
                    if (TaxApplication.CurrentEngineManager.GetValue("T691", "L7") == 1.0)
                    {
                        DataRow[] rows = fTable.Select("Field='6783'");
                        foreach (DataRow r in rows)
                        {
                            r["Tab"] = String.Empty;
                            r["Col"] = String.Empty;
                        }
                    }
                    if (TaxApplication.CurrentEngineManager.GetValue("T691", "L11") == 1.0)
                    {
                        DataRow[] rows = fTable.Select("Field='6784'");
                        foreach (DataRow r in rows)
                        {
                            r["Tab"] = String.Empty;
                            r["Col"] = String.Empty;
                        }
                    }
                    if (TaxApplication.CurrentEngineManager.GetValue("T691", "L16") == 1.0)
                    {
                        DataRow[] rows = fTable.Select("Field='6786'");
                        foreach (DataRow r in rows)
                        {
                            r["Tab"] = String.Empty;
                            r["Col"] = String.Empty;
                        }
                    }
                }
                
                return fTable;
            }
            catch (Exception)
            {
                throw;
            }
        }
		/// <summary>
		/// Shared by both constructors: resets the layout state and loads the template chosen by
		/// fordisplay. It then sorts the template's components into prototype slots or the fixed
		/// header list.
		/// </summary>
		private void Init(TaxEngineManager eng, bool fordisplay)
		{
			_taxEngine = eng;
			_primtiveList = null;
			// -1 marks an empty layout; see _nextY.
			_nextY = -1;
			_formList = new ArrayList();

			_tempCompList = new TaxComponentWinCollection();
            // The two modes differ only in the template file read from the install directory.
            if (fordisplay == true)
            {
                _tempCompList.Initialize(ApplicationStorage.InstallDir + "Support\\Forms\\Federal\\CNDP4.tfd", _taxEngine, 0);
                _fixedList = new TaxComponentWinCollection();
            }
            else
            {
                _tempCompList.Initialize(ApplicationStorage.InstallDir + "Support\\Forms\\Federal\\CNDP0.tfd", _taxEngine, 0);
                _fixedList = new TaxComponentWinCollection();//don't really need, but to keep the co0de consistent
            }
			
			
			// Print elements go to named slots, title labels go to title slots, and the remaining
			// labels and other components may become fixed header items.
			foreach(TaxFormComponent tc in _tempCompList)
			{
				if(tc is TaxFormCRAPrintElm)
				{
					TaxFormCRAPrintElm tfcrae = tc as TaxFormCRAPrintElm;
					string tabName = tfcrae.TableName;
					if(tabName != null)
					{
                        // Lazy static build; the 15 keys match the 15 prototype fields.
                        if (_sDictionary == null)
                        {
                            Dictionary<string, int> dictionary = new Dictionary<string, int>(15);
                            dictionary.Add("Three", 0);
                            dictionary.Add("Four", 1);
                            dictionary.Add("ThreeDot", 2);
                            dictionary.Add("FourDot", 3);
                            dictionary.Add("Date", 4);
                            dictionary.Add("ThreeInt", 5);
                            dictionary.Add("FourInt", 6);
                            dictionary.Add("TSLIP", 7);
                            dictionary.Add("TSLIP_I", 8);
                            dictionary.Add("TSLIP_B", 9);
                            dictionary.Add("TSLIP_CK", 10);
                            dictionary.Add("TSLIP_BNT", 11);
                            dictionary.Add("TSLIP_TXT", 12);
                            dictionary.Add("TSLIP_DD", 13);
                            dictionary.Add("INFO", 14);
                            _sDictionary = dictionary;
                        }
                        int tsliptabcount;
                        // Table names not in the dictionary are ignored; if two elements share a
                        // name, the later one overwrites the earlier slot.
                        if (_sDictionary.TryGetValue(tabName, out tsliptabcount))
                        {
                            switch (tsliptabcount)
                            {
                                case 0:
                                    _three = tfcrae;
                                    break;
                                case 1:
                                    _four = tfcrae;
                                    break;
                                case 2:
                                    _threeDot = tfcrae;
                                    break;
                                case 3:
                                    _fourDot = tfcrae;
                                    break;
                                case 4:
                                    _date = tfcrae;
                                    break;
                                case 5:
                                    _threeInt = tfcrae;
                                    break;
                                case 6:
                                    _fourInt = tfcrae;
                                    break;
                                case 7:
                                    _tslip = tfcrae;
                                    break;
                                case 8:
                                    _tslip_i = tfcrae;
                                    break;
                                case 9:
                                    _tslip_b = tfcrae;
                                    break;
                                case 10:
                                    _tslip_ck = tfcrae;
                                    break;
                                case 11:
                                    _tslip_bnt = tfcrae;
                                    break;
                                case 12:
                                    _tslip_txt = tfcrae;
                                    break;
                                case 13:
                                    _tslip_dd = tfcrae;
                                    break;
                                case 14:
                                    _info = tfcrae;
                                    break;
                            }
                        }
					}					
				}
				else if(tc is TaxFormLabel)
				{
					TaxFormLabel tfl = tc as TaxFormLabel;
					// Any language other than English fills the _fr slots; other labels above Y
					// 124 are kept as header only in display mode.
					if(tfl.FormLanguage == TaxFormLanguage.English)
					{
						if(tfl.Label.Equals("TITLE1"))
							_title1 = tfl;
						else if(tfl.Label.Equals("TITLE2"))
							_title2 = tfl;
						else if (fordisplay && tfl.Y < 124f)
							_fixedList.Add(tfl);
					}
					else
					{
						if(tfl.Label.Equals("TITLE1"))
							_title1_fr = tfl;
						else if(tfl.Label.Equals("TITLE2"))
							_title2_fr = tfl;
						else if (fordisplay && tfl.Y < 124f)
							_fixedList.Add(tfl);
					}
				}
				else if (tc.Within(new STPoint(0, 0), new STPoint(1300, 130)))
				{
					// Non-label, non-print components within the region from (0,0) to (1300,130)
					// are kept as header items in both modes.
					_fixedList.Add(tc);
				}
			}
			
		}

	#endregion 

		#region Methods
		/// <summary>
		/// Columns listed here are printed even when their engine value is zero.
		/// </summary>
		private bool ExpCol(string columnName)
		{ 
			string[] cols = {"Line150", "Line236", "Line260"};
			foreach(string n in cols)
				if (n.Equals(columnName))
					return true;
			return false;
		}

		/// <summary>
		/// Appends one form file to the layout. Its print elements are first ordered by top Y; then
		/// each is placed unchanged, or moved to the cursor if it is bound and has a nonzero value
		/// or an ExpCol column. Bound elements whose value is zero are dropped.
		/// </summary>
		public void AddForm(string fileName)
		{
			TaxComponentCollection formCollection = new TaxComponentWinCollection();
			formCollection.Initialize(fileName, _taxEngine, 0);
			TaxComponentCollection sortFormCollection = new TaxComponentWinCollection(formCollection.IsFed, formCollection.WorldWidth, formCollection.WorldHeight);
			// The -1 test comes first so CheckCreateNewPage is never called before any page
			// exists; otherwise a 25 gap separates forms unless a new page was opened, which
			// already set the cursor to 50.
			if (_nextY != -1 && CheckCreateNewPage(_nextY + 25) == false)
				_nextY += 25;

			STPoint boxStart, dummy2;
			// Selection sort: each pass takes the remaining print element with the smallest top Y,
			// moves a clone and its components into sortFormCollection, and removes the original.
			// The loop ends when no print elements remain, so components outside print elements
			// are never placed.
			while(true)
			{
				bool found = false;
				// Starting value for the minimum; the strict comparison keeps the first element
				// found when tops are equal.
				int savePos = 10000;
				boxStart = new STPoint();
				dummy2 = new STPoint();
				TaxFormCRAPrintElm nextElem =  null;
				foreach(TaxFormComponent tc in formCollection)
				{
					if(tc is TaxFormCRAPrintElm)
					{
						TaxFormCRAPrintElm elem = tc as TaxFormCRAPrintElm;
						found = true;

						elem.Bbox(ref boxStart, ref dummy2);
						if(savePos > boxStart.Y)
						{
							savePos = boxStart.Y;
							nextElem = elem;
						}
									
					}					
				}
				if(found == false)
					break;

				// The clone's components are added before the clone itself, and layout later reads
				// the clone's CompList.
				TaxFormCRAPrintElm moveElem = nextElem.Clone() as TaxFormCRAPrintElm;
				foreach(TaxFormComponent tc in moveElem.CompList)
					sortFormCollection.Add(tc);
				sortFormCollection.Add(moveElem);
				foreach(TaxFormComponent tc in nextElem.CompList)
					formCollection.Remove(tc);
				formCollection.Remove(nextElem);
			}

			// The first page takes its world flags and dimensions from this form file.
			if (_primtiveList == null)
			{
				_primtiveList = new TaxComponentWinCollection(formCollection.IsFed, formCollection.WorldWidth, formCollection.WorldHeight);
				_formList.Add(_primtiveList);
			}
			boxStart = new STPoint();
			dummy2 = new STPoint();
			foreach(TaxFormComponent tc in sortFormCollection)
			{
				if(tc is TaxFormCRAPrintElm)
				{
					TaxFormCRAPrintElm elem = tc as TaxFormCRAPrintElm;
					// Unbound elements keep their template position, and the cursor jumps to 25
					// below their top; this can move the cursor upward.
					if( string.IsNullOrEmpty(elem.TableName) || string.IsNullOrEmpty(elem.ColumName))
					{
						//Add component as is
						foreach(TaxFormComponent tcc in elem.CompList)
							_primtiveList.Add(tcc);
						_primtiveList.Add(elem);
						elem.Bbox(ref boxStart, ref dummy2);
						_nextY = boxStart.Y + 25;
					}
					else if(!Zero(_taxEngine.GetValue(elem.TableName, elem.ColumName)) || ExpCol(elem.ColumName))
					{	//Add component on Y position
						// First bound element on an empty layout keeps its own Y as the cursor.
						elem.Bbox(ref boxStart, ref dummy2);
						if (_nextY == -1)
							_nextY = boxStart.Y;
						TaxFormCRAPrintElm moveElem = elem.Clone() as TaxFormCRAPrintElm;
						foreach(TaxFormComponent tcc in moveElem.CompList)
						{
							// Shifts each component by the gap between the element's top and the
							// cursor, e.g. top 300 and cursor 420 gives PlusY(120), so the row
							// starts at 420.
							if (boxStart.Y > _nextY)
								tcc.MinusY((float) (boxStart.Y - _nextY));
							else
								tcc.PlusY((float) (_nextY - boxStart.Y));
							_primtiveList.Add(tcc);
						}
                        // Rows are 25 apart; the page check runs after the row is placed, so the
                        // row that reaches the limit stays on the old page.
                        _nextY += 25;
						_primtiveList.Add(moveElem);
                        CheckCreateNewPage(_nextY);
					}
				}
			}

		}
		/// <summary>
		/// Opens a new page once nextPos reaches 1600, copying the current page's flag and
		/// dimensions, so _primtiveList must already exist. Returns true when a page was opened,
		/// and the caller then skips its own gap.
		/// </summary>
		private bool CheckCreateNewPage(int nextPos)
        {
            if (nextPos >= 1600)
            {
                _primtiveList = new TaxComponentWinCollection(_primtiveList.IsFed, _primtiveList.WorldWidth, _primtiveList.WorldHeight);
				_formList.Add(_primtiveList);
				// New pages start their content at Y 50.
				_nextY = 50;
				return true;
			}
			return false;
		}
        /// <summary>
        /// Builds an empty table with the Schedule2 schema whatever tabName is given; only the name
        /// differs, and rows are added with AddRow.
        /// </summary>
        public System.Data.DataTable EmptyTable(string tabName)
        {
            DataTable tab = GetFormTable("Schedule2");
            DataTable newTab = tab.Clone();
            newTab.TableName = tabName;
            newTab.Rows.Clear();
            return newTab;
        }
        /// <summary>
        /// Appends one field definition. The three flags are strings: "$/c" sets DolCent, "N" sets
        /// IsInt, "B" sets IsChk, and any other type, including null, leaves all three "false".
        /// </summary>
        public void AddRow(System.Data.DataTable newTab, string field, string tabName, string colName, string type)
        {
            DataRow newRow = newTab.NewRow();
            newRow["Field"] = field;
            newRow["Tab"] = tabName;
            newRow["Col"] = colName;
            newRow["IsChk"] = newRow["IsInt"] = newRow["DolCent"] = "false";
            if (type != null)
                switch (type)
                {
                    case "$/c":
                        newRow["DolCent"] = "true";
                        break;
                    case "N":
                        newRow["IsInt"] = "true";
                        break;
                    case "B":
                        newRow["IsChk"] = "true";
                        break;
                }
            newTab.Rows.Add(newRow);
        }
        
        /// <summary>
        /// Lays out a stored print-form table, after GetFormTable's flag-based unbinding, under the
        /// given titles.
        /// </summary>
        public void AddFormFromDS(string frmTab, string title1, string title2)
        {
            System.Data.DataTable tab = GetFormTable(frmTab);
            
            AddFormFromDT(tab, title1, title2);
        }
        /// <summary>
        /// Only for UserSchedule3 are the listed columns given a "P" suffix, e.g. "Line123" becomes
        /// "Line123P"; every other table or column is returned unchanged.
        /// </summary>
        private string SubsCol(string tab, string colName)
        {
            if (tab.Equals("UserSchedule3") == false)
                return colName;
            string[] cols = {"Line106", "Line107", "Line109","Line110", "Line123","Line124","Line131","Line132","Line136", "Line138","Line151","Line153","Line154","Line155"};
            foreach(string n in cols)
                if (n.Equals(colName))
                    return colName + "P";
            return colName;
        }
        /// <summary>
        /// Counts rows whose Amount is present and not Zero; a table the engine cannot find counts
        /// as 0. Amount must unbox as double.
        /// </summary>
        private int RowCount(string tableName)
        {
            int c = 0;
            System.Data.DataTable table = _taxEngine.FindTable(tableName);
            if (table == null) return c;
            foreach (System.Data.DataRow row in table.Rows)
            {
                if (row.IsNull("Amount") == false && !Zero((double)(row["Amount"])))
                    c ++;
            }
            return c;
        }
        /// <summary>
        /// Adds one row per nonzero Amount, cloned from the _info prototype, binding its input line
        /// to the table's Amount at the row's Seq. Rows pass the same filter as RowCount.
        /// </summary>
        private void AddDetailTable(string tbName)
        {
            STPoint boxStart = new STPoint(), dummy2 = new STPoint();
            // Not null-checked; GenerateAdditionalPrintInfo calls this only after RowCount found
            // rows, which needs a table the engine found.
            System.Data.DataTable table = _taxEngine.FindTable(tbName);

            foreach (System.Data.DataRow row in table.Rows)
            {
                if (row.IsNull("Amount") == false && !Zero((double)(row["Amount"])))
                {
                    TaxFormCRAPrintElm elem = _info.Clone() as TaxFormCRAPrintElm;
                    foreach (TaxFormComponent tc in elem.CompList)
                    {
                        if (tc is TaxFormInputLine)
                        {
                            TaxFormInputLine tfil = tc as TaxFormInputLine;
                            tfil.TableName = tbName;
                            tfil.ColumnName = "Amount";
                            tfil.Row = (int)row["Seq"];
                        }
                        else if (tc is TaxFormLabel)
                        {
                            TaxFormLabel tfl = tc as TaxFormLabel;
                            // Placeholder labels starting with DESC get the row's Desc text, or an
                            // empty string when Desc is null.
                            if (tfl.Label.StartsWith("DESC"))
                            {
                                tfl.Label = row.IsNull("Desc") ? String.Empty : row["Desc"].ToString();
                            }
                        }
                    }
                    elem.Bbox(ref boxStart, ref dummy2);
                    if (_nextY == -1)
                        _nextY = boxStart.Y;
                    // Same alignment as AddForm: every component moves by the difference between
                    // the element's top and the cursor.
                    foreach (TaxFormComponent tcc in elem.CompList)
                    {
                        if (boxStart.Y > _nextY)
                            tcc.MinusY((float)(boxStart.Y - _nextY));
                        else
                            tcc.PlusY((float)(_nextY - boxStart.Y));							
                        _primtiveList.Add(tcc);
                    }
                    _primtiveList.Add(elem);
                    _nextY += 25;
                    CheckCreateNewPage(_nextY);
                }
            }
        }
        /// <summary>
        /// Places an English and a non-English title on the same cursor line, then advances 25.
        /// Both title prototypes must have been found in the template.
        /// </summary>
        private void AddTitle(string tslipName_en, string tslipName_fr)
        {
            STPoint boxStart = new STPoint(), dummy2 = new STPoint();
            // Reserves room for the title plus 50 more; the first 25 is the gap left when no new
            // page is opened.
            if (CheckCreateNewPage(_nextY + 25 + 50) == false) //Need space for at minimum first title2 line
                _nextY += 25;
            // Clones keep the prototype intact for later titles.
            TaxFormLabel l1 = _title1.Clone() as TaxFormLabel;
            l1.Label = tslipName_en;
            l1.Bbox(ref boxStart, ref dummy2);
            if (boxStart.Y > _nextY)
                l1.MinusY((float)(boxStart.Y - _nextY));
            else
                l1.PlusY((float)(_nextY - boxStart.Y));
            _primtiveList.Add(l1);
            TaxFormLabel l1fr = _title1_fr.Clone() as TaxFormLabel;
            l1fr.Label = tslipName_fr;
            l1fr.Bbox(ref boxStart, ref dummy2);
            if (boxStart.Y > _nextY)
                l1fr.MinusY((float)(boxStart.Y - _nextY));
            else
                l1fr.PlusY((float)(_nextY - boxStart.Y));
            _primtiveList.Add(l1fr);
            _nextY += 25;
        }
        /// <summary>
        /// Same as AddTitle for the second-level title, but it does nothing for null or empty text
        /// and puts the same text on both language labels.
        /// </summary>
        private void AddSubTitle(string title2)
        {
            if (!String.IsNullOrEmpty(title2))
            {
                STPoint boxStart = new STPoint(), dummy2 = new STPoint();

                // Wants 50 of room below the cursor so at least one row follows the subtitle on
                // the same page.
                if (CheckCreateNewPage(_nextY + 50) == false) //Need space for at minimum first info line
                    _nextY += 25;

                TaxFormLabel l2 = _title2.Clone() as TaxFormLabel;
                l2.Label = title2;
                l2.Bbox(ref boxStart, ref dummy2);
                if (boxStart.Y > _nextY)
                    l2.MinusY((float)(boxStart.Y - _nextY));
                else
                    l2.PlusY((float)(_nextY - boxStart.Y));
                _primtiveList.Add(l2);
                TaxFormLabel l2fr = _title2_fr.Clone() as TaxFormLabel;
                l2fr.Label = title2; 
                l2fr.Bbox(ref boxStart, ref dummy2);
                if (boxStart.Y > _nextY)
                    l2fr.MinusY((float)(boxStart.Y - _nextY));
                else
                    l2fr.PlusY((float)(_nextY - boxStart.Y));
                _primtiveList.Add(l2fr);
                _nextY += 25;
            }
        }
        /// <summary>
        /// Uses the prototype labels themselves, not clones: they stay at their template position,
        /// the cursor does not move, and their text is overwritten on each call.
        /// </summary>
        private void AddDisplaySubTitle(string title2)
        {
            if (!String.IsNullOrEmpty(title2))
            {
                TaxFormLabel l2 = _title2;
                l2.Label = title2;
                _primtiveList.Add(l2);
                TaxFormLabel l2fr = _title2_fr;
                l2fr.Label = title2;
                _primtiveList.Add(l2fr);
            }
        }
        /// <summary>
        /// Fixed list of detail tables for the additional-information section; the list order is
        /// the print order, and each entry holds a table name, English and French captions and an
        /// extra code.
        /// </summary>
        private AdditionaInfoCollection InitAdditionalInfo()
        {
            AdditionaInfoCollection ac = new AdditionaInfoCollection();
            ac.Add(new AdditionalInfo("L130Details", 
                "Details of the other income (line 130)", 
                "Les d�tails des autres revenus (ligne 130)",
                String.Empty));
            ac.Add(new AdditionalInfo("L232Details", 
                "Details of the other deductions (line 232)",
                "Les d�tails des autres d�ductions (ligne 232)",
                String.Empty));
            ac.Add(new AdditionalInfo("MedDetails", 
                "Medical Expenses",
                "Frais m�dicaux",
                "MED"));
            ac.Add(new AdditionalInfo("L476Details", 
                "Tax paid by instalments",
                "Imp�t pay� par acomptes provisionnels",
                String.Empty));
            // Year text comes from the engine's tax-year constants; the second RRSP entry uses the
            // following year.
            ac.Add(new AdditionalInfo("RRSP1Details", 
                "RRSP contributions made between March 2 and December 31st," +
                    TaxEngineManager.TAX_YEARST,
                "Cotisations REER vers�es du 2 mars au 31 d�cembre " + 
                    TaxEngineManager.TAX_YEARST ,
                String.Empty));
            ac.Add(new AdditionalInfo("RRSP2Details", 
                "RRSP contributions made between January 1st and February 28," +
                    System.Convert.ToString(TaxEngineManager.TAX_YEAR + 1),
                "Cotisations REER vers�es du 1er janvier au 29 fevrier " +
                    System.Convert.ToString(TaxEngineManager.TAX_YEAR + 1) ,
                String.Empty));
            ac.Add(new AdditionalInfo("S9Details", 
                "Donations made to registered charities and other eligible registered associations",
                "Dons faits aux organismes de bienfaisance enregistr�s et d'autres associations enregistr�es admissibles",
                String.Empty));
            return ac;
        }
        /// <summary>
        /// Prints every detail table that has nonzero rows under one shared title, each with its
        /// own subtitle. Tables with no such rows add nothing.
        /// </summary>
        public void GenerateAdditionalPrintInfo()
        {
            bool titleAdded = false;
            //This is the generic title used for multiple Schedules.
            string allDictTitle = "Additional Information";
            // Creates a first page when nothing was laid out before, so this can run alone.
            if (_primtiveList == null)
            {
                _primtiveList = new TaxComponentWinCollection(true, 1275, 1650);
                _formList.Add(_primtiveList);
            }
            AdditionaInfoCollection info = InitAdditionalInfo();
            foreach (AdditionalInfo ai in info)
            {
                if (RowCount(ai.tableName) == 0)
                    continue;
                // The shared title is added only before the first table that has rows; if none has
                // rows, only the empty page may be added.
                if (titleAdded == false)
                    AddTitle(allDictTitle, allDictTitle);
                titleAdded = true;
                AddSubTitle(ai.desc);
                AddDetailTable(ai.tableName);
            }

        }
		/// <summary>
		/// Prints one slip block: an optional title, a subtitle, then one row per entry built from
		/// the prototype chosen by its type code. It assumes a page already exists, since it
		/// neither creates one nor checks for null.
		/// </summary>
		public void AddTslipInfo(string tslipName_en, string tslipName_fr, string tslipId, TslipInfoCollection col)
		{
			STPoint boxStart = new STPoint(), dummy2 = new STPoint();
			// An empty English name skips both titles; the French name is then ignored.
			if (tslipName_en.Length > 0)
                AddTitle(tslipName_en, tslipName_fr);
            AddSubTitle(tslipId);
            foreach(TslipInfo tInfo in col)
			{
				TaxFormCRAPrintElm elem = null;
				// Codes "$", "b", "i" and "T" select the money, b, integer and text prototypes.
				switch(tInfo.type)
				{
					case "$":
						elem = _tslip.Clone() as TaxFormCRAPrintElm;
						break;
					case "b":
						elem = _tslip_b.Clone() as TaxFormCRAPrintElm;
						break;
					case "i":
						elem = _tslip_i.Clone() as TaxFormCRAPrintElm;
						break;
					case "T":
						elem = _tslip_txt.Clone() as TaxFormCRAPrintElm;
						break;
					
				}
				// Input components are bound to the entry's table, column and row; DESC labels get
				// the text for their language, and [XX] labels get the box text.
				foreach(TaxFormComponent tc in elem.CompList)
				{
					if(tc is TaxFormWinFormComponent)
					{
						TaxFormWinFormComponent tfwfc = tc as TaxFormWinFormComponent;
						tfwfc.TableName = tInfo.tabName;
						tfwfc.ColumnName = tInfo.colName;
						tfwfc.Row = tInfo.rowId;
					}
					else if(tc is TaxFormLabel)
					{
						TaxFormLabel tfl = tc as TaxFormLabel;
						if(tfl.Label.StartsWith("DESC"))
						{
							tfl.Label = tfl.FormLanguage != TaxFormLanguage.English ? 
								tInfo.desc_fr : tInfo.desc_en;
						}
						else if(tfl.Label.StartsWith("[XX]"))
							tfl.Label = tInfo.box;
					}
				}
				elem.Bbox(ref boxStart, ref dummy2);
				// Aligned to the cursor like AddForm rows: 25 apart, with a page check after each.
				foreach(TaxFormComponent tc in elem.CompList)
				{
					if (boxStart.Y > _nextY)
						tc.MinusY((float) (boxStart.Y - _nextY));
					else
						tc.PlusY((float) (_nextY - boxStart.Y));
					_primtiveList.Add(tc);
				}
				_primtiveList.Add(elem);
				_nextY += 25;
				CheckCreateNewPage(_nextY);
			}

		}
		/// <summary>
		/// Builds a one-page display layout: it resets the cursor to 0, adds the header components,
		/// titles and fixed subtitle labels, then lists rows 30 apart with no page checks.
		/// </summary>
		public void AddTslipInfoForDisplay(string tslipName_en, string tslipName_fr, string tslipId, TslipInfoCollection col)
		{
			STPoint boxStart = new STPoint(), dummy2 = new STPoint();
			// Each call starts again at the top and adds to the current page.
			_nextY = 0;
			if (_primtiveList == null)
			{
				_primtiveList = new TaxComponentWinCollection(true, 1275, 1650);
				_formList.Add(_primtiveList);
			}
			
			foreach(TaxFormComponent tc in _fixedList)
				_primtiveList.Add(tc);

			if (tslipName_en.Length > 0)
				AddTitle(tslipName_en, tslipName_fr);
			AddDisplaySubTitle(tslipId);
			// With titles, AddTitle moves the cursor from 0 to 25 and then 50, so rows start at
			// 105; without titles they start at 55.
			_nextY += 55; //just under the extra titles

			foreach(TslipInfo tInfo in col)
			{
				TaxFormCRAPrintElm elem = null;
				switch(tInfo.type)
				{
					case "$":
						elem = _tslip.Clone() as TaxFormCRAPrintElm;
						break;
					case "T":
						elem = _tslip_txt.Clone() as TaxFormCRAPrintElm;
						break;
					// Percent, d and i entries share the integer prototype; B$, PV, NM and b share
					// the button prototype.
					case "%":
					case "d":
					case "i":
						elem = _tslip_i.Clone() as TaxFormCRAPrintElm;
						break;
						
					case "DD":
						elem = _tslip_dd.Clone() as TaxFormCRAPrintElm;
						break;

					case "B$":
					case "PV":
					case "NM":
					case "b":
						elem = _tslip_bnt.Clone() as TaxFormCRAPrintElm;
						break;
				}
                // An unmatched type code stops the loop, so no later entries are shown.
                if (elem == null) break;
				foreach(TaxFormComponent tc in elem.CompList)
				{
					if(tc is TaxFormWinFormComponent)
					{
						TaxFormWinFormComponent tfwfc = tc as TaxFormWinFormComponent;
						tfwfc.TableName = tInfo.tabName;
						tfwfc.ColumnName = tInfo.colName;
						tfwfc.Row = tInfo.rowId;
						// Buttons get a function name from the type code, e.g. "PV" gives
						// "BNT:PROV"; a type with no case gives "BNT:".
						if (tc is TaxFormButton)
						{
							string fname = string.Empty;
							switch(tInfo.type)
							{
								case "B$":
									fname = "RL1O";
									break;
								case "PV":
									fname = "PROV";
									break;
								case "NM":
									fname = "NM";
									break;
								case "b":
									fname = "YN";
									break;

							}
							
							tfwfc.FunctionName = "BNT:" + fname;
						}
					}
					else if(tc is TaxFormLabel)
					{
						TaxFormLabel tfl = tc as TaxFormLabel;
						if(tfl.Label.StartsWith("DESC"))
						{
							tfl.Label = tfl.FormLanguage != TaxFormLanguage.English ? 
								tInfo.desc_fr : tInfo.desc_en;
						}
						else if(tfl.Label.StartsWith("[XX]"))
							tfl.Label = " " + tInfo.box;
					}
				}
				elem.Bbox(ref boxStart, ref dummy2);
                foreach (TaxFormComponent tc in elem.CompList)
                {
                    if (boxStart.Y > _nextY)
                        tc.MinusY((float)(boxStart.Y - _nextY));
                    else
                        tc.PlusY((float)(_nextY - boxStart.Y));
                    _primtiveList.Add(tc);
                }
				_primtiveList.Add(elem);
				// Display rows are 30 apart, and there is no page check here.
				_nextY += 30;
			}
		}

		#endregion
        /// <summary>
        /// Treats values strictly between -0.001 and 0.001 as zero, e.g. 0.0005 is zero but 0.001
        /// is not.
        /// </summary>
        protected bool Zero(double val)
        {
            return val > -0.001 && val < 0.001;
        }

        /// <summary>
        /// Pages in creation order; an empty list means nothing has been laid out.
        /// </summary>
        public ArrayList FormList
		{
			get
			{
				return _formList;
			}
		}
	}
}
