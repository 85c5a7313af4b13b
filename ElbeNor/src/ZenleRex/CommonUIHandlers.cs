/*
 * Keeps the loaded optional forms in step with what the return prints. OpenUsedForms loads any
 * form not yet loaded whose name is in the print list; CloseUnusedForms removes loaded optional
 * forms whose names are not in it. Both methods handle the federal collection first, using its
 * non-condensed print list, and then the provincial one using PrintForms. For Quebec, the
 * provincial list comes from GetPrintForms, the engine's exclude list is cleared, and only indexes
 * below QC_MAX_PUB_FORMID are scanned. Within this class, the TaxProcessor is used only to build
 * those print lists.
 */
using System;
using System.Collections.Specialized;

using ZenleRex.TaxEngine;
using ZenleRex.Forms;

	namespace ZenleRex
	{
		/// <summary>
		/// Used as methods common for windows and mac visual sides of the application
		/// </summary>
		internal class CommonUIHandlers
		{
			/// <summary>
			/// Using internally for access to additional tax engne functionality
			/// </summary>
			private TaxProcessor taxProcessor;

			/// <summary>
			/// Initializes a new instance of the <see cref="StudioTax.CommonUIHandlers"/> class.
			/// </summary>
			/// <param name="proc">Proc.</param>
			public CommonUIHandlers(TaxProcessor proc)
			{
				this.taxProcessor = proc;
			}

			/// <summary>
			/// Opens the used forms.
			/// </summary>
			/// <param name="federalForms">Federal forms.</param>
			/// <param name="provincialForms">Provincial forms.</param>
			public void OpenUsedForms(ZenleRexForms federalForms, ZenleRexForms provincialForms)
			{
				StringCollection rfCol = new StringCollection();
				ZenleRexForm[] aForms = federalForms.AllForms;
				rfCol = federalForms.GetNonCondensedPrintForms(this.taxProcessor);
				foreach(string strFormName in rfCol)
				{
					foreach(ZenleRexForm frm in aForms)
					{
						// Only a form that is not yet loaded and has a matching name is added. The
						// break stops at the first match.
						if(frm != null && !frm.loaded && frm.name.Equals(strFormName))
						{
							federalForms.AddForm(strFormName);
							break;
						}
					}
				}


				aForms = provincialForms.AllForms;
				rfCol = provincialForms.PrintForms;
				int max = aForms.Length;
				// For Quebec, the loop bound becomes QC_MAX_PUB_FORMID, so that constant must not
				// exceed the length of AllForms.
				if(TaxApplication.CurrentEngineManager.ProvSymbol.Equals("QC"))
				{
					rfCol = provincialForms.GetPrintForms(this.taxProcessor);
					TaxApplication.CurrentEngineManager.ClearExcludeList();
					max = StudioTaxQCForms.QC_MAX_PUB_FORMID;
				}
				foreach(string strFormName in rfCol)
				{
					for (int i = 0; i < max; i++)
					{
						ZenleRexForm frm = aForms[i];
						if(frm != null && !frm.loaded && frm.name.Equals(strFormName))
						{
							provincialForms.AddForm(strFormName);
							break;
						}
					}
				}
			}

			/// <summary>
			/// Closes the unused forms.
			/// </summary>
			/// <param name="federalForms">Federal forms.</param>
			/// <param name="provincialForms">Provincial forms.</param>
			public void CloseUnusedForms(ZenleRexForms federalForms, ZenleRexForms provincialForms)
			{
				StringCollection rfCol = new StringCollection();
				ZenleRexForm[] aForms = federalForms.AllForms;
				rfCol = federalForms.GetNonCondensedPrintForms(this.taxProcessor);
				foreach(ZenleRexForm frm in aForms)
				{
					// Forms that are not loaded, and required forms that are not optional, are
					// skipped, so only loaded optional forms can be removed.
					if(frm != null && (!frm.loaded || !frm.optional))
					{
						continue;
					}
					bool bInCollection = false;
					foreach(string strFormName in rfCol)
					{
						if(frm != null && frm.name.Equals(strFormName))
						{
							bInCollection = true;
							break;
						}						
					}
					// A form whose name matches no print-list entry is removed by name.
					if(frm != null && !bInCollection)
					{
						federalForms.RemoveForm(frm.name);
					}
				}


				aForms = provincialForms.AllForms;
				rfCol = provincialForms.PrintForms;
				int max = aForms.Length;
				if(TaxApplication.CurrentEngineManager.ProvSymbol.Equals("QC"))
				{
					rfCol = provincialForms.GetPrintForms(this.taxProcessor);
					TaxApplication.CurrentEngineManager.ClearExcludeList();
					max = StudioTaxQCForms.QC_MAX_PUB_FORMID;
				}
				// Uses the same bound as OpenUsedForms, so for Quebec only forms below
				// QC_MAX_PUB_FORMID are considered for removal.
				for (int i = 0; i < max; i++)
				{
					ZenleRexForm frm = aForms[i];
					if(frm != null && (!frm.loaded || !frm.optional))
					{
						continue;
					}
					bool bInCollection = false;
					foreach(string strFormName in rfCol)
					{
						if(frm != null && frm.name.Equals(strFormName))
						{
							bInCollection = true;
							break;
						}						
					}
					if(frm != null && !bInCollection)
					{
						provincialForms.RemoveForm(frm.name);
					}
				}
			}
		}
	}
