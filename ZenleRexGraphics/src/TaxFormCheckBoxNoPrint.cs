/*
 * A check box with an English and a French caption placed 20 units to the right of its origin,
 * storing "Y" or "N" instead of its name. Moves go to both labels and then to the box, so captions
 * and box stay together. Draw shows both labels and the box, while Print and PrintToPdf draw
 * nothing.
 */
using System;
using System.Drawing;

using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public class TaxFormCheckBoxNoPrint : TaxFormCheckBox
    {
		#region Fields
		string txtEnglish;
		string txtFrench;
		
		TaxFormLabel lblEnglish;
		TaxFormLabel lblFrench;
	
		#endregion

		#region Constructors
        public TaxFormCheckBoxNoPrint()
			: base()
        {

        }

        public TaxFormCheckBoxNoPrint(STPoint p1, STPoint p2, string name,
										             string txtEnglish, string txtFrench) : base(p1, p2, name)
        {
            this.txtEnglish = txtEnglish;
            this.txtFrench = txtFrench;

            lblEnglish = new TaxFormLabel(new STPointF(p1.X + 20, p1.Y),
                                                    txtEnglish, 12, false, "Arial", TaxFormLanguage.English);
			
            lblFrench = new TaxFormLabel(new STPointF(p1.X + 20, p1.Y),
                                                txtFrench, 12, false, "Arial", TaxFormLanguage.French);

			lblEnglish.SetFont("Arial", false, true);
			lblFrench.SetFont("Arial", false, true);

        }
        #endregion

		#region Public methods
        public override string ToString()
        {
            return "TaxFormCheckBoxNoPrint";
        }

        public override void SetValue(Object val)
        {
            // "Y" passes the box's own name to the base, which matches and ticks it; any other
            // value passes "###", which clears the tick unless the name itself is "###".
            if (val.Equals("Y"))
            {
                base.SetValue(name);
            }
            else
            {
                base.SetValue("###");
            }

        }

        /// <summary>
        /// Called by the base click handler with the new state; a ticked box is stored as "Y" and a
        /// cleared one as "N".
        /// </summary>
        protected override void UpdateValue(bool isChecked)
        {
            if (isChecked == true)
            {
                UpdateBaseValue("Y");
            }
            else
            {
                UpdateBaseValue("N");
            }
        }

        public override void PlusX(float dlt)
        {
            lblEnglish.PlusX(dlt);
            lblFrench.PlusX(dlt);
            base.PlusX(dlt);
        }

        public override void MinusX(float dlt)
        {
            lblEnglish.MinusX(dlt);
            lblFrench.MinusX(dlt);
            base.MinusX(dlt);
        }

        public override void PlusY(float dlt)
        {
            lblEnglish.PlusY(dlt);
            lblFrench.PlusY(dlt);
            base.PlusY(dlt);
        }

        public override void MinusY(float dlt)
        {
            lblEnglish.MinusY(dlt);
            lblFrench.MinusY(dlt);
            base.MinusY(dlt);
        }

        public override void Write(TaxFormWriterReader outFile)
        {
            // Captions are written before the base fields, and Read reads them back in that same
            // order.
            outFile.Write("EnglishTxt", this.txtEnglish);
            outFile.Write("EnglishTxt", this.txtFrench);

            base.Write(outFile);
        }

        public override void Read(TaxFormWriterReader inFile)
        {
            this.txtEnglish = inFile.ReadString("EnglishTxt");
            this.txtFrench = inFile.ReadString("EnglishTxt");

            base.Read(inFile);

            // Labels are rebuilt after base.Read because their position comes from the origin that
            // call restores.
            lblEnglish = new TaxFormLabel( new STPointF(this.origin.X + 20, this.origin.Y),
                                                    txtEnglish, 12, false, "Arial", TaxFormLanguage.English);
			
            lblFrench = new TaxFormLabel(new STPointF(this.origin.X + 20, this.origin.Y),
                                                txtFrench, 12, false, "Arial", TaxFormLanguage.French);
			lblEnglish.SetFont("Arial", false, true);
			lblFrench.SetFont("Arial", false, true);

        }


        public override bool AddIt
        {
            get
            {
                // Design mode keeps every such box; otherwise an InputSptLinked box is left out
                // for linked returns and a LinkedOnly box is left out when returns are not linked.
                if (TaxEngineManager.DesignMode) return true;

                if ((ComponentFieldType == FieldType.InputSptLinked && CurrentTaxEngineMgr.IsLinkedReturns) ||
                    (ComponentFieldType == FieldType.LinkedOnly && !CurrentTaxEngineMgr.IsLinkedReturns))
                    return false;
                return true;
            }
        }

		#endregion

		#region Drawing & printing
        #region Drawing methods
        public override void Draw(TaxFormDrawContext ctx)
        {
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;


			// Both labels are drawn on each pass that clears this component's own language check,
			// then the box is drawn.
			lblFrench.Draw(ctx);
			lblEnglish.Draw(ctx);
            base.Draw(ctx);
        }

		#endregion

		#region Printing methods
        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }

        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }
		#endregion		
        #endregion
        #region Clone method
        public override TaxFormComponent Clone(STPointF pt1)
        {
            // A copy at pt1, with its own captions and check box.
            TaxFormCheckBoxNoPrint icb = new TaxFormCheckBoxNoPrint(new STPoint((int)pt1.X, (int)pt1.Y), origin, name, txtEnglish, txtFrench);
            icb.width = width;
            icb.height = height;
            icb.TableName = TableName;
            icb.ColumnName = ColumnName;
            icb.ComponentFieldType = ComponentFieldType;
            icb.Initialize();
            return icb;
        }
        #endregion

    }
}
