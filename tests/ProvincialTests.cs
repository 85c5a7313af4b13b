/*
 * Builds returns straight through TaxEngineManager, with no windows, and checks the provincial and
 * Québec amounts it computes. Employee writes the residence first, attaches the processor chosen
 * from ProvSymbol, then writes the SIN, birth date and one T4 in a single transaction. Tests read
 * results back with GetValue and compare them through Near's tolerance. Each return's ID goes into
 * opened, and Dispose removes those returns once the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenleRex.Forms;
using ZenleRex.TaxEngine;

namespace Tests {
    // Form 428 of the provinces and the Québec TP-1, against figures worked by hand from the 2013 rates and amounts.
    public class ProvincialTests : IDisposable {
        /// <summary>
        /// Static, so it outlives the per-test instances xUnit creates; the prefix increment gives
        /// 300000001, 300000002 and so on, a distinct SIN for each return in the run.
        /// </summary>
        static int nextSin = 300000000;
        /// <summary>
        /// IDs of every return this test created, spouse returns included, for Dispose.
        /// </summary>
        readonly List<int> opened = new List<int>();

        // The returns of a test are closed after it, so no later test finds one current.
        public void Dispose() {
            // A test that opened no return leaves this list empty, and nothing is removed.
            foreach (int id in opened)
                TaxApplication.RemoveReturnById(id);
        }

        // An employee born in 1980 with one T4 (income, CPP or QPP, EI, tax deducted) in the province.
        TaxEngineManager Employee(string province, double income, double cpp, double ei, double taxDeducted) {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            opened.Add(eng.ID);
            eng.SetData("UserInfo", "ResDec31", province);
            // The switch reads ProvSymbol only after ResDec31 is written; any symbol other than
            // ON, AB or BC (here Québec) takes the Québec processor, which the Québec test later
            // finds as eng.taxProcessor.
            switch (eng.ProvSymbol) {
                case "ON": new OntarioTaxProcessor(eng, eng.ID); break;
                case "AB": new AlbertaTaxProcessor(eng, eng.ID); break;
                case "BC": new BCTaxProcessor(eng, eng.ID); break;
                default: new QuebecTaxProcessor(eng, eng.ID, true); break;
            }
            eng.StartTransaction();
            eng.SetData("UserInfo", "SIN", ++nextSin);
            eng.SetData("UserInfo", "DateOfBirth", "19800101");
            eng.SetData("T4", "Line14", 0, income);
            // The pension contribution goes to Line17 on a Québec T4 and to Line16 elsewhere.
            eng.SetData("T4", eng.ProvSymbol == "QC" ? "Line17" : "Line16", 0, cpp);
            eng.SetData("T4", "Line18", 0, ei);
            eng.SetData("T4", "Line22", 0, taxDeducted);
            eng.CommitTransaction();
            return eng;
        }

        static void Near(double expected, double actual) {
            // Accepts a value within 1.5 cents, so a result of 7,934.46 still passes for 7,934.45.
            Assert.InRange(actual, expected - 0.015, expected + 0.015);
        }

        [Fact]
        public void OntarioTaxWithSurtaxAndHealthPremium() {
            TaxEngineManager eng = Employee("Ontario", 100000, 2356.20, 891.12, 25000);
            // 5.05% of 39,723 + 9.15% of 39,725 + 11.16% of 20,552
            Near(7934.45, eng.GetValue("P428", "TaxOnIncome"));
            Near(12821.32, eng.GetValue("P428", "Amounts"));           // 9,574 + 2,356.20 + 891.12
            Near(647.48, eng.GetValue("P428", "Credits"));             // at 5.05%
            // 7,934.45 tax on income less 647.48 credits.
            Near(7286.97, eng.GetValue("P428", "BasicTax"));
            Near(1246.86, eng.GetValue("P428", "Surtax"));             // 20% of 2,997.97 + 36% of 1,797.97
            Near(0, eng.GetValue("P428", "Reduction"));
            Near(750, eng.GetValue("P428", "Premium"));
            // 7,286.97 basic tax + 1,246.86 surtax + 750 premium, with no reduction.
            Near(9283.83, eng.GetValue("UserTaxResult", "Line428"));
            // federal 17,155.46 + 9,283.83 - 25,000 deducted
            Near(1439.29, eng.GetValue("UserTaxResult", "Line485"));
        }

        [Fact]
        public void AlbertaFlatRateAndBritishColumbiaTaxReductionAndSalesTaxCredit() {
            TaxEngineManager ab = Employee("Alberta", 50000, 2301.75, 891.12, 9000);
            Near(5000, ab.GetValue("P428", "TaxOnIncome"));
            Near(2078.59, ab.GetValue("P428", "Credits"));             // 10% of 17,593 + 2,301.75 + 891.12
            // 5,000 tax at 10% less 2,078.59 credits.
            Near(2921.41, ab.GetValue("UserTaxResult", "Line428"));
            Near(430.04, ab.GetValue("UserTaxResult", "Line484"));     // 9,000 - (5,648.55 + 2,921.41)

            TaxEngineManager bc = Employee("British Columbia", 17000, 668.25, 319.60, 0);
            // 5.06% of the whole 17,000.
            Near(860.20, bc.GetValue("P428", "TaxOnIncome"));
            Near(290.25, bc.GetValue("P428", "BasicTax"));             // less 5.06% of 11,263.85
            Near(290.25, bc.GetValue("P428", "Reduction"));            // 424 at most the tax
            Near(0, bc.GetValue("UserTaxResult", "Line428"));
            Near(35, bc.GetValue("UserTaxResult", "Line479"));         // 75 - 2% of 2,000
        }

        // Linked spouses in Ontario: the retired spouse's unused age amount comes over on Schedule 2 beside the spouse
        // amount; a rental statement copied to the spouse's return is shared half and half.
        [Fact]
        public void LinkedSpousesTransferTheAgeAmountAndShareACopiedRental() {
            TaxEngineManager a = Employee("Ontario", 60000, 2356.20, 891.12, 0);
            // The spouse return is looked up by the ID NewSpouseReturn gives and recorded, then
            // set up like Employee does, but born in 1945 with only an OAS amount.
            TaxEngineManager b = TaxApplication.EngineForId(a.NewSpouseReturn());
            opened.Add(b.ID);
            b.SetData("UserInfo", "ResDec31", "Ontario");
            new OntarioTaxProcessor(b, b.ID);
            b.StartTransaction();
            b.SetData("UserInfo", "SIN", ++nextSin);
            b.SetData("UserInfo", "DateOfBirth", "19450101");
            b.SetData("UserInfo", "MaritalStatus", "1");
            b.SetData("UserT4AOAS", "Line18", 0, 6600.0);
            b.CommitTransaction();
            // Married status on the first return is set only after the spouse's data is committed.
            a.SetData("UserInfo", "MaritalStatus", "1");
            Near(4598, b.GetValue("P428", "L5808"));                   // under the 9,574 basic amount, all unused
            Near(4598, a.GetValue("PS2", "Line9"));
            Near(4598, a.GetValue("P428", "L5864"));
            Near(2342, a.GetValue("P428", "L5812"));                   // 8,129 + 813 - 6,600

            a.SetData("T776", "L8299", 0, 12000.0);
            a.SetData("T776", "L9369", 0, 5000.0);
            // Copies row 0 of the rental statement to the spouse's return; each return then
            // carries 50 as its share.
            TaxFormT776Processor.CopyToSpouceReturn(a, 0);
            Assert.Equal(5000.0, b.GetValue("T776", "L9369", 0));
            Assert.Equal(new[] { 50.0, 50.0 }, new[] { a.GetValue("T776", "Perc", 0), b.GetValue("T776", "Perc", 0) });
        }

        [Fact]
        public void QuebecReturnGetsTheAbatementAndTheTP1TaxAndItsPrintListFollowsTheData() {
            TaxEngineManager eng = Employee("Québec", 60000, 2427.30, 720.48, 0);
            eng.StartTransaction();
            eng.SetData("RL1", "LineA", 0, 60000.0);
            eng.SetData("RL1", "LineE", 0, 9000.0);
            eng.CommitTransaction();
            // Zero because a Québec resident has no Form 428 tax; the provincial tax is on the
            // TP-1 instead.
            Assert.Equal(0.0, eng.GetValue("UserTaxResult", "Line428"));
            Near(7855.31, eng.GetValue("UserNetFederalTax", "Line406"));
            // 16.5% of 7,855.31.
            Near(1296.13, eng.GetValue("UserTaxResult", "Line440"));   // 16.5%
            Near(58870, eng.GetValue("TP_D", "Line299"));              // less the 1,130 deduction for workers
            Near(10130.20, eng.GetValue("TP_D", "Line401"));           // 16% of 41,095 + 20% of 17,775
            // 10,130.20 less 2,239.
            Near(7891.20, eng.GetValue("TP_D", "Line432"));            // less 20% of 11,195
            Near(200, eng.GetValue("TP_D", "Line448"));
            // The 9,000 withheld on the RL-1 less 7,891.20 and 200.
            Near(908.80, eng.GetValue("TP_D", "Line474"));

            // The print list is read first with none of the Schedule H, TP-59 or rental data, then
            // rebuilt after those are set to show which forms the data adds.
            var qc = new StudioTaxQCForms(eng, null, 1275, 1650);
            var proc = (QuebecTaxProcessor)eng.taxProcessor;
            var forms = qc.GetPrintForms(proc).Cast<string>().ToList();
            Assert.DoesNotContain("TP1Line250", qc.GetRecordPrintForms(proc).Cast<string>()); // line 401 is no line 250 detail
            Assert.DoesNotContain("SH", forms);
            Assert.DoesNotContain("TP59(1)", forms);
            Assert.DoesNotContain("TPFY(1)", forms);
            eng.SetData("TP_H", "L8_1", 500.0);
            eng.SetData("TP59", "Line1", 0, 300.0);
            // Row 1 of T776: a second rental statement, while row 0 stays empty.
            eng.SetData("T776", "L8299", 1, 12000.0);
            eng.SetData("T776", "L9369", 1, 4000.0);
            forms = qc.GetPrintForms(proc).Cast<string>().ToList();
            Assert.True(proc.RequireSH);
            Assert.Contains("SH", forms);
            Assert.Contains("TP64_3(1)", forms);
            Assert.DoesNotContain("TP59(2)", forms);
            Assert.Contains("TPFY(1)", forms);                         // the second rental statement, first summary page
            Assert.Contains("TP128(2)", forms);
            // The summary's row 0 takes the 4,000 written in L9369 of the rental statement in row
            // 1.
            Assert.Equal(4000.0, eng.GetValue("TPFY", "R_Net", 0));
        }
    }
}
