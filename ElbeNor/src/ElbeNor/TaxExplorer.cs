using System.Collections.Generic;
using MonoMac.AppKit;
using MonoMac.Foundation;
using ZenleRex;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Class that manages the TaxExplorer (out left padel), and also manages the returns records,
	/// thesereturn records are used to extract the TaxProcessor, which in turn has access to its 
	/// children objects. (the Forms)
	/// </summary>
	public class TaxExplorer :  NSOutlineViewDataSource, ITaxExplorer 
	{
		private	NSOutlineView _treeView;

		/// <summary>
		/// [public] CTOR
		/// </summary>
		/// <param name="treeView">The tree view control (this object will initialize it.</param>
		public TaxExplorer(NSOutlineView treeView)
		{
			// There is not children.. yet, add the root node.
			TaxPayers = new List<TaxPayer>();
			TaxPayers.Add(new TaxPayer("Tax returns", string.Empty,0, null));
			// Store reference.
			_treeView = treeView;
			// Assign delegates.
			_treeView.DataSource = this;
			// Activated covers double-click or Return on a row; it passes null when no row is
			// selected.
			_treeView.Activated += (sender, e) => {if (SelectionChanged != null) {SelectionChanged(this, SelectedRow); }};
			_treeView.Delegate = new TaxExplorerDelegate(this);
		}
		#region Events

		public delegate void SelectionChangedEventHandler(object sender, TaxPayer tp);

		public event SelectionChangedEventHandler SelectionChanged;
		#endregion
		#region Properties

		/// <summary>
		/// [public] {get;} List of all the TaxPayer information (reference to the TaxProcessor
		/// && other relevant information)
		/// </summary>
		/// <value>The tax payers.</value>
		public List<TaxPayer> TaxPayers { get; set; }

		public int SelectedIndex {
			get { return _treeView.SelectedRow; }
		}
		/// <summary>
		/// Helper access to get the currently selected row
		/// </summary>
		public TaxPayer SelectedRow {
			get { var idx = SelectedIndex; 
				// NSOutlineView reports -1 when nothing is selected.
				if (idx == -1) return null;
				return (TaxPayer)_treeView.ItemAtRow (SelectedIndex); }
		}

		/// <summary>
		/// Updates the current return SIN for the currently selected data row.
		/// </summary>
		/// <param name="newsin">The newly assigned SIN.</param>
		public void UpdateCurrentReturnSin(int newsin)
		{
			var tp = SelectedRow;
			// Throws when no row is selected, because SelectedRow is then null.
			tp.SIN = newsin;
		}

		/// <summary>
		/// Updates the current return SIN and TaxProcessor for the currently selected data row.
		/// </summary>
		/// <param name="newsin">The newly assigned SIN.</param>
		/// <param name="proc">The newly assigned TaxProcessor object.</param>
		public void UpdateCurrentReturn(int newsin, TaxProcessor proc)
		{
			var tp = SelectedRow;
			tp.SIN = newsin;
			tp.Processor = proc;
		}
		#endregion
		#region implements TreeView datasource
		/// <summary>
		/// [public] Returns the number of children of the item, or the number of
		/// top level items when no item is given.
		/// </summary>
		/// <returns>The children count.</returns>
		/// <param name="outlineView">Outline view.</param>
		/// <param name="item">Item.</param>
		public override int GetChildrenCount (NSOutlineView outlineView, NSObject item)
		{
			// A null item means the outline view is asking for top-level items, which is the
			// single root node.
			if (item != null)
				return (item as TaxPayer).Children.Count;
			else 
				return TaxPayers.Count;
		}

		/// <summary>
		/// [public] return the item value for the Column field.
		/// </summary>
		/// <returns>The object value.</returns>
		/// <param name="outlineView">Outline view.</param>
		/// <param name="forTableColumn">For table column.</param>
		/// <param name="byItem">By item.</param>
		public override NSObject GetObjectValue (NSOutlineView outlineView, NSTableColumn forTableColumn, NSObject byItem)
		{
			if (byItem != null)
			{
				var item = (TaxPayer)byItem;
				var columnID = forTableColumn.Identifier.ToString ();
				if (columnID == "Fname")
					return (NSString)item.FirstName;
				if (columnID == "Lname")
					return (NSString)item.LastName;
			}

			return new NSString("Empty list");
		}

		/// <summary>
		/// [public] Gets the child of the <paramref name="ofItem"/> with a given index in the <paramref name="outlineView"/>.
		/// </summary>
		/// <returns>The child.</returns>
		/// <param name="outlineView">Outline view.</param>
		/// <param name="childIndex">Child index.</param>
		/// <param name="ofItem">Of item.</param>
		public override NSObject GetChild (NSOutlineView outlineView, int childIndex, NSObject ofItem)
		{
			if (ofItem == null)
				return TaxPayers [childIndex];
			else
				return (ofItem as TaxPayer).Children [childIndex];
		}

		/// <summary>
		/// [public] Determines whether this instance item expandable the specified outlineView item.
		/// </summary>
		/// <returns><c>true</c> if this instance item expandable the specified outlineView item; otherwise, <c>false</c>.</returns>
		/// <param name="outlineView">Outline view.</param>
		/// <param name="item">Item.</param>
		public override bool ItemExpandable (NSOutlineView outlineView, NSObject item)
		{
			// The outline view never passes null here for a real row; answering false keeps the
			// invisible top level from being treated as expandable.
			if (item == null)
				return false;
			else 
				return (item as TaxPayer).Children.Count > 0;  
		}


		#endregion
		#region Public interface
		/// <summary>
		/// Reloads the tree view and expands its items.
		/// </summary>
		public void Refresh ()
		{
			ReloadAndExpand ();
		}
		#endregion
		#region Private functions

		/// <summary>
		/// [private] Reloads the data, this is how the view knows what information is
		/// being displayed in the tree view control.
		/// </summary>
		private void ReloadAndExpand()
		{
			_treeView.ReloadData ();

			// Expand all items
			_treeView.ExpandItem (TaxPayers[0]);
			// When Children is null the loop below is skipped, since the root has already been
			// expanded.
			if (TaxPayers [0].Children == null)
				return;
			foreach (var c in TaxPayers[0].Children)
			{
				if (c.Children != null)
					_treeView.ExpandItem (c);
			}
		}

		/// <summary>
		/// [private] Indexes the of the TaxPayer passed. (shortcut for IndexOfSIN)
		/// </summary>
		/// <returns>The TP.</returns>
		/// <param name="tax_p">Tax p.</param>
		private int IndexOfTP(TaxPayer tax_p)
		{
			// Row 0 is the root node, so the first return sits on row 1 when the root has
			// children; with no returns the method answers 0, the root row.
			var retValue = 0;
			if (TaxPayers [0].Children.Count == 0)
				return retValue;
			retValue++;
			foreach (var c in TaxPayers[0].Children)
			{
				// A paired entry takes three rows: its own row, then its two children, since
				// ReloadAndExpand expands every paired entry. Example: a single return then a pair
				// gives rows 1, 2, 3 and 4, so the pair's second child is row 4.
				if (c.Children.Count != 0)
				{
					retValue++;
					// Every non-empty Children list is read as holding exactly two returns; the
					// linking methods always add two.
					if (c.Children [0].SIN == tax_p.SIN)
						return retValue;
					if (c.Children [1].SIN == tax_p.SIN)
						return retValue + 1;
					retValue += 2;
				}else
				{
					if (c.SIN == tax_p.SIN)
						return retValue;
					retValue++;
				}

			}
			// A SIN that is not found maps to row 0, so callers end up selecting the root row.
			return 0;	//< Should never happen.
		}

		/// <summary>
		/// [private] Indexes the of the SIN value passed
		/// </summary>
		/// <returns>The SI.</returns>
		/// <param name="sin">Sin.</param>
		private int IndexOfSIN(int sin)
		{
			// Same row arithmetic as IndexOfTP, keyed on a SIN value instead of a TaxPayer.
			var retValue = 0;
			if (TaxPayers [0].Children.Count == 0)
				return retValue;
			retValue++;
			foreach (var c in TaxPayers[0].Children)
			{
				if (c.Children.Count != 0)
				{
					retValue++;
					if (c.Children [0].SIN == sin)
						return retValue;
					if (c.Children [1].SIN == sin)
						return retValue + 1;
					retValue += 2;
				}else
				{
					if (c.SIN == sin)
						return retValue;
					retValue++;
				}
			}
			return 0;	//< Should never happen.
		}

		/// <summary>
		/// [public] Searches the TaxPayer list, in-case of a linked TP, all the TP are
		/// searched, this simplifies the overall search as well for internal functions
		/// </summary>
		/// <returns>The TaxPayer for sin.</returns>
		/// <param name="sin">Sin.</param>
		public TaxPayer TPforSIN(int sin)
		{
			// Only the root's children and one level of pairs are searched; a pair row itself has
			// SIN 0 and is never matched.
			if (TaxPayers [0].Children.Count == 0)
				return null;
			foreach (var c in TaxPayers[0].Children)
			{
				if (c.Children.Count != 0)
				{
					if (c.Children [0].SIN == sin)
						return c.Children [0];
					if (c.Children [1].SIN == sin)
						return c.Children [1];
				}else
					if (c.SIN == sin)
						return c;
			}
			return null;
		}

		/// <summary>
		/// [public] Searches the TaxPayer list for the SIN passed and returns true if the 
		/// SIN was found.
		/// </summary>
		/// <returns><c>true</c> if sin exists the specified sin; otherwise, <c>false</c>.</returns>
		/// <param name="sin">Sin.</param>
		public bool SinExists(int sin)
		{
			if (TaxPayers [0].Children.Count == 0)
				return false;
			foreach (var c in TaxPayers[0].Children)
			{
				if (c.Children.Count != 0)
				{
					if (c.Children [0].SIN == sin)
						return true;
					if (c.Children [1].SIN == sin)
						return true;
				}else
				{
					if (c.SIN == sin)
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// [public] Adds the return, this is the "new return" command (when not linked).
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="sin">Sin.</param>
		/// <param name="processor">Processor.</param>
		public void AddReturn(string name, int sin, TaxProcessor processor)
		{
			// The SIN doubles as the display last name, so a new return shows its SIN in the
			// "Lname" column.
			var td = new TaxPayer(name, sin.ToString (), sin, processor);
			TaxPayers[0].Children.Add(td);

			// The tree must be reloaded before selecting, or the row index from IndexOfTP would
			// point at rows the view does not yet hold.
			ReloadAndExpand();	//< Calls assortment of "internal" functions.
			// Force selection
			_treeView.SelectRow (IndexOfTP (td), false);
		}
		/// <summary>
		/// [public] Link the return currently selected and the new return passed in,
		/// this is it for the new return.
		/// </summary>
		/// <param name="retname">Retname.</param>
		/// <param name="name">Name.</param>
		/// <param name="sin">Sin.</param>
		/// <param name="processor">Processor.</param>
		public void LinkReturn(string retname, string name, int sin, TaxProcessor processor)
		{
			var details = new TaxPayer(retname,string.Empty, 0, null);
			// Add the new return, and the currently selected
			var new_tp = new TaxPayer (name, sin.ToString (), sin, processor);
			details.Children.Add (new_tp);
			// The partner is always the last top-level entry, not the selected row; this throws if
			// the root has no children.
			var lastidx = TaxPayers[0].Children.Count - 1;
			details.Children.Add (TaxPayers[0].Children[lastidx]);
			// Remove the last non-linked and add the tp object
			TaxPayers[0].Children.RemoveAt (lastidx);
			TaxPayers[0].Children.Add(details);
			ReloadAndExpand();	//< Calls assortment of "internal" functions.
			// Force selection
			_treeView.SelectRow (IndexOfTP (new_tp), false);
		}

		/// <summary>
		/// [private] Takes a return out of the tree, whether it sits at the top level or inside
		/// a pair; the partner left alone in a pair becomes a single return again.
		/// </summary>
		/// <param name="tp">The return to detach.</param>
		private void DetachReturn(TaxPayer tp)
		{
			var root = TaxPayers [0].Children;
			if (root.Remove (tp))
				return;
			for (var i = 0; i < root.Count; i++)
			{
				var c = root [i];
				if (c.Children.Count != 0 && c.Children.Remove (tp))
				{
					root [i] = c.Children [0];
					c.Children.RemoveAt (0);
					return;
				}
			}
		}

		/// <summary>
		/// [public] Links the currently selected return with the SIN passed
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="sin">Sin.</param>
		public void LinkReturn(string name, int sin)
		{
			// Always use the RHS.
			TaxPayer tpRHS = TPforSIN (sin);
			if (tpRHS == null)
				return;
			// The Selected return will always be on the LHS.
			TaxPayer tpLHS = SelectedRow;
			if (tpLHS == null)
				return;
			// Both returns are detached before the pair is added, so each stays in the tree
			// exactly once and the new pair lands at the end.
			DetachReturn (tpRHS);
			DetachReturn (tpLHS);
			var details = new TaxPayer(name,string.Empty, 0, null);
			details.Children.Add (tpRHS);
			details.Children.Add (tpLHS);
			TaxPayers[0].Children.Add(details);
			ReloadAndExpand();	//< Calls assortment of "internal" functions.
			// Force selection
			_treeView.SelectRow (IndexOfTP (tpLHS), false);
		}

		/// <summary>
		/// [public] This happens when the user does "higher up" in the tree view, and 
		/// selects a return
		/// </summary>
		public void UnlinkReturns()
		{
			TaxPayer tpLHS = SelectedRow;
			if (tpLHS == null)
				return;
			// retValue counts top-level entries, not view rows, so it can be used directly with
			// RemoveAt on the root's children.
			var retValue = 0;
			foreach(var c in TaxPayers[0].Children)
			{
				if (c.Children.Count != 0)
				{
					if (c.Children [0].SIN == tpLHS.SIN || c.Children [1].SIN == tpLHS.SIN)
					{
						// Update list control.
						var tp1 = c.Children [0];
						var tp2 = c.Children [1];
						// The higher index is removed first so index 0 still refers to the first
						// child.
						c.Children.RemoveAt (1);
						c.Children.RemoveAt (0);
						// Remove the linked entry
						TaxPayers[0].Children.RemoveAt (retValue);
						// Insert the pair.
						TaxPayers[0].Children.Add(tp1);
						TaxPayers[0].Children.Add(tp2);
						ReloadAndExpand();	//< Calls assortment of "internal" functions.
						// Force selection
						_treeView.SelectRow (IndexOfTP (tpLHS), false);
						// Only the first pair holding the selected SIN is split; nothing happens
						// when the selection is not in a pair.
						return;
					}
					retValue++;
				}else
				{
					retValue++;
				}
			}
		}
		public int ReturnsCount { get { return TaxPayers [0].Children.Count; } }
		public void Select(int idx)
		{
			// idx is compared with a running count that moves by 3 after a pair and by 1 after a
			// single return. The row chosen is count + 2 for a pair, which is its first child, and
			// count + 1 for a single return.
			var lcount = 0;
			foreach(var c in TaxPayers[0].Children)
			{
				if (c.Children.Count != 0)
				{
					if (lcount == idx)
					{
						_treeView.SelectRow (lcount + 2, false);
						break;
					}
					lcount += 3;
				}else
				{
					if (lcount == idx)
					{
						_treeView.SelectRow (lcount + 1, false);
						break;
					}
					lcount++;
				}
			}
			// Raised even when no row matched idx, with whatever row is currently selected.
			if (SelectionChanged != null)
				SelectionChanged(this, SelectedRow);
		}

		/// <summary>
		/// [public] Removes the return.
		/// </summary>
		/// <param name="sin">Sin.</param>
		public void RemoveReturn(int sin)
		{
			// Walk the list, and remove the SIN found.
			if (TaxPayers [0].Children.Count == 0)
				return;
			var line_to_remove = -1;
			var runningTotal = 0;
			foreach (var c in TaxPayers[0].Children)
			{
				// Walk the in the net.
				if (c.Children.Count != 0)
				{
					if (c.Children [0].SIN == sin)
					{
						// The whole top-level entry is removed, so deleting one member of a pair
						// also removes its partner.
						line_to_remove = runningTotal;
					}
					if (c.Children [1].SIN == sin)
					{
						line_to_remove = runningTotal;
					}
					// runningTotal counts top-level entries so it matches the RemoveAt index.
					runningTotal++;
				}else
				{
					if (c.SIN == sin)
					{
						line_to_remove = runningTotal;
					}
					runningTotal++;
				}
			}
			if (line_to_remove != -1)
				TaxPayers [0].Children.RemoveAt (line_to_remove);
			ReloadAndExpand();	//< Calls assortment of "internal" functions.
		}
		#endregion
	}
}
