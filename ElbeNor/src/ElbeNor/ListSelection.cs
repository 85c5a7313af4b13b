/*
 * Lets the user pick one entry from a list and writes it into a single cell of the tax engine. The
 * constructor stores the list type and the target table, column and row. AwakeFromNib runs Init,
 * which fills the NSArrayController with one dictionary per entry under key "Name". For TPS the
 * entries are child relation names in the form language, and for NAICS they are rows from a NAICS
 * table. OKPressed reads the selected dictionary and stores either the text itself or the code
 * extracted from it.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

using ZenleRex;
using ZenleRex.TaxEngine;

using System.Collections.Generic;

namespace ElbeNor
{
	[Register ("ListSelection")]
	public partial class ListSelection : NSWindowController
	{
		#region Constructors
        /// <summary>
        /// Target cell for OKPressed; _index of -1 selects the SetData overload without a row, and
        /// only the TPS branch checks for it.
        /// </summary>
        private string _tableName;
        private string _colName;
        private int _index;
        private ListSelectionType _type;
		public ListSelection (IntPtr handle) : base (handle)
        {
        }

        public ListSelection(ListSelectionType type, string tableName, string colName, int index) : base("ListSelection") 
        {
            _tableName = tableName;
            _colName = colName;
            _index = index;
            _type = type;
        }

		#endregion

        private TaxEngineManager taxEngine
        {
            get
            {
                return TaxApplication.CurrentEngineManager;
            }
        }

        #region Methods

        public override void AwakeFromNib()
        {
            base.AwakeFromNib ();
			Init();
        }

        public void ShowModal(NSWindow NewParent)
        {   
            NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
            NSApplication.SharedApplication.RunModalForWindow(this.Window);            
        }
        /// <summary>
        /// Empty strings are skipped, so the padding entries NAICS_all may add never appear in the
        /// list.
        /// </summary>
        private void AddNewCode(string code)
        {
            if(code.Length > 0)
            {
                var val  = new List<NSString>{new NSString(code)};
                var key  = new List<NSString>{new NSString("Name")};        
                var dict = NSMutableDictionary.FromObjectsAndKeys(val.ToArray(), key.ToArray());
                _listArrayControler.AddObject(dict);
            }
        }

        private void Init()
        {
            ((NSMutableArray)_listArrayControler.Content).RemoveAllObjects();
            string[] list  = null;
            switch (_type) 
            {
                case ListSelectionType.TPS:
                if(TaxApplication.taxFormLanguage == TaxFormLanguage.English)
                    list = ChildInfo.Relation_en;
                else
                    list = ChildInfo.Relation_fr;

                    break;
                case ListSelectionType.NAICS:
                list = NAICS_all; 

                    break;

                 default:
                    break;

            }
            // Any other type leaves the list empty.
            if(list == null || list.Length == 0)return;

            foreach(var item in list)
            {
                AddNewCode(item);
            }
            // With no initial selection, OK writes nothing until the user picks an entry.
            _listArrayControler.SelectionIndex = -1;
        }

        #endregion

        partial void CancelPressed(NSObject sender)
        {
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }

        partial void OKPressed(NSObject sender)
        {
            if(_listArrayControler.SelectionIndex != -1)
            {
                switch (_type) 
                {
                    case ListSelectionType.TPS:
                    string code = ((NSDictionary)_listArrayControler.SelectedObjects[0])["Name"].ToString();
                    // The "----" entry is stored as an empty string, which clears the value.
                    if(code.Equals("----"))
                        code = string.Empty;
                    if(_index == -1)
                        TaxApplication.CurrentEngineManager.SetData(_tableName, _colName, code);
                    else
                        TaxApplication.CurrentEngineManager.SetData(_tableName, _colName, _index, code);

                        break;
                    case ListSelectionType.NAICS:
                    string desc = ((NSDictionary)_listArrayControler.SelectedObjects[0])["Name"].ToString();
                    // NAICS entries have the form "'code':  description", so splitting on the
                    // apostrophe puts the code at index 1; "'1234':  Desc" gives "1234".
                    if(desc.Contains(":")) //  'List Code':  List Description
                    {
                        string itemCode = desc.Trim().Split('\'')[1];
                    TaxApplication.CurrentEngineManager.SetData(_tableName, _colName, _index, itemCode); 
                    }

                        break;

                     default:
                        break;

                }
            }
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }

        /// <summary>
        /// Rebuilt from the table on every access, using the French description column for French
        /// forms and the English one otherwise.
        /// </summary>
        private string[] NAICS_all
        {
            get
            {
                string localeName = "DESC_EN";
                if(TaxApplication.taxFormLanguage == TaxFormLanguage.French)
                    localeName = "DESC_FR";
                System.Data.DataTable theNaicTable = TaxFormProcessor.GetNAICStable("NAICS2012");
                int length = theNaicTable.Rows.Count;
                string[] result = new string[length];
                
                int i = 0;
                foreach(System.Data.DataRow dr in theNaicTable.Rows)
                {
                    // The array is sized from the row count; the guard and the padding loop below
                    // keep each slot within bounds and each slot filled.
                    if(i >= length)
                    break;
                    result[i] = "'" + dr["CODE"].ToString() + "':  " + dr[localeName].ToString();
                    i++;
                }
                for(int j = i; j < length; j++)
                {
                    result[j] = string.Empty;

                }

                return result;
            }
        }


	}
}
