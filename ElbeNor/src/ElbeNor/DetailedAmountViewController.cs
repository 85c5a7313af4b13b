/*
 * Edits a list of description-and-amount pairs kept in an NSArrayController, backed by one
 * tax-engine table given at construction. AwakeFromNib binds the buttons and calls InitGrid to
 * load non-zero rows. AddEntry, UpdateEntry and inspect edit entries through a shared EditAmount
 * dialog, and ReCalc keeps the displayed total and Total current. Commit replaces the whole table
 * in one engine transaction and then refreshes it.
 */
using System;
using System.Collections.Generic;
using ZenleRex.TaxEngine;
using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	[Register("DetailedAmountViewController")]
	public class DetailedAmountViewController : NSViewController
	{
		NSWindow _parentWindow;
		public DetailedAmountViewController(IntPtr handle) : base (handle)
		{
		}

		string tableName;
		public DetailedAmountViewController(string tabName, NSWindow parent) : base ("DetailedAmountViewController", null)
		{
			tableName 	 = tabName;
			_parentWindow = parent;
		}
        
		/// <summary>
		/// Entries are dictionaries with these two keys. Keys lists them in the order InitGrid
		/// supplies the values.
		/// </summary>
		static DetailedAmountViewController()
		{
			DESC = new NSString("desc");
			AMOUNT = new NSString("amount");
			Keys = new List<NSString>() {DESC, AMOUNT};
		}
		
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			
			List<NSObject> values = new List<NSObject>(){NSNumber.FromBoolean(true)};
			List<NSString> keys = new List<NSString>() { new NSString("NSRaisesForNotApplicableKeys")};

			var bindingOptions = NSDictionary.FromObjectsAndKeys(values.ToArray(), keys.ToArray());
			// Add is enabled while the controller can add. Remove and Update are enabled while it
			// can remove, which needs a selection.
			this._addBnt.Bind ("enabled", this._arrayControler, "canAdd", bindingOptions);
			this._removeBnt.Bind ("enabled", this._arrayControler, "canRemove", bindingOptions);
			this._updateBnt.Bind ("enabled", this._arrayControler, "canRemove", bindingOptions);
			InitGrid(0);
		}

		/// <summary>
		/// Created on first use and shared by add, update and inspect.
		/// </summary>
		EditAmount myEditController;
		
        [Action("AddEntry:")]
        void AddEntry (NSObject  sender)
        {
            if (this.myEditController == null)
            {
                this.myEditController = new EditAmount();
            }
            // A null dictionary opens the editor empty. The new entry is added and selected only
            // when the editor reports success.
            NSMutableDictionary values = this.myEditController.ShowModal(null, _parentWindow);
            if (this.myEditController.DialogResult)
            {
                this._arrayControler.AddObject(values);
                this._arrayControler.SelectedObjects = new NSObject[] { values };
            }
            ReCalc();
        }

        [Action("RemoveEntry:")]
        void RemoveEntry (NSObject  sender)
        {
            // The code treats an index of -1 as no selection.
            if (this._arrayControler.SelectionIndex == -1)
            {
                return;
            }
            this._arrayControler.RemoveAt(this._arrayControler.SelectionIndex);
            ReCalc();
        }

        [Action("UpdateEntry:")]
        void UpdateEntry (NSObject  sender)
        {
            if (this._arrayControler.SelectionIndex == -1)
            {
                return;
            }
            if (this.myEditController == null)
            {
                this.myEditController = new EditAmount();
            }
            int idx = this._arrayControler.SelectionIndex;
            NSDictionary button = this._arrayControler.SelectedObjects[0] as NSDictionary;
            NSMutableDictionary results = this.myEditController.ShowModal(button, _parentWindow);
            if (this.myEditController.DialogResult)
            {
                // Replaces the entry in place: the edited dictionary is removed and the result is
                // inserted at the same index, so table order is kept.
                NSObject[] old = this._arrayControler.SelectedObjects;
                this._arrayControler.Remove(old);
                this._arrayControler.Insert(results, idx);
            }
            ReCalc();
        }

		TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}
		
		internal static NSString DESC;
		internal static NSString AMOUNT;
        internal static List<NSString> Keys;


        public void InitGrid(double otherAmount)
        {
        	bool isEmpty = true;
			// Rows whose amount is within 0.0001 of zero are skipped, so entries are numbered
			// without gaps and may not match engine rows. Amounts show up to two decimals: 12.5
			// shows as "12.5" and 3 shows as "3".
			for (int k=0; k < taxEngine.RowCount(tableName); k++)
			{
				double val = taxEngine.GetValue(tableName, "Amount", k);
				if (val < .0001 && val > -.0001)
					continue;
				List<NSString> values = new List<NSString>() { new NSString(taxEngine.GetString(tableName, "Desc", k)), new NSString(String.Format("{0:0.##}", val)) };
                NSMutableDictionary results = NSMutableDictionary.FromObjectsAndKeys(values.ToArray(), Keys.ToArray());
                this._arrayControler.AddObject(results);
				isEmpty = false;
			}
            // The first entry is selected when any exist, which enables Remove and Update.
            if (!isEmpty)
                this._arrayControler.SelectionIndex = 0;
            ReCalc();
        }

        private double _totalVal;		
        /// <summary>
        /// Adds up every entry's amount after removing commas, so "1,200.5" counts as 1200.5. Text
        /// that will not parse is skipped. A zero sum is shown as an empty string. Any exception
        /// leaves the previous total.
        /// </summary>
        private void ReCalc()
        {
            try
            {
                Double sum = 0.0;
                for(int t=0; t < this._arrayControler.ArrangedObjects().Length; t++)
                {
                    NSDictionary button = this._arrayControler.ArrangedObjects()[t] as NSDictionary; 
                    string input = (string) (NSString) button[AMOUNT].ToString();
                    double val;
                    if (double.TryParse(input.Replace(",",String.Empty), out val))
                    {
                        sum += val;
                    }
                }
                _totalVal = sum; 
                this._total.StringValue = String.Format("{0:#.##}", sum);
            }
            catch(Exception)
            {
            }
        }

        public double Total
        {
        	get {return _totalVal;}
        }


        [Action ("inspect:")]
        void inspect(NSArray sender) 
        {
            // Opens the editor once for each item in sender. Each result replaces the entry at the
            // current selection index.
            NSArray items = sender;
            uint i;
            uint itemCount = items.Count;
            for (i = 0; i < itemCount; i++) {
                NSDictionary item;
                    
                if (this.myEditController == null)
	            {
	                this.myEditController = new EditAmount();
	            }
	            int idx = this._arrayControler.SelectionIndex;
	            item = new NSDictionary(items.ValueAt(i));                
	            NSMutableDictionary results = this.myEditController.ShowModal(item, _parentWindow);
	            if (this.myEditController.DialogResult)
	            {
	                NSObject[] old = this._arrayControler.SelectedObjects;
	                this._arrayControler.Remove(old);
	                this._arrayControler.Insert(results, idx);
	            }
            }
        }

        /// <summary>
        /// First clears every existing engine row. Then it writes entries in list order at rows 0,
        /// 1 and so on. With 5 engine rows and 3 entries, rows 0 to 2 get the entries and rows 3
        /// and 4 stay cleared. Exceptions are swallowed, but the transaction is always committed.
        /// </summary>
        public void Commit()
        {
        	try
        	{
        		taxEngine.StartTransaction();
        		for(int k=0; k < taxEngine.RowCount(tableName); k++)
				{
					taxEngine.SetData(tableName, "Desc", k, string.Empty);
					taxEngine.SetData(tableName, "Amount", k, 0.0);
				}

                for(int t=0; t < this._arrayControler.ArrangedObjects().Length; t++)
                {
                    NSDictionary button = this._arrayControler.ArrangedObjects()[t] as NSDictionary; 
                    string desc = (string) (NSString) button[DESC].ToString();
                    string input = (string) (NSString) button[AMOUNT].ToString();
                    double val;
                    // An entry whose amount will not parse is not written, so its row stays
                    // cleared.
                    if (double.TryParse(input.Replace(",",String.Empty), out val))
                    {
                    	// Descriptions are cut to 127 characters before they are stored.
                    	if (desc.Length > 127)
                    		desc = desc.Substring(0, 127);
                    	taxEngine.SetData(tableName, "Desc", t, desc);
                    	taxEngine.SetData(tableName, "Amount", t, val);
                    }
                }
            }
            catch(Exception)
            {
			}
			finally {
				taxEngine.CommitTransaction();
			}
			taxEngine.RefreshTable(tableName);
		}

		[Outlet]
		MonoMac.AppKit.NSButton _addBnt { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTableColumn _amountColumn { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextFieldCell _amountTextField { get; set; }

		[Outlet]
		MonoMac.AppKit.NSArrayController _arrayControler { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _box { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTableColumn _descColumn { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextFieldCell _descTextField { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _removeBnt { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTableView _tableView { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _total { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _totalLabel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _updateBnt { get; set; }

		/// <summary>
		/// Disposes each nib outlet that is still set and nulls it.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_addBnt != null) {
				_addBnt.Dispose ();
				_addBnt = null;
			}

			if (_amountColumn != null) {
				_amountColumn.Dispose ();
				_amountColumn = null;
			}

			if (_amountTextField != null) {
				_amountTextField.Dispose ();
				_amountTextField = null;
			}

			if (_arrayControler != null) {
				_arrayControler.Dispose ();
				_arrayControler = null;
			}

			if (_box != null) {
				_box.Dispose ();
				_box = null;
			}

			if (_descColumn != null) {
				_descColumn.Dispose ();
				_descColumn = null;
			}

			if (_descTextField != null) {
				_descTextField.Dispose ();
				_descTextField = null;
			}

			if (_removeBnt != null) {
				_removeBnt.Dispose ();
				_removeBnt = null;
			}

			if (_tableView != null) {
				_tableView.Dispose ();
				_tableView = null;
			}

			if (_total != null) {
				_total.Dispose ();
				_total = null;
			}

			if (_totalLabel != null) {
				_totalLabel.Dispose ();
				_totalLabel = null;
			}

			if (_updateBnt != null) {
				_updateBnt.Dispose ();
				_updateBnt = null;
			}
		}
	}
}
