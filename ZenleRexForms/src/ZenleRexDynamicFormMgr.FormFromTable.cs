using System;
using System.Data;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
	public partial class ZenleRexDynamicFormMgr
	{
		/// <summary>
		/// Lays out a condensed schedule: the title (when not empty), the subtitle, then one line
		/// per row of tab, 25 units apart, with a page check after each line. A row prints its
		/// Field in the prototype's "[XX]" label and binds the prototype's input to Tab and Col.
		/// Rows with no Tab or Col, and rows whose value is empty, zero or unchecked, are skipped,
		/// except the columns ExpCol names. The prototype follows the row: IsChk takes TSLIP_CK, a
		/// non-numeric column Date, IsInt ThreeInt/FourInt, DolCent ThreeDot/FourDot and the others
		/// Three/Four, the Four ones for line numbers longer than three digits.
		/// </summary>
		public void AddFormFromDT(DataTable tab, string title1, string title2)
		{
			STPoint boxStart = new STPoint(), dummy2 = new STPoint();
			if (_primtiveList == null)
			{
				_primtiveList = new TaxComponentWinCollection(true, 1275, 1650);
				_formList.Add(_primtiveList);
			}
			// Nothing placed yet: the first title lands at 50, where a new page starts.
			if (_nextY == -1)
				_nextY = 25;
			if (!String.IsNullOrEmpty(title1))
				AddTitle(title1, title1);
			AddSubTitle(title2);

			foreach (DataRow row in tab.Rows)
			{
				string field = row["Field"].ToString();
				string tabName = row["Tab"].ToString();
				string colName = row["Col"].ToString();
				if (tabName.Length == 0 || colName.Length == 0)
					continue;
				colName = SubsCol(tabName, colName);
				bool four = field.Length > 3;
				TaxFormCRAPrintElm proto;
				if (Flag(row, "IsChk"))
				{
					if (!_taxEngine.IsChecked(tabName, colName))
						continue;
					proto = _tslip_ck;
				}
				else if (!_taxEngine.IsNumeric(tabName, colName))
				{
					if (_taxEngine.GetString(tabName, colName).Length == 0)
						continue;
					proto = _date;
				}
				else
				{
					if (Zero(_taxEngine.GetValue(tabName, colName)) && !ExpCol(colName))
						continue;
					if (Flag(row, "IsInt"))
						proto = four ? _fourInt : _threeInt;
					else if (Flag(row, "DolCent"))
						proto = four ? _fourDot : _threeDot;
					else
						proto = four ? _four : _three;
				}

				TaxFormCRAPrintElm elem = proto.Clone() as TaxFormCRAPrintElm;
				elem.TableName = tabName;
				elem.ColumName = colName;
				foreach (TaxFormComponent tc in elem.CompList)
				{
					if (tc is TaxFormWinFormComponent)
					{
						TaxFormWinFormComponent tfwfc = tc as TaxFormWinFormComponent;
						tfwfc.TableName = tabName;
						tfwfc.ColumnName = colName;
						tfwfc.Row = -1;
					}
					else if (tc is TaxFormLabel)
					{
						TaxFormLabel tfl = tc as TaxFormLabel;
						if (tfl.Label.StartsWith("[XX]"))
							tfl.Label = field;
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
				_nextY += 25;
				CheckCreateNewPage(_nextY);
			}
		}

		/// <summary>
		/// The flags hold "true" or "false".
		/// </summary>
		private static bool Flag(DataRow row, string col)
		{
			return string.Equals(row[col].ToString(), "true", StringComparison.OrdinalIgnoreCase);
		}
	}
}
