/*
 * Input cell for numbers with units, stored in the row's suffixed value and units columns, each
 * falling back to an original column when empty. The Value setter turns text into a double, either
 * by parsing it or by evaluating it as a constant expression prefixed with "=". Validate applies
 * the same parsing and normalizes accepted input to invariant-culture text. The Units getters and
 * Original_Units decide which units count as original and when units count as overridden. The
 * comparison methods pair original and new or override values with unit abbreviations and a
 * computed difference, all formatted by base helpers.
 */
using System;
using System.Data;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// 
    /// A numeric input cell is a record in a takeoff spreadsheet.  Its
    /// value is entered by the user, either as a number or as a constant
    /// expression that is evaluated to a number.
    /// 
    /// If no value has been assigned, the original value is shown.
    /// 
    /// If the value in the cell is changed by the user via the grid then the cell
    /// acquires an 'override' value override.  
    /// 
    /// </summary>
    public class NumericInputCell : InputCell
    {
        public NumericInputCell(string columnName, DataRow row, LcTkTableEnum rowType)
            : base(columnName, row, rowType)
        {
        }

        public override BaseCell Clone()
        {
            return new NumericInputCell(m_column_name, m_row, m_row_type);
        }


        /// <summary>
        /// Numeric input cell may have an assigned value, which value is bound to 'Value' column name of the takeoff table for 
        /// this column index. Return the value in this column.
        /// 
        /// If the value is DBNull, return the original value
        /// </summary>
        /// 
        public override object Value
        {
            get
            {
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value];
                object val = GetColumnValue(n);
                if (val == DBNull.Value)
                {
                    return Original_Value;
                }
                else
                {
                    return val;
                }

            }
            // Equal boxed values are not written again, so a double 5.0 and the string "5" still
            // differ. Leading spaces are trimmed: "  12.5" stores 12.5, and "2*3" fails to parse,
            // becomes "=2*3" and stores 6. Text that neither parses nor evaluates writes nothing.
            // A null value writes 0.0 when the current value is not DBNull; otherwise it reaches
            // the last branch and is stored as given.
            set
            {
                if (this.Value.Equals(value))
                {
                    return;
                }
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value];
                // If the numeric value is null, reset the value to 0
                //
                if ((value == null) && (this.Value != DBNull.Value))
                {
                    SetColumnValue(n, 0.0, EditField.EditValue);
                    return;
                }
                if (value is string)
                {
                    double newValue = 0.0;
                    string input = (value as string).TrimStart(' ');
                    // Parsing uses the current culture, so the decimal separator follows the
                    // user's settings.
                    if (double.TryParse(input, out newValue))
                    {
                        SetColumnValue(n, newValue, EditField.EditValue);
                    }
                    else
                    {
                        if (!input.StartsWith("="))
                        {
                            input = "=" + input;
                        }
                        if (CommonUtilities.CalculateConstantExpressionFormula(input, out newValue))
                        {
                            SetColumnValue(n, newValue, EditField.EditValue);
                        }
                    }
                }
                else
                {
                    SetColumnValue(n, value, EditField.EditValue);
                }
            }
        }

        /// <summary>
        /// The (Takeoff) units of the quatity stored in the table.
        /// </summary>
        public override object Units
        {
            // A stored units value must be boxed Int32 for the cast. DBNull falls back to
            // Original_Units.
            get
            {
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units];
                object val = GetColumnValue(n);
                if (val == DBNull.Value)
                {
                    return Original_Units;
                }
                else
                {
                    return (int)val;
                }
            }
            // Like Value, equal boxed units skip the write. Changes are tagged EditUnits so they
            // are told apart from value edits.
            set
            {
                if (this.Units.Equals(value))
                {
                    return;
                }
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units];
                SetColumnValue(n, value, EditField.EditUnits);
            }
        }

        /// <summary>
        /// Return true if the 'editable' column is set to true.
        /// The 'editable' is defined when the column in DB
        /// </summary>
        public override bool Units_Editable
        {
            get
            {
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units_Editable];
                object val = GetColumnValue(n);
                if (val != DBNull.Value)
                {
                    return bool.Parse(val.ToString());
                }
                return false;
            }
        }

        /// <summary>
        /// The units in the model have been overridden.
        /// </summary>
        public override bool Units_Override
        {
            // Resource rows never report overridden units. Rows without an original-units column
            // never report them either, because there is nothing to compare with. Otherwise any
            // stored units value counts as an override.
            get
            {
                if (m_row_type == LcTkTableEnum.eRESOURCES)
                {
                    return false;
                }
                string value_column_name = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units];
                string valueOverrideUnits = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Original_Units];             

                if (!m_row.Table.Columns.Contains(valueOverrideUnits))
                {
                    return false;
                }
                object val = GetColumnValue(value_column_name);
                if (val == DBNull.Value)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Numeric input cells always have a units column.
        /// </summary>        
        public override bool HasUnitsColumn
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// When units are not editable, stored units count as the original. Otherwise the
        /// original-units column is used if it holds an Int32, else Unk. Example: editable units
        /// with a stored 3 and an original 5 give 5; the same row with non-editable units gives 3.
        /// </summary>
        private int Original_Units
        {
            get
            {
                // When units are not editable, the current units are taken as the original if set;
                // otherwise the original-units column is read.
                string assigned_column = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units];
                object assigned_units_value = GetColumnValue(assigned_column);
                if (!Units_Editable && assigned_units_value != DBNull.Value)
                {
                    return (int)assigned_units_value;
                }
                else
                {
                    string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Original_Units];
                    object original_units_value = TryGetColumnValue(n);
                    if (original_units_value is Int32)
                    {
                        return (int)original_units_value;
                    }
                    return (int)Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits.Unk;
                }                
            }
        }

        #region Validation
        /// <summary>
        /// Empty input is accepted unchanged. A number or a constant expression is accepted and
        /// rewritten in invariant culture, e.g. "=2+3" becomes "5". On failure it returns false
        /// with the evaluator's error message and newVal left as the original input.
        /// </summary>
        public override bool Validate(string val, out string newVal, out string errorMessage)
        {
            newVal = val;
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(val))
            {
                return true;
            }
            bool succeed = false;
            double newValue = 0.0;

            string input = val.TrimStart(' ');
            succeed = double.TryParse(input, out newValue);
            if (!succeed)
            {
                if (!input.StartsWith("="))
                {
                    input = "=" + input;
                }
                succeed = CommonUtilities.CalculateConstantExpressionFormula(input, out newValue, out errorMessage);
            }
            if(succeed)
            {
               newVal = newValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
             }
            return succeed;
        }

        public override void ClearValueOrFormula()
        {
            // Clearing stores 0 through the editing value instead of emptying the column.
            this.ValueOrFormulaForEditing = 0;
        }
        #endregion Validation

        #region Comparison

        /// <summary>
        /// The difference string comes from GetInputCellValueDifference, driven by this cell's
        /// Units_Override and Value_Override flags. All three strings are formatted with units, and
        /// the difference uses the override units and abbreviation.
        /// </summary>
        public override void GetOverridenInfo(
                        out string originalString,
                        out string overrideString,
                        out string differenceString)
        {
            string originalValue, overrideValue;
            int originalUnits, overrideUnits;

            //value string
            originalValue = Original_Value.ToString();
            overrideValue = this.Value.ToString();

            //units 
            originalUnits = Original_Units;
            overrideUnits = (int)this.Units;

            //unit string
            string originalUnitStr = string.Empty;
            string overrideUnitStr = string.Empty;

            //original
            LcTkUnit.GetAbbrevByUnit((TakeoffUnits)originalUnits, out originalUnitStr);
            //override
            LcTkUnit.GetAbbrevByUnit((TakeoffUnits)overrideUnits, out overrideUnitStr);

            //calculate difference
            string differenceValue = GetInputCellValueDifference(Units_Override, Value_Override, originalValue, overrideValue, originalUnits, overrideUnits, overrideUnitStr);

            //final
            originalString = GetCellFromattedValue(originalValue, originalUnits, originalUnitStr);
            overrideString = GetCellFromattedValue(overrideValue, overrideUnits, overrideUnitStr);
            differenceString = GetCellFromattedValue(differenceValue, overrideUnits, overrideUnitStr);            

        }

        /// <summary>
        /// Model units come from the compare result even when its value is not a double. The new
        /// value is used only if the model value is a double; otherwise it stays "not available".
        /// Without a compare result the units stay Unk and the difference is also "not available".
        /// </summary>
        public override void GetChangedInfo(out string originalString, out string newString, out string differenceString)
        {
            string originalValue, newValue;
            TakeoffUnits newUnits;
            int originalUnits;
 
            //original value
            originalValue = Original_Value.ToString();
            originalUnits = Original_Units;

            //new value
            long objectRowID = (long)m_row[TakeoffVariableCompareUtillity.DocTakeoff.Objects.RowId.Name];
            TakeoffVariableCollection modelVariables = TakeoffVariableCompareUtillity.GetTakeoffVariableCollection(objectRowID);

            TakeoffVariable newVariable = TakeoffVariableCompareUtillity.GetTakeoffVariable(modelVariables, m_column_name);

            TakeoffVariableCompare compareResult = TakeoffVariableCompareUtillity.GetTakeoffVariableCompare(objectRowID, m_column_name, newVariable);
            newValue = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Not_Available");
            newUnits = TakeoffUnits.Unk;
            if (compareResult != null)
            {
                VariantData modelValue = compareResult.ModelObjectValue;
                newUnits = (TakeoffUnits)compareResult.ModelObjectUnits;
                if (modelValue.IsDouble == true)
                {
                    newValue = modelValue.ToDouble().ToString();
                }
            }

            //unit string
            string originalUnitStr = string.Empty;
            string newUnitStr = string.Empty;            
            string differenceValue = string.Empty;            

            //original
            LcTkUnit.GetAbbrevByUnit((TakeoffUnits)originalUnits, out originalUnitStr);
            //new
            LcTkUnit.GetAbbrevByUnit(newUnits, out newUnitStr);
            //calculate difference
            differenceValue = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Not_Available");            
            if (compareResult  != null)
            {
                // Each status is masked to one bit, so each flag below is true only when that bit
                // is set, whatever other bits PropertyStatus carries.
                ModelRefreshPropertyStatus valueFromModelDifferent_Units = compareResult.PropertyStatus & ModelRefreshPropertyStatus.ValueFromModelDifferent_UnitsButNotValue;
                ModelRefreshPropertyStatus valueFromModelDifferent_Value = compareResult.PropertyStatus & ModelRefreshPropertyStatus.ValueChangedFromModel;
                differenceValue = GetInputCellValueDifference(
                    valueFromModelDifferent_Units == ModelRefreshPropertyStatus.ValueFromModelDifferent_UnitsButNotValue,
                    valueFromModelDifferent_Value == ModelRefreshPropertyStatus.ValueChangedFromModel,
                    originalValue, newValue, originalUnits, (int)newUnits, newUnitStr);
            }           

            //final
            originalString = GetCellFromattedValue(originalValue, originalUnits, originalUnitStr);
            newString = GetCellFromattedValue(newValue, (int)newUnits, newUnitStr);
            differenceString = GetCellFromattedValue(differenceValue, (int)newUnits, newUnitStr);
        }
        #endregion Comparison

    }
}
