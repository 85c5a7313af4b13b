using System;
using System.Collections.Specialized;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Told of each step the NETFILE transmission goes through.
	/// </summary>
	public interface NetfileProgress
	{
		void NewStep();
	}

	/// <summary>
	/// The print / NETFILE wizard, shown as a sheet on the editor. With withPrint the return is
	/// printed through _printHelperView, otherwise it is sent by NETFILE. Its pages are named in
	/// PageId: Instructions, then the checks (Errors: NETFILE stops there; a print goes on without
	/// the 2D barcode), then Transmission Options and the print, or the CRA terms, the transmission
	/// (CRA Web service) and its result (Netfile Ready, or Netfile fail with the service's errors).
	/// </summary>
	[Register ("NetfileWizard")]
	public partial class NetfileWizard : NSWindowController
	{
		bool _withPrint;
		public PrintHelperView _printHelperView;
		string _page;

		public NetfileWizard (IntPtr handle) : base (handle)
		{
		}

		public NetfileWizard (bool withPrint) : base ("NetfileWizard")
		{
			_withPrint = withPrint;
		}

		public bool WithPrint
		{
			get { return _withPrint; }
		}

		/// <summary>
		/// The page shown (a PageId string).
		/// </summary>
		public string Page
		{
			get { return _page; }
		}

		TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}

		static bool Fr
		{
			get { return TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH; }
		}

		public void ShowModal (NSWindow parent)
		{
			this.Window.Title = _withPrint ? "Print the return" : "NETFILE the return";
			_forRecords.Hidden = _print2DBar.Hidden = _netfileExclYes.Hidden = true;
			_print2DBar.State = NSCellStateValue.On;
			ShowPage (PageId.InstructionPage, _withPrint
				? (Fr ? "La déclaration sera imprimée. Cliquez sur Suivant pour la vérifier." : "The return will be printed. Click Next to check it.")
				: (Fr ? "La déclaration sera transmise par TED au service " : "The return will be sent by NETFILE to the service at ") + TaxProcessor.NetfileUrl
					+ (Fr ? ". Cliquez sur Suivant pour la vérifier." : ". Click Next to check it."));
			NSApplication.SharedApplication.BeginSheet (this.Window, parent);
			NSApplication.SharedApplication.RunModalForWindow (this.Window);
		}

		void ShowPage (string page, string text)
		{
			_page = page;
			_step.StringValue = page;
			_message.StringValue = text;
		}

		static string Lines (StringCollection list)
		{
			string s = string.Empty;
			foreach (string l in list)
				s += "\n- " + l;
			return s;
		}

		/// <summary>
		/// The NETFILE checks of the return, as Tools > Validate runs them.
		/// </summary>
		StringCollection Check ()
		{
			NetfileEfileHandlerInterface handler = taxEngine.NetfileEfileHandler;
			taxEngine.DisableNotification = true;
			handler.ProcessNetfileOnlyLines ();
			try {
				return handler.ValidateForNetfile (taxEngine.ProvSymbol.Equals ("QC"));
			} finally {
				handler.PostProcessNetfile ();
				taxEngine.DisableNotification = false;
			}
		}

		[Action ("NextClicked:")]
		void NextClicked (NSObject sender)
		{
			switch (_page) {
			case PageId.InstructionPage:
				StringCollection errors = Check ();
				if (errors.Count != 0 && !_withPrint) {
					_next.Enabled = false;
					ShowPage (PageId.ErrorsPage, (Fr ? "La déclaration ne peut pas être transmise:" : "The return cannot be filed:") + Lines (errors));
				} else if (errors.Count != 0) {
					_print2DBar.State = NSCellStateValue.Off;
					ShowPage (PageId.ErrorsPage, (Fr ? "Le code à barres 2D ne peut pas être imprimé:" : "The 2D barcode cannot be printed:") + Lines (errors));
				} else if (_withPrint) {
					PrintOptions ();
				} else {
					ShowPage (PageId.TermCndPage, Fr ? "En cliquant sur Suivant, vous acceptez les conditions d'utilisation de TED et la déclaration est transmise."
						: "By clicking Next you accept the NETFILE terms and conditions, and the return is sent.");
				}
				break;
			case PageId.ErrorsPage:
				PrintOptions ();
				break;
			case PageId.TransOptionPage:
				Print ();
				break;
			case PageId.TermCndPage:
				Transmit ();
				break;
			}
		}

		void PrintOptions ()
		{
			_forRecords.Hidden = _print2DBar.Hidden = _netfileExclYes.Hidden = false;
			ShowPage (PageId.TransOptionPage, Fr ? "Choisissez les options d'impression, puis cliquez sur Imprimer." : "Choose the print options, then click Print.");
			_next.Title = Fr ? "Imprimer" : "Print";
		}

		void Print ()
		{
			_printHelperView.ForRecords = _forRecords.State == NSCellStateValue.On;
			_printHelperView.Print2DBar = _print2DBar.State == NSCellStateValue.On;
			_printHelperView.NetfileExclYes = _netfileExclYes.State == NSCellStateValue.On;
			_printHelperView.Print ();
			_next.Enabled = false;
			ShowPage (PageId.CraNetfileReadPage, Fr ? "La déclaration a été imprimée." : "The return was printed.");
		}

		/// <summary>
		/// Sends the return to the NETFILE service; on acceptance the confirmation number and time
		/// are stored in the return, which is saved. A Québec resident's TP-1 then goes to Revenu
		/// Québec's service in the same way (alone when the return already holds CRA's confirmation, the
		/// TP-1 having been refused); the page shows both confirmations (or its refusal).
		/// </summary>
		void Transmit ()
		{
			ShowPage (PageId.CraWebServPage, string.Empty);
			_next.Enabled = false;
			bool t1Filed = taxEngine.ProvSymbol.Equals ("QC") && taxEngine.GetString ("UserInfo", "Confirmation").Length > 4;
			StringCollection errors = t1Filed ? new StringCollection () : taxEngine.taxProcessor.TransmitNetfile (TaxProcessor.NetfileUrl);
			if (errors.Count != 0) {
				ShowPage (PageId.LastErrorPage, (Fr ? "Le service TED a refusé la déclaration:" : "The NETFILE service refused the return:") + Lines (errors));
				return;
			}
			taxEngine.Save ();
			string done = string.Format (Fr ? "La déclaration a été transmise.\nNuméro de confirmation: {0}\nDate: {1}"
				: "The return was filed.\nConfirmation number: {0}\nDate: {1}",
				taxEngine.GetString ("UserInfo", "Confirmation"), taxEngine.GetString ("UserInfo", "FileTmDt"));
			if (taxEngine.ProvSymbol.Equals ("QC")) {
				errors = taxEngine.taxProcessor.TransmitNetfile (TaxProcessor.NetfileQCUrl, true);
				taxEngine.Save ();
				done += errors.Count != 0 ? (Fr ? "\n\nLe service de Revenu Québec a refusé la TP-1:" : "\n\nRevenu Québec's service refused the TP-1:") + Lines (errors)
					: string.Format (Fr ? "\n\nLa TP-1 a été transmise à Revenu Québec.\nNuméro de confirmation: {0}\nDate: {1}"
					: "\n\nThe TP-1 was filed with Revenu Québec.\nConfirmation number: {0}\nDate: {1}",
					taxEngine.GetString ("EfileInfo", "ConfirmQC"), taxEngine.GetString ("EfileInfo", "FileTimeQC"));
			}
			ShowPage (errors.Count != 0 ? PageId.LastErrorPage : PageId.CraNetfileReadPage, done);
		}

		[Action ("CloseClicked:")]
		void CloseClicked (NSObject sender)
		{
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}

		[Outlet] NSTextField _step { get; set; }
		[Outlet] NSTextField _message { get; set; }
		[Outlet] NSButton _forRecords { get; set; }
		[Outlet] NSButton _print2DBar { get; set; }
		[Outlet] NSButton _netfileExclYes { get; set; }
		[Outlet] NSButton _next { get; set; }
	}
}
