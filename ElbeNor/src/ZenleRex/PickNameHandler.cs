/*
 * Copies a chosen dependant's details from the Dependant table into slots on other tax forms when
 * the user picks a dependant, blanks those slots when the user clears them, and re-syncs or clears
 * picked slots after the Dependant table changes. HandlePickRequest and HandleClearRequest
 * dispatch on the component's TableName to per-table handlers, each of which reads Dependant
 * fields at the given row index and writes them with SetData. Writes are grouped between
 * StartTransaction and CommitTransaction, and RefreshTable runs only after the commit so the form
 * shows committed values. DependantsModified matches stored first and last names back to Dependant
 * rows, reusing the same pick and eligibility helpers.
 */
using System;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

namespace ZenleRex
{
    /// <summary>
    /// Holds only static handlers; the public constructor does nothing and no instance state is
    /// kept.
    /// </summary>
    class PickNameHandler
    {
        public PickNameHandler()
        {
        }

        /// <summary>
        /// Routes a pick to the handler for the component's table; t778idx is the zero-based
        /// Dependant row that every handler reads from. Table names not listed here are ignored, so
        /// a new form slot needs a case added both here and in HandleClearRequest.
        /// </summary>
        public static void HandlePickRequest(TaxFormWinFormComponent cmp, int t778idx)
        {
            // Picks always act on the current engine; the spouse engine is only touched by
            // DependantsModified.
            TaxEngineManager taxEngine = TaxApplication.CurrentEngineManager;
            switch (cmp.TableName)
            {
                #region Line 5 - FS5
                case "FS5":
                    HandleFS5Pick(cmp, t778idx, taxEngine);
                    break;

                case "FS5List":
                    HandleFS5ListPick(cmp, t778idx, taxEngine);
                    break;
                #endregion Line 5 FS5

                #region Line 18 - PWS
                case "SK479A":
                    HandleSK479APick(cmp, t778idx, taxEngine);
                    break;

                case "PWS":
                    HandlePWSPick(t778idx, taxEngine);
                    break;
                #endregion Line 18 - PWS

                #region Line 23 - FWS
                case "UserFedWorkSheet":
                    HandleFWSPick(t778idx, taxEngine);
                    break;
                #endregion Line 23 - FWS

                #region Line 52 -  QC
                case "TP_P":
                    HandleQCSPPick(cmp, t778idx, taxEngine);
                    break;

                case "TP_A_A":
                case "TP_A_B":
                case "TP_A_C":
                case "TP_A_D":
                    // HandleQCSAPick opens no transaction of its own, so the caller wraps it here;
                    // this lets DependantsChanged call it inside its own per-row transaction.
                    taxEngine.StartTransaction();
                    HandleQCSAPick(cmp.TableName, cmp.RowId, t778idx, taxEngine);
		    taxEngine.CommitTransaction();
		    taxEngine.RefreshTable(cmp.TableName);
                    break;

                case "TP_H":
                    HandleQCSHPick(cmp, t778idx, taxEngine);
                    break;

                case "TP_O":
                    HandleQCSOPick(cmp, t778idx, taxEngine);
                    break;
                #endregion Line 52 - QC
            }
        }

        /// <summary>
        /// Fills the single row 0 of UserFedWorkSheet with the dependant's names and the FWS_2,
        /// FWS_4 and FWS_6 values, each Dependant field going to the matching Line318 column.
        /// </summary>
        static void HandleFWSPick(int t778idx, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();
            taxEngine.SetData("UserFedWorkSheet", "Line318_FN", 0, taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData("UserFedWorkSheet", "Line318_LN", 0, taxEngine.GetData("Dependant", "lname", t778idx));
            taxEngine.SetData("UserFedWorkSheet", "Line318_2", 0, taxEngine.GetData("Dependant", "FWS_2", t778idx));
            taxEngine.SetData("UserFedWorkSheet", "Line318_4", 0, taxEngine.GetData("Dependant", "FWS_4", t778idx));
            taxEngine.SetData("UserFedWorkSheet", "Line318_6", 0, taxEngine.GetData("Dependant", "FWS_6", t778idx));
            taxEngine.CommitTransaction();

            // Refresh happens after the commit so the form redraws from the committed values.
            taxEngine.RefreshTable("UserFedWorkSheet");
        }

        /// <summary>
        /// Same shape as HandleFWSPick but targets row 0 of PWS, copying PWS_2, PWS_4 and PWS_6
        /// into the Line5848 columns.
        /// </summary>
        static void HandlePWSPick(int t778idx, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();

            taxEngine.SetData("PWS", "Line5848_FN", 0, taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData("PWS", "Line5848_LN", 0, taxEngine.GetData("Dependant", "lname", t778idx));
            taxEngine.SetData("PWS", "Line5848_2", 0, taxEngine.GetData("Dependant", "PWS_2", t778idx));
            taxEngine.SetData("PWS", "Line5848_4", 0, taxEngine.GetData("Dependant", "PWS_4", t778idx));
            taxEngine.SetData("PWS", "Line5848_6", 0, taxEngine.GetData("Dependant", "PWS_6", t778idx));

            taxEngine.CommitTransaction();

            taxEngine.RefreshTable("PWS");
        }

        /// <summary>
        /// Writes "first last" into the picked SK479A column and, when the dependant's dob has
        /// exactly eight characters, splits it into year, month and day columns sharing that
        /// column's suffix; any other dob length leaves those three columns untouched.
        /// </summary>
        static void HandleSK479APick(TaxFormWinFormComponent cmp, int t778idx, TaxEngineManager taxEngine)
        {
            string column = cmp.ColumnName; // 4Ssss0
            taxEngine.StartTransaction();
            taxEngine.SetData("SK479A", column, 
                                taxEngine.GetData("Dependant", "fname", t778idx) + " " + 
                                taxEngine.GetData("Dependant", "lname", t778idx));
            string dob = taxEngine.GetString("Dependant", "dob", t778idx);
            if (dob.Length == 8)
            {
                // Keeps everything after the first four characters, so a column named ABCDxy
                // writes Yxy, Mxy and Dxy.
                string index = column.Substring(4); // s0
                // The dob string is split by position: characters 0-3 go to the Y column, 4-5 to M
                // and 6-7 to D.
                taxEngine.SetData("SK479A", "Y" + index, dob.Substring(0, 4));
                taxEngine.SetData("SK479A", "M" + index, dob.Substring(4, 2));
                taxEngine.SetData("SK479A", "D" + index, dob.Substring(6, 2));
            }
            taxEngine.CommitTransaction();

            taxEngine.RefreshTable("SK479A");
        }

        /// <summary>
        /// Writes into the row the component sits on, not row 0; the column prefix is L306 unless
        /// the picked column name contains L315.
        /// </summary>
        static void HandleFS5ListPick(TaxFormWinFormComponent cmp, int t778idx, TaxEngineManager taxEngine)
        {
            int row = cmp.RowId;
            taxEngine.StartTransaction();

            string column = "L306";
            if (cmp.ColumnName.Contains("L315"))
            {
                column = "L315";
            }

            taxEngine.SetData("FS5List", column + "FN", row, taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData("FS5List", column + "LN", row, taxEngine.GetData("Dependant", "lname", t778idx));

            taxEngine.CommitTransaction();

            // The refresh targets FS5 rather than FS5List, so the list is redrawn as part of the
            // FS5 form.
            taxEngine.RefreshTable("FS5");
        }

        /// <summary>
        /// The first four characters of the column name give the line prefix and the last
        /// character, if it is a digit, gives the slot number. A pick is accepted only for slots
        /// 1-9 or for the L305 line, which has no slot suffix; for example a column ending in 2 on
        /// L306 writes L306FN2 and L306LN2.
        /// </summary>
        static void HandleFS5Pick(TaxFormWinFormComponent cmp, int t778idx, TaxEngineManager taxEngine)
        {
            string column = cmp.ColumnName;
            int idx = 0;
            string lineField = string.Empty;
            lineField = column.Substring(0, 4);
            column = column.Substring(column.Length - 1, 1); 
            try
            {
                // If the last character is not a digit the exception is swallowed and idx stays 0,
                // so the pick is dropped unless the line is L305.
                if (column.Length == 1)
                {
                    idx = Convert.ToInt32(column);
                }
            }
            catch (Exception)
            {}

            if ((idx > 0) || (lineField.Equals("L305")))
            {
                string strIdx = string.Empty;

                // Income between -0.001 and 0.01 is treated as zero; such a dependant is accepted
                // only when IncNil is exactly "Yes".
                double inc = taxEngine.GetValue("Dependant", "inc", t778idx);
                if (inc < 0.01 && inc > -0.001)
                {
                    string incNil = taxEngine.GetString("Dependant", "IncNil", t778idx);
                    if (!incNil.Equals("Yes"))
                    {
                        taxEngine.ReportError(TaxEngineSeverity.MSG_WARN, MSGID.CANADA_TP_CHILD_WITH_ZERO_INCOME);
                        // This return happens before StartTransaction, so no transaction is left
                        // open and nothing is written.
                        return;
                    }
                }
                string maritalStatus = taxEngine.GetString("UserInfo", "MaritalStatus");
                // The marital status warning is informational only; the pick still goes ahead.
                if (maritalStatus.Equals("1") || maritalStatus.Equals("2"))
                {
                    taxEngine.ReportError(TaxEngineSeverity.MSG_WARN, MSGID.CANADA_TP_CAN_USE_MARRIED);
                }
                taxEngine.StartTransaction();
                // L305 with idx 0 leaves strIdx empty, giving the unsuffixed L305FN and L305LN
                // columns.
                if (idx > 0)
                {
                    strIdx = Convert.ToString(idx);
                }
                taxEngine.SetData("FS5", lineField + "FN" + strIdx, 0, taxEngine.GetData("Dependant", "fname", t778idx));
                taxEngine.SetData("FS5", lineField + "LN" + strIdx, 0, taxEngine.GetData("Dependant", "lname", t778idx));

                taxEngine.CommitTransaction();

                taxEngine.RefreshTable("FS5");
            }
        }

        /// <summary>
        /// Writes the common identity fields to the given row, then one table-specific amount
        /// column; the caller owns the transaction and the refresh. TP_A_A and TP_A_C both take
        /// QC275, while TP_A_B and TP_A_D take TuiTr_p and TuiTr_p2.
        /// </summary>
        static void HandleQCSAPick(string tableName, int rowId, int t778idx, TaxEngineManager taxEngine)
        {
            taxEngine.SetData(tableName, "Fname", rowId, taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData(tableName, "Lname", rowId, taxEngine.GetData("Dependant", "lname", t778idx));
            taxEngine.SetData(tableName, "Csin", rowId, taxEngine.GetData("Dependant", "sin_d", t778idx));
            taxEngine.SetData(tableName, "Dob", rowId, taxEngine.GetData("Dependant", "dob", t778idx));
            taxEngine.SetData(tableName, "Rel", rowId, taxEngine.GetData("Dependant", "relat", t778idx));

            switch (tableName)
            {
                case "TP_A_A":
                    taxEngine.SetData(tableName, "Line10", rowId, taxEngine.GetData("Dependant", "QC275", t778idx));
                    break;
                case "TP_A_B":
                    taxEngine.SetData(tableName, "Line28", rowId, taxEngine.GetData("Dependant", "TuiTr_p", t778idx));
                    break;
                case "TP_A_C":
                    taxEngine.SetData(tableName, "Line42", rowId, taxEngine.GetData("Dependant", "QC275", t778idx));
                    break;
                case "TP_A_D":
                    taxEngine.SetData(tableName, "Line65", rowId, taxEngine.GetData("Dependant", "TuiTr_p2", t778idx));
                    break;
            }
        }

        /// <summary>
        /// Writes to row 0 of TP_P; Line50_2 receives the first name and Line50_1 the last name,
        /// the same pairing DependantsChanged reads back when matching names.
        /// </summary>
        static void HandleQCSPPick(TaxFormWinFormComponent cmp, int t778idx, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();
            taxEngine.SetData(cmp.TableName, "Line50_2", 0, taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData(cmp.TableName, "Line50_1", 0, taxEngine.GetData("Dependant", "lname", t778idx));
            taxEngine.SetData(cmp.TableName, "Line51", 0, taxEngine.GetData("Dependant", "sin_d", t778idx));
            taxEngine.CommitTransaction();

            taxEngine.RefreshTable(cmp.TableName);
        }

        /// <summary>
        /// Eligibility needs an eight-character dob whose first four characters parse as a year,
        /// and withTP exactly "Yes". Age is TAX_YEAR minus the birth year only, ignoring month and
        /// day; a dependant born 70 years before TAX_YEAR qualifies outright, and one born 18 to 69
        /// years before qualifies only when infirm is "2".
        /// </summary>
        static bool DependEligiblefor_SH(TaxEngineManager taxEngine, int t778idx)
        {
            string strDOB = (string)taxEngine.GetData("Dependant", "dob", t778idx);
            
            if (strDOB.Length != 8)
            {
                return false;
            }

            int DOByear = 0;
            if (!int.TryParse(strDOB.Substring(0, 4), out DOByear))
            {
                return false;
            }

            string withTP = (string)taxEngine.GetData("Dependant", "withTP", t778idx);
            if (!withTP.Equals("Yes"))
            {
                return false;
            }

            // A birth year after TAX_YEAR gives a negative age, which fails both tests.
            int age = TaxEngineManager.TAX_YEAR - DOByear;
            if ((age >= 70) || ((age >= 18) && (((string)taxEngine.GetData("Dependant", "infirm", t778idx)).Equals("2"))))
            {
                return true;
            }
            return false;
        }

        static void HandleQCSHPick(TaxFormWinFormComponent cmp, int t778idx, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();
            // The eligibility check runs before anything is written, so an ineligible pick leaves
            // the slot unchanged; the transaction is still ended.
            if (!DependEligiblefor_SH(taxEngine, t778idx))
            {
                taxEngine.CommitTransaction();
                return;
            }
            InitSH(cmp.ColumnName, t778idx, taxEngine);
            taxEngine.CommitTransaction();

            taxEngine.RefreshTable(cmp.TableName);
        }

        /// <summary>
        /// Selects the second slot's columns only when col is L10_2; any other value uses the _1
        /// columns, yet the last name is always written to col itself. Called from a pick and from
        /// DependantsChanged, both of which own the transaction.
        /// </summary>
        static void InitSH(string col, int t778idx, TaxEngineManager taxEngine)
        {
            string expenseColumn = "L8_1";
            string childNameColumn = "L12_1";
            string sinColumn = "L14_1";
            string dobColumn = "L18_1";
            string initAmount = "Line42_1";

            if (col.Equals("L10_2"))
            {
                expenseColumn = "L8_2";
                childNameColumn = "L12_2";
                sinColumn = "L14_2";
                dobColumn = "L18_2";
                initAmount = "Line42_2";
            }

            taxEngine.SetData("TP_H", expenseColumn, 0,
                taxEngine.GetData("Dependant", "relat", t778idx));
            taxEngine.SetData("TP_H", childNameColumn, 0,
                taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData("TP_H", col, 0,
                taxEngine.GetData("Dependant", "lname", t778idx));
            taxEngine.SetData("TP_H", sinColumn, 0,
                taxEngine.GetData("Dependant", "sin_d", t778idx));
            taxEngine.SetData("TP_H", dobColumn, 0,
                taxEngine.GetData("Dependant", "dob", t778idx));
            // QC275 is read with GetValue, so this column receives a number rather than the raw
            // stored value.
            taxEngine.SetData("TP_H", initAmount, 0,
                taxEngine.GetValue("Dependant", "QC275", t778idx));
        }

        /// <summary>
        /// Uses the same slot selection as InitSH and blanks the same six columns, resetting the
        /// amount to 0.00 instead of an empty string.
        /// </summary>
        static void HandleQCSHClear(TaxFormWinFormComponent cmp, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();
            string expenseColumn = "L8_1";
            string childNameColumn = "L12_1";
            string sinColumn = "L14_1";
            string dobColumn = "L18_1";
            string initAmount = "Line42_1";
            if (cmp.ColumnName.Equals("L10_2"))
            {
                expenseColumn = "L8_2";
                childNameColumn = "L12_2";
                sinColumn = "L14_2";
                dobColumn = "L18_2";
                initAmount = "Line42_2";
            }

            taxEngine.SetData(cmp.TableName, expenseColumn, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, childNameColumn, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, cmp.ColumnName, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, sinColumn, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, dobColumn, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, initAmount, 0, 0.00);
            taxEngine.CommitTransaction();
            taxEngine.RefreshTable(cmp.TableName);
        }

        /// <summary>
        /// For a column other than Line10, everything after its first six characters becomes a
        /// suffix for all five target columns, so Line10_3 yields Line10_3, Line14_3, Line12_3,
        /// Line16_3 and Line18_3. Such column names must therefore be at least six characters long.
        /// </summary>
        static void HandleQCSOPick(TaxFormWinFormComponent cmp, int t778idx, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();
            string paymentColumnIndex = "Line10";
            string paymentChildNameIndex = "Line14";
            string paymentRelationIndex = "Line12";
            string paymentSINIndex = "Line16";
            string paymentDOBIndex = "Line18";

            if (!cmp.ColumnName.Equals("Line10"))
            {
                string transStr = cmp.ColumnName.Substring(6);
                paymentColumnIndex += transStr;
                paymentChildNameIndex += transStr;
                paymentRelationIndex += transStr;
                paymentSINIndex += transStr;
                paymentDOBIndex += transStr;
            }
            taxEngine.SetData(cmp.TableName, paymentColumnIndex, 0,
                taxEngine.GetData("Dependant", "relat", t778idx));
            taxEngine.SetData(cmp.TableName, paymentChildNameIndex, 0,
                taxEngine.GetData("Dependant", "fname", t778idx));
            taxEngine.SetData(cmp.TableName, paymentRelationIndex, 0,
                taxEngine.GetData("Dependant", "lname", t778idx));
            taxEngine.SetData(cmp.TableName, paymentSINIndex, 0,
                taxEngine.GetData("Dependant", "sin_d", t778idx));
            taxEngine.SetData(cmp.TableName, paymentDOBIndex, 0,
                taxEngine.GetData("Dependant", "dob", t778idx));
            taxEngine.CommitTransaction();

            taxEngine.RefreshTable(cmp.TableName);
        }

        /// <summary>
        /// Mirrors HandleQCSOPick's column naming and blanks all five columns in row 0 with empty
        /// strings.
        /// </summary>
        static void HandleQCSOClear(TaxFormWinFormComponent cmp, TaxEngineManager taxEngine)
        {
            taxEngine.StartTransaction();
            string paymentColumnIndex = "Line10";
            string paymentChildNameIndex = "Line14";
            string paymentRelationIndex = "Line12";
            string paymentSINIndex = "Line16";
            string paymentDOBIndex = "Line18";

            if (!cmp.ColumnName.Equals("Line10"))
            {
                string transStr = cmp.ColumnName.Substring(6);
                paymentColumnIndex += transStr;
                paymentChildNameIndex += transStr;
                paymentRelationIndex += transStr;
                paymentSINIndex += transStr;
                paymentDOBIndex += transStr;
            }

            taxEngine.SetData(cmp.TableName, paymentColumnIndex, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, paymentChildNameIndex, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, paymentRelationIndex, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, paymentSINIndex, 0, string.Empty);
            taxEngine.SetData(cmp.TableName, paymentDOBIndex, 0, string.Empty);
            taxEngine.CommitTransaction();

            taxEngine.RefreshTable(cmp.TableName);
        }

        /// <summary>
        /// Clears the slot that belongs to the given button, using the same table and column naming
        /// as the matching pick handler. Table names with no branch here are ignored.
        /// </summary>
        public static void HandleClearRequest(TaxFormWinFormComponent cmpBnt)
        {
            TaxEngineManager taxEngine = TaxApplication.CurrentEngineManager;
            if (cmpBnt.TableName.Equals("FS5"))
            {
                string column = cmpBnt.ColumnName;
                // Unlike HandleFS5Pick, the last character is used as the suffix without checking
                // that it is a digit.
                string lineField = column.Substring(0, 4);
                if (lineField.Equals("L305"))
                {
                    column = string.Empty;
                }
                else
                {
                    column = column.Substring(column.Length - 1, 1);
                }
                try
                {
                    taxEngine.StartTransaction();

                    taxEngine.SetData("FS5", lineField + "FN" + column, 0, string.Empty);
                    taxEngine.SetData("FS5", lineField + "LN" + column, 0, string.Empty);

                    taxEngine.CommitTransaction();

                    taxEngine.RefreshTable("FS5");
                }
                catch (Exception)
                {
                    // If a write throws, the transaction is still committed and the refresh is
                    // skipped.
                    taxEngine.CommitTransaction();
                }
            }
            else if (cmpBnt.TableName.Equals("FS5List"))
            {
                int row = cmpBnt.RowId;
                string column = "L306";
                if (cmpBnt.ColumnName.Contains("L315"))
                {
                    column = "L315";
                }

                taxEngine.StartTransaction();
                taxEngine.SetData("FS5List", column + "FN", row, string.Empty);
                taxEngine.SetData("FS5List", column + "LN", row, string.Empty);
                taxEngine.CommitTransaction();

                taxEngine.RefreshTable("FS5");
            }
            else if (cmpBnt.TableName.StartsWith("TP_A_"))
            {
                taxEngine.StartTransaction();

                taxEngine.SetData(cmpBnt.TableName, "Fname", cmpBnt.RowId, string.Empty);
                taxEngine.SetData(cmpBnt.TableName, "Lname", cmpBnt.RowId, string.Empty);
                // Csin is reset to the number 0, not an empty string, matching how
                // DependantsChanged clears it.
                taxEngine.SetData(cmpBnt.TableName, "Csin", cmpBnt.RowId, 0);
                taxEngine.SetData(cmpBnt.TableName, "Dob", cmpBnt.RowId, string.Empty);
                taxEngine.SetData(cmpBnt.TableName, "Rel", cmpBnt.RowId, string.Empty);
                switch (cmpBnt.TableName)
                {
                    case "TP_A_A":
                        taxEngine.SetData("TP_A_A", "Line10", cmpBnt.RowId, 0.00);
                        break;
                    case "TP_A_B":
                        taxEngine.SetData("TP_A_B", "Line28", cmpBnt.RowId, 0.00);
                        break;
                    case "TP_A_C":
                        taxEngine.SetData("TP_A_C", "Line42", cmpBnt.RowId, 0.00);
                        break;
                    case "TP_A_D":
                        taxEngine.SetData("TP_A_D", "Line65", cmpBnt.RowId, 0.00);
                        break;
                }
                taxEngine.CommitTransaction();

                taxEngine.RefreshTable(cmpBnt.TableName);
            }
            else if (cmpBnt.TableName.Equals("TP_P"))
            {
                taxEngine.StartTransaction();

                taxEngine.SetData(cmpBnt.TableName, "Line50_2", 0, string.Empty);
                taxEngine.SetData(cmpBnt.TableName, "Line50_1", 0, string.Empty);
                taxEngine.SetData(cmpBnt.TableName, "Line51", 0, 0);
                taxEngine.CommitTransaction();

                taxEngine.RefreshTable(cmpBnt.TableName);
            }
            else if (cmpBnt.TableName.Equals("TP_H"))
            {
                HandleQCSHClear(cmpBnt, taxEngine);
            }
            else if (cmpBnt.TableName.Equals("TP_O"))
            {
                HandleQCSOClear(cmpBnt, taxEngine);
            }
        }

        /// <summary>
        /// Re-syncs the current return and, when returns are linked, the spouse's return as well,
        /// since each engine holds its own form tables.
        /// </summary>
        public static void DependantsModified()
        {
            TaxEngineManager currEngineMgr = TaxApplication.CurrentEngineManager;
            DependantsChanged(currEngineMgr);
            if (currEngineMgr.IsLinkedReturns)
            {
                DependantsChanged(currEngineMgr.SpouseEngineMgr);
            }
        }

        /// <summary>
        /// When Wizards or Data Link are modifying t778 Dependant table, need to update Dependant 
        /// records for "Add dependant to payments", "Add dependant(payment)", "Add dependant(payment) - other".
        /// Dependants no longer found are cleared the same way as with the clear button.
        /// </summary>
        /// <param name="taxEngine"></param>
        private static void DependantsChanged(TaxEngineManager taxEngine)
        {
            // Visits every TP_A_ row, then the single TP_P entry and the two TP_H slots; TP_O
            // entries are left unchanged. FindT778Index returns 0 when no dependant matches and
            // otherwise one more than the Dependant row, hence the idx - 1 passed on.
            string name = string.Empty;
            string lname = string.Empty;
            string[] arrayDependantTableNames = new string[] {"TP_A_A", "TP_A_B", "TP_A_C", "TP_A_D"};
            foreach (string tableName in arrayDependantTableNames)
            {
                int nCount = taxEngine.RowCount(tableName);
                for (int i = 0; i < nCount; i++)
                {
                    name = taxEngine.GetString(tableName, "Fname", i);
                    lname = taxEngine.GetString(tableName, "Lname", i);
                    // Rows missing either name were never picked or were already cleared, so they
                    // get no transaction and no refresh.
                    if (name.Length == 0 || lname.Length == 0)
                    {
                        continue;
                    }
                    taxEngine.StartTransaction();
                    int idx = taxEngine.FindT778Index(name, lname);
                    if (idx != 0)
                    {
                        // A matched row is rewritten from the current Dependant data, so edits to
                        // the dependant show up in the payment row.
                        HandleQCSAPick(tableName, i, idx - 1, taxEngine);
                    }
                    else
                    {
                        taxEngine.SetData(tableName, "Fname", i, string.Empty);
                        taxEngine.SetData(tableName, "Lname", i, string.Empty);
                        taxEngine.SetData(tableName, "Csin", i, 0);
                        taxEngine.SetData(tableName, "Dob", i, string.Empty);
                        taxEngine.SetData(tableName, "Rel", i, string.Empty);

                        switch (tableName)
                        {
                            case "TP_A_A":
                                taxEngine.SetData(tableName, "Line10", i, 0.00);
                                break;
                            case "TP_A_B":
                                taxEngine.SetData(tableName, "Line28", i, 0.00);
                                break;
                            case "TP_A_C":
                                taxEngine.SetData(tableName, "Line42", i, 0.00);
                                break;
                            case "TP_A_D":
                                taxEngine.SetData(tableName, "Line65", i, 0.00);
                                break;
                        }
                    }
                    // Each row gets its own transaction and refresh, so a table with N named rows
                    // is refreshed N times.
                    taxEngine.CommitTransaction();
                    taxEngine.RefreshTable(tableName);
                }
            }

            name = taxEngine.GetString("TP_P", "Line50_2");
            lname = taxEngine.GetString("TP_P", "Line50_1");
            if (name.Length != 0 && lname.Length != 0)
            {
                // TP_P is only cleared when its dependant is gone; a match is not re-copied, so
                // edits to that dependant are not reflected here.
                int idx = taxEngine.FindT778Index(name, lname);
                if (idx == 0)
                {
                    taxEngine.StartTransaction();
                    taxEngine.SetData("TP_P", "Line50_2", 0, string.Empty);
                    taxEngine.SetData("TP_P", "Line50_1", 0, string.Empty);
                    taxEngine.SetData("TP_P", "Line51", 0, 0);
                    taxEngine.CommitTransaction();
                    taxEngine.RefreshTable("TP_P");
                }
            }

            name = taxEngine.GetString("TP_H", "L12_1");
            // The name pair is read from L12_1 and L10_1 because InitSH writes the first name to
            // L12_1 and the last name to the picked L10_1 column.
            lname = taxEngine.GetString("TP_H", "L10_1");
            if (name.Length != 0 && lname.Length != 0)
            {
                taxEngine.StartTransaction();
                int idx = taxEngine.FindT778Index(name, lname);
                // A dependant who still exists but no longer passes the eligibility test is
                // cleared just like one who was removed.
                if (idx != 0 && DependEligiblefor_SH(taxEngine, idx - 1))
                {
                    InitSH("L10_1", idx - 1, taxEngine);
                }
                else
                {
                    // This clear also blanks the L24F_1 through L28T_1 columns, which
                    // HandleQCSHClear does not touch, and resets L14_1 to 0.
                    taxEngine.SetData("TP_H", "L8_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L10_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L12_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L14_1", 0, 0);
                    taxEngine.SetData("TP_H", "L18_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L24F_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L24T_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L26F_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L26T_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L28F_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L28T_1", 0, string.Empty);
                    taxEngine.SetData("TP_H", "Line42_1", 0, 0.00);
                }
                taxEngine.CommitTransaction();
                taxEngine.RefreshTable("TP_H");
            }

            name = taxEngine.GetString("TP_H", "L12_2");
            lname = taxEngine.GetString("TP_H", "L10_2");
            // Same matching and clearing as the first TP_H slot, applied to the _2 columns, with
            // L10_2 passed to InitSH to select them.
            if (name.Length != 0 && lname.Length != 0)
            {
                taxEngine.StartTransaction();
                int idx = taxEngine.FindT778Index(name, lname);
                if (idx != 0 && DependEligiblefor_SH(taxEngine, idx - 1))
                {
                    InitSH("L10_2", idx - 1, taxEngine);
                }
                else
                {
                    taxEngine.SetData("TP_H", "L8_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L10_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L12_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L14_2", 0, 0);
                    taxEngine.SetData("TP_H", "L18_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L24F_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L24T_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L26F_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L26T_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L28F_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "L28T_2", 0, string.Empty);
                    taxEngine.SetData("TP_H", "Line42_2", 0, 0.00);
                }
                taxEngine.CommitTransaction();
                taxEngine.RefreshTable("TP_H");
            }
        }
    }
}
