/*
 * Shows tax-form pages on screen and in print. TaxFormScrollableCanves stacks one or more
 * TaxFormPage views top to bottom in a scrollable canvas, and each TaxFormPage draws its component
 * list scaled from world units to device units. Two static events tie all canvases together:
 * NeedsRefresh raises RequireRefresh so every page re-applies the global zoom, then EndRefresh so
 * each canvas resizes, scrolls to the top and repaints. The static CurrentPageID records which
 * canvas last painted. The engine's end-of-processing notification reloads only that canvas's
 * pages, or every canvas while none has claimed it. Pages subscribe to engine events themselves
 * only after SetAutoRefresh, and both classes detach their handlers in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;
using MonoMac.Foundation;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// Scroll view whose document view is a plain NSView holding the pages; each instance takes a
    /// unique _pageID from the static NextPageID counter.
    /// </summary>
    public class TaxFormScrollableCanves : NSScrollView
    {
        public delegate void ProcessEndRefresh();
        public delegate void ProcessRequireRefresh();
        public static event ProcessEndRefresh EndRefresh;
        public static event ProcessRequireRefresh RequireRefresh;
        /// <summary>
        /// Identifier of the canvas that last painted, or -1 before any has; it is compared against
        /// _pageID in the end-of-processing handler and in DrawRect.
        /// </summary>
        public static int CurrentPageID = -1;
        private TaxFormPage[] _tfps;
        private NSView _canves;
        private static int NextPageID;
        private int _pageID;
        /// <summary>
        /// Kept in fields so Dispose can remove the exact delegate instances added in Init; a new
        /// anonymous delegate would not match, and the static events would keep this view alive.
        /// </summary>
        private ProcessEndRefresh _endRefreshHandler;
        private ProcessRequireRefresh _requireRefreshHandler;
        /// <summary>
        /// Order matters: RequireRefresh handlers first resize each page to the new zoom, so the
        /// EndRefresh handlers then size the canvas from the updated page bounds.
        /// </summary>
        public static void NeedsRefresh()
        {
            if (RequireRefresh != null) RequireRefresh();
            if (EndRefresh != null) EndRefresh();
        }
        public TaxFormScrollableCanves(TaxFormPage tfp)
        {
            _tfps = new TaxFormPage[1];
            _tfps[0] = tfp;
            // A lone page is marked loaded, while pages passed as an array start unloaded.
            tfp.IsLoaded = true;
            Init();
        }
        public TaxFormScrollableCanves(TaxFormPage[] tfps)
        {
            _tfps = tfps;
            foreach (TaxFormPage tfp in _tfps) { tfp.IsLoaded = false; }
            Init();
        }
        private void Init()
        {
            HasVerticalScroller = true;
            HasHorizontalScroller = true;
            AutohidesScrollers = false;
            WantsLayer = false;

            // Ids are handed out in creation order from a static counter shared by every canvas.
            _pageID = NextPageID++;
            _canves = new NSView();
            // Sizing runs before the pages are added; SetCanvesSize also sets each page's frame
            // origin.
            SetCanvesSize();

            foreach (TaxFormPage tfp in _tfps)
            {
                _canves.AddSubview(tfp);
                tfp.PageID = _pageID;
            }

            DocumentView = _canves;
            scrollup();
            // Subscribes to a static application event, so Dispose must run to detach it.
            TaxApplication.ProcessEndProcessing += taxEngine_ProcessEndProcessing;
            _endRefreshHandler = delegate { SetCanvesSize(); scrollup(); foreach (TaxFormPage tfp in _tfps) { tfp.NeedsDisplay = true; } };
            _requireRefreshHandler = delegate { foreach (TaxFormPage tfp in _tfps) { tfp.ResetScale(); } };
            EndRefresh += _endRefreshHandler;
            RequireRefresh += _requireRefreshHandler;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TaxApplication.ProcessEndProcessing -= taxEngine_ProcessEndProcessing;
                EndRefresh -= _endRefreshHandler;
                RequireRefresh -= _requireRefreshHandler;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The canvas is an unflipped NSView, so y grows upward and the top of the canvas sits at
        /// canvas height minus visible height; for example, a canvas 3360 tall in a 900-tall
        /// viewport scrolls to y 2460.
        /// </summary>
        private void scrollup()
        {
            if (HasVerticalScroller)
            {
                VerticalScroller.FloatValue = 0;
                ContentView.ScrollPoint(new PointF(0, _canves.Frame.Size.Height - ContentSize.Height));
            }
        }
        private void SetCanvesSize()
        {
            // Width is overwritten on each pass, so it ends up as the final page's width plus 20;
            // height adds up every page plus a 20-unit gap.
            float width =0;
            float height=0;
            foreach (TaxFormPage tfp in _tfps)
            {
                width = tfp.Bounds.Width + 20;
                height += tfp.Bounds.Height + 20;
            }
            _canves.SetFrameSize(new SizeF(width, height));
            // Origins count down so the first page sits highest in the bottom-up coordinate space;
            // three pages 1100 tall give a canvas 3360 tall and origins at y 2240, 1120 and 0.
            int npage = _tfps.Length - 1;
            foreach (TaxFormPage tfp in _tfps)
            {
                // Each offset is this page's own height plus 20, times its remaining index.
                var pt = new PointF(0, (tfp.Bounds.Height + 20) * npage--);
                tfp.SetFrameOrigin(pt);
            }
        }


        void taxEngine_ProcessEndProcessing(object sender)
        {
            // Does nothing while UI updates are suspended.
            if (TaxApplication.SuspendUI) return;

            var tem = sender as TaxEngineManager;
            // Notifications from an engine manager other than the current one are ignored; a
            // sender that is not a TaxEngineManager passes through.
            if (tem != null && tem != TaxApplication.CurrentEngineManager) return;
            // Reloads when this canvas is the current one or when no canvas has painted yet.
            if (_pageID == CurrentPageID || CurrentPageID == -1)
            {
                foreach (TaxFormPage tfp in _tfps)
                    tfp.Reload();
            }
        }
        public override void DrawRect(RectangleF dirtyRect)
        {
            // Lets the superview paint the dirty area before the pages do.
            Superview.DrawRect(dirtyRect);
            // The first paint after another canvas was current reloads every page and makes this
            // canvas current. A canvas holding exactly one tslips page also reloads, but leaves
            // CurrentPageID unchanged.
            if (_pageID != CurrentPageID)
            {
                foreach (TaxFormPage tfp in _tfps) { tfp.Reload(); }
                if (!(_tfps.Length == 1 && _tfps[0].ForTslips)) CurrentPageID = _pageID;
            }
        }
    }
    /// <summary>
    /// NSView that renders one form page from its TaxComponentWinCollection, scaled from the
    /// collection's world size to a device size times the global zoom.
    /// </summary>
    public class TaxFormPage : NSView
    {
        /// <summary>
        /// Checked in the auto-refresh handler; only the value 5 adds a repaint.
        /// </summary>
        public static int FormsRefreshOption=1;
        /// <summary>
        /// When set, DrawRect takes the print branch even when drawing to screen.
        /// </summary>
        public static bool IsPrinting = false;

        private TaxComponentWinCollection displayList;
        private System.ComponentModel.Container components;
        private float xScale;
        private float yScale;
        private TaxEngineManager taxEngine;
        private int _pageIndex;
        private bool _forTslips;
        private int _pageID;
        private bool isLoaded;
        private bool _AutoUpdate;
        public TaxFormMacDrawContext _printCtxt;

        /// <summary>
        /// Unscaled page size in device units; Initialize replaces these values and swaps them for
        /// landscape lists.
        /// </summary>
        private int deviceWidth = 800, deviceHeight = 1100;
        private bool scalable = true;
        /// <summary>
        /// Zoom currently applied to the frame; ResetScale compares against it to skip a resize
        /// that changes nothing.
        /// </summary>
        private float scaleFactor = 1.0f;
        public TaxFormPage(TaxEngineManager taxEngine, int row, int devidth, int devHeight, int pageIndex, string fileName, bool scalable)
        {
            this.taxEngine = taxEngine;

            // Initialize runs inside the try, so a failure there is also reported as a file that
            // cannot be opened; if loading throws, displayList stays null and DrawRect draws
            // nothing.
            try
            {
                var cmpCol = new TaxComponentWinCollection();
                cmpCol.Initialize(this, fileName, taxEngine, row);
                displayList = cmpCol;
                Initialize(row, devidth, devHeight, pageIndex, scalable);
            }
            catch (Exception)
            {
                taxEngine.ReportError1(TaxEngineSeverity.Fatal, MSGID.UnableToOpenFile, fileName);
            }

        }
        /// <summary>
        /// Builds a page from a supplied collection, marks it as tslips, and initializes it with no
        /// error handling.
        /// </summary>
        public TaxFormPage(TaxEngineManager taxEngine, int row, int devidth, int devHeight, int pageIndex, TaxComponentWinCollection pmtvCol, bool scalable)
        {
            this.taxEngine = taxEngine;
            _forTslips = true;
            displayList = pmtvCol;
            displayList.Initialize(this, taxEngine, row);
            Initialize(row, devidth, devHeight, pageIndex, scalable);
        }

        /// <summary>
        /// Device size comes from the collection's world size, truncated to int, so world and
        /// device units match before any zoom.
        /// </summary>
        public TaxFormPage(TaxEngineManager taxEngine, int row, int pageIndex, string fileName, bool scalable)
        {
            this.taxEngine = taxEngine;
            try
            {

                var cmpCol = new TaxComponentWinCollection();
                cmpCol.Initialize(this, fileName, taxEngine, row);
                displayList = cmpCol;
            }
            catch (Exception)
            {
                taxEngine.ReportError1(TaxEngineSeverity.Fatal, MSGID.UnableToOpenFile, fileName);
                // Returns before Initialize, leaving the view at its default frame with a null
                // list.
                return;
            }
            Initialize(row, (int)displayList.WorldWidth, (int)displayList.WorldHeight, pageIndex, scalable);
        }
        /// <summary>
        /// Loads another file with row 0 and appends each of its components to this page's existing
        /// list.
        /// </summary>
        public void AppendList(string fileName)
        {
            var dl = new TaxComponentWinCollection();
            dl.Initialize(this, fileName, taxEngine, 0);
            foreach (TaxFormComponent cmp in dl) AddComponent(cmp);
        }
        public bool ForTslips
        {
            get
            {
                return _forTslips;
            }
        }
        /// <summary>
        /// Resizes the frame to device size times the global zoom, which
        /// TaxFormComponent.ScaleFactor gives as a percentage; pages that are not scalable are left
        /// alone.
        /// </summary>
        public void ResetScale()
        {
            float newWidth, newHeight;
            newWidth = deviceWidth; newHeight = deviceHeight;

            var newScale =  TaxFormComponent.ScaleFactor / 100.0f;
            if (scalable)
            {
                // A difference within 0.001 counts as unchanged, so float noise does not trigger a
                // resize; because scaleFactor starts at 1.0, a ScaleFactor of 100 returns here on
                // the first call.
                if (scaleFactor > newScale - 0.001 && scaleFactor < newScale + 0.001) return;
                newWidth *= newScale; newHeight *= newScale;
                scaleFactor = newScale;
                // For example, a ScaleFactor of 150 turns an 800 x 1100 page into 1200 x 1650,
                // truncated to whole units.
                SetFrameSize(new Size((int)newWidth, (int)newHeight));
            }
        }
        public override void DrawRect(RectangleF dirtyRect)
        {
            // Pages whose file failed to load, or that have been disposed, draw nothing.
            if (displayList == null) return;

            // The printing branch only stores a configured context in _printCtxt; it does not draw
            // the list here.
            if (TaxFormPage.IsPrinting || !NSGraphicsContext.CurrentContext.IsDrawingToScreen)
            {
                _printCtxt = new TaxFormMacDrawContext { IsPrinting = true, context = NSGraphicsContext.CurrentContext.GraphicsPort };
                // Resets the text matrix to identity so text is not drawn with a transform left
                // over from earlier drawing.
                _printCtxt.context.TextMatrix = CGAffineTransform.MakeIdentity ();

                _printCtxt.DeviceWidth = deviceWidth * scaleFactor;
                _printCtxt.DeviceHeight = deviceHeight * scaleFactor;

                _printCtxt.xScale = _printCtxt.DeviceWidth / displayList.WorldWidth;
                _printCtxt.yScale = _printCtxt.DeviceHeight / displayList.WorldHeight;

                // The vertical scale is used on both axes so the form keeps its aspect ratio;
                // device 800 x 1100 over world 400 x 500 gives 2.0 and 2.2, and both become 2.2.
                _printCtxt.xScale = _printCtxt.yScale;

                _printCtxt.drawLg = (TaxFormLanguage)TaxApplication.FormLanguage;

                _printCtxt.WorldWidth = displayList.WorldWidth;
                _printCtxt.WorldHeight = displayList.WorldHeight;
            }
            else
            {
                var ctxt = new TaxFormMacDrawContext { IsPrinting = false, context = NSGraphicsContext.CurrentContext.GraphicsPort };
                ctxt.context.TextMatrix = CGAffineTransform.MakeIdentity();
                // Paper decoration is drawn only for ordinary pages that are not in auto-update
                // mode: a white background, a sheet inset 10 units on each side with a drop
                // shadow, and a gray outline.
                if (!_forTslips && !_AutoUpdate)
                {

                    var newBound = new RectangleF(Bounds.X + 10, Bounds.Y + 10, Bounds.Width - 20, Bounds.Height - 20);
                    // Graphics state is saved and restored around the shadow so it applies only to
                    // the sheet fill, not to the outline or the form contents.
                    NSGraphicsContext.GlobalSaveGraphicsState();
                    NSColor.White.Set();
                    ctxt.context.FillRect(Bounds);
                    NSShadow shadow = new NSShadow();
                    shadow.ShadowOffset = new SizeF(5, -5);
                    shadow.ShadowColor = NSColor.DarkGray;
                    shadow.ShadowBlurRadius = 5;
                    shadow.Set();
                    ctxt.context.FillRect(newBound);
                    NSGraphicsContext.GlobalRestoreGraphicsState();
                    ctxt.context.BeginPath();
                    ctxt.context.AddRect(newBound);
                    ctxt.context.SetLineWidth(1);
                    ctxt.context.SetStrokeColor(TaxComponentWinCollection.GRAY_cl);
                    ctxt.context.StrokePath();
                    shadow.Dispose();

                }
                // Same scaling as the print branch; the device size includes the current zoom.
                ctxt.DeviceWidth = deviceWidth * scaleFactor;
                ctxt.DeviceHeight = deviceHeight * scaleFactor;

                ctxt.xScale = ctxt.DeviceWidth / displayList.WorldWidth;
                ctxt.yScale = ctxt.DeviceHeight / displayList.WorldHeight;

                ctxt.xScale = ctxt.yScale;

                ctxt.drawLg = (TaxFormLanguage)TaxApplication.FormLanguage;

                ctxt.WorldWidth = displayList.WorldWidth;
                ctxt.WorldHeight = displayList.WorldHeight;
                displayList.Draw(ctxt, false);
            }
        }



        /// <summary>
        /// Prints the page's components into the current non-screen context at zero offsets.
        /// </summary>
        public void Print()
        {
            // Returns without drawing when the current context is the screen.
            if (NSGraphicsContext.CurrentContext.IsDrawingToScreen) return;
			
            _printCtxt = new TaxFormMacDrawContext { IsPrinting = true, context = NSGraphicsContext.CurrentContext.GraphicsPort };
			_printCtxt.context.TextMatrix = CGAffineTransform.MakeIdentity ();
            
            _printCtxt.DeviceWidth = deviceWidth * scaleFactor;
            _printCtxt.DeviceHeight = deviceHeight * scaleFactor;

            _printCtxt.xScale = _printCtxt.DeviceWidth / displayList.WorldWidth;
            _printCtxt.yScale = _printCtxt.DeviceHeight / displayList.WorldHeight;

            _printCtxt.xScale = _printCtxt.yScale;

            _printCtxt.drawLg = (TaxFormLanguage)TaxApplication.FormLanguage;

            _printCtxt.WorldWidth = displayList.WorldWidth;
            _printCtxt.WorldHeight = displayList.WorldHeight;
            displayList.Print(_printCtxt,0,0);
        }
        /// <summary>
        /// Sets up the same context as Print, runs the list's pre-print pass, and returns the
        /// context; it returns null on screen, so callers must check.
        /// </summary>
        public TaxFormMacDrawContext PrePrint()
        {
            if (NSGraphicsContext.CurrentContext.IsDrawingToScreen) return null;
            _printCtxt = new TaxFormMacDrawContext { IsPrinting = true, context = NSGraphicsContext.CurrentContext.GraphicsPort };

            _printCtxt.context.TextMatrix = CGAffineTransform.MakeIdentity ();
            _printCtxt.DeviceWidth = deviceWidth * scaleFactor;
            _printCtxt.DeviceHeight = deviceHeight * scaleFactor;

            _printCtxt.xScale = _printCtxt.DeviceWidth / displayList.WorldWidth;
            _printCtxt.yScale = _printCtxt.DeviceHeight / displayList.WorldHeight;

            _printCtxt.xScale = _printCtxt.yScale;

            _printCtxt.drawLg = (TaxFormLanguage)TaxApplication.FormLanguage;

            _printCtxt.WorldWidth = displayList.WorldWidth;
            _printCtxt.WorldHeight = displayList.WorldHeight;
            displayList.PrePrint(_printCtxt);

            return _printCtxt;
        }
        /// <summary>
        /// Write-only; Reload also sets the flag while UI updates are suspended.
        /// </summary>
        public bool IsLoaded
        {
            set { isLoaded = value; }
        }
        /// <summary>
        /// Landscape collections swap the supplied width and height, so an 800 x 1100 request
        /// becomes an 1100 x 800 frame.
        /// </summary>
        public void Initialize(int row, int devidth, int devHeight, int pageIndex, bool scalable)
        {

            if (displayList.IsLandscape)
            {
                deviceWidth = devHeight;
                deviceHeight = devidth;
            }
            else
            {
                deviceWidth = devidth;
                deviceHeight = devHeight;
            }
            _pageIndex = pageIndex;
            // Stays -1 until a scroll canvas assigns its id through PageID.
            _pageID = -1;
            SetFrameSize(new Size(deviceWidth, deviceHeight));

            // These scales use the unswapped dimensions and are kept in fields; DrawRect computes
            // its own scales from the device size.
            xScale = (float)devidth / (float)displayList.WorldWidth;
            yScale = (float)devHeight / (float)displayList.WorldHeight;
            this.scalable = scalable;
            WantsLayer = false;
            // Applies the current global zoom right away to scalable pages.
            ResetScale();
        }
        public int PageID
        {
            set { _pageID = value; }
        }

        public Point Location
        {
            set { SetFrameOrigin(value); }
        }
        public Size Size
        {
            set { SetFrameSize(value); }
        }
        /// <summary>
        /// While UI updates are suspended, only marks the page loaded. Otherwise it reinitializes
        /// the component list, but only when a list exists and the current engine manager is open.
        /// </summary>
        public void Reload()
        {
            if (TaxApplication.SuspendUI)
            {
                isLoaded = true;
                return;
            }
            if (displayList != null && TaxApplication.CurrentEngineManager.IsOpen)
                displayList.ReInitialize();
        }

        public Object Tag { get; set; }
        public bool IsLandscape
        {
            get
            {
                return displayList.IsLandscape;
            }
        }
        /// <summary>
        /// Moves every component inside the area bounded by pt1 and pt2 vertically by y_off; each
        /// list entry must be a TaxFormComponent or the cast throws.
        /// </summary>
        public void ShiftY(STPoint pt1, STPoint pt2, float y_off)
        {

            foreach (var dl in displayList)
            {
                var tfc = (TaxFormComponent)dl;
                if (tfc.Within(pt1, pt2))
                    tfc.PlusY(y_off);
            }
        }
        /// <summary>
        /// Matches are gathered into a separate collection first, because removing from displayList
        /// while enumerating it would break the loop.
        /// </summary>
        public void DeleteWhithin(STPoint pt1, STPoint pt2)
        {

            TaxComponentCollection acp = new TaxComponentWinCollection();
            foreach (var dl in displayList)
            {
                var tfc = (TaxFormComponent)dl;
                if (tfc.Within(pt1, pt2))
                    acp.Add(tfc);
            }
            foreach (var dl in acp)
            {
                // Components backed by a native view also have that view detached from its
                // superview before removal.
                if (dl is TaxFormWinFormComponent)
                {
                    var tfwf = dl as TaxFormWinFormComponent;
                    if (tfwf.WinForm != null)
                        (tfwf.WinForm as NSView).RemoveFromSuperview();
                }
                displayList.Remove(dl);
            }
        }
        public void AddComponent(TaxFormComponent cmp)
        {
            displayList.Add(cmp);
        }
        /// <summary>
        /// Replaces the text of every label whose location, truncated to whole units, equals loc
        /// and whose text equals oldVal exactly.
        /// </summary>
        public void SubstLabel(Point loc, string oldVal, string newVal)
        {
            foreach (var dl in displayList)
            {
                TaxFormLabel tfl = dl as TaxFormLabel;
                if (tfl != null)
                    if ((int)tfl.Location.X == loc.X)
                        if ((int)tfl.Location.Y == loc.Y)
                            if (tfl.Label.Equals(oldVal))
                            {
                                tfl.Label = newVal;
                            }
            }
        }
        /// <summary>
        /// Reports the collection's border dimensions, not the view frame.
        /// </summary>
        public Size GraphicsBound
        {
            get
            {
                return new Size(displayList.BorderWidth, displayList.BorderHeight);


            }
        }
        /// <summary>
        /// Switches the page to refreshing itself from engine events and turns off paper decoration
        /// in DrawRect.
        /// </summary>
        public void SetAutoRefresh()
        {
            // Removing first keeps repeated calls from registering the handlers twice; removing a
            // handler that is not attached does nothing.
            TaxApplication.ProcessEndProcessing -= taxEngine_ProcessEndProcessing;
            TaxApplication.RefreshLinkedReturnsToStart -= taxEngine_RefreshLinkedReturnsToStart;
            TaxApplication.RefreshLinkedReturnsEnd -= taxEngine_RefreshLinkedReturnsEnd;
            TaxApplication.ProcessEndProcessing += taxEngine_ProcessEndProcessing;
            TaxApplication.RefreshLinkedReturnsToStart += taxEngine_RefreshLinkedReturnsToStart;
            TaxApplication.RefreshLinkedReturnsEnd += taxEngine_RefreshLinkedReturnsEnd;
            _AutoUpdate = true;
            
        }
        /// <summary>
        /// Reinitializes the component list after engine processing, unless UI updates are
        /// suspended.
        /// </summary>
        private void taxEngine_ProcessEndProcessing(object sender)
        {
            if (displayList != null && !TaxApplication.SuspendUI)
            {
                displayList.ReInitialize();
                // Option 5 also marks the page for repainting after reinitializing.
                if (FormsRefreshOption == 5) this.NeedsDisplay = true;
            }
        }

        /// <summary>
        /// Ends a linked-returns refresh: reinitializes once and resumes listening for
        /// end-of-processing, which the start handler had detached.
        /// </summary>
        private void taxEngine_RefreshLinkedReturnsEnd(object sender)
        {
            if (displayList != null) displayList.ReInitialize();
            TaxApplication.ProcessEndProcessing += taxEngine_ProcessEndProcessing;
        }

        /// <summary>
        /// Detaches the end-of-processing handler so notifications during a linked-returns refresh
        /// do not reinitialize the list.
        /// </summary>
        private void taxEngine_RefreshLinkedReturnsToStart(object sender)
        {
            TaxApplication.ProcessEndProcessing -= taxEngine_ProcessEndProcessing;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Static events hold references to this page, so the handlers are detached here;
                // the list is disposed and nulled, so a later DrawRect returns at once.
                TaxApplication.ProcessEndProcessing -= taxEngine_ProcessEndProcessing;
                TaxApplication.RefreshLinkedReturnsToStart -= taxEngine_RefreshLinkedReturnsToStart;
                TaxApplication.RefreshLinkedReturnsEnd -= taxEngine_RefreshLinkedReturnsEnd;
                if (displayList != null) displayList.Dispose();
                displayList = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    }
}
