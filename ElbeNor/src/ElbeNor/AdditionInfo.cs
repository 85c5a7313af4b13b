/*
 * Builds a sheet dialog at run time from a string table, infoList. Row 0 holds the title. Each
 * later row describes one field: an English label, an other-language label, an engine table, an
 * engine column, a one-letter type code and an engine row. Init reads current values from the tax
 * engine and creates one checkbox or text field per row. Edits are re-summed into the last row by
 * ValueChanged, and "D" rows open an EditAmountList. ShowModal blocks until OKBntClick writes
 * everything back and closes the sheet, or CancelBntClick closes it without writing.
 */
using System;
using System.Drawing;
using ZenleRex.TaxEngine;
using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	[Register("AdditionInfo")]
	public class AdditionInfo : MonoMac.AppKit.NSWindowController
	{
		public AdditionInfo (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// Loads the nib. Closing the window goes through CancelBntClick, so the modal loop stops
		/// and ShowModal returns false.
		/// </summary>
		public AdditionInfo () : base ("AdditionInfo")
		{
    		this.Window.WillClose += (object sender, EventArgs e) => {
    			CancelBntClick(this);
			};
		}

		/// <summary>
		/// Key filter for amount input: digits and control keys always pass, and a '.' passes only
		/// if val is non-empty and has no dot yet. So "12" plus '.' is accepted, while "" plus '.'
		/// and "12.3" plus '.' are refused.
		/// </summary>
		public static bool IsAmount(string val, char cc)
		{
			return char.IsDigit(cc) || char.IsControl(cc) || (val.Length > 0 && cc.Equals('.') && val.IndexOf(".") == -1);
		}

		/// <summary>
		/// Zero becomes an empty string rather than "0.00". The '#' also drops a leading zero, so
		/// 0.5 gives ".50" and 3.5 gives "3.50".
		/// </summary>
		public static string AmountToString(double amount)
	    {
	      if (amount != 0.0)
	        return string.Format("{0:#.00}", amount);
	      return string.Empty;
	    }
	    
	    /// <summary>
	    /// Commas and spaces are stripped before parsing, so "1,234.50" gives 1234.5. Null or
	    /// unparsable input gives 0 rather than an error.
	    /// </summary>
	    public static double ConvertToDouble(object str)
	    {
	      double result = 0.0;
	      if (str == null)
	        return 0.0;
	      string newValue = str.ToString().Replace(",", string.Empty).Replace(" ", string.Empty).Trim();
	      if (!double.TryParse(newValue, out result))
	        return 0.0;
	      return result;
	    }

		TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}
		
		/// <summary>
		/// One itemised list per engine table name of a "D" row. They are created by the "D" button
		/// handler and committed, disposed and cleared only in OKBntClick.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, EditAmountList> _editLists = new System.Collections.Generic.Dictionary<string, EditAmountList>();
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		/// <summary>
		/// -1 means each field uses the engine row in column 5 of its own infoList row; any other
		/// value is the engine row used by every text field and by the total.
		/// </summary>
		int _row;
		string[,] infoList;
		/// <summary>
		/// Value returned by ShowModal. It is set to false by CancelBntClick and to true by
		/// OKBntClick.
		/// </summary>
		bool _dialogReturn = true;

		/// <summary>
		/// Either Initialize overload must run before ShowModal, because Init creates every control
		/// the dialog shows.
		/// </summary>
		public void Initialize(string[,] infoList)
		{
			this.infoList = infoList;
			_row = -1;
			Init();
		}

		public void Initialize(string[,] infoList, int row)
		{
			this.infoList = infoList;
			_row = row;
			Init();
		}

		/// <summary>
		/// Indexed like infoList rows. Entries stay null for row 0, for skipped rows and for
		/// checkbox rows, so every reader checks for null.
		/// </summary>
		NSTextField[] textFields;
		void Init()
		{
			int count = 25;
			NSFont Labelfont = MonoMac.AppKit.NSFontManager.SharedFontManager.FontWithFamily("Arial Narrow", MonoMac.AppKit.NSFontTraitMask.Unbold, 2, 16);
			NSFont fontvalue = MonoMac.AppKit.NSFontManager.SharedFontManager.FontWithFamily("Arial", MonoMac.AppKit.NSFontTraitMask.Unbold, 2, 12);
            
			// The last row is treated as the total row: ValueChanged writes into it and OKBntClick
			// saves it separately.
			int end = infoList.GetLength(0)-1;
			int visibleCount = -1;
			// Layout height grows 35 points per row. With 4 rows, start is 240 and the window is
			// 295 high. The title sits at y 170 and rows 1 to 3 at y 105, 70 and 35, since Cocoa's
			// y grows upward.
			int start = infoList.GetLength(0) * 35 + 100;
			textFields = new NSTextField[infoList.GetLength(0)];
			this.Window.SetFrame(new RectangleF(0, 0, 700, start+55),false);

			var topLevelDescription = new NSTextField (new RectangleF (0, start-70, 700, 20));
			topLevelDescription.Editable = false;
			topLevelDescription.DrawsBackground = false;
			topLevelDescription.Bezeled = false;
			topLevelDescription.Alignment = MonoMac.AppKit.NSTextAlignment.Center;
			topLevelDescription.Selectable = false;
			topLevelDescription.Font = MonoMac.AppKit.NSFontManager.SharedFontManager.FontWithFamily("Arial",  MonoMac.AppKit.NSFontTraitMask.Poster, 2, 16);
			// Every label picks column 0 for English and column 1 otherwise.
			topLevelDescription.StringValue = TaxApplication.taxFormLanguage == TaxFormLanguage.English 
				? infoList[0,0] : infoList[0,1];
			this._topView.AddSubview(topLevelDescription);
            
            for (int cc=1 ; cc <= end ; cc++)
            {
				textFields[cc] = null;
				// Rows with an empty English label get no controls and leave their textFields
				// entry null.
				if (infoList[cc, 0].Length == 0)
                    continue;
                visibleCount ++;
                count = start - (cc*35)-100;
                // "B" rows become checkboxes. They store "Yes" or "No" at their column-5 row, even
                // when _row is set.
                if (infoList[cc, 4].Equals("B"))
                {
                    RectangleF valFrame = new RectangleF(536, (float) count, 20, 20);
                    var checkBox = new NSButton(valFrame);
                    checkBox.SetButtonType(MonoMac.AppKit.NSButtonType.Switch);
                    checkBox.Tag = (int) cc;
                    // The tag carries the infoList row into the handler, so the engine is updated
                    // on each click, not on OK.
                    checkBox.Activated += (object sender, EventArgs e) => {
                       int xx=checkBox.Tag;
						int row=System.Convert.ToInt32(infoList[xx, 5]);
						if (checkBox.State == MonoMac.AppKit.NSCellStateValue.On)
						{
							taxEngine.SetData(infoList[xx, 2], infoList[xx, 3], row, "Yes");
						}
						else
						{
							taxEngine.SetData(infoList[xx, 2], infoList[xx, 3], row, "No");
						}
					};
                    
                    string tmp = taxEngine.GetData(infoList[cc, 2], infoList[cc, 3], System.Convert.ToInt32(infoList[cc, 5])).ToString();
                    
                    if (tmp.Equals("Yes"))
                    {
						checkBox.State=MonoMac.AppKit.NSCellStateValue.On;
                    }
                    else
                    {
						checkBox.State=MonoMac.AppKit.NSCellStateValue.Off;
                    }
                    this._topView.AddSubview(checkBox);
                }
                else
                {
                    RectangleF valFrame = new RectangleF(536, (float) count, 120, 20);
                    var textField = new NSTextField(valFrame);
                    textField.Font = fontvalue;
                    if (!infoList[cc, 4].Equals("T"))
                    {
                          textField.Alignment = MonoMac.AppKit.NSTextAlignment.Right;
                    }
                    if (cc != end && !infoList[cc, 4].Equals("T") && !infoList[cc, 4].Equals("i"))
                    {
                        textField.StringValue = "0.0";                  
                    }
                    // "N" and "D" fields are read-only. A "D" value changes only through its
                    // itemised-list button.
                    if (infoList[cc, 4].Equals("N") || infoList[cc, 4].Equals("D"))
                    {
                    	textField.Editable = false;
                    	textField.BackgroundColor = MonoMac.AppKit.NSColor.White;
                    }
                    else
                    {
                    	// Editable fields recompute the total on every change.
                    	textField.Changed += ValueChanged;

                    	textField.Editable = true;
                        textField.BackgroundColor = ZenleRex.Graphics.TaxFormMacDrawContext._inputNSColor;
                    }
                    textField.Tag = (int) cc;
                    if (infoList[cc, 4].Equals("D"))
                    {
                       textField.StringValue = AmountToString(taxEngine.GetDetailedAmount(infoList[cc, 2])); 
                    }
                    else
                    { 
                    	// Text fields read their engine row from column 5 only when no shared row
                    	// was given.
                    	if (_row == -1)
                    	{
                    		int row=System.Convert.ToInt32(infoList[cc, 5]);
                        	textField.StringValue = taxEngine.GetData(infoList[cc, 2], infoList[cc, 3], row).ToString();
						}
				    	else
				    	{
                        	textField.StringValue = taxEngine.GetData(infoList[cc, 2], infoList[cc, 3], _row).ToString();
						}
                    }
                    
					// Every type other than "T" and "i" is shown with at most two decimals,
					// truncated rather than rounded: "7" becomes "7.0" and "12.345" becomes
					// "12.34".
					if (!infoList[cc, 4].Equals("T") && !infoList[cc, 4].Equals("i")) 
					{
						if (textField.StringValue.IndexOf(".") == -1)
							textField.StringValue += ".0";
						else if (textField.StringValue.IndexOf(".") + 3 < textField.StringValue.Length)
							textField.StringValue = textField.StringValue.Substring(0, textField.StringValue.IndexOf(".") + 3);
                    }
                    textFields[cc] = textField;
                    
                    this._topView.AddSubview(textField);
                }
                // "D" rows get a button in place of a plain label; the button opens that row's
                // itemised list.
                if (infoList[cc, 4].Equals("D"))
                {
                    RectangleF descFrame = new RectangleF(40, (float) count, 189, 24);
                    var descLabel = new NSButton(descFrame);
                    descLabel.SetButtonType (MonoMac.AppKit.NSButtonType.MomentaryChange);
                    descLabel.BezelStyle = MonoMac.AppKit.NSBezelStyle.RoundRect;
                    descLabel.Tag = cc;
                    descLabel.Title = TaxApplication.taxFormLanguage == TaxFormLanguage.English 
						? infoList[cc, 0] : infoList[cc, 1];
                    descLabel.Activated += delegate(Object button, EventArgs e) { 
                    	NSButton bnt = button as NSButton;
                    	if (bnt == null)
                    		return;
                    	int t = Convert.ToInt32(bnt.Tag);
                    	// One itemised-list dialog is kept per table and reused when a "D"
                    	// button of that table is pressed again.
                    	EditAmountList editList;
                    	if (!_editLists.TryGetValue(infoList[t, 2], out editList))
                    	{
							editList = new EditAmountList(infoList[t, 2], false);
							_editLists[infoList[t, 2]] = editList;
						}
						// When the list dialog returns true, its total replaces the field text;
						// the engine is written only on OK.
						if (editList.ShowModal(this.Window))
						{
							textFields[t].StringValue = AmountToString(editList.Total);
						}
						// Called with null arguments so the total row reflects the new "D" amount.
						ValueChanged(null, null);
        			};
                    this._topView.AddSubview(descLabel);
                }
                else
                {
                    RectangleF descFrame = new RectangleF(40, (float) count, 288, 20);
                    var descLabel = new NSTextField(descFrame);
                    descLabel.Editable = false;
                    descLabel.DrawsBackground = false;
                    descLabel.Bezeled = false;
                    descLabel.Selectable = false;
                    descLabel.Alignment = MonoMac.AppKit.NSTextAlignment.Left;
                    descLabel.StringValue = TaxApplication.taxFormLanguage == TaxFormLanguage.English
						? infoList[cc, 0] : infoList[cc, 1];
                    descLabel.Font = Labelfont;
                    this._topView.AddSubview(descLabel);
				}
			}
        }

		/// <summary>
		/// Shows the window as a sheet on NewParent. RunModalForWindow blocks until OKBntClick or
		/// CancelBntClick calls StopModal, and then the stored result is returned.
		/// </summary>
		public bool ShowModal(NSWindow NewParent)
		{
 			NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
            NSApplication.SharedApplication.RunModalForWindow(Window);
            return _dialogReturn;
		}

		/// <summary>
		/// Ends the modal loop and the sheet without writing anything to the engine.
		/// </summary>
		[Action("CancelBntClick:")]
        void CancelBntClick(NSObject sender)
        {        
			_dialogReturn = false;
			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(Window);
            Window.OrderOut(sender);
        }
        
        [Outlet]
		MonoMac.AppKit.NSButton _bntCancel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _topView { get; set; }
		
		/// <summary>
		/// Adds up every non-empty text field between the title and the total row and writes the
		/// sum into the total row, formatted like the other amounts. Checkbox and skipped rows are
		/// null and are passed over. Text that will not parse counts as 0. Any exception leaves the
		/// fields as they were.
		/// </summary>
		void ValueChanged(Object sender, EventArgs e)
		{
			double valNum = 0;
			try
			{
				int end = infoList.GetLength(0)-1;
				for(int i=1; i < end; i++)
				{
					if (textFields[i] != null && textFields[i].StringValue.Length != 0)
					{
						valNum += ConvertToDouble(textFields[i].StringValue);
					}
				}
				// A total row with an empty English label gets no field, so nothing is written.
				if (infoList[end, 0].Length == 0)
					return;
				if (textFields[end] != null)
				{
					textFields[end].StringValue = valNum.ToString();
					if (textFields[end].StringValue.IndexOf(".") == -1)
						textFields[end].StringValue += ".0";
					else if (textFields[end].StringValue.IndexOf(".") + 3 < textFields[end].StringValue.Length)
						textFields[end].StringValue = 
							textFields[end].StringValue.Substring(0, textFields[end].StringValue.IndexOf(".") + 3);
				}

			}
			catch(Exception)
			{
			}
		}
			
		
		/// <summary>
		/// Writes the fields back with engine processing suspended. Then it saves the total,
		/// commits the itemised lists, refreshes the table of row 1 and closes the sheet. A
		/// negative value the engine does not allow, or any exception, shows a message and returns
		/// early, so the dialog stays open.
		/// </summary>
		[Action("OKBntClick:")]  
		void OKBntClick(NSObject sender)
		{
			_dialogReturn = true;
			double valNum = 0;
			try
			{
				taxEngine.SuspendProcessing(true);
				int end = infoList.GetLength(0)-1;
				for(int i=1; i < end; i++)
				{
					if (textFields[i] != null && textFields[i].StringValue.Length != 0)
					{
						// Only "Y" rows are parsed and saved as numbers. "T" rows are saved as
						// text. "N" and "D" rows are not written in this loop.
						if (infoList[i, 4].Equals("Y"))
						{
							valNum = ConvertToDouble(textFields[i].StringValue);
							if (valNum < 0 && !taxEngine.CanBeNegative(infoList[i, 2], infoList[i, 3]))
							{
								// The field is cleared and the method returns before any later row
								// is written. The finally block still resumes engine processing.
								ReportError(MSGID.VALUE_SHOULD_BE_POSITIVE);
								textFields[i].StringValue = string.Empty;
								return;
							}

							int row=System.Convert.ToInt32(infoList[i, 5]);
							if (_row == -1)
							{
								taxEngine.SetData(infoList[i, 2], infoList[i, 3], row, valNum);
							}
							else
							{
								taxEngine.SetData(infoList[i, 2], infoList[i, 3], _row, valNum);
							}
						}
						else if (infoList[i, 4].Equals("T"))
						{
							taxEngine.SetData(infoList[i, 2], infoList[i, 3], textFields[i].StringValue);
						}
					}
					else if (infoList[i, 4].Equals("T"))
					{
						taxEngine.SetData(infoList[i, 2], infoList[i, 3], string.Empty);
					}
					else if (infoList[i, 4].Equals("i"))
					{
						taxEngine.SetData(infoList[i, 2], infoList[i, 3], string.Empty);
					}
				}
				
				taxEngine.ResumeProcessing();	
				// The total is saved only when the total row has a label and some text.
				if (infoList[end, 0].Length != 0 && textFields[end].StringValue.Length != 0)
				{
					valNum = ConvertToDouble(textFields[end].StringValue);
					
					int totalRow=System.Convert.ToInt32(infoList[end, 5]);
					if (_row == -1)
					{
						taxEngine.SetData(infoList[end, 2], infoList[end, 3], totalRow, valNum);
					}
					else
					{
						taxEngine.SetData(infoList[end, 2], infoList[end, 3], _row, valNum);
						
					}
				}
				// The itemised lists are committed only on OK and then dropped, so the next press of
				// a "D" button starts from the engine again.
				foreach (EditAmountList list in _editLists.Values)
				{
					// Each itemised list writes its own table and is then disposed.
					list.Commit();
					list.Dispose();
				}
				_editLists.Clear();
				// Row 1's table is refreshed after every write.
				taxEngine.RefreshTable(infoList[1, 2]);
			}
			catch(Exception ex)
			{
				Utilities.ShowMessage(this.Window, ex.Message, this.Window.Title, MessageBoxButtons.Close, MessageBoxIcon.Error);
				return;
			}
			finally {
				taxEngine.ResumeProcessing();
			}

			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(Window);
            Window.OrderOut(sender);
		}
		
		/// <summary>
		/// Shows the engine's localized text for msgId with an error icon.
		/// </summary>
		void ReportError(MSGID msgId)
		{
			Utilities.ShowMessage(this.Window, TaxEngineNLS.ErrorMessage(msgId),
				"StudioTax " + TaxEngineManager.TAX_YEARST, MessageBoxButtons.Close, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Disposes the nib outlets and nulls them so they are not used again.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_bntCancel != null) {
				_bntCancel.Dispose ();
				_bntCancel = null;
			}

			if (_topView != null) {
				_topView.Dispose ();
				_topView = null;
			}
		}
	}
}
