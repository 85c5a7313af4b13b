/*
 * Shows a modal sheet where the user picks one dependant from the engine's Dependant table. When
 * the nib loads, Init fills the array controller with one "first last" name entry for each
 * qualifying row. In the same pass it records that row's table index in _rows, so a list position
 * maps back to a table row. Selection changes update T778Index through _rows. OK keeps the current
 * value and Cancel resets it to -1. A caller runs ShowModal, which returns once either button
 * stops the modal loop, and then reads T778Index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;
using System.Data;
using static ZenleRex.TaxEngine.TaxDataRep;

namespace ElbeNor
{
    [Register("DependantPicker")]
    public partial class DependantPicker : MonoMac.AppKit.NSWindowController
    {
        #region Constructors

        // Called when created from unmanaged code
        public DependantPicker (IntPtr handle) : base (handle)
        {
        }
        
        // Call to load from the XIB/NIB file
        public DependantPicker () : base ("DependantPicker")
        {
        }

        #endregion
        /// <summary>
        /// Dependant row of the selected entry; -1 means none, which stays when no dependant has a
        /// child value, and Cancel sets it.
        /// </summary>
        public int T778Index = -1;
        // The Dependant row of each listed entry.
        List<int> _rows = new List<int>();

        #region Tax Engine Manager
        /// <summary>
        /// Fetches the application's current engine manager on each access instead of holding a
        /// reference.
        /// </summary>
        TaxEngineManager taxEngine 
        { 
            get 
            {
                return TaxApplication.CurrentEngineManager; 
            } 
        }
        #endregion

        /// <summary>
        /// Outlets are connected by the time this runs, so Init can use _dependArrayControler.
        /// </summary>
        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
            Init();
        }

        /// <summary>
        /// RunModalForWindow blocks until okClicked or cancelClicked calls StopModal, so T778Index
        /// is final when this method returns.
        /// </summary>
        public void ShowModal(MonoMac.AppKit.NSWindow NewParent) 
        { 
            MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet (this.Window, NewParent);
            MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow (Window);
            ;
        }

        #region - AddNewDep
        /// <summary>
        /// Adds a dictionary with the single key "Name" to the array controller. For example, "Ann"
        /// and "Lee" become "Ann Lee". If either name is empty nothing is added, so Init checks the
        /// same condition first to keep _rows aligned one-to-one with the listed entries.
        /// </summary>
        void AddNewDep(string fName, string lName)
        {
            if (fName.Length > 0 && lName.Length > 0)
            {
                NSMutableDictionary _dictionnary;
                List<NSString> objectsList = new List<NSString>();
                objectsList.Add(new NSString(fName + " " + lName));

                List<NSString> keyList = new List<NSString>();
                keyList.Add(new NSString("Name"));
                _dictionnary = NSMutableDictionary.FromObjectsAndKeys(objectsList.ToArray(), keyList.ToArray());
                _dependArrayControler.AddObject(_dictionnary);
            }
        }
        #endregion

        #region - Init
        /// <summary>
        /// Empties the controller and _rows before refilling, so the list and the row map always
        /// start from nothing together.
        /// </summary>
        private void Init()
        {
            (_dependArrayControler.Content as NSMutableArray).RemoveAllObjects();

            DataTable dataTable = taxEngine.FindTable("Dependant");
            bool hasNames = true;
            _rows.Clear();
            foreach (DataRow row in dataTable.Rows)
            {
                TaxDataRep.DependantRow dep = row as TaxDataRep.DependantRow;
                // Only rows with a non-empty child value and both names are offered.
                if (dep != null && !dep.IschildNull() && dep.child.Length > 0
                    && dep.fname.Length > 0 && dep.lname.Length > 0)
                {
                    AddNewDep(dep.fname, dep.lname);
                    // Stores the row's index in the table, not its list position. If only rows 0
                    // and 2 qualify, _rows is [0, 2] and list entry 1 maps to table row 2.
                    _rows.Add(dataTable.Rows.IndexOf(row));
                    // Despite its name, false here means at least one entry was listed.
                    hasNames = false;
                }
            }

            if (!hasNames)
            {
                // Selects the first entry and sets T778Index from it in one step, so pressing OK
                // without touching the list returns the first qualifying dependant.
                T778Index = _rows[_dependArrayControler.SelectionIndex = 0];
            }
        }
        #endregion

        [Action("cancelClicked:")]
        void cancelClicked(MonoMac.Foundation.NSObject sender) 
        {
            // Cancel discards any selection, so callers see -1 exactly as when nothing was listed.
            T778Index = -1;
            MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
            MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
            Window.OrderOut (sender);
        }

        [Action("okClicked:")]
        void okClicked(MonoMac.Foundation.NSObject sender) 
        {
            // OK closes without changing T778Index, leaving the value last set by Init or
            // NamSltion.
            MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
            MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
            Window.OrderOut (sender);
            return;
        }

        [Action ("NamSltion:")]
            void NamSltion (MonoMac.Foundation.NSObject sender)
            {
                // A negative selection index gives -1. Otherwise the list position is translated
                // through _rows to the Dependant table row.
                T778Index = _dependArrayControler.SelectionIndex < 0 ? -1 : _rows[_dependArrayControler.SelectionIndex];
            }

    }
}
