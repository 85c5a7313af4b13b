/*
 * Drives TaxEngineManager directly, with no user interface. The tests cover reading and writing
 * single- and multi-row tables, holding recalculation with suspend and transactions, change and
 * end-of-processing notifications, writes aimed at a linked spouse return, error text in the
 * return's language, and province codes. Each test starts from NewReturn, which gives a new return
 * a SIN from a static counter so no two returns share one. NetIncomeProcessor lets a test count
 * recalculations and check their output. Handlers added to the static TaxApplication events are
 * removed in finally blocks, so later tests do not receive them.
 */
using System.Collections.Generic;
using Xunit;
using ZenleRex.TaxEngine;

namespace Tests {
    public class EngineTests {
        // A processor that counts its runs and computes net income (line 236) from line 150.
        class NetIncomeProcessor : TaxFormProcessor {
            /// <summary>
            /// Number of Calculate calls, compared by the tests to see whether a write triggered a
            /// recalculation.
            /// </summary>
            public int Runs;
            public NetIncomeProcessor(TaxEngineManager eng, int id) : base(eng, id) { }
            /// <summary>
            /// Ignores its argument and doubles UserIncome.Line115 into row 0 of
            /// UserNetIncome.Line236 (10 gives 20). It writes straight into the cached table, yet
            /// the notification test shows the change still reaches ProcessColumnChanged.
            /// </summary>
            public override void Calculate(string table) {
                Runs++;
                engine.DataCache.Tables["UserNetIncome"].Rows[0]["Line236"] = engine.GetValue("UserIncome", "Line115") * 2;
            }
        }

        /// <summary>
        /// Pre-incremented for each return, so every return made in this class gets its own SIN.
        /// </summary>
        static int nextSin = 100000000;

        static TaxEngineManager NewReturn() {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            // A later assertion reads nextSin back, so no other return may be made between this
            // write and that check.
            eng.SetData("UserInfo", "SIN", ++nextSin);
            return eng;
        }

        [Fact]
        public void ReadsWritesAndSumsOfSingleAndMultiRowTables() {
            TaxEngineManager eng = NewReturn();
            // A single-row table has its one row before any write. An unset text column reads ""
            // and an unset amount reads 0.0. An unknown table gives "" from GetData but null from
            // FindTable.
            Assert.Equal(1, eng.RowCount("UserInfo"));
            Assert.Equal("", eng.GetData("UserInfo", "FirstName"));
            Assert.Equal(0.0, eng.GetData("UserIncome", "Line104"));
            Assert.Equal("", eng.GetData("NoSuchTable", "X"));
            Assert.Null(eng.FindTable("NoSuchTable"));
            // The text "1234.50" goes into an amount column and reads back as the number 1234.5.
            eng.SetData("UserIncome", "Line104", "1234.50");
            Assert.Equal(1234.5, eng.GetValue("UserIncome", "Line104"));
            Assert.Equal(nextSin, eng.GetData("UserInfo", "SIN"));
            // The overload that takes the engine's own id reads the same value.
            Assert.Equal(nextSin.ToString(), eng.GetData(eng.ID, "UserInfo", "SIN").ToString());
            eng.SetData("UserInfo", "LinkedReturn", "Yes");
            // The stored text "Yes" makes the column count as checked.
            Assert.True(eng.IsChecked("UserInfo", "LinkedReturn"));

            // A multi-row table starts empty. Writing row 2 grows it to three rows, and
            // GetMultiValue adds the column over all of them: 25.5 + 0 + 100 = 125.5.
            Assert.Equal(0, eng.RowCount("T4"));
            eng.SetData("T4", "Line14", 2, 100.0);
            eng.SetData("T4", "Line14", 0, 25.5);
            Assert.Equal(3, eng.RowCount("T4"));
            Assert.Equal(125.5, eng.GetMultiValue("T4", "Line14"));
            Assert.True(eng.IsMultiRowTable("T4"));
            // Integer amounts are accepted, and GetDetailedAmount sums the table's Amount column:
            // 40 + 2 = 42.
            eng.SetData("MedDetails", "Amount", 1, 40);
            eng.SetData("MedDetails", "Amount", 0, 2);
            Assert.Equal(42.0, eng.GetDetailedAmount("MedDetails"));

            eng.SetData("FS5", "L306FN1", 0, "Ann");
            // Without a row index, GetString reads row 0 of the multi-row table.
            Assert.Equal("Ann", eng.GetString("FS5", "L306FN1"));
            eng.SetData("UserSchedule9", "Claim", 300.0);
            // The typed row class sees the value written through SetData.
            var row = eng.FedTables["UserSchedule9"].Rows[0] as TaxDataRep.UserSchedule9Row;
            Assert.Equal(300.0, row.Claim);
        }

        [Fact]
        public void SuspendResumeAndTransactionsHoldRecalculation() {
            TaxEngineManager eng = NewReturn();
            // Constructing the processor attaches it to the engine, as the assertion below
            // confirms.
            var proc = new NetIncomeProcessor(eng, eng.ID);
            Assert.Same(proc, eng.taxProcessor);

            // Outside any suspension, each write recalculates once at once.
            eng.SetData("UserIncome", "Line115", 10.0);
            Assert.Equal(1, proc.Runs);
            Assert.Equal(20.0, eng.GetValue("UserNetIncome", "Line236"));

            // While processing is suspended, writes are stored but Calculate does not run.
            // ResumeProcessing then runs one pass, giving 20 × 2 = 40.
            eng.SuspendProcessing(true);
            eng.SetData("UserIncome", "Line115", 20.0);
            Assert.Equal(1, proc.Runs);
            eng.ResumeProcessing();
            Assert.Equal(2, proc.Runs);
            Assert.Equal(40.0, eng.GetValue("UserNetIncome", "Line236"));

            // Transactions nest. The inner commit does not recalculate, and only the outer commit
            // runs the single pass that gives 60.
            eng.StartTransaction();
            eng.StartTransaction();
            eng.SetData("UserIncome", "Line115", 30.0);
            eng.CommitTransaction();
            Assert.Equal(2, proc.Runs);
            eng.CommitTransaction();
            Assert.Equal(3, proc.Runs);
            Assert.Equal(60.0, eng.GetValue("UserNetIncome", "Line236"));
        }

        [Fact]
        public void ChangesAreNotifiedThenEndProcessing() {
            TaxEngineManager eng = NewReturn();
            new NetIncomeProcessor(eng, eng.ID);
            var seen = new List<string>();
            // Records "table.column@row=value". Single-row tables report row -1.
            eng.ProcessColumnChanged += (s, a) => seen.Add(a.tableName + "." + a.columnName + "@" + a.row + "=" + a.newValue);
            // The end-of-processing event is static on TaxApplication, so its handler is removed
            // in the finally block.
            TaxApplication.ProcessEndProcessingEventHandler end = s => seen.Add("end");
            TaxApplication.ProcessEndProcessing += end;
            try {
                eng.SetData("UserIncome", "Line115", 5.0);
                eng.SetData("T4", "Line14", 1, 7.0);
                eng.DisableNotification = true;
                eng.SetData("UserIncome", "Line115", 6.0);
                eng.DisableNotification = false;
            } finally {
                TaxApplication.ProcessEndProcessing -= end;
            }
            // Each write lists its own change, then the processor's derived change, then "end".
            // The T4 write gets no Line236 entry because Calculate writes the same 10 again. The
            // write made while DisableNotification was set adds nothing, not even "end".
            Assert.Equal(new[] { "UserIncome.Line115@-1=5", "UserNetIncome.Line236@-1=10", "end", "T4.Line14@1=7", "end" }, seen);
        }

        [Fact]
        public void WritesReachTheLinkedSpouseReturn() {
            TaxEngineManager eng = NewReturn();
            int spId = eng.NewSpouseReturn();
            // NewSpouseReturn yields the spouse return's id, and EngineForId turns that id into
            // its engine.
            TaxEngineManager sp = TaxApplication.EngineForId(spId);
            sp.SIN = ++nextSin;
            Assert.True(eng.IsLinkedReturns);
            Assert.Same(eng, sp.SpouseEngineMgr);
            Assert.True(eng.SinExists(sp.SIN));

            // Passing the spouse's id sends the write to the spouse return. The asserts show 50
            // there and 0.0 on the caller's return.
            eng.SetData(eng.SpouseReturnId, "UserSchedule9", "FromSp", 50.0);
            eng.SetData(eng.SpouseReturnId, "Dependant", "fname", 1, "Lea");
            Assert.Equal(50.0, sp.GetValue("UserSchedule9", "FromSp"));
            Assert.Equal(0.0, eng.GetValue("UserSchedule9", "FromSp"));
            Assert.Equal("Lea", sp.GetString("Dependant", "fname", 1));
            Assert.Equal(2, sp.FindT778Index("Lea", ""));

            // Activate looks up a return by SIN, returns its id and makes it the current engine.
            Assert.Equal(spId, eng.Activate(sp.SIN));
            Assert.Same(sp, TaxApplication.CurrentEngineManager);
            eng.UnlinkReturns();
            // After unlinking, the spouse's SpouseReturnId reads -1.
            Assert.Equal(-1, sp.SpouseReturnId);
        }

        [Fact]
        public void ErrorsComeInTheReturnLanguage() {
            TaxEngineManager eng = NewReturn();
            var msgs = new List<string>();
            TaxApplication.ProcessErrorEventHandler h = (s, m, sev) => msgs.Add(sev + ": " + m);
            TaxApplication.ProcessError += h;
            try {
                // Which language the message uses follows UserInfo.Language at the moment of
                // reporting.
                eng.SetData("UserInfo", "Language", "English");
                eng.ReportError(TaxEngineSeverity.ERROR, MSGID.E79);
                eng.SetData("UserInfo", "Language", "Francais");
                eng.ReportError1(TaxEngineSeverity.Fatal, MSGID.UnableToOpenFile, "T4.tfd");
                Assert.Equal("Vous pouvez encore enregistrer 3 nouvelles déclarations.", TaxEngineNLS.ErrorMessage1(MSGID.galnevanMess202, "3"));
                var fr = new HashSet<string>();
                // Gathers the French text of every MSGID. After switching back to English, each
                // English text must differ from its enum name and from every French text.
                foreach (MSGID id in System.Enum.GetValues(typeof(MSGID))) fr.Add(TaxEngineNLS.ErrorMessage(id));
                eng.SetData("UserInfo", "Language", "English");
                foreach (MSGID id in System.Enum.GetValues(typeof(MSGID)))
                    Assert.True(TaxEngineNLS.ErrorMessage(id) != id.ToString() && !fr.Contains(TaxEngineNLS.ErrorMessage(id)), id.ToString());
            } finally {
                TaxApplication.ProcessError -= h;
            }
            Assert.Equal(new[] { "Error: This return is already open.", "Fatal: Impossible d'ouvrir le fichier T4.tfd." }, msgs);
        }

        [Fact]
        public void ProvinceCodesFromEnglishAndFrenchNames() {
            TaxEngineManager eng = NewReturn();
            // A French province name in ResDec31 still yields the two-letter ProvSymbol.
            // ProvicialSymbol maps English and French names, and gives "" for a name outside the
            // provinces.
            eng.SetData("UserInfo", "ResDec31", "Colombie-Britannique");
            Assert.Equal("BC", eng.ProvSymbol);
            Assert.Equal("PE", eng.ProvicialSymbol("Île-du-Prince-Édouard"));
            Assert.Equal("NS", eng.ProvicialSymbol("Nouvelle-cosse"));
            Assert.Equal("QC", eng.ProvicialSymbol("Québec"));
            Assert.Equal("NT", eng.ProvicialSymbol("Northwest Territories"));
            Assert.Equal("", eng.ProvicialSymbol("Outside Canada"));
        }
    }
}
