/*
 * Opens saved return files and starts new returns, keeping the state of the active return in
 * public fields. OpenFile checks the path, opens the SQLite store, prompting in a loop when a
 * password is needed, and loads the first user and any linked spouse. It refuses a SIN already
 * shown in the explorer, then builds a tax processor per return and updates the UI through the
 * ITaxReturnsMgr callbacks. NewReturn follows a similar path from data already in the engine.
 * CreateTaxProcessorForId picks a provincial processor from the residence field, and CreateBackup
 * copies the current file beside itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using ZenleRex.TaxEngine;

namespace ZenleRex
{
	public class TaxReturnsMgr
	{
		/// <summary>
		/// Id of the return being worked on; OpenFile sets it from Load and Activate, and
		/// CreateTaxProcessorForCurrentId builds its processor from it.
		/// </summary>
		public int   CurrentReturnId;
		/// <summary>
		/// Path of the opened file, assigned only after OpenFile's loading steps succeed; while it
		/// is null or empty CreateBackup does nothing.
		/// </summary>
		public string      FileName;
		/// <summary>
		/// Processor of the most recently built return; each CreateTaxProcessorForCurrentId call
		/// replaces it, and in NewReturn the spouse's processor sits here until the filer's
		/// replaces it.
		/// </summary>
		public TaxProcessor taxProcessor;
		/// <summary>
		/// Paths that OpenFile has loaded, compared with ordinary case-sensitive string equality;
		/// OpenFile creates the collection the first time it needs it.
		/// </summary>
		public StringCollection LoadedFiles;
		
		/// <summary>
		/// UI-side callbacks for errors, cursor, password prompts, titles and the return explorer,
		/// supplied once through the constructor.
		/// </summary>
		ITaxReturnsMgr ReturnMgrInt;
		
		public TaxReturnsMgr (ITaxReturnsMgr retMgrInt)
		{
			ReturnMgrInt = retMgrInt;
		}
		
		/// <summary>
		/// Not cached: each use reads TaxApplication.CurrentEngineManager again, so later reads see
		/// any change in the current engine manager.
		/// </summary>
		TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}
		
		/// <summary>
		/// Copies FileName to a sibling backup file. With testLoad it first opens and closes the
		/// database, using the engine password when one is set, so a file that cannot be opened is
		/// not copied over an existing backup; only in that mode are failures reported.
		/// </summary>
		private void CreateBackup(bool testLoad)
		{
			if (FileName == null  ||  FileName.Length == 0)
			{
				return;
			}
			try
			{
				if (testLoad)
				{
					// test if ok to open before backup
					SQLiteDbDriver dbDriver;
					if (taxEngine.Password != null  &&  taxEngine.Password.Length > 0)
					{
						dbDriver = new SQLiteDbDriver(FileName, taxEngine.Password);
					}
					else
					{
						dbDriver = new SQLiteDbDriver(FileName);
					}
					dbDriver.Open();
					dbDriver.Close();
					dbDriver = null;
					GC.Collect();
				}
				// For example, return.12t is copied to return.12t.backup.
				string backupfname = FileName + ".backup";
				if (System.IO.File.Exists(backupfname))
				{
					// An older backup is deleted first because File.Copy without the overwrite
					// flag throws when the target exists.
					System.IO.File.Delete(backupfname);
				}
				System.IO.File.Copy(FileName, backupfname);
			}
			catch (Exception ex)
			{
				// Without testLoad, as in the call at the end of OpenFile, a failed copy is
				// ignored.
				if (testLoad)
				{
					ReturnMgrInt.ReportError("Unable to properly save the return. Please use Save as to try save to a new file name and location. Error details: " + ex.Message,
						"Unable to properly save the return. Please use Save as to try save to a new file name and location. Error details: " + ex.Message,
						TaxEngineSeverity.Error);
				}
			}
		}

		/// <summary>
		/// Callers must set CurrentReturnId first. The cast assumes the built processor is a
		/// TaxFormProcessor; its provincial NETFILE table becomes the engine's print mapping.
		/// </summary>
		private void CreateTaxProcessorForCurrentId(bool newRet, bool clearInputFields)
		{
			taxProcessor = CreateTaxProcessorForId(newRet, CurrentReturnId, clearInputFields);
			taxEngine.PrintMappingTable = ((TaxFormProcessor)taxProcessor).GetProvNetFileTable();
		}
		
		/// <summary>
		/// Chooses the processor from the UserInfo ResDec31 value of return retId, matching English
		/// and French province names exactly. Loading stays true while the processor is built and
		/// its input fields are optionally cleared, then dependants and the UserIncome,
		/// whole-return and NETFILE refreshes run before Loading is turned off. Only the Québec
		/// processor receives newRet.
		/// </summary>
		internal TaxProcessor CreateTaxProcessorForId(bool newRet, int retId, bool clearInputFields)
		{
			// get province and create the matching provincial or territorial processor
			string cp = taxEngine.GetData(retId, "UserInfo", "ResDec31").ToString();
			taxEngine.Loading = true;
			TaxProcessor taxProc = null;
			switch (cp)
			{
			case "Ontario":
				taxProc = new OntarioTaxProcessor(taxEngine, retId);
				break;
			case "Alberta":
				taxProc = new AlbertaTaxProcessor(taxEngine, retId);
				break;
			case "British Columbia":
			case "Colombie-Britannique":
				taxProc = new BCTaxProcessor(taxEngine, retId);
				break;
			case "Newfoundland and Labrador":
			case "Terre-Neuve-et-Labrador":
				taxProc = new NewfoundlandTaxProcessor(taxEngine, retId);
				break;
			case "Prince Edward Island":
			case "Île-du-Prince-Édouard":
				taxProc = new PEITaxProcessor(taxEngine, retId);
				break;
			case "Nova Scotia":
			case "Nouvelle-Écosse":
				taxProc = new NovascotiaTaxProcessor(taxEngine, retId);
				break;
			case "New Brunswick":
			case "Nouveau-Brunswick":
				taxProc = new NewBrunswickTaxProcessor(taxEngine, retId);
				break;
			case "Québec":
				taxProc = new QuebecTaxProcessor(taxEngine, retId, newRet);
				break;
			case "Manitoba":
				taxProc = new ManitobaTaxProcessor(taxEngine, retId);
				break;
			case "Saskatchewan":
				taxProc = new SaskatchewanTaxProcessor(taxEngine, retId);
				break;
			case "Northwest Territories":
			case "Territoires du Nord-Ouest":
				taxProc = new NWTTaxProcessor(taxEngine, retId);
				break;
			case "Yukon":
				taxProc = new YukonTaxProcessor(taxEngine, retId);
				break;
			case "Nunavut":
				taxProc = new NunavutTaxProcessor(taxEngine, retId);
				break;
            // Québec spellings whose accented letter differs still match here; for example
            // "Quebec" starts with "Qu" and ends with "bec". Any other value is reported as
            // unsupported.
            default:
                if (cp.StartsWith("Qu") && cp.EndsWith("bec"))
                {
		            taxProc = new QuebecTaxProcessor(taxEngine, retId, newRet);
                }
                else
                {
		            ReturnMgrInt.ReportError("Province or territory " + cp + " not supported yet",
						"Province ou territoire " + cp + " non traiter", TaxEngineSeverity.Error);
                }
				break;
			}
			if (clearInputFields)
			{
				taxProc.ClearInputFields();
			}
			TaxApplication.InitListOfdependants(taxEngine);
			taxEngine.RefreshTable("UserIncome");
			taxEngine.RefreshReturn();
			taxEngine.RefreshTable("NETFILE");
			taxEngine.Loading = false;
			return taxProc;
		}
		
		static Dictionary<string, int> x;
		
		/// <summary>
		/// Returns true only after the file is loaded and added to LoadedFiles. A file already in
		/// LoadedFiles returns false without a message, most other failures are reported before
		/// returning false, and exceptions from the UI steps after loading propagate to the caller.
		/// The finally blocks reset the cursor on every exit.
		/// </summary>
		public bool OpenFile (string fname)
		{
			if (!System.IO.File.Exists(fname))
			{
				ReturnMgrInt.SetCursor(false);
				ReturnMgrInt.ReportError("Tax file not found: " + fname,
					"Uncapable de trouver le fichier de tax: " + fname, TaxEngineSeverity.Error);
				return false;
			}
			
			// check if file already open
			if (LoadedFiles == null)
			{
				LoadedFiles = new StringCollection();
			}
			foreach(string loadedF in LoadedFiles)
			{
				if (loadedF.Equals(fname))
				{
					// already open
					return false;
				}
			}
			
			// Stays empty unless the password prompt supplies one; the same value is later stored
			// on the filer's and the spouse's engines.
			string pwd = string.Empty;
			bool doLoad = true;
			
			try
			{
				ReturnMgrInt.SetCursor(true);
				if (fname != null)
				{
					try
					{
						// Kept so the previously selected return can be restored if this file's
						// SIN turns out to be open already; -1 means no spouse return was loaded.
						int previousSin = taxEngine.SIN;
						int previousRetId = CurrentReturnId;
						int loadedSpouseRetId = -1;
						if (doLoad)
						{
							bool loadFailedPwd = true;
							// The first attempt uses no password; the catch below treats an
							// exception from Open whose message is exactly "PASSWORD" as a request
							// for one.
							SQLiteDbDriver dbDriver = new SQLiteDbDriver(fname);
							try
							{
								dbDriver.Open();
								// Marks that Open succeeded, so a later failure in the version
								// checks is rethrown instead of prompting for a password, and the
								// catch closes this driver.
								loadFailedPwd = false;
								// Enterprise builds without DB services accept a schema that
								// passes the Plus, Pro or Enterprise check, tried in that order,
								// with each failure falling through to the next and the last one's
								// exception propagating; other builds accept only Plus.
								if (ReturnMgrInt.Enterprise && !ReturnMgrInt.DBServicesEnabled)
								{
									try
									{
										SchemaVersion.VersionCheck(dbDriver, ProductVersionType.Plus);
									}
									catch
									{
										try
										{
											SchemaVersion.VersionCheck(dbDriver, ProductVersionType.Pro);
										}
										catch
										{
											SchemaVersion.VersionCheck(dbDriver, ProductVersionType.Enterprise);
										}
									}
								}
								else
								{
									SchemaVersion.VersionCheck(dbDriver, ProductVersionType.Plus);
								}
							}
							catch (Exception ex) {
								if (!loadFailedPwd)
								{
									dbDriver.Close();
								}
								// check against old file type
								bool isOldFileType = false;
								// Extension checks ignore case and return without rethrowing, so
								// these files never reach the password loop; TAX_YEAR - 1 gives
								// the prior year named in the message.
								if (fname.ToLower().EndsWith(".12t") || fname.ToLower().EndsWith(".12f"))
								{
									ReturnMgrInt.SetCursor(false); 
									ReturnMgrInt.ReportError("You cannot open a " + (TaxEngineManager.TAX_YEAR - 1) + " file using the " +  TaxEngineManager.TAX_YEARST +  " version. You can import the " +
										(TaxEngineManager.TAX_YEAR - 1) + " file to " + TaxEngineManager.TAX_YEARST + " when you create a new return.",
									         "Vous ne pouvez pas ouvrir un dossier " + (TaxEngineManager.TAX_YEAR - 1) + " avec la version " + TaxEngineManager.TAX_YEARST + ". Vous pouvez importer le dossier " +
									         (TaxEngineManager.TAX_YEAR - 1) + " quand vous crez une nouvelle dclaration",
										TaxEngineSeverity.Error);
									return false;
								}
								else if (fname.ToLower().EndsWith(".tax"))
								{
									ReturnMgrInt.ReportError( "It appears that you are trying to open a Netfile .TAX file.\nYou can only open a ZenleRex .12t file.\nVisit www.returnsapp.example/en/docs.htm to learn more about the difference between .TAX and .12t file types",
									                         "Il s'avre que vous essayez d'ouvrir un fichier .TAX dIMPTNET.\nVous pouvez seulement ouvrir un dossier .12t de ZenleRex.\nVisitez www.returnsapp.example/fr/docs.htm pour apprendre plus au sujet de la diffrence entre les types de fichier .TAX et .12t.",
									                         TaxEngineSeverity.Error);
									return false;
								}
								
								string errMsg = ex.Message;
								if (!isOldFileType)
								{
									// Anything other than a password request from the first Open,
									// such as a failed version check after a successful Open, goes
									// to the outer catch, which reports it.
									if (!loadFailedPwd  ||  !errMsg.Equals("PASSWORD"))
									{
										throw;
									}
								}
								string pwdTitle = string.Empty;
								string pwdMsg = string.Empty;
								// Prompts until Open succeeds or the user cancels: retVal 0
								// abandons the whole open, and retVal 2 switches fname to the
								// backup path an earlier failure left in pwdTitle. A failure whose
								// message is not "PASSWORD" ends the loop with loadFailedPwd still
								// true, so the file is opened once more below.
								while (errMsg.Equals("PASSWORD"))
								{
									errMsg = string.Empty;
									try
									{
										int retVal;
										pwd = ReturnMgrInt.GetPassword(pwdMsg, pwdTitle, out retVal);
										if (retVal == 0)
										{
											return false;
										}
										else if (retVal == 2)
										{
											fname = pwdTitle;
										}
										// Each attempt builds a new driver with the entered
										// password, on fname or on the backup path it may have
										// just switched to.
										dbDriver = new SQLiteDbDriver(fname, pwd);
										dbDriver.Open();
										loadFailedPwd = false;
									}
									catch (Exception currEx)
									{
										errMsg = currEx.Message;
										if (TaxApplication.taxFormLanguage == TaxFormLanguage.Francais)
										{
											pwdMsg = "Le mot de passe est incorrect ou non valide. Essayez encore ou pressez sur Annuler. Si vous navez pas un mot de passe, alors votre dclaration peut tre endommag.";
										}
										else
										{
											pwdMsg = "The password is incorrect or invalid. Try again or press Cancel. If you did not set a password, then the return file may be corrupt.";
										}
										// When a backup exists the message offers it, and
										// pwdTitle, shown as the prompt title, also carries that
										// path for the retVal 2 case.
										string backupfname = fname + ".backup";
										if (System.IO.File.Exists(backupfname))
										{
											if (TaxApplication.taxFormLanguage == TaxFormLanguage.Francais)
											{
												pwdMsg = pwdMsg + "Dans ce cas vous pouvez essayer douvrir le fichier de sauvegarde:";
											}
											else
											{
												pwdMsg = pwdMsg + "If the file is corrupt, then you can try to load the backup file: ";
											}
											pwdTitle = backupfname;
										}
									}
								}
							}
							// Make sure we have a clear database adapter for the new file
							if (loadFailedPwd)
							{
								dbDriver = new SQLiteDbDriver(fname, pwd);
								dbDriver.Open();
								SchemaVersion.VersionCheck(dbDriver, ProductVersionType.Plus);
								loadFailedPwd = false;
							}
							
							// The first listed user is the filer whose return becomes current; an
							// empty list means the file holds no return and is raised as an error.
							List<UserId> users = dbDriver.ListUsers(null);
							if (users.Count == 0)
							{
								throw new System.Exception(TaxApplication.taxFormLanguage == TaxFormLanguage.Francais ?
									"Erreur inattendue lors de la lecture du fichier. Fichier n'a pas t enregistr correctement.":
									"Unexpected error while reading the file. File may not have been saved properly.");
							}
							

							// Check that return not already in explorer
							if (ReturnMgrInt.TaxFileExplorer != null && ReturnMgrInt.TaxFileExplorer.SinExists((users[0].SIN)))
							{
								ReturnMgrInt.SetCursor(false);
								taxEngine.ReportError(TaxEngineSeverity.Error, MSGID.E79);
								dbDriver.Close();
								return false;
							}


							// First user to load SIN, ClientId, UserId must be same as those stored in the database
							// We do no verifications, nor do we reset any parameters on the driver.  This must
							// be done for any new user.

							CurrentReturnId = TaxApplication.Load(dbDriver, users[0]);

							TaxApplication.Activate(users[0].SIN);
							// open the 2nd one
							taxEngine.Password =  pwd;
							// Only the literal "Yes" marks a linked return; the spouse is looked
							// up among the file's users by the SpouseSIN stored in the filer's
							// return, and each engine is then linked to the other's SIN.
							string isLinked = taxEngine.GetString("UserInfo", "LinkedReturn");
							if (isLinked.Equals("Yes"))
							{
								int spsin = Convert.ToInt32(taxEngine.GetData("UserInfo", "SpouseSIN"));
								UserId spouse = null;
								foreach (UserId user in users)
								{
									if (user.SIN == spsin)
									{
										spouse = user;
										break;
									}
								}
	
								if (spouse != null)
								{
									int rid = TaxApplication.Load(dbDriver, spouse);
									loadedSpouseRetId = rid;
									TaxEngineManager engMgr = TaxApplication.EngineForId(rid);
									engMgr.Password = pwd;
									engMgr.LinkReturns (taxEngine.SIN);
									taxEngine.LinkReturns (spouse.SIN);
								}
								else
								{
									// No user in the file matches SpouseSIN, so the link flag is
									// cleared and only the filer's data stays loaded.
									taxEngine.SetData("UserInfo", "LinkedReturn", "No");
									taxEngine.IsLinkedReturns = false;
									ReturnMgrInt.ReportError("This return file appear to be corrupt. Not all the data was loaded.",
										"This return file appear to be corrupt. Not all the data was loaded",
										TaxEngineSeverity.Error);
								}
							}
						}
						
						// Now check if we had an Exception due to SIN being already in the explorer
						int loadSin = Convert.ToInt32(taxEngine.GetData("UserInfo", "SIN"));
						// The check is repeated after loading and now covers the spouse as well:
						// if either SIN is already in the explorer, the newly loaded engines are
						// closed and the previous SIN and return id are restored.
						int spouseSin = -1;
						if (taxEngine.IsLinkedReturns)
						{
							spouseSin = Convert.ToInt32(taxEngine.GetData("UserInfo", "SpouseSIN"));;
						}
						if (ReturnMgrInt.TaxFileExplorer != null)
						{
							if ((ReturnMgrInt.TaxFileExplorer.SinExists(loadSin)) ||
							    (spouseSin != -1  &&  ReturnMgrInt.TaxFileExplorer.SinExists(spouseSin)))
							{
								ReturnMgrInt.SetCursor(false);
								taxEngine.ReportError(TaxEngineSeverity.Error, MSGID.E79);
								
								// The loaded return is closed first; the previous return is selected again afterwards.
								
								if (!ReturnMgrInt.Enterprise  || !ReturnMgrInt.DBServicesEnabled)
								{
									taxEngine.CloseDb();
								}
								
								taxEngine.Close();
								if (spouseSin != -1)
								{
									TaxEngineManager engMgr = TaxApplication.EngineForId(loadedSpouseRetId);
									if (engMgr != null)
										engMgr.Close();
								}
								// Re-select the previous selected return (if any)...
								TaxApplication.Activate(previousSin);
								CurrentReturnId = previousRetId;
								ReturnMgrInt.ReturnSelected(previousSin, taxProcessor);
								return false;
							}
						}
					}
					catch (Exception ex)
					{
						ReturnMgrInt.SetCursor(false);
						// The last four characters serve as the extension; for example "a.tax"
						// yields ".TAX".
						string fileType = fname.Substring(fname.Length - 4).ToUpper();
						
                        if (fileType.Equals(".TAX"))
						{
				           ReturnMgrInt.ReportError( "It appears that you are trying to open a Netfile .TAX file.\nYou can only open a ZenleRex .12t file.\nVisit www.returnsapp.example/en/faq.htm to learn more about the difference between .TAX and .12t file types",
                               "Il s'avre que vous essayez d'ouvrir un fichier .TAX dIMPTNET.\nVous pouvez seulement ouvrir un dossier .12t de ZenleRex.\nVisitez www.returnsapp.example/fr/faq.htm pour apprendre plus au sujet de la diffrence entre les types de fichier .TAX et .12t.",
                               TaxEngineSeverity.Error);
						}
						else
						{
							ReturnMgrInt.ReportError("Failed to open " + fname + "; error details: " + ex.Message + "\nFramework version: " + Environment.Version.ToString(),
								"Fichier de tax " + fname + " n'est pas conforme, cause: " + ex.Message, TaxEngineSeverity.Error);
						}
						return false;
					}
					finally
					{
						ReturnMgrInt.SetCursor(false);
					}
					// Reached only after loading succeeded; from here the filer's name and the
					// path go to the window title and the file history.
					FileName = fname;
					ReturnMgrInt.CreateReturnUI();
					string filerName = taxEngine.GetData("UserInfo", "FirstName") + " " + taxEngine.GetData("UserInfo", "LastName");
					// change title to show file name
					ReturnMgrInt.SetTitle("ZenleRex " + TaxEngineManager.TAX_YEARST + " - " + filerName + " - " + FileName);
					taxEngine.AddFileToHistory(FileName);
					
					int sin = Convert.ToInt32(taxEngine.GetData("UserInfo", "SIN"));

					// For a linked pair the spouse is activated first and gets its own processor
					// and explorer entry; the filer is activated afterwards, so taxProcessor and
					// CurrentReturnId end up describing the filer.
					if (taxEngine.IsLinkedReturns)
					{
						int spouseRetId = taxEngine.SpouseReturnId;
						string spouseName = taxEngine.GetData(spouseRetId, "UserInfo", "FirstName") + " " + taxEngine.GetData(spouseRetId, "UserInfo", "LastName");
						int spsin = Convert.ToInt32(taxEngine.GetData(spouseRetId, "UserInfo", "SIN"));
						CurrentReturnId = taxEngine.Activate(spsin);
						int sp = Convert.ToInt32(taxEngine.GetData("UserInfo", "SpouseSIN"));
						CreateTaxProcessorForCurrentId(false, false);
						if (ReturnMgrInt.TaxFileExplorer != null)
						{
							ReturnMgrInt.TaxFileExplorer.AddReturn(spouseName, spsin, taxProcessor);
						}
					}

					// Now the correct return id
					CurrentReturnId = taxEngine.Activate(sin);
					CreateTaxProcessorForCurrentId(false, false);
					ReturnMgrInt.CreateReturnUI();
					if (taxEngine.IsLinkedReturns)
					{
						sin = taxEngine.SIN;
						if (ReturnMgrInt.TaxFileExplorer != null)
						{
							ReturnMgrInt.TaxFileExplorer.LinkReturn(taxEngine.ReturnName, filerName, sin, taxProcessor);
						}
						int sp = Convert.ToInt32(taxEngine.GetData("UserInfo", "SpouseSIN"));
						// Activating the spouse and then the filer leaves the filer's SIN as the
						// last one activated.
						TaxApplication.Activate(sp);
						TaxApplication.Activate(sin);
					}
					else if (ReturnMgrInt.TaxFileExplorer != null)
					{
						ReturnMgrInt.TaxFileExplorer.AddReturn(filerName, sin, taxProcessor);
					}
					ReturnMgrInt.ReturnLoaded(false);
					// The backup skips the test open because the file was just opened above; a
					// copy failure here is not reported.
					CreateBackup(false);
				}
				
				// Added only after success, so an open that failed can be tried again with the
				// same path.
				LoadedFiles.Add(fname);
				ReturnMgrInt.InitT183();
                return true;
			}
			finally
			{
				ReturnMgrInt.SetCursor(false);
			}
		}
		
		/// <summary>
		/// Sets up a new return from data already in the current engine and does nothing unless a
		/// first name, a last name and a non-zero SIN are present. For a linked pair the spouse's
		/// return is processed first so its net income (Line236) can be stored on the filer, and
		/// the filer's net income is then stored on the spouse's return.
		/// </summary>
		public void NewReturn()
		{
			// check if registered user info filled
			int sin = Convert.ToInt32(taxEngine.GetData("UserInfo", "SIN"));
			if (taxEngine.GetData("UserInfo", "FirstName").ToString().Length == 0  ||  taxEngine.GetData("UserInfo", "LastName").ToString().Length == 0  ||  sin == 0)
			{
				return;
			}
			try
			{
				ReturnMgrInt.SetCursor(true);
				ReturnMgrInt.CreateReturnUI();
				double spouseNetIncome = 0.0;
				if (taxEngine.IsLinkedReturns)
				{
					// prepare the spouse return
					int spouseRetId = taxEngine.SpouseReturnId;
					// A spouse return id of -1 while linked sends the code to the else branch,
					// which drops the link and handles the filer alone.
					if (spouseRetId != -1)
					{
						string spouseName = taxEngine.GetData(spouseRetId, "UserInfo", "FirstName") + " " + taxEngine.GetData(spouseRetId, "UserInfo", "LastName");
						int spsin = Convert.ToInt32(taxEngine.GetData(spouseRetId, "UserInfo", "SIN"));
						taxEngine.Activate(spsin);
						int currentSpouseSin = Convert.ToInt32(taxEngine.GetData("UserInfo", "SpouseSIN"));
						// A spouse return whose SpouseSIN is 0 gets the filer's SIN, so each
						// return then names the other.
						if (currentSpouseSin == 0)
						{
							taxEngine.SetData("UserInfo", "SpouseSIN", sin);
						}
						// Built with newRet true; it serves the spouse's explorer entry and
						// ClaimCredits before the filer's processor replaces it below.
						taxProcessor = CreateTaxProcessorForId(true, spouseRetId, false);
						ReturnMgrInt.TaxFileExplorer.AddReturn(spouseName, spsin, taxProcessor);
						spouseNetIncome = taxEngine.GetValue("UserNetIncome", "Line236");
						taxProcessor.ClaimCredits(true);
					}
					else
					{
						// Linked but two way pointers not matching removed the pointers
						taxEngine.UnlinkReturns();
					}
				}
				taxEngine.Activate(sin);
				if (taxEngine.IsLinkedReturns)
				{
					taxEngine.SetData("UserInfo", "SpouceNetIncome", spouseNetIncome);
				}
				CreateTaxProcessorForCurrentId(true, false);
				string userName = taxEngine.GetData("UserInfo", "FirstName") + " " + taxEngine.GetData("UserInfo", "LastName");
				// Enterprise titles leave out the filer's name.
				ReturnMgrInt.SetTitle((ReturnMgrInt.Enterprise) 
			                    	? ("ZenleRex Enterprise " + TaxEngineManager.TAX_YEARST + " - ") 
			                    	: ("ZenleRex " + TaxEngineManager.TAX_YEARST + " - " + userName));
			
				taxEngine.RemoveFileFromHistory();
				if (taxEngine.IsLinkedReturns)
				{
					taxEngine.SpouseEngineMgr.RemoveFileFromHistory();
					ReturnMgrInt.TaxFileExplorer.LinkReturn(taxEngine.ReturnName, userName, sin, taxProcessor);
				}
				else
				{
					ReturnMgrInt.TaxFileExplorer.AddReturn(userName, sin, taxProcessor);
				}

				// Provincial credits are claimed here only when the filer's processor reports not
				// married.
				if (!(((TaxFormProcessor)taxProcessor).IsMaried))
				{
					taxProcessor.ClaimProvincialCredits (true);
				}
				
				ReturnMgrInt.ReturnLoaded(true);
				
				if (taxEngine.IsLinkedReturns)
				{
					double mynetIncome = taxEngine.GetValue("UserNetIncome", "Line236");
					taxEngine.SetData(taxEngine.SpouseReturnId, "UserInfo", "SpouceNetIncome", mynetIncome);
					// For example, with 50000 for the filer against 20000 for the spouse,
					// ClaimCredits runs again on the filer's processor now that both incomes are
					// stored.
					if (mynetIncome > spouseNetIncome)
					{
						// my spouse will calculate my fed tax
						taxProcessor.ClaimCredits(true);
					}
				}
			
				// The T4A and T4F tables are refreshed only when those lines hold a positive
				// amount.
				if ((taxEngine.GetMultiValue("UserT4A", "Line20") > 0.0)  ||  (taxEngine.GetMultiValue("UserT4A", "Line48") > 0.0))
				{
					taxEngine.RefreshTable("UserT4A");
				}
				if (taxEngine.GetValue("UserT4F", "Line14") > 0.0)
				{
					taxEngine.RefreshTable("UserT4F");
				}
					
				ReturnMgrInt.InitT183();
			}
			finally
			{
				ReturnMgrInt.SetCursor(false);
			}
		}

	} // end class
}
