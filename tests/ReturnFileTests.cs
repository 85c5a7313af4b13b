/*
 * Saves return files (.13t) and opens them again through TaxEngineManager, SQLiteDbDriver and
 * TaxApplication, using helpers that create, save, open and close returns. The tests cover a
 * linked pair of returns in one file together with the recent-returns list, password encryption,
 * and a previous year's file that fails the version check and is imported into a new return. The
 * last test runs the program through ProgramDriver and opens a file linked to a return that is
 * already open. SaveAs leaves the main engine's driver open, so a later Save writes to it; Open
 * loads the first listed user as the main return.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Xunit;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    // Return files (.13t) through the engine, in the sequences MainWindow (Save As, Save) and TaxReturnsMgr (open) use.
    public class ReturnFileTests {
        /// <summary>
        /// A random name in the temp directory keeps the tests from sharing files; the file itself
        /// is not created here.
        /// </summary>
        static string NewPath(string ext) {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
        }

        /// <summary>
        /// The last name is the same for every return, so a return's name is its first name plus
        /// that last name.
        /// </summary>
        static TaxEngineManager NewReturn(int sin, string first) {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            eng.SetData("UserInfo", "SIN", sin);
            eng.SetData("UserInfo", "FirstName", first);
            eng.SetData("UserInfo", "LastName", "Kovacs");
            return eng;
        }

        // MainWindow.TaxFileSaveAs: delete, CreateNewDb, SaveAsToDb for self then the spouse, into the same driver.
        static void SaveAs(TaxEngineManager eng, string path) {
            // The driver takes the engine's password, which is how a set password ends up
            // encrypting the file. Both returns go through the one driver, so one file holds both.
            // Only the spouse's driver is closed here; the main engine keeps its driver for a
            // later eng.Save().
            SQLiteDbDriver driver = new SQLiteDbDriver(path, eng.Password);
            driver.CreateNewDb();
            eng.SaveAsToDb(driver);
            if (eng.IsLinkedReturns) {
                eng.SpouseEngineMgr.SaveAsToDb(driver);
                eng.SpouseEngineMgr.CloseDriverDb();
            }
        }

        // TaxReturnsMgr.OpenFile: Open, VersionCheck, ListUsers, Load + Activate, then the linked spouse.
        static TaxEngineManager Open(string path, string pwd) {
            SQLiteDbDriver driver = new SQLiteDbDriver(path, pwd);
            driver.Open();
            // Throws for a file saved under another tax year (see LastYearsFile...).
            SchemaVersion.VersionCheck(driver, ProductVersionType.Plus);
            var users = driver.ListUsers(null);
            // users[0] is taken as the main return; the first test asserts that the main SIN is
            // listed before the spouse's.
            TaxApplication.Load(driver, users[0]);
            TaxApplication.Activate(users[0].SIN);
            TaxEngineManager eng = TaxApplication.CurrentEngineManager;
            if (eng.GetString("UserInfo", "LinkedReturn") == "Yes") {
                int sp = eng.GetInt("UserInfo", "SpouseSIN");
                // The spouse is loaded from the same driver by its SIN and linked to the main
                // return, then the main return is linked back, so each side points to the other.
                TaxApplication.EngineForId(TaxApplication.Load(driver, users.Find(u => u.SIN == sp))).LinkReturns(eng.SIN);
                eng.LinkReturns(sp);
            }
            return eng;
        }

        /// <summary>
        /// The spouse is closed before the main return.
        /// </summary>
        static void CloseAll(TaxEngineManager eng) {
            if (eng.SpouseEngineMgr != null)
                eng.SpouseEngineMgr.Close();
            eng.Close();
        }

        [Fact]
        public void LinkedReturnsSavedIntoOneFileOpenBackWithTheirValuesAndTheFileIsRecent() {
            string path = NewPath(".13t");
            TaxEngineManager eng = NewReturn(211111111, "Ann");
            eng.SetData("UserIncome", "Line104", 52000.5);
            // Row 1 of T4; with row 0 this makes the two rows RowCount later reports.
            eng.SetData("T4", "Line14", 1, 300.0);
            // A table that is not otherwise set up must still survive the save and reopen.
            eng.SetData("BuiltAtRunTime", "Extra", "x");
            eng.AddFedForm("FT2209");
            TaxEngineManager sp = TaxApplication.EngineForId(eng.NewSpouseReturn());
            sp.SetData("UserInfo", "SIN", 222222222);
            sp.SetData("UserInfo", "FirstName", "Bob");
            eng.SetData("UserInfo", "LinkedReturn", "Yes");
            eng.SetData("UserInfo", "SpouseSIN", 222222222);
            Assert.False(eng.DataSaved);
            SaveAs(eng, path);
            eng.AddFileToHistory(path);
            Assert.True(eng.DataSaved && sp.DataSaved);
            // Recent entries have the form "First Last|path", with the newest first.
            Assert.Equal("Ann Kovacs|" + path, TaxApplication.RecentReturns[0]);
            // The same entry must also be written to the settings file under HOME.
            string settings = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".zenlerex", "settings2013.txt"));
            Assert.Contains("Ann Kovacs|" + path, settings);
            // A change, then Save (the SIN changed too: the file keeps one return per SIN).
            eng.SetData("UserIncome", "Line104", 60000.0);
            eng.SetData("UserInfo", "SIN", 233333333);
            Assert.False(eng.DataSaved);
            eng.Save();
            eng.CloseDriverDb();
            Assert.True(eng.DataSaved);
            CloseAll(eng);

            // No password was set, so the file opens with an empty one.
            eng = Open(path, "");
            // The SIN change replaced the first SIN: the file lists the new main SIN, then the
            // spouse's, and the old SIN is gone.
            Assert.Equal(new[] { 233333333, 222222222 }, new SQLiteDbDriver(path).ListUsers(null).ConvertAll(u => u.SIN).ToArray());
            Assert.Equal(60000.0, eng.GetValue("UserIncome", "Line104"));
            Assert.Equal(2, eng.RowCount("T4"));
            Assert.Equal(300.0, eng.GetValue("T4", "Line14", 1));
            Assert.Equal("x", eng.GetString("BuiltAtRunTime", "Extra"));
            Assert.True(eng.GetFedForms().Contains("FT2209"));
            // TaxReturnsMgr builds the processor (Loading) after the open: its computed values are no change to save.
            eng.Loading = true;
            eng.SetData("UserNetIncome", "Line236", 1.0);
            eng.Loading = false;
            Assert.True(eng.IsLinkedReturns && eng.DataSaved);
            Assert.Equal("Bob", eng.SpouseEngineMgr.GetString("UserInfo", "FirstName"));
            // The return's name maps back to the file it was saved to.
            Assert.Equal(path, eng.FileName(eng.ReturnName));
            CloseAll(eng);
        }

        [Fact]
        public void PasswordFileIsEncryptedAndOpensOnlyWithItsPassword() {
            string path = NewPath(".13t");
            TaxEngineManager eng = NewReturn(244444444, "Zoltan");
            eng.Password = "s3cret";
            SaveAs(eng, path);
            CloseAll(eng);
            // Once the file is encrypted, the first name no longer appears anywhere in its bytes.
            Assert.DoesNotContain("Zoltan", Encoding.ASCII.GetString(File.ReadAllBytes(path)));
            foreach (string pwd in new[] { "", "wrong" })
                Assert.Equal("PASSWORD", Assert.ThrowsAny<Exception>(() => new SQLiteDbDriver(path, pwd).Open()).Message);
            eng = Open(path, "s3cret");
            Assert.Equal("Zoltan", eng.GetString("UserInfo", "FirstName"));
            Assert.Equal("s3cret", eng.Password);
            // The password removed, the file rewritten opens without one.
            eng.Password = "";
            // The driver is closed and the old file deleted, so SaveAs calls CreateNewDb on a
            // fresh path with the empty password.
            eng.CloseDb();
            File.Delete(path);
            SaveAs(eng, path);
            CloseAll(eng);
            eng = Open(path, "");
            Assert.Equal("Zoltan", eng.GetString("UserInfo", "FirstName"));
            CloseAll(eng);
        }

        [Fact]
        public void LastYearsFileFailsTheVersionCheckAndIsImportedIntoANewReturn() {
            string path = NewPath(".12t");
            TaxEngineManager eng = NewReturn(255555555, "Ann");
            eng.SetData("Dependant", "fname", 0, "Tom");
            eng.SetData("UserSchedule9", "ToNextY", 480.0);
            eng.SetData("UserSchedule7", "Line13", 1500.0);
            eng.SetData("UserIncome", "Line104", 1000.0);
            // The static year fields mark the saved file as the previous year's. The finally block
            // restores them even if the save throws, so later tests run under the current year.
            TaxEngineManager.TAX_YEAR = 2012;
            TaxEngineManager.TAX_YEARST = "2012";
            try {
                SaveAs(eng, path);
            } finally {
                TaxEngineManager.TAX_YEAR = 2013;
                TaxEngineManager.TAX_YEARST = "2013";
            }
            CloseAll(eng);
            SQLiteDbDriver old = new SQLiteDbDriver(path);
            old.Open();
            Assert.ThrowsAny<Exception>(() => SchemaVersion.VersionCheck(old, ProductVersionType.Plus));
            old.Close();

            eng = TaxApplication.NewReturn(true);
            // The asserts show what the import carries over: the SIN, the names and the dependants
            // carry over, Schedule 9's ToNextY becomes FromLastY, and Schedule 7's Line13 becomes
            // Line1. Income is not carried, so Line104 reads 0.
            eng.ImportFromLastYear(path, "");
            Assert.Equal(255555555, eng.SIN);
            Assert.Equal("Ann Kovacs", eng.ReturnName);
            Assert.Equal("Tom", eng.GetString("Dependant", "fname", 0));
            Assert.Equal(480.0, eng.GetValue("UserSchedule9", "FromLastY"));
            Assert.Equal(1500.0, eng.GetValue("UserSchedule7", "Line1"));
            Assert.Equal(0.0, eng.GetValue("UserIncome", "Line104"));
            eng.Close();

            // In the program after a first return made through the wizard: the toolbar's Import shows the imported
            // names and SIN on the wizard's page 1.
            string[] page1 = null;
            // The Modal handlers are set up before the toolbar click that opens the dialogs they
            // answer: the save prompt, then the open panel, then the wizard.
            Run(main => {
                ProgramDriver.NewReturn(main, "Bob", "Smith", "193456787", "ON", "Ontario");
                Modal(w => Click(w, "No")); // Bob's return is not saved
                Modal(p => ((NSOpenPanel)p).Url = NSUrl.FromFilename(path));
                Modal(w => {
                    NSViewController info = Field<NSViewController>(w.WindowController, "_infoPg");
                    page1 = new[] { "_firstName", "_lastName", "_sin1", "_sin2", "_sin3" }.Select(f => Outlet<NSTextField>(info, f).StringValue).ToArray();
                    Click(w, "Cancel");
                });
                Outlet<NSButton>(main, "_toolbarImport").PerformClick(null);
            });
            // The SIN fills three boxes of three digits each: 255555555 becomes 255, 555 and 555.
            Assert.Equal(new[] { "Ann", "Kovacs", "255", "555", "555" }, page1);
        }

        // A file whose linked spouse is the open return is refused as already open; the open return stays open and current.
        [Fact]
        public void AFileLinkedToTheOpenReturnIsRefusedAndTheOpenReturnStays() {
            // The first file holds a single return; the second holds a linked pair whose spouse
            // has the same SIN as that single return.
            string ann = NewPath(".13t"), bob = NewPath(".13t");
            TaxEngineManager eng = NewReturn(46454286, "Ada");
            eng.SetData("UserInfo", "ResDec31", "Ontario");
            SaveAs(eng, ann);
            CloseAll(eng);
            eng = NewReturn(193456787, "Bob");
            eng.SetData("UserInfo", "ResDec31", "Ontario");
            TaxEngineManager sp = TaxApplication.EngineForId(eng.NewSpouseReturn());
            sp.SetData("UserInfo", "SIN", 46454286);
            sp.SetData("UserInfo", "FirstName", "Ada");
            eng.SetData("UserInfo", "LinkedReturn", "Yes");
            eng.SetData("UserInfo", "SpouseSIN", 46454286);
            SaveAs(eng, bob);
            CloseAll(eng);
            string got = null;
            Run(main => {
                OpenFile(main, ann);
                OpenFile(main, bob);
                TaxEngineManager current = TaxApplication.CurrentEngineManager;
                // Builds one string: the current return's name, whether the first SIN's engine is
                // the current one, and whether the second file's main SIN has no engine loaded.
                got = current.ReturnName + " " + (TaxApplication.Engine(46454286) == current) + " " + (TaxApplication.Engine(193456787) == null);
            });
            Assert.Equal("Ada Kovacs True True", got);
            Assert.Contains(Messages, m => m.Contains("This return is already open."));
        }
    }
}
