/*
 * Supplies the icons for the tax explorer outline view. The constructor loads five embedded images
 * once into static fields. WillDisplayCell then picks one for each cell by comparing the item's
 * SIN with the SIN of the explorer's selected row. Items with SIN 0 are group nodes, which are
 * either the root or a linked pair.
 */
using MonoMac.AppKit;
using MonoMac.Foundation;
using System;
using System.Reflection;
using System.Drawing;
namespace ElbeNor
{
	public class TaxExplorerDelegate : NSOutlineViewDelegate
	{
		TaxExplorer _main;

		public TaxExplorerDelegate(TaxExplorer main)
		{
			_main = main;
			Init ();
		}

		/// <summary>
		/// The images are static and shared by every delegate instance; _isInit makes Init load
		/// them only on the first construction.
		/// </summary>
		static NSImage rootNode = null;
		static NSImage user;
		static NSImage user_off;
		static NSImage users;
		static NSImage users_off;
		static bool _isInit;

		static void Init()
		{
			if (_isInit)
				return;
			var name = Assembly.GetExecutingAssembly ().GetName ().Name;
			Assembly assembly = Assembly.GetExecutingAssembly ();
			// Resource names are the assembly name followed by a dotted path, for example name +
			// ".images.TaxExplorer.users_root.png".
			var stream = assembly.GetManifestResourceStream(name + ".images.TaxExplorer.users_root.png");
			rootNode = NSImage.FromStream (stream);
			rootNode.Size = new SizeF (24, 24);
			stream = assembly.GetManifestResourceStream(name + ".images.TaxExplorer.user.png");
			user = NSImage.FromStream (stream);
			user.Size = new SizeF (20, 20);
			stream = assembly.GetManifestResourceStream(name + ".images.TaxExplorer.users.png");
			users = NSImage.FromStream (stream);
			users.Size = new SizeF (20, 16);
			stream = assembly.GetManifestResourceStream(name + ".images.TaxExplorer.user_off.png");
			user_off = NSImage.FromStream (stream);
			user_off.Size = new SizeF (18, 18);
			stream = assembly.GetManifestResourceStream(name + ".images.TaxExplorer.users_off.png");
			users_off = NSImage.FromStream (stream);
			users_off.Size = new SizeF (26, 18);
			_isInit = true;
		}
		public override void SelectionDidChange(MonoMac.Foundation.NSNotification notification)
		{
		}

		public override void ItemWillExpand(MonoMac.Foundation.NSNotification notification)
		{
		}

		public override void ItemDidExpand(MonoMac.Foundation.NSNotification notification)
		{
		}

		public override void ItemWillCollapse(MonoMac.Foundation.NSNotification notification)
		{
		}

		public override void ItemDidCollapse(MonoMac.Foundation.NSNotification notification)
		{
		}

		/// <summary>
		/// [public] Sets the cell image for the tax payer item about to be displayed.
		/// </summary>
		public override void WillDisplayCell(NSOutlineView outlineView, NSObject cell, NSTableColumn tableColumn, MonoMac.Foundation.NSObject item)
		{
			ImageAndTextCell itemCell = (cell as ImageAndTextCell);
			if (itemCell == null)
				return;
			TaxPayer tp = (item as TaxPayer);
			if (tp == null)
				return;
			// With no selected row, no image is assigned, so the cell keeps whatever image it
			// already had.
			if (_main.SelectedRow == null)
				return;
			if (_main.SelectedRow.SIN == tp.SIN)
				itemCell.Image = user;
			else
			{
				if (tp.SIN == 0) {
					// A group whose name contains "&" is drawn as a pair. It gets the highlighted
					// users icon when either of its first two children holds the selected SIN.
					if (tp.FirstName.Contains ("&")) {
						if (tp.Children [0].SIN == _main.SelectedRow.SIN || tp.Children [1].SIN == _main.SelectedRow.SIN) {
							itemCell.Image = users;
						}  else {
							itemCell.Image = users_off;
						}
					} else {
						// Any other SIN 0 item, such as the "Tax returns" root, gets the root
						// icon.
						itemCell.Image = rootNode;
					}
				}
				else
					itemCell.Image = user_off;
			}
		}
	}
}
