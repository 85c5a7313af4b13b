using System;

using System.IO;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register ("AppDelegate")]
    public partial class AppDelegate : MonoMac.AppKit.NSApplicationDelegate
    {
        /// <summary>
        /// File referece to process after FinishedLaunching
        /// </summary>
        private string _fileToOpen;

        /// <summary>
        /// application main frame
        /// </summary>
        MainWindowController mainWindowController;

        /// <summary>
        /// Construstor
        /// </summary>
        public AppDelegate()
        {
        }

        /// <summary>
        /// Finish application launch
        /// Opens main window
        /// </summary>
        public override void FinishedLaunching (MonoMac.Foundation.NSObject notification)
        {
            // Window is built here rather than in the constructor, so delegate methods that run
            // before launch finishes find it null.
            mainWindowController = new MainWindowController();
            mainWindowController.Window.MakeKeyAndOrderFront (this);

            // Open file referenced before FinishedLaunching
            if (!string.IsNullOrEmpty(_fileToOpen))
            {
                // Opens a file that OpenFile or OpenFiles stored before the window existed.
                mainWindowController.Window.OpenRecentReturn(_fileToOpen);
            }
        }

        /// <summary>
        /// Application about to terminate
        /// Check if user wants to save any changes
        /// </summary>
        /// <param name="sender">Sender</param>
        public override NSApplicationTerminateReply ApplicationShouldTerminate (NSApplication sender)
        {
            // DoExit decides whether to quit, so cancelling a save prompt keeps the application
            // running.
            if (mainWindowController.Window.DoExit())
            {
                return NSApplicationTerminateReply.Now;
            }
            else
            {
                return NSApplicationTerminateReply.Cancel;
            }
        }

        /// <summary>
        /// Selected file from outside choosed for openning
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="filename">File name to open</param>
        public override bool OpenFile(NSApplication sender, string filename)
        {
            // A file can arrive before FinishedLaunching; it is then stored and opened once the
            // window exists.
            if (mainWindowController != null && mainWindowController.Window != null)
            {
                mainWindowController.Window.OpenRecentReturn(filename);
            }
            else
            {
                // Only one pending file is kept; a later request replaces an earlier one.
                _fileToOpen = filename;
            }
            // Always reports success, even if opening fails later.
            return true;
        }

        /// <summary>
        /// Selected files from outside choosed for openning
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="filenames">File names to open</param>
        public override void OpenFiles(NSApplication sender, string[] filenames)
        {
            if (filenames.Length > 0)
            {
                // Only the first file is used; it is opened now if the window exists, otherwise
                // stored for FinishedLaunching, and an empty array leaves any pending file as it was.
                OpenFile(sender, filenames[0]);
            }
        }

        /// <summary>
        /// Show about form
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("AboutStudioTax:")]
        void AboutStudioTax(NSObject sender)
        {            
            mainWindowController.Window.ShowAboutPanel();
        }

        /// <summary>
        /// Handle File Menu Selection
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("MenuFile:")]
        void MenuFile(NSObject sender)
        {
            NSMenuItem menuItem = sender as NSMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // Tags come from the menu layout and must match these cases; an unknown tag does
            // nothing.
            switch (menuItem.Tag) 
            {
                case 0:  // New
                    mainWindowController.Window.NewReturn(true);
                    break;
                case 1:  // Open
                    mainWindowController.Window.OpenReturn();
                    break;
                case 2:  // Close
                    mainWindowController.Window.CloseReturn();
                    break;
                case 3:  // Save
                    mainWindowController.Window.SaveReturn();
                    break;
                case 4:  // Save As
                    mainWindowController.Window.SaveAsReturn();
                    break;
                case 5: // Print
                    mainWindowController.Window.PrintReturn();
                    break;
                case 6:  // NetFile
                    mainWindowController.Window.StartNetfile();
                    break;
            }
        }

        /// <summary>
        /// Handle View Menu Select
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("MenuView:")]
        void MenuView(NSObject sender)
        {
            NSMenuItem menuItem = sender as NSMenuItem;
            if (menuItem == null)
            {
                return;
            }

            switch (menuItem.Tag) 
            {
                // Tag 0 is not handled here, so a view item with that tag does nothing.
                case 1:  //100%
                    mainWindowController.Window.Zoom(100);
                    break;
                case 2:  // 150%
                    mainWindowController.Window.Zoom(150);
                    break;
                case 3:  // 200%
                    mainWindowController.Window.Zoom(200);
                    break;
            }
        }

        /// <summary>
        /// No return is open so disable a lot of menu items
        /// </summary>
        public void MenuNoReturns()
        {
            // Turning off auto-enabling makes the Enabled values below stick; with it on, Cocoa
            // would re-enable items on its own.
            _menuFile.Submenu.AutoEnablesItems = false;
            _menuFileSave.Enabled = false;
            _menuFileSaveAs.Enabled = false;
            _menuFilePrint.Enabled = false;
            _menuFileClose.Enabled = false;
            _viewMenu.Enabled = false;
            _toolsMenu.Enabled = false;
            // Tag 6 is the NetFile item, matching case 6 in MenuFile.
            _menuFile.Submenu.ItemWithTag(6).Enabled = false;
        }

        /// <summary>
        /// Return open so enable menu items
        /// </summary>
        public void ReturnOpen()
        {
            // This mirrors MenuNoReturns and relies on it having turned off auto-enabling first.
            _menuFileSave.Enabled = true;
            _menuFileSaveAs.Enabled = true;
            _menuFilePrint.Enabled = true;
            _menuFileClose.Enabled = true;
            _viewMenu.Enabled = true;
            _toolsMenu.Enabled = true;
            _menuFile.Submenu.ItemWithTag(6).Enabled = true;
        }

        /// <summary>
        /// Remove all items from the recent menu
        /// </summary>
        public void DisableRecentReturns()
        {
            _openRecentMenu.RemoveAllItems();
        }

        /// <summary>
        /// Set the title of the recent menu items
        /// </summary>
        /// <param name="id">Item to set</param>
        /// <param name="title">Title to set</param>
        public void SetRencentTitle(int id, string title)
        {
            // Only ids 1 to 4 are accepted; anything else is ignored without a message.
            if (id >= 1 && id <= 4)
            {
                NSMenuItem item = new NSMenuItem(title);
                item.Enabled = true;
                item.Tag = id;
                // The lambda captures id, so each item opens its own recent entry whatever its
                // title.
                item.Activated += delegate
                {
                    mainWindowController.Window.OpenRecentReturn(id);
                };
                // Items are appended, so DisableRecentReturns must clear the menu first or entries
                // will repeat.
                _openRecentMenu.AddItem(item);
            }
        }

        /// <summary>
        /// Handle Tools Menu Selection
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("MenuTools:")]
        void MenuTools(NSObject sender)
        {
            NSMenuItem menuItem = sender as NSMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // Each tag must match the Tools menu layout; tags outside 0 to 10 are ignored.
            switch (menuItem.Tag)
            {
                case 0:  //  Start Wizard
                    mainWindowController.Window.StartWizard(false);
                    break;
                case 1:  // RRSP
                    mainWindowController.Window.RRSP();
                    break;
                case 2:  //  Medical Expenses
                    mainWindowController.Window.MedicalExpenses();
                    break;
                case 3:  // Charitable donations
                    mainWindowController.Window.CharitableDonations();
                    break;
                case 4:  //  Validate
                    mainWindowController.Window.Validate();
                    break;
                case 5:  //  Link returns
                    mainWindowController.Window.LinkReturn();
                    break;
                case 6:  // Unlink Returns
                    mainWindowController.Window.UnLinkReturn();
                    break;
                case 7:  // Open Used Forms
                    mainWindowController.Window.OpenUsedForms();
                    break;
                case 8:  // Close Unused Forms
                    mainWindowController.Window.CloseUnusedForms();
                    break;
                 case 9:  // Set Password
                    mainWindowController.Window.SetPassword();
                    break;
                case 10:  // Options
                    mainWindowController.Window.SetOptions();
                    break;
                    
            }
        }        

        /// <summary>
        /// Show Help
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("ShowHelp:")]
        void ShowHelp(NSObject sender)
        {
            // InstallDir must end with a separator, or the help path joins into the folder name.
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ApplicationStorage.InstallDir + "Support/WebHelp/index.htm"));
        }

        /// <summary>
        /// Show How To...
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("ShowHowTo:")]
        void ShowHowTo(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ApplicationStorage.InstallDir + "Support/WebHelp/scr/How_to_....htm"));
        }

        /// <summary>
        /// Show tutorial menu item clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        [Action("ShowTutorial:")]
        void ShowTutorial(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ApplicationStorage.InstallDir + "Support/WebHelp/scr/Tutorials.htm"));
        }
    }
}
