using System.Linq;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace Tests {
    public class FormLayoutTests {
        static TaxComponentWinCollection Load(string file, TaxEngineManager eng) {
            var col = new TaxComponentWinCollection();
            col.Initialize(ApplicationStorage.InstallDir + @"Support\Forms\Federal\" + file, eng, -1);
            return col;
        }

        static T Field<T>(TaxComponentWinCollection col, string table, string column) where T : TaxFormWinFormComponent {
            return col.Cast<object>().OfType<T>().Single(c => c.TableName == table && c.ColumnName == column);
        }

        // The built layouts of T1 pages 1 and 3: the name is a typed text field, and an amount typed
        // into a deduction line of page 3 goes into the engine, which lowers the net income.
        [Fact]
        public void GeneratedT1PagesBindTheirFieldsToTheEngine() {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            new TaxFormProcessor(eng, eng.ID);
            TaxApplication.taxFormLanguage = TaxFormLanguage.English;
            try {
                var p1 = Load("T1GenP1.tfd", eng);
                Assert.Equal(FieldType.InputOnly, Field<TaxFormText>(p1, "UserInfo", "FirstName").ComponentFieldType);
                Assert.Equal("Date", Field<TaxFormText>(p1, "UserInfo", "DateOfBirth").FunctionName);

                eng.SetData("UserIncome", "Line122", 50000.0);
                var p3 = Load("T1GenP3.tfd", eng);
                Assert.Equal(FieldType.Computed, Field<TaxFormInputLine>(p3, "UserNetIncome", "Line236").ComponentFieldType);
                var dues = (NSTextField)Field<TaxFormInputLine>(p3, "UserNetIncome", "Line212_1").WinForm;
                dues.TypeText("1000");
                dues.EndEditing();
                Assert.Equal(1000.0, eng.GetValue("UserNetIncome", "Line212_1"));
                Assert.Equal(49000.0, eng.GetValue("UserNetIncome", "Line236"));
            } finally {
                TaxApplication.RemoveReturnById(eng.ID); // an unsaved return left current makes the program's New ask to save it
            }
        }
    }
}
