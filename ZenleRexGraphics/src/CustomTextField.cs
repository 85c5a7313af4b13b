using System.Drawing;

using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.ObjCRuntime;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics {
	/// <summary>
	/// A text field that raises ProcessGotFocus when it becomes first responder, then highlights
	/// itself and selects all its text.
	/// </summary>
	public class CustomTextField: NSTextField {		
		public delegate void GottFocus();
	
		public delegate void LostFocus();

		public CustomTextField (System.Drawing.RectangleF rect) : base (rect)
		{
			// Focus leaves the field when its editing ends (Cocoa resigns the field itself as soon as its
			// field editor takes over, so ResignFirstResponder cannot tell).
			EditingEnded += (sender, e) => { if (ProcessLostFocus != null) ProcessLostFocus(); };
		}
		
		public event LostFocus ProcessLostFocus;
		
		public event LostFocus ProcessGotFocus;
		
		public override RectangleF GetAlignmentRectForFrame (RectangleF frame)
		{
			// Returns the frame unchanged, so AppKit applies no alignment inset.
			return frame;
		}
		
		public override bool BecomeFirstResponder ()
		{
			bool ok = true;
			if (ok) {
				if (ProcessGotFocus != null)
					ProcessGotFocus();
				DrawsBackground = true; // highlight our field
				SelectText (this); // select all the text
				CurrentEditor.SelectAll (this);
			}
			return ok; 
		}
		
		public override bool ResignFirstResponder ()
		{
			bool ok = true;
			if (ok) {
				// Removes the highlight. Returning true always lets focus leave.
				DrawsBackground = false; // un-highlight
			}
			return ok; 
		}
		
	
	

	}

}
