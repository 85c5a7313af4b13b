/*
 * Groups several labels into one line of form text that is drawn as a single attributed string,
 * with each label keeping its own font and color over its part of the text. The constructor and
 * Read both fold a lone punctuation label into the label before it and leave the punctuation label
 * blank. Write stores a count, then each label, then the base data, and Read consumes them in the
 * same order. Moves and resizes are passed on to every label.
 */
using System;
using System.Drawing;
using MonoMac.Foundation;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
	public class TaxFormLabelLine : TaxFormComponent
	{
		/// <summary>
		/// Kept by reference as passed to the constructor or as built by Read. Write is the only
		/// member that checks it for null.
		/// </summary>
		private TaxFormLabel[]	_labels;

		public TaxFormLabelLine()
		{
		}

		/// <summary>
		/// The labels in the given array are edited in place, so ["Total", ":"] becomes ["Total:",
		/// ""]. Only ".", ",", ";" and ":" are merged, and the blank label stays in the array.
		/// </summary>
		public TaxFormLabelLine(TaxFormLabel[] labels)
		{
			_labels = labels;
			int len = _labels.GetLength(0);
			for (int i = 0; i < len; i++) {
				if (i < len - 1 && _labels [i+1].Label.Length == 1)
					switch (_labels [i+1].Label) {
						case "." :
						case "," :
						case ";" :
						case ":" :
						_labels [i].Label += _labels [i+1].Label;
						_labels [i+1].Label = string.Empty;
						break;
					}
			}
		}

		public override TaxFormComponent Clone()
		{
			// Each label is cloned, and the constructor runs the punctuation merge again; labels
			// that are already blank stay blank.
			TaxFormLabel[] tmp = new TaxFormLabel[_labels.GetLength(0)];
			for (int ii = 0; ii < _labels.GetLength(0); ii++)
				tmp[ii] = this._labels[ii].Clone() as TaxFormLabel;
			return new TaxFormLabelLine(tmp);
		}

		public override string ToString ()
		{
			return "TaxFormLabelLine";
		}

		public override void Write(TaxFormWriterReader outFile)
		{
			// A null or empty line writes a Size of zero and the base data.
			if (_labels == null
				|| _labels.GetLength(0) == 0)
			{
				outFile.Write("Size", 0);
				base.Write(outFile);
				return;
			}

			// The count comes before the labels because Read sizes its array from it.
			outFile.Write("Size", _labels.GetLength(0));
			foreach (TaxFormLabel tfl in _labels)
			{
				tfl.Write(outFile);
			}
			base.Write(outFile);
		}

		public override void Read(TaxFormWriterReader inFile)
		{

			// Labels are trimmed before the merge, so a " :" label still counts as
			// single-character punctuation.
			int size = inFile.ReadInt("Size");
			_labels = new TaxFormLabel[size];
			for (int i = 0; i < size; i++)
			{
				TaxFormLabel tfl = new TaxFormLabel();
				tfl.Read(inFile);
				_labels[i] = tfl;
				_labels[i].Label = _labels[i].Label.Trim();
			}
			for (int ii = 0; ii < size; ii++)
			{
				if (ii < size - 1 && _labels[ii + 1].Label.Length == 1)
					switch (_labels[ii + 1].Label)
					{
						case ".":
						case ",":
						case ";":
						case ":":
							_labels[ii].Label += _labels[ii + 1].Label;
							_labels[ii + 1].Label = string.Empty;
							break;
					}
			}
			// Base data is read last, in the same position Write puts it.
			base.Read(inFile);
		}

		public override void Bbox(ref STPoint pt1, ref STPoint pt2)
		{
			// The first label's box seeds pt1 and pt2, and each later box widens them. With no
			// labels, both points are left unchanged.
			bool first = true;
			foreach (TaxFormLabel tfl in _labels)
			{
				if (first)
				{
					tfl.Bbox(ref pt1, ref pt2);
					first = false;
					continue;
				}
				STPoint q1 = new STPoint(0, 0);
				STPoint q2 = new STPoint(0, 0);
				tfl.Bbox(ref q1, ref q2);
				ExpandBbox(q1, q2, ref pt1, ref pt2);
			}
		}

		public TaxFormLabel[] Labels
		{
			get { return _labels; }
		}

		public override void PlusWidth()
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.PlusWidth();
		}

		public override void MinusWidth()
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.MinusWidth();
		}

		public override void PlusHeight()
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.PlusHeight();
		}

		public override void MinusHeight()
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.MinusHeight();
		}

		public override void PlusX(float dlt)
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.PlusX(dlt);
		}

		public override void MinusX(float dlt)
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.MinusX(dlt);
		}

		public override void PlusY(float dlt)
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.PlusY(dlt);
		}

		public override void MinusY(float dlt)
		{
			foreach (TaxFormLabel tfl in _labels)
				tfl.MinusY(dlt);
		}

		public override int DistanceTo(STPoint pt)
		{
			// 2000 is returned when there are no labels or when no label is closer than that.
			int min = 2000;
			foreach (TaxFormLabel tfl in _labels)
			{
				int tmp = tfl.DistanceTo(pt);
				if (tmp < min)
					min = tmp;
			}
			return min;
		}

		public override bool Within(STPoint pt1, STPoint pt2)
		{
			// The line is inside only if every label is, so an empty line counts as inside.
			foreach (TaxFormLabel tfl in _labels)
			{
				if (!tfl.Within(pt1, pt2))
					return false;
			}
			return true;
		}

        public override TaxFormComponent Clone (STPointF pt1)
        {
        	return this;
        }

        public TaxFormLabel CreateCopy()
        {
            return null;
        }

		public override void Draw(TaxFormDrawContext ctx)
		{
			if (FormLanguage != TaxFormLanguage.Unknown)
                return;

            if (_labels.GetLength(0) == 0) return;
            //we don't do language switching on the entire line,
            //just on individual labels.
            if (_labels[0].FormLanguage != ctx.drawLg)
                return;

			TaxFormMacDrawContext drwCtx = (TaxFormMacDrawContext)ctx;
            if (drwCtx.context == null) return;

			string lbls = string.Empty;
            foreach (TaxFormLabel tfl in _labels)
			{
			    lbls += tfl.Label;
                lbls += " ";
			}

			var attrString = new NSMutableAttributedString (lbls);
			NSRange range0 = new NSRange (0, _labels[0].Label.Length);

			int cursor = 0;
			foreach (TaxFormLabel tfl in _labels) {
				range0.Location = cursor;
				range0.Length = tfl.Label.Length;
				cursor += range0.Length + 1;

				tfl.AddTextAttributes(drwCtx, attrString, range0);
			}
			// The whole line is drawn from the first label's position and size, with Y flipped as
			// in TaxFormLabel.Draw. The positions of the later labels are not used.
			attrString.DrawString (new PointF (this._labels[0].Location.X*ctx.xScale, 
							(float) ((drwCtx.WorldHeight - _labels[0].Location.Y - 
								this._labels[0].Size*1.5) * ctx.yScale)));
			attrString.Dispose    ();
		}

		public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
		{
			if (FormLanguage != TaxFormLanguage.Unknown &&
				FormLanguage != ctx.drawLg) return;
			Draw(ctx);
		}

        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
            if (_labels.GetLength(0) == 0) return;
            try
            {
                // Each later non-empty label is placed at the X returned for the one before it and
                // keeps its own Y. Blank labels left by the punctuation merge are skipped, and any
                // exception ends the output without being raised.
                float xVal = (float)_labels[0].SendToPdf(ctx,x_off,y_off);
                float yVal = _labels[0].Y;
                for (int ii = 1; ii < _labels.GetLength(0); ii++)
                {
                    if (_labels[ii].Label.Length == 0)
                        continue;
                    _labels[ii].NewXValue = xVal;
                    _labels[ii].NewYValue = _labels[ii].Y;
                    xVal = (float) _labels[ii].SendToPdf(ctx,x_off,y_off);

                }
            }
            catch (Exception ) {return;}
        }
    }
}
