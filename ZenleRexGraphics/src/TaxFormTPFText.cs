/*
 * A text component for the TP chapter whose option decides how an engine value is formatted before
 * it is put into the component's NSTextField. SetValue picks a branch by option and, for TEXT, by
 * FunctionName, and sets the field's text even when the value gives nothing to show. Read and
 * Write persist the option after the base class fields.
 */
using System;
using System.Drawing;

using ZenleRex.TaxEngine;
using ZenleRex.Graphics;
using System.Globalization;

namespace ZenleRex.Graphics
{
	//*************************************************
	// Chapter TP
	//*************************************************
	public class TaxFormTPFText : TaxFormText
	{
		/// <summary>
		/// These codes are saved through Write under "Option" and compared after Read, so changing
		/// a number changes how stored forms are read.
		/// </summary>
		public const int TEXT = 1;
		public const int CHECK = 2;
		public const int INTEGER = 3;
		public const int DOUBLE = 4;
		private int _option = TEXT;

		public TaxFormTPFText ()
		{
		}

		/// <summary>
		/// Numeric options are right-justified here; TEXT fields with FunctionName "DBL" only get
		/// right justification once SetValue runs.
		/// </summary>
		public TaxFormTPFText (STPoint p1, STPoint p2, int option)
			: base(p1, p2, string.Empty, false)
		{
			_option = option;
			if (_option == INTEGER || _option == DOUBLE) {
				Justification = TaxFormText.Justify.RIGHT;
			}
		}//TaxFormTPFText ()

		public int TPFOption
		{
			get { return _option; }
			set { _option = value; }
		}

		protected override bool PrtBold { get { return false; } }
		///the X offset of the component over the printed term
		protected override int PRT_X_OFF
		{
			get
			{
				// Numeric fields and DBL text shift 5 units right when printed; other fields print
				// without horizontal offset.
				if (_option == INTEGER || _option == DOUBLE ||
						(_option == TEXT && FunctionName.Equals("DBL"))
				   )
				{
					return 5;
				}
				else
				{
					return 0;
				}
			}
		}

		protected override int PRT_Y_OFF
		{
			get { return -3; }
		}

		public override string ToString()
		{
			return "TaxFormTPFText";
		}

		public override void Write(TaxFormWriterReader outFile)
		{
			base.Write(outFile);
			// Read takes the base fields first and then "Option", the same order as here.
			outFile.Write("Option", _option);
		}//Write ()

		public override void Read(TaxFormWriterReader inFile)
		{
			base.Read(inFile);
			_option = inFile.ReadInt("Option");
			// Every Read resets size to 18, so the smaller size that SetValue may set for long
			// text holds only until the form is read again.
			size = 18;
		}//Read ()



		//cannot display Chapter I fields if line 21 is nil
		private bool CanSet(String tableName)
		{
			// Only TP_I is gated, on its Line21 value; any other table name can always be set.
			switch (tableName)
			{
				case "TP_I":
					if (CurrentTaxEngineMgr.GetInt("TP_I", "Line21") == 0)
						return false;
					break;
			}
			return true;
		}

		public override void SetValue(object val)
		{
			double temp = 0;
			string text = string.Empty;

			// Returning here leaves the text field holding whatever it showed before.
			if (!CanSet(TableName))
				return;

			switch (_option)
			{
				case TEXT:
					text = val.ToString().ToUpper();

					// Example: "12345678" becomes "1234 56 78", of which only the last maxLength
					// characters are kept.
					if (FunctionName.Equals("Date") && text.Length == 8)
					{
						string output = text;
						output = output.Substring(0, 4) + " " + output.Substring(4, 2) + " " + output.Substring(6, 2);
						text = output.Substring(output.Length - maxLength);
					}
					else if (FunctionName.Equals("SIN") && text.Length == 9)
					{
						// Example: "123456789" becomes "123 456 789"; any other length is shown as
						// given.
						string output = text;
						text = output.Substring(0, 3) + " " + output.Substring(3, 3) + " " + output.Substring(6, 3);
					}
					else if (FunctionName.Equals("Phone") && text.Length == 10)
					{
						// Example: "0123456789" becomes "012-345-6789".
						string output = text;
						text = output.Substring(0, 3) + "-" + output.Substring(3, 3) + "-" + output.Substring(6, 4);
					}
					else if (FunctionName.Equals("DBL"))
					{
						// AllowDecimalPoint with the invariant culture rejects signs, group
						// separators and commas, so such values, and values under 0.01, keep the
						// uppercased raw text.
						if (double.TryParse(val.ToString(), NumberStyles.AllowDecimalPoint,
										CultureInfo.InvariantCulture, out temp) && (Math.Abs(temp) >= 0.01))
						{
							text = TaxFormWinFormComponent.DblToStringQCKey(temp);
						}
						Justification = TaxFormText.Justify.RIGHT;
					}
					else
					{
						// Text longer than maxLength is trimmed and then cut; the size drops to 16
						// when the untrimmed text has more than 10 characters and more than
						// maxLength - 3, e.g. 11 characters with maxLength 12.
						string tmp = text;
						if (tmp.Length > maxLength)
						{
							string trimmed = tmp.Trim();
							text = trimmed.Length > maxLength ? trimmed.Substring(0, maxLength) : trimmed;
						}
						if (tmp.Length > 10 && tmp.Length > (maxLength - 3))
							size = 16;
					}
					break;
				case CHECK:
					// Equals compares objects, so only a string "Yes"/"Y" or "No"/"N" matches; any
					// other value leaves the text empty and so clears the box.
					if (TableName.Equals("TP_SD"))
					{
						if (val.Equals("Yes") || val.Equals("Y"))
							text = "O";
						else if (val.Equals("No") || val.Equals("N"))
							text = "N";
					}
					else
					{
						if (val.Equals("Yes") || val.Equals("Y"))
							text = "X";
					}
					break;
				case INTEGER:
					// The value is truncated to an int, so 0.99 shows nothing; 1234.7 becomes
					// 1234, formatted with two decimals in the French culture, and its ",00"
					// ending is then removed.
					if (double.TryParse(val.ToString(), NumberStyles.AllowDecimalPoint,
									CultureInfo.InvariantCulture, out temp) &&
							(Math.Abs((int)temp) >= 1))
					{
						text = TaxFormWinFormComponent.DblToStringQCKey((int)temp);
						text = text.Replace(",00", string.Empty);
					}
					break;
				case DOUBLE:
					// This one field shows "0,00" when its value is missing or below 0.01; other
					// DOUBLE fields show nothing in that case.
					if (TableName.Equals("TP_D") && ColumnName.Equals("Line51") &&
							CurrentTaxEngineMgr.IsMaried)
					{
						if (double.TryParse(val.ToString(), NumberStyles.AllowDecimalPoint,
										CultureInfo.InvariantCulture, out temp) &&
								(Math.Abs(temp) >= 0.01))
						{
							text = TaxFormWinFormComponent.DblToStringQCKey(temp);
						}
						else
						{
							text = "0,00";
						}
					}
					else
					{
						if (double.TryParse(val.ToString(), NumberStyles.AllowDecimalPoint,
										CultureInfo.InvariantCulture, out temp) &&
											(Math.Abs(temp) >= 0.01))
						{
							text = TaxFormWinFormComponent.DblToStringQCKey(temp);
						}
					}
					break;
			}//switch
			((MonoMac.AppKit.NSTextField)WinForm).StringValue = text;
		}//SetValue ()


	}//TaxFormTPFText
}
