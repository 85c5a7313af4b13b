using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MonoMac.AppKit;
using MonoMac.Foundation;
using NetfileService;
using Xunit;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    public class NetfileTests {
        // A complete Ontario (or Québec, with an RL-1) return with a T4: it passes the NETFILE checks.
        static TaxEngineManager CompleteReturn(int sin, bool qc = false) {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            if (qc) new QuebecTaxProcessor(eng, eng.ID, true); else new OntarioTaxProcessor(eng, eng.ID);
            string prov = qc ? "Québec" : "Ontario";
            string[] info = { "FirstName", "Ann", "LastName", "Doe", "DateOfBirth", "19700315", "StreetNumb", "1", "StreetName", "Main St",
                "City", "Ottawa", "ProvTerr", prov, "ResDec31", prov, "PostalCode", "K1A0B1" };
            eng.SetData("UserInfo", "SIN", sin);
            for (int i = 0; i < info.Length; i += 2)
                eng.SetData("UserInfo", info[i], info[i + 1]);
            eng.SetData("T4", "Line14", 0, 52000.0);
            eng.SetData("T4", "Line22", 0, 9000.0);
            if (qc) {
                eng.SetData("RL1", "LineA", 0, 52000.0);
                eng.SetData("RL1", "LineE", 0, 6000.0);
            }
            return eng;
        }

        // The NETFILE stand-in on a free port of this machine, which the setting points at.
        static NetfileServer StartService(out int port) {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ApplicationStorage.SetProperty(TaxProcessor.NetfileUrlKey, "http://127.0.0.1:" + port + "/");
            return NetfileServer.Start(port);
        }

        // The return saved to a new .13t file, then closed.
        static string Saved(TaxEngineManager eng) {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".13t");
            SQLiteDbDriver db = new SQLiteDbDriver(path);
            db.CreateNewDb();
            eng.SaveAsToDb(db);
            eng.CloseDriverDb();
            eng.Close();
            return path;
        }

        static T Outlet<T>(NSWindow w, string name) {
            return ProgramDriver.Outlet<T>(w.WindowController, name);
        }

        // The NETFILE wizard's modal session: Next until the result page, whose page name and text are kept.
        static Action<NSWindow> FileInWizard(List<string> seen) {
            return w => {
                NSButton next = Outlet<NSButton>(w, "_next");
                while (next.Enabled)
                    next.PerformClick(next);
                seen.Add(((ElbeNor.NetfileWizard)w.WindowController).Page + ": " + Outlet<NSTextField>(w, "_message").StringValue);
                Click(w, "Close");
            };
        }

        // Tools > Validate writes the errors that stop a filing (here a SIN failing its check digit and no date of birth)
        // into the messages view, or that there is no problem.
        [Fact]
        public void ValidateReportsAMissingDateOfBirthAndNoProblemForACompleteReturn() {
            TaxEngineManager noDob = CompleteReturn(261973061);
            noDob.SetData("UserInfo", "DateOfBirth", "");
            string[] paths = { Saved(noDob), Saved(CompleteReturn(140260662)) };
            var shown = new List<string>();
            Run(main => {
                foreach (string path in paths) {
                    OpenFile(main, path);
                    Menu("Validate");
                    shown.Add(ProgramDriver.Outlet<NSTextView>(main, "_messagesTextView").Value);
                }
            });
            Assert.Equal(TaxEngineNLS.ErrorMessage(MSGID.galnevanMess459) + "▪  The social insurance number 261973061 is not valid.\n▪  The date of birth is missing.\n", shown[0]);
            Assert.Equal("\n" + TaxEngineNLS.ErrorMessage(MSGID.galnevanMess051), shown[1]);
        }

        // File > Print, the wizard's checks and print options, then Print: the return's pages go to the stand-in printer,
        // the Form 428 amounts with their cents, Ontario Schedule 12 with the expenses of its rows 0 to 14 and its continuation with row 15, the T4 slip but not an empty second one; a copy with the 2D
        // barcode only has the condensed pages, line 428 with its cents.
        [Fact]
        public void PrintingPutsTheFormsPagesWithTheirFiguresOnThePrinter() {
            TaxEngineManager on = CompleteReturn(175006691);
            foreach (int row in new[] { 0, 14, 15 })
                on.SetData("FS12Att", "Amount", row, 500.0 + row);
            on.SetData("FS12", "Line5", 1014.0);
            on.SetData("T4", "Line14", 1, 0.0); // a second T4, left empty
            string[] paths = { Saved(on), Saved(CompleteReturn(46454286, true)) };
            string printer = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("MONOMAC_PRINTER", printer);
            string page = null;
            var printed = new List<string>();
            try {
                Run(main => {
                    // The Ontario return is printed again (null) with the 2D barcode only: its condensed pages.
                    foreach (string path in new[] { paths[0], null, paths[1] }) {
                        if (path != null)
                            OpenFile(main, path);
                        Modal(w => {
                            NSButton next = Outlet<NSButton>(w, "_next");
                            next.PerformClick(null);
                            Assert.Equal("Transmission Options", ((ElbeNor.NetfileWizard)w.WindowController).Page);
                            if (path != null)
                                Outlet<NSButton>(w, "_forRecords").PerformClick(null);
                            next.PerformClick(null);
                            page = ((ElbeNor.NetfileWizard)w.WindowController).Page;
                            Click(w, "Close");
                        });
                        Menu("Print...");
                        printed.Add(File.ReadAllText(printer));
                        File.WriteAllText(printer, "");
                    }
                });
            } finally {
                Environment.SetEnvironmentVariable("MONOMAC_PRINTER", null);
            }
            int pages = printed[0].Split('\n').Count(l => l.StartsWith("=== page "));
            Assert.Equal("Netfile Ready", page);
            Assert.InRange(pages, 5, 40);
            Assert.Contains("52,000 00", printed[0]);
            Assert.Contains("Name: Ann Doe   SIN: 175 006 691", printed[0]);
            Assert.Contains("CRA approval number: RC-13-1113", printed[0]);
            Assert.Contains("3,129 36", printed[0]); // ON428 tax on income
            Assert.Contains("514 00", printed[0]); // Schedule 12's expense of row 14
            Assert.Contains("515 00", printed[0]); // and of row 15, on its continuation
            Assert.Contains("T4[1]", printed[0]); // the slips, but not the empty one
            Assert.DoesNotContain("T4[2]", printed[0]);
            Assert.Contains("T1 General 2013 - Condensed return", printed[1]);
            Assert.Contains("3,245.87", printed[1]); // line 428 (6150) on the condensed Form 428
            // A Québec resident's print goes on with the TP-1 pages and their amounts (line 299: 52,000 less 1,130).
            Assert.DoesNotContain("TP-1.D-V", printed[0]);
            Assert.Contains("TP-1.D-V: Income Tax Return (page 2)", printed[2]);
            Assert.Contains("50,870 00", printed[2]);
        }

        // File > NetFile sends a saved return to the service (the stand-in, at the address of the setting) and
        // stores the confirmation; filing it again warns first; a copy saved before filing is refused by the service, which shows why and stores nothing.
        [Fact]
        public void FilingStoresTheConfirmationWarnsWhenFiledAgainAndShowsTheServiceRefusal() {
            int port;
            NetfileServer server = StartService(out port);
            string[] paths = { Saved(CompleteReturn(337384804)), Saved(CompleteReturn(337384804)) };
            var seen = new List<string>();
            string again = null, conf = null, time = null;
            string[] copy = null;
            try {
                Run(main => {
                    OpenFile(main, paths[0]);
                    Modal(FileInWizard(seen));
                    Menu("NETFILE...");
                    conf = TaxApplication.CurrentEngineManager.GetString("UserInfo", "Confirmation");
                    time = TaxApplication.CurrentEngineManager.GetString("UserInfo", "FileTmDt");
                    // Filing again: the duplicate-filing prompt, answered No, and no wizard.
                    Modal(w => {
                        again = w.Title + ": " + Outlet<NSTextField>(w, "_message").StringValue;
                        Click(w, "No");
                    });
                    Menu("NETFILE...");
                    Menu("Close");
                    OpenFile(main, paths[1]);
                    Modal(FileInWizard(seen));
                    Menu("NETFILE...");
                    copy = new[] { TaxApplication.CurrentEngineManager.GetString("UserInfo", "Confirmation"), TaxApplication.CurrentEngineManager.GetString("UserInfo", "FileTmDt") };
                });
            } finally {
                server.Stop();
                ApplicationStorage.SetProperty(TaxProcessor.NetfileUrlKey, null);
            }
            Assert.Matches("^[0-9A-F]{8}$", conf);
            Assert.NotEqual("", time);
            Assert.Equal(2, seen.Count);
            Assert.StartsWith("Netfile Ready: The return was filed.\nConfirmation number: " + conf, seen[0]);
            Assert.Contains("Duplicate filing", again);
            Assert.Contains("CRA Confirmation number: " + conf, again);
            Assert.Equal("Netfile fail: The NETFILE service refused the return:\n- A return for SIN 337384804 was already filed (confirmation " + conf + ")", seen[1]);
            Assert.Equal(new[] { "", "" }, copy);
        }

        // For a Québec resident: NETFILE also files the TP-1 with Revenu Québec's service (the stand-in's own path, at the
        // address of its setting). That service not reachable (a closed port), the T1 is filed and the TP-1 refused; NETFILE again
        // sends the TP-1 alone and shows both confirmations; filing again, the duplicate-filing prompt cites Québec's.
        [Fact]
        public void FilingAQuebecReturnFilesTheTP1TooOrAloneAfterItsRefusalAndFilingAgainCitesItsConfirmation() {
            int port;
            NetfileServer server = StartService(out port);
            ApplicationStorage.SetProperty(TaxProcessor.NetfileQCUrlKey, "http://127.0.0.1:1/tp1/");
            string path = Saved(CompleteReturn(193456787, true)), again = null, conf = null, qc = null;
            var seen = new List<string>();
            try {
                Run(main => {
                    OpenFile(main, path);
                    Modal(FileInWizard(seen));
                    Menu("NETFILE...");
                    conf = TaxApplication.CurrentEngineManager.GetString("UserInfo", "Confirmation");
                    ApplicationStorage.SetProperty(TaxProcessor.NetfileQCUrlKey, "http://127.0.0.1:" + port + "/tp1/");
                    Modal(FileInWizard(seen));
                    Menu("NETFILE...");
                    qc = TaxApplication.CurrentEngineManager.GetString("EfileInfo", "ConfirmQC");
                    Modal(w => {
                        again = Outlet<NSTextField>(w, "_message").StringValue;
                        Click(w, "No");
                    });
                    Menu("NETFILE...");
                });
            } finally {
                server.Stop();
                ApplicationStorage.SetProperty(TaxProcessor.NetfileUrlKey, null);
                ApplicationStorage.SetProperty(TaxProcessor.NetfileQCUrlKey, null);
            }
            Assert.Matches("^[0-9A-F]{8}$", qc);
            Assert.NotEqual(conf, qc);
            Assert.StartsWith("Netfile fail: The return was filed.\nConfirmation number: " + conf, seen[0]);
            Assert.Contains("\n\nRevenu Québec's service refused the TP-1:\n- The NETFILE service (http://127.0.0.1:1/tp1/) cannot be reached: ", seen[0]);
            Assert.StartsWith("Netfile Ready: The return was filed.\nConfirmation number: " + conf, seen[1]);
            Assert.Contains("\n\nThe TP-1 was filed with Revenu Québec.\nConfirmation number: " + qc + "\nDate: 20", seen[1]);
            Assert.Contains("Confirmation number(Revenue Quebec): " + qc, again);
        }
    }
}
