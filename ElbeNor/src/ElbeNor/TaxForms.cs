/*
 * Runs a sheet dialog that lets the user move optional federal and provincial tax forms between an
 * available list and an added list. WindowDidLoad fills four array controllers from the two
 * ZenleRexForms passed to the constructor, placing each optional form by its loaded flag. The add
 * and remove actions, reached by the arrow buttons or by double-clicking a row, move one row
 * across and set that form's changed flag. ShowModal blocks until OK or Cancel stops the modal
 * session, then returns whether OK was pressed. The form objects are the caller's own, so changed
 * flags set here stay set even after Cancel.
 */
using System;
using System.Collections.Generic;
using MonoMac.Foundation;
using MonoMac.AppKit;

using System.Drawing;
using ZenleRex.Forms;

using System.IO;
    
using ZenleRex.TaxEngine;

namespace ElbeNor 
{
	/// <summary>
	/// The registered name must match the class name in the nib so Cocoa can connect the outlets
	/// and actions declared below.
	/// </summary>
	[Register ("TaxForms")]
	public class TaxForms : NSWindowController
	{
		#region Constructors

        /// <summary>
        /// Federal and provincial form sets handed in by the caller; the add and remove actions
        /// write changed flags straight into these objects.
        /// </summary>
        private ZenleRexForms fedForms;
        private ZenleRexForms provForms;

		/// <summary>
		/// Used when the controller is created from native code; it leaves both form sets
		/// unassigned, and WindowDidLoad reads them.
		/// </summary>
		public TaxForms (IntPtr handle) : base (handle)
		{
		}

        /// <summary>
        /// Loads the window from the nib named TaxForms and keeps both form sets for WindowDidLoad
        /// and the add and remove actions.
        /// </summary>
        public TaxForms(ZenleRexForms fed, ZenleRexForms prov) : base ("TaxForms") {
			fedForms = fed;
			provForms = prov;
		}

		#endregion

		public override void AwakeFromNib () {

			base.AwakeFromNib();

			// Load the arrow images from the embedded resources
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Embedded resources are named by the assembly name plus the folder path joined with
			// dots; the image is built before the stream is disposed.
			Stream myStream = myAssembly.GetManifestResourceStream(MainWindow.assemblyName + ".images.ArrowDown.png");		
			NSImage addImage = NSImage.FromStream(myStream);
			myStream.Dispose();
			addImage.Size = new SizeF(32, 32);
			// One image object is shared by the federal and provincial add buttons, and one by the
			// two remove buttons below.
			_fedAddBnt.Image = _provAddBnt.Image = addImage;

			myStream = myAssembly.GetManifestResourceStream(MainWindow.assemblyName + ".images.ArrowUp.png");		
			NSImage rmImage = NSImage.FromStream(myStream);
			myStream.Dispose();
			rmImage.Size = new SizeF(32, 32);
			_fedRmBnt.Image = _provRmBnt.Image = rmImage;




			// Double-clicking a row does the same as the matching arrow button; the null sender is
			// never read by the handlers.
			_fedAvailForms.DoubleClick += delegate {
				FedAdd(null);
			};
			_fedAddedForms.DoubleClick += delegate {
				FedRemove(null);
			};
			_provAvailForms.DoubleClick += delegate {
				ProvAdd(null);
			};
			_provAddedForms.DoubleClick += delegate {
				ProvRemove(null);
			};

		}


		private bool _diagResult;

		/// <summary>
		/// BeginSheet attaches the window to NewParent, then RunModalForWindow blocks here until
		/// OKBnt or CancelBnt calls StopModal. _diagResult is reset first so that a Cancel on a
		/// reused dialog returns false.
		/// </summary>
		public bool ShowModal(NSWindow NewParent) {

			_diagResult = false;
			MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet(Window, NewParent);
			MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow(Window);

			return _diagResult;
		}

		/// <summary>
		/// Returns the current engine manager from TaxApplication, read again on each access.
		/// </summary>
		TaxEngineManager taxEngine {
			get {
				return ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager;
			}
		}


		public override void WindowDidLoad() {

			base.WindowDidLoad();



			// 4 Quebec Stuff
			bool is428 = false;
			// is428 becomes true only when there is more than one provincial form and the first
			// one's ShortDesc contains one of the four listed codes; it decides below whether the
			// federal T1163 form is offered.
			if (provForms.AllForms.Length > 1) 
			{
				string endPartName = provForms.AllForms [0].ShortDesc; 

				if (endPartName.IndexOf ("ON428") != -1
					|| endPartName.IndexOf ("PE428") != -1
					|| endPartName.IndexOf ("SK428") != -1
					|| endPartName.IndexOf ("AB428") != -1) {
					is428 = true;
				}
			}
			// End 4 Quebec

			for (int intLoop=0; intLoop<fedForms.AllForms.Length; intLoop++) {
				// Only non-null optional federal forms are listed: loaded ones start in the added
				// list, the rest in the available list.
				if (fedForms.AllForms[intLoop] != null && fedForms.AllForms[intLoop].optional) {


					if (!is428 && fedForms.AllForms[intLoop].ShortDesc.Equals ("T1163")) {
						// QC Stuff
						continue;
					}
					if (!fedForms.AllForms [intLoop].loaded) {

	
						AddItem (_fedAvailArrayControler, fedForms.AllForms [intLoop].ShortDesc, fedForms.AllForms [intLoop].Desc);

					} else {

						AddItem(_fedAddedArrayControler, fedForms.AllForms[intLoop].ShortDesc, fedForms.AllForms[intLoop].Desc);

					}
				}
			}


			ZenleRexForm[] provForm = provForms.AllForms;

			int nbProvForm = provForm.Length;


			// For this province symbol only the first QC_MAX_PUB_FORMID provincial entries are
			// scanned instead of the whole array.
			if (ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager.ProvSymbol.Equals("QC")) {
				nbProvForm = StudioTaxQCForms.QC_MAX_PUB_FORMID;               
			}

			for (int intLoop=0; intLoop<nbProvForm; intLoop++) {
				// Provincial forms use the same placement rule as the federal loop: loaded
				// optional forms start in the added list.
				if (provForm[intLoop].optional) {


					if (! provForm[intLoop].loaded ) {

						AddItem(_provAvailArrayControler, provForm[intLoop].ShortDesc, provForm[intLoop].Desc);

					} else {

						AddItem(_provAddedArrayControler, provForm[intLoop].ShortDesc, provForm[intLoop].Desc);

					}
				}
			}		

		}


		/// <summary>
		/// Appends one row to arrayControler as a dictionary with keys Form and Desc. The add and
		/// remove actions read those same keys back to find the matching form, so the key strings
		/// must stay in step.
		/// </summary>
		private void AddItem(NSArrayController arrayControler, string frm, string desc) {

			List<NSString> arrKeysNSStr;
			List<NSString> arrOrgNSStr;

			List<NSString> valsNSStr = new List<NSString> ();
			valsNSStr.Add (new NSString (frm));
			valsNSStr.Add (new NSString (desc));

			arrOrgNSStr = valsNSStr;

			List<NSString> keysNSStr = new List<NSString> ();
			keysNSStr.Add (new NSString ("Form"));
			keysNSStr.Add (new NSString ("Desc"));



			arrKeysNSStr = keysNSStr;

			// FromObjectsAndKeys pairs values and keys by position, so Form maps to frm and Desc
			// maps to desc.
			NSMutableDictionary childItem = NSMutableDictionary.FromObjectsAndKeys(arrOrgNSStr.ToArray(), arrKeysNSStr.ToArray());



			arrayControler.AddObject(childItem);


		}


		#region Methods

		/// <summary>
		/// Stops the modal loop started in ShowModal without touching _diagResult, so ShowModal
		/// returns false. Flags already changed by the add and remove actions are not reverted.
		/// </summary>
		[Action ("CancelBnt:")]
		void CancelBnt (NSObject sender) {

			MonoMac.AppKit.NSApplication.SharedApplication.StopModal();

			MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (Window);
			Window.OrderOut(sender);
		}

		[Action ("OKBnt:")]
		void OKBnt(NSObject sender) {

			// Set before StopModal so that ShowModal reads true once RunModalForWindow returns.
			_diagResult = true;

			MonoMac.AppKit.NSApplication.SharedApplication.StopModal();

			MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (Window);
			Window.OrderOut(sender);
		}



		/// <summary>
		/// Moves the selected available federal row to the added list. The form is found by
		/// matching both ShortDesc and Desc on a non-null optional entry, and only the first match
		/// is used. With no selection, or with no match, nothing changes.
		/// </summary>
		[Action ("FedAdd:")]
		void FedAdd(NSObject sender) {

			if (_fedAvailArrayControler.SelectionIndex == -1)
				return;

			var dico = _fedAvailArrayControler.ArrangedObjects()[_fedAvailArrayControler.SelectionIndex] as NSDictionary;

			string frm = dico["Form"].ToString();
			string desc = dico["Desc"].ToString();

			for  (int intLoop = 0; intLoop < fedForms.AllForms.Length; intLoop++) {



				if (fedForms.AllForms [intLoop] != null && fedForms.AllForms [intLoop].optional
				    && frm.Equals (fedForms.AllForms [intLoop].ShortDesc)
				    && desc.Equals (fedForms.AllForms [intLoop].Desc)) {

					AddItem (_fedAddedArrayControler, frm, desc);
					// The source row is removed at the selection index read again here; AddItem
					// only touched the other controller.
					_fedAvailArrayControler.RemoveAt (_fedAvailArrayControler.SelectionIndex);

					// changed records whether the form's placement now differs from its loaded
					// state. A loaded form added back gets false, and an unloaded form being added
					// gets true. Example: an unloaded form added and then removed ends with
					// changed false.
					if (fedForms.AllForms [intLoop].loaded) {
						// case when loaded : we toggle it in changed status
						fedForms.AllForms [intLoop].changed = false;
					} else {

						fedForms.AllForms [intLoop].changed = true;
					}


					break;
				}


			}




		}

		/// <summary>
		/// Reverse of FedAdd: moves the selected added federal row back to the available list,
		/// using the same matching and first-match rule.
		/// </summary>
		[Action ("FedRemove:")]
		void FedRemove(NSObject sender) {


			if (_fedAddedArrayControler.SelectionIndex == -1)
				return;

			var dico = _fedAddedArrayControler.ArrangedObjects()[_fedAddedArrayControler.SelectionIndex] as NSDictionary;

			string frm = dico["Form"].ToString();
			string desc = dico["Desc"].ToString();

			for  (int intLoop = 0; intLoop < fedForms.AllForms.Length; intLoop++) {



				if (fedForms.AllForms [intLoop] != null && fedForms.AllForms [intLoop].optional
				    && frm.Equals (fedForms.AllForms [intLoop].ShortDesc)
				    && desc.Equals (fedForms.AllForms [intLoop].Desc)) {

					AddItem (_fedAvailArrayControler, frm, desc);
					_fedAddedArrayControler.RemoveAt (_fedAddedArrayControler.SelectionIndex);

					// Mirror of FedAdd's rule: removing an unloaded form restores its original
					// placement (false), while removing a loaded one marks it changed (true).
					if (!fedForms.AllForms [intLoop].loaded) {
						// case when not loaded : we toggle it in changed status
						fedForms.AllForms [intLoop].changed = false;
					} else {

						fedForms.AllForms [intLoop].changed = true; ;
					}


					break;
				}
			}
				
		}


		/// <summary>
		/// Same as FedAdd, applied to the provincial lists and provForms.
		/// </summary>
		[Action ("ProvAdd:")]
		void ProvAdd(NSObject sender) {

			if (_provAvailArrayControler.SelectionIndex == -1)
				return;

			var dico = _provAvailArrayControler.ArrangedObjects()[_provAvailArrayControler.SelectionIndex] as NSDictionary;

			string frm = dico["Form"].ToString();
			string desc = dico["Desc"].ToString();
			for  (int intLoop = 0; intLoop < provForms.AllForms.Length; intLoop++) {



				if (provForms.AllForms [intLoop] != null && provForms.AllForms [intLoop].optional
				    && frm.Equals (provForms.AllForms [intLoop].ShortDesc)
				    && desc.Equals (provForms.AllForms [intLoop].Desc)) {

					AddItem (_provAddedArrayControler, frm, desc);
					_provAvailArrayControler.RemoveAt (_provAvailArrayControler.SelectionIndex);

					if (provForms.AllForms [intLoop].loaded) {
						// case when loaded : we toggle it in changed status
						provForms.AllForms [intLoop].changed = false;
					} else {

						provForms.AllForms [intLoop].changed = true; ;
					}


					break;
				}
			}

		}

		/// <summary>
		/// Same as FedRemove, applied to the provincial lists and provForms.
		/// </summary>
		[Action ("ProvRemove:")]
		void ProvRemove(NSObject sender) {

			if (_provAddedArrayControler.SelectionIndex == -1)
				return;

			var dico = _provAddedArrayControler.ArrangedObjects()[_provAddedArrayControler.SelectionIndex] as NSDictionary;

			string frm = dico["Form"].ToString();
			string desc = dico["Desc"].ToString();
			for  (int intLoop = 0; intLoop < provForms.AllForms.Length; intLoop++) {



				if (provForms.AllForms [intLoop] != null && provForms.AllForms [intLoop].optional
				    && frm.Equals (provForms.AllForms [intLoop].ShortDesc)
				    && desc.Equals (provForms.AllForms [intLoop].Desc)) {

					AddItem (_provAvailArrayControler, frm, desc);
					_provAddedArrayControler.RemoveAt (_provAddedArrayControler.SelectionIndex);

					if (!provForms.AllForms [intLoop].loaded) {
						// case when not loaded : we toggle it in changed status
						provForms.AllForms [intLoop].changed = false;
					} else {

						provForms.AllForms [intLoop].changed = true; ;
					}


					break;
				}
			}

		}

		#endregion

		#region Properties

        [Outlet]
		NSButton _fedAddBnt { get; set; }

        [Outlet]
        NSArrayController _fedAddedArrayControler { get; set; }

		[Outlet]
		NSTableView _fedAddedForms { get; set; }

        [Outlet]
        NSArrayController _fedAvailArrayControler { get; set; }

		[Outlet]
		NSTableView _fedAvailForms { get; set; }

        [Outlet]
		NSButton _fedRmBnt { get; set; }

        [Outlet]
		NSButton _provAddBnt { get; set;}

        [Outlet]
        NSArrayController _provAddedArrayControler { get; set; }

		[Outlet]
		NSTableView _provAddedForms { get; set; }

        [Outlet]
        NSArrayController _provAvailArrayControler { get; set; }

		[Outlet]
		NSTableView _provAvailForms { get; set; }

        [Outlet]
		NSButton _provRmBnt { get; set; }



		#endregion

        /// <summary>
        /// Disposes each outlet that is set and clears the reference, so calling this again skips
        /// outlets already released.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (_fedAvailForms != null) {
                _fedAvailForms.Dispose ();
                _fedAvailForms = null;
            }

            if (_provAvailForms != null) {
                _provAvailForms.Dispose ();
                _provAvailForms = null;
            }

            if (_provAddedForms != null) {
                _provAddedForms.Dispose ();
                _provAddedForms = null;
            }

            if (_fedAddedForms != null) {
                _fedAddedForms.Dispose ();
                _fedAddedForms = null;
            }

            if (_fedAvailArrayControler != null) {
                _fedAvailArrayControler.Dispose ();
                _fedAvailArrayControler = null;
            }

            if (_fedAddedArrayControler != null) {
                _fedAddedArrayControler.Dispose ();
                _fedAddedArrayControler = null;
            }

            if (_provAvailArrayControler != null) {
                _provAvailArrayControler.Dispose ();
                _provAvailArrayControler = null;
            }

            if (_provAddedArrayControler != null) {
                _provAddedArrayControler.Dispose ();
                _provAddedArrayControler = null;
            }

            if (_fedAddBnt != null) {
                _fedAddBnt.Dispose ();
                _fedAddBnt = null;
            }

            if (_fedRmBnt != null) {
                _fedRmBnt.Dispose ();
                _fedRmBnt = null;
            }

            if (_provAddBnt != null) {
                _provAddBnt.Dispose ();
                _provAddBnt = null;
            }

            if (_provRmBnt != null) {
                _provRmBnt.Dispose ();
                _provRmBnt = null;
            }
        }
	}

}
