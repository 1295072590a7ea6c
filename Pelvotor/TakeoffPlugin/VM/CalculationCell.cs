/*
 * Builds the three strings shown for an overridden calculation cell: the original value, the
 * override value and the difference between them, each formatted with a unit abbreviation. The
 * original comes from stored data looked up by the row's ID column, and the override comes from
 * the cell's own Value, Units and Error. A difference is computed only when neither side has a
 * formula error and the original counts as numeric; otherwise error markers replace the failing
 * parts.
 */
using System;
using System.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Horizontal Cell implementation for displaying Calculation column contents - Both values and Formula strings (Overrides)
    /// </summary>
    public class CalculationCell : OverrideCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationCell"/> class.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="row">The row.</param>
        /// <param name="rowType">Type of the row.</param>
        public CalculationCell(string columnName, DataRow row, LcTkTableEnum rowType) :base(columnName,row,rowType) 
        {
        }

        /// <summary>
        /// Returns a copy of self
        /// </summary>
        /// <returns></returns>
        public override BaseCell Clone()
        {
            // The copy gets the same DataRow instance as this cell, not a copy of that row.
            return new CalculationCell(m_column_name, m_row, m_row_type);
        }

        /// <summary>
        /// Gets the overriden information.
        /// </summary>
        /// <param name="originalString">The original string.</param>
        /// <param name="overrideString">The override string.</param>
        /// <param name="differenceString">The difference string.</param>
        public override void GetOverridenInfo(out string originalString, out string overrideString, out string differenceString)
        {
            string original_value = null;
            int original_units;
            LcTkFormulaErrorCode original_error_code;
            // The original value, units and error code come from stored data keyed by this row's
            // ID, not from the cell's current contents.
            GetOriginalInfo(out original_value, out original_units, out original_error_code);

            string override_value = Value.ToString();
            int override_units = (int)Units;
            LcTkFormulaErrorCode override_error_code = Error;

            string original_unit_string = string.Empty;
            string override_unit_string = string.Empty;
            // Both unit codes are cast to TakeoffUnits to find their abbreviations, which are used
            // later for formatting.
            LcTkUnit.GetAbbrevByUnit((TakeoffUnits)original_units, out original_unit_string);
            LcTkUnit.GetAbbrevByUnit((TakeoffUnits)override_units, out override_unit_string);

            bool can_parse_double;
            double value;
            
            // The column's variable definition decides whether the original must be numeric for a
            // difference to be computed.
            LcTkTableDef table_def = LcTkConfigManager.Instance.GetTableDef(m_row_type);
            TakeoffVariableDefinition varDef = table_def.GetColumnRef(m_column_name);
            bool isNat = false;
            // String-typed Value columns are marked parsable so they are not flagged as errors,
            // and isNat makes them skip unit formatting below.
            if (varDef.Purpose == Purpose.Value && varDef.VariableType == VariableType.String)
            {
                can_parse_double = true;
                isNat = true;
            }
            else
            {
                // Otherwise the original must parse as a double or be empty: "12.5" and "" pass,
                // while "abc" fails and leads to %ERROR%.
                can_parse_double = double.TryParse(original_value, out value) || (String.Compare(original_value, String.Empty) == 0);
            }
          
            string difference;
            if((original_error_code == LcTkFormulaErrorCode.eNO_ERROR)
                && (override_error_code == LcTkFormulaErrorCode.eNO_ERROR)
                && can_parse_double)
            {
                difference = BaseCell.GetCalculationCellValueDifference(
                    this.Units_Override,
                    Formula_Override, original_value, override_value,
                    original_units, override_units, override_unit_string);
            }
            else
            {
                // On failure the difference is always %ERROR%, and only the faulty side is
                // replaced; an override error with a valid original keeps the original text.
                difference = "%ERROR%";
                if ((original_error_code != LcTkFormulaErrorCode.eNO_ERROR) || !can_parse_double)
                    original_value = "%ERROR%";
                if (override_error_code != LcTkFormulaErrorCode.eNO_ERROR)
                    override_value = "%ERROR%";
            }

            // String-typed value columns are shown as raw text, without unit formatting.
            if (!isNat)
                originalString = BaseCell.GetCellFromattedValue(original_value, original_units, original_unit_string);
            else
                originalString = original_value;


            if (!isNat)
                overrideString = BaseCell.GetCellFromattedValue(override_value, override_units, override_unit_string);
            else
                overrideString = override_value;

            // The difference is always formatted with the override's units and abbreviation, even
            // for string-typed columns.
            differenceString = BaseCell.GetCellFromattedValue(difference, override_units, override_unit_string);
        }

        /// <summary>
        /// Gets the original info.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="units">The units.</param>
        /// <param name="error_code">The error_code.</param>
        private void GetOriginalInfo(out string value, out int units, out LcTkFormulaErrorCode error_code)
        {
            // long.Parse throws unless the row's ID column holds integer text.
            CommonUtilities.GetOriginalValue(m_row_type, long.Parse(m_row[LcTkUtility.ConfigTableIDColumnName].ToString()), m_column_name, out value, out units, out error_code);
        }

    }
}
