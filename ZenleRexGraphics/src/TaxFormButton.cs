/*
 * Wraps an NSButton as a form component that, when clicked, asks the tax engine manager to go to
 * the form named by LinkedForm. The constructors and Clone set the geometry and texts, then call
 * InitComp, which creates the native button. Draw later places and sizes that button from form
 * coordinates, picks the English or French title and styles it. A link to "TSLIP" gives the button
 * a square bezel, an embedded bitmap and larger bold text. Geometry edits change only the stored
 * values until the next Draw.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using MonoMac.AppKit;
using MonoMac.Foundation;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public class TaxFormButton : TaxFormBaseButton
    {
        private NSButton buttonForm;
        private bool _isTslip;
        private float currentHeight;
        /// <summary>
        /// Name of this assembly, used as the prefix of the embedded bitmap's resource name.
        /// </summary>
        private static string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

        public TaxFormButton()
        {
        }
        /////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 引数で指定された要素で新たなボタンフィールドを返すコンストラクタ
        /// </summary>
        /// <param name="p1">判定域の左上の座標</param>
        /// <param name="p2">判定域の右下の座標</param>
        public TaxFormButton(STPoint p1, STPoint p2, string nme, string EnText, string FrText)
        {
            // Width and height are absolute differences, so the order of the corners does not
            // change the size: p1 (10, 10) and p2 (60, 30) give 50 by 20. The origin is still p1
            // as given.
            origin = p1;
            width = Math.Abs(p2.X - p1.X);
            englishText = EnText;
            francaisText = FrText;
            componentName = nme;
            height = Math.Abs(p2.Y - p1.Y);
            InitComp();
        }
        /////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 引数で指定された要素で新たなボタンフィールドを返すコンストラクタ
        /// </summary>
        /// <param name="p1">判定域の左上の座標</param>
        public TaxFormButton(STPoint p1, string nme, string EnText, string FrText, int height, int width)
        {
            origin = p1;
            this.width = width;
            this.height = height;
            englishText = EnText;
            francaisText = FrText;
            componentName = nme;
            InitComp();
        }

        /// <summary>
        /// Ignores pt1 and returns a new button 175 units to the right of this one, named with "2"
        /// appended and labelled "Clear"/"Effacer". It has height 22 and width 70, because the
        /// constructor takes height before width.
        /// </summary>
        public override TaxFormComponent Clone(STPointF pt1)
        {
            return new TaxFormButton(new STPoint(origin.X + 175, origin.Y), componentName + "2", "Clear", "Effacer", 22, 70);
        }
        /// <summary>
        /// Builds a fresh NSButton on each call; its frame uses unscaled form values until Draw
        /// moves and sizes it.
        /// </summary>
        protected override void InitComp()
        {
            RectangleF frame = new RectangleF(origin.X, origin.Y, width, height);
            buttonForm = new NSButton(frame);
            buttonForm.Title = englishText;
            buttonForm.SetButtonType(NSButtonType.MomentaryLightButton);
            buttonForm.BezelStyle = NSBezelStyle.RoundRect;
            // _isTslip is recomputed here from LinkedForm, so a clone gets the right value as long
            // as LinkedForm is copied before InitComp runs.
            _isTslip = LinkedForm.Equals("TSLIP");
            if (_isTslip)
            {
                buttonForm.BezelStyle = NSBezelStyle.RegularSquare;
                buttonForm.Image = background;
            }
            buttonForm.Activated += new EventHandler(ProcessClick);
        }

        void ProcessClick(object sender, EventArgs e)
        {
            // When LinkedForm is empty, a click does nothing.
            if (LinkedForm.Length > 0)
            {
                CurrentTaxEngineMgr.GotoForm(this, LinkedForm);
            }
        }

        /// <summary>
        /// Loads the embedded bitmap on every access and sizes it to 100 by 100 points; the using
        /// block disposes the stream once NSImage has read it.
        /// </summary>
        private static NSImage background
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using (Stream imageStream = assembly.GetManifestResourceStream(assemblyName + ".Raster.CheckCl.bmp"))
                {
                    NSImage image = NSImage.FromStream(imageStream);
                    image.Size = new SizeF(100f, 100f);
                    return image;
                }
            }
        }

        /// <summary>
        /// Copies the stored settings into a new instance and gives it its own NSButton through
        /// InitComp, so the two buttons do not share a native control.
        /// </summary>
        public override TaxFormComponent Clone()
        {
            TaxFormButton cloned = new TaxFormButton();
            cloned.origin = new STPoint(origin.X, origin.Y);
            cloned.width = width;
            cloned.height = height;
            cloned.FunctionName = FunctionName;
            cloned.englishText = englishText;
            cloned.francaisText = francaisText;
            cloned.LinkedForm = LinkedForm;
            cloned.componentName = componentName;
            cloned.InitComp();

            return cloned;
        }

        /// <summary>
        /// Changes only the English text; the next Draw sets the title again from the draw
        /// language.
        /// </summary>
        public string Title
        {
            set
            {
                englishText = value;
                buttonForm.Title = englishText;
                SetButtonAttr();
            }
        }

        /// <summary>
        /// Rebuilds the title as a centred, blue attributed string, bold only for TSLIP buttons and
        /// sized by currentHeight, which stays 0 until Draw has run. It copies the current title
        /// text, so it must run after any title change.
        /// </summary>
        private void SetButtonAttr()
        {
            NSMutableAttributedString attrTitle = new NSMutableAttributedString(buttonForm.Title);
            NSRange range = new NSRange(0, buttonForm.Title.Length);
            NSFont titleFont = NSFontManager.SharedFontManager.FontWithFamily("Arial", _isTslip ? NSFontTraitMask.Bold : NSFontTraitMask.Unbold, 2, currentHeight);
            attrTitle.AddAttribute(NSAttributedString.FontAttributeName, titleFont, range);
            attrTitle.AddAttribute(NSAttributedString.ForegroundColorAttributeName, NSColor.Blue, range);
            NSMutableParagraphStyle paraStyle = new NSMutableParagraphStyle();
            paraStyle.Alignment = NSTextAlignment.Center;
            attrTitle.AddAttribute(NSAttributedString.ParagraphStyleAttributeName, paraStyle, range);
            buttonForm.AttributedTitle = attrTitle;
        }

        public override void Dispose()
        {
        }
        public override string ComponentName { get { return componentName; } set { componentName = value; } }
        public override Object WinForm { get { return buttonForm; } }

        /// <summary>
        /// These methods change stored geometry only; the native frame follows at the next Draw.
        /// </summary>
        public override void PlusWidth() { width++; }
        public override void MinusWidth() { width--; }
        public override void PlusHeight() { height++; }
        public override void MinusHeight() { height--; }
        /// <summary>
        /// The delta is truncated toward zero, so a delta of 2.7 moves the button by 2.
        /// </summary>
        public override void PlusX(float dlt) { origin = new STPoint(origin.X + (int)dlt, origin.Y); }
        public override void MinusX(float dlt) { origin = new STPoint(origin.X - (int)dlt, origin.Y); }
        public override void PlusY(float dlt) { origin = new STPoint(origin.X, origin.Y + (int)dlt); }
        public override void MinusY(float dlt) { origin = new STPoint(origin.X, origin.Y - (int)dlt); }

        /// <summary>
        /// Straight-line distance from the origin, truncated to an int: a point 3 units across and
        /// 4 down gives 5.
        /// </summary>
        public override int DistanceTo(STPoint pt)
        {
            int x = origin.X;
            int y = origin.Y;
            return (int)Math.Sqrt((pt.X - x) * (pt.X - x) + (pt.Y - y) * (pt.Y - y));
        }

        public override void Draw(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.LANG_Both && FormLanguage != ctx.drawLg)
            {
                return;
            }

            // The context must be a TaxFormMacDrawContext; any other type makes this cast throw.
            TaxFormMacDrawContext macCtx = (TaxFormMacDrawContext)ctx;
            // Form y grows downward while Cocoa's grows upward, so the lower edge is measured from
            // the top of the world. For example, WorldHeight 1000, origin.Y 100 and height 20 at
            // scale 1 give y 880.
            PointF coord = new PointF(origin.X * ctx.xScale, (macCtx.WorldHeight - origin.Y - height) * ctx.yScale);
            buttonForm.SetFrameOrigin(coord);
            buttonForm.SetFrameSize(new Size((int)(width*macCtx.xScale), (int)(height*macCtx.yScale)));

            if (macCtx.drawLg == TaxFormLanguage.LANG_English)
            {
                buttonForm.Title = englishText;
            }
            else
            {
                buttonForm.Title = francaisText;
            }

            // The font size is half the scaled height, raised by a fifth for TSLIP buttons: height
            // 22 at scale 1 gives 11, or 13.2 for TSLIP.
            currentHeight = height * macCtx.yScale / 2f;
            if (_isTslip)
            {
                currentHeight *= 1.2f;
            }
            SetButtonAttr();
        }
        /// <summary>
        /// Buttons are not printed, so this method and Print draw nothing.
        /// </summary>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }
        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }
    }
}
