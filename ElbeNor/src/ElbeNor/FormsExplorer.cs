/*
 * Feeds a Cocoa outline view with a tree of tax forms. The tree has three fixed header nodes
 * (federal, provincial, T slips), and leaf forms are added beneath them. FormsExplorer is the data
 * source: it answers the view's questions about root items, children, expandability and cell text
 * from its Forms list. When the view is activated, it raises SelectionChanged with the selected
 * Form. FormsExplorerDelegate loads its icons once from embedded resources and gives each row an
 * icon based on the form's type, whether it has children and, for the provincial header, the
 * current province symbol.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using MonoMac;
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex;
using ZenleRex.Forms;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
    /// <summary>
    /// Derives from NSObject so instances can be handed to the outline view as items; the view
    /// refers to rows by these objects.
    /// </summary>
    public class Form : NSObject
    {
        public Form(string name, string dispName, FormType type)
        {
            this.Type = type;
            this.FormName = name;
            this.DisplayName = dispName;
            // An empty list makes a new node a leaf: ItemExpandable returns false and
            // WillDisplayCell gives it the leaf icon until children are added.
            this.Children = new List<Form>();
        }

        public string FormName {
            get; set;
        }

        public string DisplayName {
            get; set;
        }

        public FormType Type {
            get; set;
        }

        public List<Form> Children {
            get; set;
        }

    }

    public class FormsExplorer: NSOutlineViewDataSource
    {

        public delegate void SelectionChangedEventHandler(object sender, Form frm);
        /// <summary>
        /// Raised only from the view's Activated handler; the delegate's SelectionDidChange is
        /// empty, so selecting a row alone does not raise it.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        private NSOutlineView _treeView;

        public FormsExplorer(NSOutlineView treeView)
        {
            // The insertion order fixes the indices that every other member relies on: 0 is
            // federal, 1 is provincial and 2 is T slips.
            this.Forms = new List<Form>();

            Forms.Add(new Form("Federal forms", "Federal forms", FormType.FEDERAL));
            Forms.Add(new Form("Provincial forms", "Provincial forms", FormType.PROVINCIAL));
            Forms.Add(new Form("T Slips", "T Slips", FormType.TSLIP));
            _treeView = treeView;

            _treeView.DataSource = this;
            // The delegate keeps a reference to this explorer and loads the shared icons on first
            // construction.
            _treeView.Delegate = new FormsExplorerDelegate(this);

            this._treeView.Activated += (object sender, EventArgs e) => {

                    if (SelectionChanged != null)
                    {
                        // SelectedRow can be one of the header nodes, not only a leaf form, so
                        // handlers should check Type and Children.
                        SelectionChanged(this, SelectedRow);
                    }

            };
        }

        public List<Form> Forms {
            get; set;
        }

        // removes forms - clears all, does not clear headers
        public void Clear()
        {
            // Each header is addressed by its fixed index, so this assumes the three headers from
            // the constructor are still present.
            Forms[0].Children.Clear();
            Forms[1].Children.Clear();
            Forms[2].Children.Clear();
            // Reloads so the view drops the removed rows, then re-expands the headers.
            ExpandTree();
        }

        public void AddFedForm(string name, string dispName)
        {
            var frm = new Form(name, dispName, FormType.FEDERAL);
            this.Forms[0].Children.Add(frm);
            ExpandTree();
        }

        /// <summary>
        /// Removes only the first child whose FormName matches with string.Equals, which is
        /// case-sensitive ordinal; any duplicates stay.
        /// </summary>
        public void RemoveFedForm(string name)
        {
            Form frm = null;
            foreach (var F in Forms[0].Children)
            {
                if (F.FormName.Equals(name))
                {
                    frm = F; break;
                }
            }
            // No reload happens here, so the view keeps showing the removed row until Refresh or
            // the next add or clear.
            if (frm != null)
            {
                this.Forms[0].Children.Remove(frm);
            }
        }

        public void AddProvForm(string name, string dispName)
        {
            var frm = new Form(name, dispName, FormType.PROVINCIAL);
            this.Forms[1].Children.Add(frm);
            ExpandTree();
        }

        public void RemoveProvForm(string name)
        {
            Form frm = null;
            foreach (var F in Forms[1].Children)
            {
                if (F.FormName.Equals(name))
                {
                    frm = F; break;
                }
            }
            if (frm != null)
            {
                this.Forms[1].Children.Remove(frm);
            }
        }

        public void AddTslip(string name, string dispName)
        {
            var frm = new Form(name, dispName, FormType.TSLIP);
            this.Forms[2].Children.Add(frm);
            // All three Add methods reload and expand the tree at once, so a new form is visible
            // under an open header.
            ExpandTree();
        }

        /// <summary>
        /// Reloading must come first so the view sees the new children. Headers with no children
        /// are not expandable per ItemExpandable, so expanding them leaves them collapsed.
        /// </summary>
        private void ExpandTree()
        {
            _treeView.ReloadData();
            _treeView.ExpandItem(this.Forms[0]);
            _treeView.ExpandItem(this.Forms[1]);
            _treeView.ExpandItem(this.Forms[2]);
        }

        /// <summary>
        /// The public way to redraw after RemoveFedForm or RemoveProvForm, which do not reload on
        /// their own.
        /// </summary>
        public void Refresh()
        {
            ReloadAndExpand();
        }

        private void ReloadAndExpand()
        {
            _treeView.ReloadData();
            ExpandTree();
        }

        public int SelectedIndex {
            get {
                // Counts visible rows, headers included, and is -1 when nothing is selected.
                return _treeView.SelectedRow;
            }
        }

        public Form SelectedRow {
            get {
                // Example: with two federal forms and the tree expanded, row 0 is the Federal
                // header, rows 1 and 2 are its forms, and row 3 is the Provincial header.
                var item = _treeView.ItemAtRow(SelectedIndex);
                return (Form)item;
            }
        }

        public override int GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
                // A null item stands for the invisible root, whose children are the three headers.
                if (item != null)
                {
                    return ((Form)item).Children.Count;
                }
                return Forms.Count;
        }

        public override NSObject GetObjectValue(NSOutlineView outlineView, NSTableColumn forTableColumn, NSObject byItem)
        {
            if (byItem != null)
            {
                Form frm = (Form)byItem;
                string col = forTableColumn.Identifier.ToString();
                // Only the column whose identifier is "Form" shows DisplayName; other columns and
                // the root get the placeholder text.
                if (col.Equals("Form"))
                {
                    return new NSString(frm.DisplayName);
                }
            }
            return new NSString("Empty list");
        }

        public override NSObject GetChild(NSOutlineView outlineView, int childIndex, NSObject ofItem)
        {
            // Root children come straight from Forms, so childIndex 0 to 2 maps to the headers in
            // constructor order.
            if (ofItem == null)
            {
                return Forms[childIndex];
            }
            return ((Form)ofItem).Children[childIndex];
        }

        public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            // A header with no children gets no disclosure triangle; the same test drives the icon
            // choice in WillDisplayCell.
            if (item == null) return false;
            return ((Form)item).Children.Count > 0;
        }
    }

    public class FormsExplorerDelegate : NSOutlineViewDelegate
    {
        /// <summary>
        /// Static fields, so every delegate instance shares one set of images loaded by Init.
        /// </summary>
        private static NSImage caflag = null;
        private static NSImage folder = null;
        private static NSImage form = null;
        private static NSImage tslip = null;
        private static NSImage ab = null, bc = null, mb = null, nb = null, nl = null, ns = null,
                                nt = null, nu = null, on = null, pe = null, sk = null, yt = null,
                                qc = null;

        /// <summary>
        /// Guards Init so the resources are read only by the first constructor call.
        /// </summary>
        private static bool _isInit = false;
        private FormsExplorer _main;

        public FormsExplorerDelegate(FormsExplorer main)
        {
            this._main = main;
            Init();
        }

        private static void Init()
        {
            if (_isInit == true) return;

            // Each resource name is the assembly name followed by the folder path, e.g.
            // "<assembly>.images.TaxExplorer.form.png".
            var appName = Assembly.GetExecutingAssembly().GetName().Name;
            var me = Assembly.GetExecutingAssembly();

            caflag = LoadImage(me, appName + ".images.TaxExplorer.canadaflag.gif");
            // Only the flag, folder, form and T slip icons are resized; the province images keep
            // their natural size.
            caflag.Size = new SizeF(28, 16);

            folder = LoadImage(me, appName + ".images.TaxExplorer.forms.png");
            folder.Size = new SizeF(24, 24);

            form = LoadImage(me, appName + ".images.TaxExplorer.form.png");
            form.Size = new SizeF(16, 16);

            tslip = LoadImage(me, appName + ".images.TaxExplorer.tslip.png");
            tslip.Size = new SizeF(16, 16);

            ab = LoadImage(me, appName + ".images.TaxExplorer.ab.png");
            bc = LoadImage(me, appName + ".images.TaxExplorer.bc.png");
            mb = LoadImage(me, appName + ".images.TaxExplorer.mb.png");
            nb = LoadImage(me, appName + ".images.TaxExplorer.nb.png");
            nl = LoadImage(me, appName + ".images.TaxExplorer.nl.png");
            ns = LoadImage(me, appName + ".images.TaxExplorer.ns.png");
            nt = LoadImage(me, appName + ".images.TaxExplorer.nt.png");
            nu = LoadImage(me, appName + ".images.TaxExplorer.nu.png");
            on = LoadImage(me, appName + ".images.TaxExplorer.on.png");
            pe = LoadImage(me, appName + ".images.TaxExplorer.pe.png");
            sk = LoadImage(me, appName + ".images.TaxExplorer.sk.png");
            yt = LoadImage(me, appName + ".images.TaxExplorer.yt.png");
            // Quebec has a differently named file, but it is still selected by the "QC" symbol
            // below.
            qc = LoadImage(me, appName + ".images.TaxExplorer.pq_flag.png");

            _isInit = true;
        }

        private static NSImage LoadImage(Assembly me, string resourceName)
        {
            // The stream is disposed once the image has been built from it.
            using (var s = me.GetManifestResourceStream(resourceName))
            {
                return NSImage.FromStream(s);
            }
        }

        static Dictionary<String, int> al;

        public override void SelectionDidChange(NSNotification notification)
        {
            
        }

        public override void ItemWillExpand(NSNotification notification)
        {
        }


        public override void ItemDidExpand(NSNotification notification)
        {
            
        }

        public override void ItemWillCollapse(NSNotification notification)
        {
        }

        public override void ItemDidCollapse(NSNotification notification)
        {
            
        }

        public override void WillDisplayCell(NSOutlineView outlineView, NSObject cell, NSTableColumn tableColumn, NSObject item)
        {
            ImageAndTextCell imgAndTxt = cell as ImageAndTextCell;
            // Only ImageAndTextCell cells get an icon; any other cell type is left alone.
            if (imgAndTxt == null)  return;
            
            Form frm = item as Form;
            if (frm == null)  return;

            // Nodes with children (the headers in use) get a group icon, and childless nodes get a
            // document icon. An empty header therefore looks like a form.
            if (frm.Type == FormType.FEDERAL)
            {
                if (frm.Children == null || frm.Children.Count == 0)
                {
                    imgAndTxt.Image = form;

                }
                else
                {
                    imgAndTxt.Image = caflag;
                }

            }

            else if (frm.Type == FormType.PROVINCIAL)
            {
                if (frm.Children == null || frm.Children.Count == 0)
                {

                    imgAndTxt.Image = form;

                }
                else
                {
                    
                    // Example: ProvSymbol "ON" gives the on image. For a symbol not listed, no
                    // case matches, so the cell's image is left unchanged.
                    switch (TaxApplication.CurrentEngineManager.ProvSymbol)
                    {
                        case "AB":
                            imgAndTxt.Image = ab;
                            break;
                        case "BC":
                            imgAndTxt.Image = bc;
                            break;
                        case "MB":
                            imgAndTxt.Image = mb;
                            break;
                        case "NB":
                            imgAndTxt.Image = nb;
                            break;
                        case "NL":
                            imgAndTxt.Image = nl;
                            break;
                        case "NS":
                            imgAndTxt.Image = ns;
                            break;
                        case "NT":
                            imgAndTxt.Image = nt;
                            break;
                        case "NU":
                            imgAndTxt.Image = nu;
                            break;
                        case "ON":
                            imgAndTxt.Image = on;
                            break;
                        case "PE":
                            imgAndTxt.Image = pe;
                            break;
                        case "SK":
                            imgAndTxt.Image = sk;
                            break;
                        case "YT":
                            imgAndTxt.Image = yt;
                            break;
                        case "QC":
                            imgAndTxt.Image = qc;
                            break;

                    }
                }
            }

            else if (frm.Type == FormType.TSLIP)
            {
                // T slip leaves get the slip icon, and the T Slips header with children gets the
                // folder icon.
                if (frm.Children == null || frm.Children.Count == 0)
                {
                    imgAndTxt.Image = tslip;

                }
                else
                {
                    imgAndTxt.Image = folder;
                }
            }
            
        }

    }
}
