/*
 * Base class for form components bound to a tax engine table and column, reading and storing their
 * values through TaxApplication.CurrentEngineManager. Row and RowId together choose the engine
 * row, and the localChange and ignoreNotification flags stop SetValue from running again while a
 * value is being pushed. Write and Read pack the row id, help id and a binding flag into one
 * integer "Header", followed by the binding strings and a field type code only when the flag is
 * set. CompareTo orders components by their start point, top to bottom and then left to right. The
 * static helpers format numbers in Canadian French or English.
 */
using System;
using System.Collections;
using System.Globalization;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

using MonoMac.AppKit;
using MonoMac.CoreGraphics;

namespace ZenleRex.Graphics
{
	public abstract class TaxFormWinFormComponent : TaxFormComponent, IComparable
	{
		protected String componentName;
		/// <summary>
		/// Header layout: bit 0 marks a binding, bit 1 marks a row id, bits 4–11 hold the row id's
		/// low 8 bits and bits 12–27 the help id's low 16 bits. Example: row id 3, help id 5, with
		/// a table gives 0x1 | 0x2 | 0x30 | 0x5000 = 0x5033.
		/// </summary>
		private static int HAS_CALLBACK_MASK = 0x01;
		private static int HAS_ROWID_MASK = 0x02;
		private static int ROWID_MASK = 0xff0;
		private static int HELPID_MASK = 0xffff000;

		/// <summary>
		/// Shared by every component; IntToString assigns separators and digit counts on these
		/// instances, which also changes what DblToString and DblToStringQCKey produce afterwards.
		/// </summary>
		private static CultureInfo culture_FR =
			CultureInfo.CreateSpecificCulture ("fr-CA");

		private static CultureInfo culture_EN =
			CultureInfo.CreateSpecificCulture ("en-CA");

		public abstract object WinForm { get; }

		/// <summary>
		/// -1 in row and _rowId means "not multi-row", and the empty strings let Write check their
		/// Length.
		/// </summary>
		public TaxFormWinFormComponent ()
		{
			componentName = String.Empty;
			tableName = string.Empty;
			columnName = string.Empty;
			functionName = string.Empty;
			linkedForm = string.Empty;
			fieldType = FieldType.DontCare;
			ignoreNotification = false;
			localChange = false;
			row = -1;
			_rowId = -1;
			_helpId = 0;
			forPrintOnly = false;
		}

		public static System.Collections.Hashtable InputFields =
			new System.Collections.Hashtable ();

		public static System.Collections.Hashtable OutputFields =
			new System.Collections.Hashtable ();

		public static System.Collections.Hashtable OtherFields =
			new System.Collections.Hashtable ();

		/// <summary>
		/// An int always formats with a ".00" or ",00" ending, which the Replace removes: 1234
		/// gives "1,234" in English and "1 234" in French.
		/// </summary>
		protected static String IntToString (int inVal)
		{
			String str = String.Empty;

			if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH) {
				culture_FR.NumberFormat.NumberDecimalSeparator = ",";
				culture_FR.NumberFormat.NumberGroupSeparator = " ";
				culture_FR.NumberFormat.NumberDecimalDigits = 2;
				string decSep = culture_FR.NumberFormat.NumberDecimalSeparator;

				str = inVal.ToString ("N", culture_FR);
				str = str.Replace (decSep + "00", String.Empty);
			} else {
				culture_EN.NumberFormat.NumberDecimalSeparator = ".";
				culture_EN.NumberFormat.NumberGroupSeparator = ",";
				culture_EN.NumberFormat.NumberDecimalDigits = 2;
				string decSep = culture_EN.NumberFormat.NumberDecimalSeparator;

				str = inVal.ToString ("N", culture_EN);
				str = str.Replace (decSep + "00", String.Empty);
			}
			return str;
		}

		protected static String DblToString (double dblVal)
		{
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
				return dblVal.ToString ("N", culture_FR);
			return dblVal.ToString ("N", culture_EN);
		}

		protected static String DblToStringQCKey (double dblVal)
		{
			//always french for QC key
			return dblVal.ToString ("N", culture_FR);
		}

		public virtual void Dispose ()
		{
		}

		protected virtual STPoint StartPoint { get { return new STPoint (0, 0); } }

		public virtual int CompareTo (Object cmp)
		{
			// Any object that is not a component sorts before this one.
			TaxFormWinFormComponent other = (cmp as TaxFormWinFormComponent);

			if (other == null)
				return -1;

			STPoint otherPoint = other.StartPoint;
			STPoint myPoint = StartPoint;

			// Example: this at (10, 20) against another at (5, 30): 30 > 20 gives -1, so this
			// sorts first even though its X is larger.
			if (otherPoint.Y > myPoint.Y)
				return -1;
			else if (otherPoint.Y < myPoint.Y)
				return 1;
			else if (otherPoint.X > myPoint.X)
				return -1;
			else if (otherPoint.X < myPoint.X)
				return 1;
			return 0;
		}

		public virtual string ComponentName { get { return componentName; } set { componentName = value; } }

		public virtual bool GotFocus { get { return false; } }

		public virtual bool SupportsTab { get { return false; } }

		public virtual void MouseDown ()
		{
		}

		/// <summary>
		/// return true if this component is part of a multiple form 
		/// </summary>
		public bool IsMultiRow { get { return (_rowId == -1) ? false : true; } }

		///the row ID of this component if part of multiple forms
		///if it is not (negative), this will not be used 
		int _rowId, _helpId;

		object parentColor;
		public object ParentColor {
			get { return parentColor; }
			set { parentColor = value; }
		}

		FieldType fieldType;

		public FieldType ComponentFieldType {
      set { fieldType = value; }
      get { return fieldType; }
    }

		///row indicator : set to -1 if tablename and columnname are not multi-rows
		int row;

		public int Row {
			// Example: _rowId 4 with row 2 gives engine row 6; _rowId 4 with row -1 gives 4;
			// _rowId -1 gives row itself.
			get {
				if (_rowId >= 0 && row >= 0)
					return (_rowId + row);
				if (_rowId != -1)
					return _rowId;
				else
					return row;
			}
			set {
				// A row is kept only for tables the engine reports as multi-row, so any other
				// binding reverts to -1; a non-empty tableName needs a current engine manager
				// here.
				if (!String.IsNullOrEmpty (tableName) &&
						TaxApplication.CurrentEngineManager.IsMultiRowTable (tableName)) {
					row = value;
				} else {
					row = -1;
				}
			}
		}

		public int RowId { get { return _rowId; } set { _rowId = value; } }

		public int HelpId { get { return _helpId; } set { _helpId = value; } }

		private string linkedForm;

		public string LinkedForm {
			get { return linkedForm; }
			set {
				linkedForm = value;
			}
		}

		protected bool IsInput {
			get {
				// InputOnly fields always count as input, InputSptLinked only when no linked
				// returns are active, and LinkedOnly only when they are.
				bool inputField =
					(ComponentFieldType == FieldType.InputOnly ||
					 (ComponentFieldType == FieldType.InputSptLinked &&
					  (CurrentTaxEngineMgr == null || !CurrentTaxEngineMgr.IsLinkedReturns)) ||
					 (ComponentFieldType == FieldType.LinkedOnly &&
					  (CurrentTaxEngineMgr != null && CurrentTaxEngineMgr.IsLinkedReturns)));

				return inputField;
			}
		}

		/// <summary>
		/// current tax return
		/// </summary>
		public TaxEngineManager CurrentTaxEngineMgr {
			// Always reads the application-wide manager; the setter discards what is assigned.
			get { return TaxApplication.CurrentEngineManager; }
			set { }
		}

		public virtual string TableName {
			get { return tableName; }
			set { tableName = value; }
		}

		public virtual string ColumnName {
			get { return columnName; }
			set { columnName = value; }
		}
		/// <summary>
		/// Specific Function
		/// </summary>
		///    i.e Date, Sin or Phone for instance
		///Affects how the component is displayed
		public virtual string FunctionName {
			get { return functionName; }
			set { functionName = value; }
		}

		/// <summary>
		/// Specifies the source/destination of the text (Value)
		/// </summary>
		private string tableName;
		/// <summary>
		/// Specifies the source/destination of the text (Value)
		/// </summary>
		private string columnName;

		private string functionName;

		private bool ignoreNotification;

		bool localChange;

		private bool forPrintOnly;

		public virtual void SetValue (Object val)
		{
			// localChange stays true while the value is stored, so a call back into SetValue
			// during that time returns at once.
			if (localChange)
				return;
			localChange = true;
      if (TaxApplication.CurrentEngineManager != null) {
        if (row == -1) {
          //if this component is not part of multi-returns
          if (_rowId == -1) {
            // Only plain single-row input fields ask the engine to refresh linked returns after
            // storing.
            TaxApplication.CurrentEngineManager.SetData (tableName, columnName, val);
            if (ComponentFieldType == FieldType.InputOnly)
              TaxApplication.CurrentEngineManager.RefreshIfLinkedReturn(tableName);
          } else
            TaxApplication.CurrentEngineManager.SetData (tableName, columnName,
							_rowId, val);
        } else {
          TaxApplication.CurrentEngineManager.SetData (tableName, columnName, Row, val);
        }
      }
			localChange = false;
		}

    public virtual Object GetValue()
    {
      if ((TaxApplication.CurrentEngineManager != null) && !string.IsNullOrEmpty(tableName) &&
        !string.IsNullOrEmpty(columnName))
      {
        // A print-only component replaces its columnName with componentName before reading print
        // data, and the change persists.
        if (forPrintOnly) {
					columnName = componentName;
          return (TaxApplication.CurrentEngineManager.GetPrintData (tableName, columnName));
        } else if (((row == -1) && (_rowId == -1))) {
					return (TaxApplication.CurrentEngineManager.GetData(tableName, columnName));
				} else {
					return (TaxApplication.CurrentEngineManager.GetData(tableName, columnName, Row));
        }
      }
      // Without an engine manager, table or column, callers get an empty string rather than null.
      return (string.Empty);

    }

    /// <summary>
    /// This function is called if the engine changes and the form is out-of-date.
    /// In this case, simply call this function passing as argument the same parameters
    /// obtained by the ValuedChanged () event from TaxEngineManager.
    /// It will check to see if it is necessary to update and send the message to 
    /// the system to do so if needed.
    /// </summary>
    private void ValueChangedCallBack(Object sender, TaxEngineManager.ProcessColumnChangedEventArgs args)
    {
      if (ignoreNotification)
        return;

      // This match uses the raw row, not the combined Row, so a component with only a _rowId (row
      // -1) matches -1 events.
      if (args.columnName.Equals(ColumnName) && args.tableName.Equals(TableName) &&
        (row == args.row))
      {
        ignoreNotification = true;
        SetValue(args.newValue);
        ignoreNotification = false;
      }
    }

		/// <summary>
		/// Because localChange is already true, the base SetValue returns without storing, so this
		/// only pushes the engine value to the display in overrides such as TaxFormTPFText's.
		/// </summary>
		public virtual void InitValue ()
		{
			if (!localChange) {
				localChange = true;
				SetValue (GetValue ());
				localChange = false;
			}
		}

		public override void Write (TaxFormWriterReader outFile)
		{
			bool needsCallBack = ((tableName.Length != 0) ? true : false);
			bool hasFctName = ((functionName.Length != 0) ? true : false);
			int header = 0;

			if (_rowId != -1) {
				header |= HAS_ROWID_MASK;
				header |= ((_rowId & 0xff) << 4) & ROWID_MASK;
			}
			// The help id is written even when there is no row id or binding.
			header |= ((_helpId & 0xffff) << 12) & HELPID_MASK;

			// Components without a table or function name save only the header before the base
			// fields, and Read stops at the header for them too.
			if (!needsCallBack && !hasFctName) {
				outFile.Write ("Header", header);
				base.Write (outFile);
				return;
			}
			header |= HAS_CALLBACK_MASK;
			outFile.Write ("Header", header);
			outFile.Write ("TableName", tableName);
			outFile.Write ("ColumnName", columnName);
			outFile.Write ("FunctionName", functionName);
			outFile.Write ("Link", linkedForm);

			// These codes must match Read's switch; a FieldType not listed writes 0, which Read
			// leaves unmatched.
			int _fieldType = 0;
			switch (fieldType) {
			case FieldType.InputOnly:
				_fieldType = 1;
				break;
			case FieldType.OutputOnly:
				_fieldType = 2;
				break;
			case FieldType.NotSupported:
				_fieldType = 3;
				break;
			case FieldType.DontCare:
				_fieldType = 4;
				break;
			case FieldType.Computed:
				_fieldType = 5;
				break;
			case FieldType.Linked:
				_fieldType = 6;
				break;
			case FieldType.InputSptLinked:
				_fieldType = 7;
				break;
			case FieldType.LinkedOnly:
				_fieldType = 8;
				break;
			}
			outFile.Write ("FieldType", _fieldType);

			base.Write (outFile);
		}

		public override void Read (TaxFormWriterReader inFile)
		{
			// Reading 0x5033 gives row id 3, help id 5 and the binding flag.
			int header = inFile.ReadInt ("Header");

			if ((header & HAS_ROWID_MASK) == HAS_ROWID_MASK) {
				// Without the flag, _rowId keeps whatever the component already held, -1 after
				// construction.
				this._rowId = (header & ROWID_MASK) >> 4;
			}
			_helpId = (header & HELPID_MASK) >> 12;

			bool needsCallBack = (header & HAS_CALLBACK_MASK) == HAS_CALLBACK_MASK ? true : false;

			if (!needsCallBack) {
				base.Read (inFile);
				return;
			}
			this.tableName = inFile.ReadString ("TableName");
			// The table name "Print" marks the component print-only, which sends GetValue to
			// GetPrintData.
			if (tableName.Equals ("Print"))
				forPrintOnly = true;
			this.columnName = inFile.ReadString ("ColumnName");
			this.functionName = inFile.ReadString ("FunctionName");
			this.linkedForm = inFile.ReadString ("Link");

			int _fieldType = inFile.ReadInt ("FieldType");
			// Codes outside 1–8, such as the 0 Write can produce, leave fieldType unchanged,
			// DontCare after construction.
			switch (_fieldType) {
			case 1:
				fieldType = FieldType.InputOnly;
				break;
			case 2:
				fieldType = FieldType.OutputOnly;
				break;
			case 3:
				fieldType = FieldType.NotSupported;
				break;
			case 4:
				fieldType = FieldType.DontCare;
				break;
			case 5:
				fieldType = FieldType.Computed;
				break;
			case 6:
				fieldType = FieldType.Linked;
				break;
			case 7:
				fieldType = FieldType.InputSptLinked;
				break;
			case 8:
				fieldType = FieldType.LinkedOnly;
				break;
			}

			base.Read (inFile);
		}

    public override void Draw(TaxFormDrawContext ctx)
    {
    }
	}

}
