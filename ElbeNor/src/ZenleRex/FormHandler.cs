using ZenleRex.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using MonoMac.AppKit;
using ZenleRex.Graphics;
using ElbeNor;
using MonoMac.ObjCRuntime;
using MonoMac.Foundation;

namespace ZenleRex
{
	/// <summary>
	/// Helper class to add the Tag Property, we always need a callback procedure to make sure
	/// the TaxExplorer stays synchronized with the forms and tabs.
	/// </summary>
	internal class ST_NSTabViewItem : NSTabViewItem
	{
		public ST_NSTabViewItem(): base() {}
		/// <summary>
		/// Tag holds the FormTabPage that owns the item, so the page can be found again from the
		/// NSTabView items.
		/// </summary>
		public object Tag {get;set;}
	}

	/// <summary>
	/// TabPage
	/// </summary>
	internal class FormTabPage : TabPageInterface
	{
		#region Private Methods
		private ST_NSTabViewItem _tp;
		private TabPageCallbackInterface _callback;
		private object _tag;
		private string _name;
		private float _val;

		/// <summary>
		/// This callback exists just to let the "holder" know that this new tab object 
		/// has been selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event parameter</param>
		private void _tp_GotFocus(object sender, EventArgs e)
		{
			if (_callback != null)
				_callback.OnGotFocus(this);
		}


		/// <summary>
		/// OnEnter event handling function (being called by interface)
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event Arg.</param>
		void _tp_Enter(object sender, EventArgs e)
		{
			if (_callback != null)
				_callback.OnEnter(this);
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Mac Specific Constructor for a single page.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="tfp">Tfp.</param>
		public FormTabPage(string name, TaxFormPage tfp)
		{
			_tp = new ST_NSTabViewItem ();
			_tp.Label = name;
			_tp.View = new TaxFormScrollableCanves (tfp);
			// The item points back at its page, and Add sets the same link again.
			_tp.Tag = this;
		}

		public FormTabPage(string name, TaxFormPage[] tps)
		{
			_tp = new ST_NSTabViewItem{ Label=name};
			_tp.View = new TaxFormScrollableCanves (tps);
			_tp.Tag = this;
		}
		/// <summary>
		/// [public] Function is called for call backs, the main caller not required.
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public void InitCallBack(TabPageCallbackInterface callBack)
		{
			_callback = callBack;
		}

		/// <summary>
		/// [public] Function not defined in mac.
		/// </summary>
		public void PreReset()
		{
		}

		public void Reset()
		{
		}
		#endregion
		#region Public Properties

		public object Tag
		{
			get {return _tag;}
			set {_tag = value; }
		}

		public string Name
		{
			set { _name = value; }
			get { return _name; }
		}

		public string Title { get { return _tp.Label; } }

		public object Control { get { return _tp; } }

		public bool Selected { set {} }
		#endregion
	}
	/// <summary>
	/// TabPage manager
	/// </summary>
	internal class FormTabPages : TabPageColInterface
	{
		private NSTabView _tabCtrl;
		private FormsExplorer _formsExplorer;
		private bool _isFedForms;

		/// <summary>
		/// Initializes a new instance of the <see cref="StudioTax.FormTabPages"/> class.
		/// </summary>
		/// <param name="tabCtrl">Tab ctrl.</param>
		/// <param name="explorer">Explorer.</param>
		/// <param name="isfed">If set to <c>true</c> isfed.</param>
		public FormTabPages(NSTabView tabCtrl, FormsExplorer explorer, bool isfed)
		{
			_tabCtrl = tabCtrl;
			_formsExplorer = explorer;
			_isFedForms = isfed;

			// Items are removed from the last one down, so earlier indices stay valid while the
			// array shrinks.
			if (_tabCtrl.Items != null)
			{
				// n == (idx + 1) 
				for (var idx = _tabCtrl.Items.Length - 1; idx >= 0; idx--)
					_tabCtrl.Remove(_tabCtrl.Items[idx]);
			}
		}

		#region TabPageColInterface Members

		public TabPageInterface CreatePage(string name, TaxFormPage[] tps)
		{
			return new FormTabPage (name, tps);
		}

		public TabPageInterface CreatePage(string name, TaxFormPage tfp)
		{
			return new FormTabPage (name, tfp);
		}

		public TabPageInterface Add(TabPageInterface value)
		{
			var ntp = value.Control as ST_NSTabViewItem;
			if (ntp == null)
				return null;
			// Only pages whose Control is an ST_NSTabViewItem are accepted; any other page gets
			// null back and is never added.
			ntp.Tag = value;
			// else ok to add
			_tabCtrl.Add(ntp);
			// Each added tab is also listed in the forms explorer, under federal or provincial
			// forms according to the flag given at construction.
			if (_isFedForms)
				_formsExplorer.AddFedForm (value.Name, value.Title);
			else
				_formsExplorer.AddProvForm (value.Name, value.Title);
			return value;
		}

		public TabPageInterface Get(string name)
		{
			foreach (var tpitem in _tabCtrl.Items)
			{
				// The cast assumes every tab came through Add, and throws for any other item. Name
				// must not be null.
				var tfp = (tpitem as ST_NSTabViewItem).Tag as TabPageInterface;
				if (tfp != null && tfp.Name.Equals (name))
					return tfp;
			}
			return null;
		}

		public TabPageInterface Get(int indx)
		{
			// A negative index is not guarded against and throws.
			if (indx < _tabCtrl.Items.Length)
				return (_tabCtrl.Items[indx] as ST_NSTabViewItem).Tag as TabPageInterface;
			return null;
		}

		public void UpdateLanguage(bool isFrensh)
		{
		}

		public void Remove(TabPageInterface value)
		{
			// Removing a tab does not remove its entry from the forms explorer.
			Remove(value.Name);
		}

		public bool Remove(string name)
		{
			NSTabViewItem tvis = null;
			foreach (var tpitem in _tabCtrl.Items)
			{
				var tfp = (tpitem as ST_NSTabViewItem).Tag as TabPageInterface;
				if (tfp != null && tfp.Name.Equals (name))
				{
					tvis = tpitem;
					break;
				}
			}
			if (tvis != null)
			{
				_tabCtrl.Remove(tvis);
				return true;
			}
			return false;
		}
		public int Count
		{
			get{ return _tabCtrl.Items.Length; }
		}
		#endregion

		/// <summary>
		/// [public] Selects the tab with the given name, when it exists.
		/// </summary>
		/// <param name="name">Name.</param>
		public void ActivateTab(string name)
		{
			NSTabViewItem tvis = null;
			foreach (var tpitem in _tabCtrl.Items)
			{
				var tfp = (tpitem as ST_NSTabViewItem).Tag as TabPageInterface;
				if (tfp != null && tfp.Name.Equals (name))
				{
					tvis = tpitem;
					break;
				}
			}
			if (tvis != null)
			{
				_tabCtrl.Select(tvis);
			}
		}
	}
}
