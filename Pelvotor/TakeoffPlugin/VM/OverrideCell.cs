/*
 * Exposes one logical workbook grid cell whose value, formula, units, error code, editable flags
 * and override state each live in a separate column of the same DataRow. Every property builds
 * that column's name from the cell's base column name, an underscore and the suffix string that
 * WorkbookGridTableBuilder.ConfigColumnSuffixStrings holds for the matching ConfigColumnSuffix.
 * Reads and writes go through BaseCell's GetColumnValue and SetColumnValue. Override flags depend
 * on both the row type and a per-column inherited-type entry. Validation hands formula text to
 * CommonUtilities.ValidateFormula.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Data;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
  public abstract class OverrideCell : BaseCell
  {
    /// <summary>
    /// Passes the column name, the backing row and the row's table type to BaseCell, which keeps
    /// them for every companion-column lookup below.
    /// </summary>
    public OverrideCell(string columnName, DataRow row, LcTkTableEnum rowType)
          : base(columnName, row, rowType)
    {
    }
    #region Public properties 
    /// <summary>
    /// For a cell whose base column is Length, this reads and writes the column named Length_
    /// followed by the Value suffix string; the other properties differ only in the suffix chosen.
    /// </summary>
    public override object Value
        {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value];
            return GetColumnValue(columnName);
        }
        set
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value];
            // The EditValue edit kind tells SetColumnValue that the value itself changed, while
            // Formula uses EditOther and Units uses EditUnits.
            SetColumnValue(columnName, value, BaseCell.EditField.EditValue);
        }
    }

    public override object Formula
    {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Formula];
            return GetColumnValue(columnName);
        }
        set
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Formula];
            SetColumnValue(columnName, value, BaseCell.EditField.EditOther);
        }
    }

    public override object Units
    {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units];
            object val = GetColumnValue(columnName);
            // A stored int is returned as is; DBNull or any non-int content yields 0 rather than
            // null.
            if (val is int)
            {
                return (int)val;
          }
          else
          {
              return 0;
          }
        }
        set
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units];
            SetColumnValue(columnName, value, BaseCell.EditField.EditUnits);
        }
    }


    public override LcTkFormulaErrorCode Error
    {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Error];
            object errorRecord = GetColumnValue(columnName);
        // A DBNull entry means no error was recorded, so it maps to cNoError.
        if (errorRecord != System.DBNull.Value)
        {
            int errorCode = 0;
            LcTkFormulaErrorCode errorEnum = LcTkFormulaErrorCode.cNoError;
            // The stored value is matched through its text form, so text such as "3" and a boxed 3
            // both cast to the same enum member; unparsable text stays cNoError.
            if (int.TryParse(errorRecord.ToString(), out errorCode))
            {
                errorEnum = (LcTkFormulaErrorCode)errorCode;
            }
            return errorEnum;
        }
          return LcTkFormulaErrorCode.cNoError;  
    }
    }
    public override bool Value_Editable
    {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value_Editable];
            object editable = GetColumnValue(columnName);
        // A missing value (DBNull) makes the value read-only.
        if (editable != System.DBNull.Value)
        {
            return bool.Parse(editable.ToString());
            }
            return false;
    }
    }
 
    public override bool Formula_Editable
    {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Formula_Editable];
            object editable = GetColumnValue(columnName);
        if (editable != System.DBNull.Value)
        {
            bool bEditable = false;
            // TryParse keeps unexpected text from throwing and treats it as not editable.
            if (bool.TryParse(editable.ToString(), out bEditable))
            {
                return bEditable;
                }
            }
            return false;
    }
    }

    public override bool Units_Editable
    {
        get
        {
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units_Editable];
            object editable = GetColumnValue(columnName);
        if (editable != System.DBNull.Value)
        {
            bool bEditable = false;
            if (bool.TryParse(editable.ToString(), out bEditable))
            {
                return bEditable;
            }
            }
            return false;
    }
    }
    public override bool Formula_Override
    {
        get
        {
            // Category, value set, rule, tag and worksheet rows never report a formula override,
            // whatever their Formula_Type column holds.
            if (m_row_type == LcTkTableEnum.cTkTableCategory || m_row_type == LcTkTableEnum.cTkTableValueSet || 
                m_row_type == LcTkTableEnum.cTkTableRule || 
                m_row_type == LcTkTableEnum.cTkTableTag || m_row_type == LcTkTableEnum.cTkTableWorkSheet)
            return false;
            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Formula_Type];
            // Tables built without the Formula_Type column report no override instead of failing
            // on a missing column.
            if (m_row.Table.Columns.Contains(columnName))
            {
                String inheritedType = m_row[columnName].ToString();
                CommonUtilities.InheritedTypeEnum type = CommonUtilities.InheritedTypeEnum.Inherit;
                // Only text that parses to InheritedTypeEnum.Override turns the flag on; Inherit
                // and other members return false.
                Enum.TryParse(inheritedType, out type);
            if (type == CommonUtilities.InheritedTypeEnum.Override)
            {
                return true;
            }
        }
            return false;
    }
    }

    /// <summary>
    /// Applies the same row-type exclusions and Override check as Formula_Override, but against the
    /// Units_Type column.
    /// </summary>
    public override bool Units_Override
    {
        get
        {
            if (m_row_type == LcTkTableEnum.cTkTableCategory || m_row_type == LcTkTableEnum.cTkTableValueSet ||
                m_row_type == LcTkTableEnum.cTkTableRule ||
                m_row_type == LcTkTableEnum.cTkTableTag || m_row_type == LcTkTableEnum.cTkTableWorkSheet)
                return false;

            string columnName = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Units_Type];
                if (m_row.Table.Columns.Contains(columnName))
                {
                    String inheritedType = m_row[columnName].ToString();
                    CommonUtilities.InheritedTypeEnum type = CommonUtilities.InheritedTypeEnum.Inherit;
                    Enum.TryParse(inheritedType, out type);
                if (type == CommonUtilities.InheritedTypeEnum.Override)
                {
                    return true;
                }
                }
            return false;
    }
    }

    /// <summary>
    /// The value column of an override cell is never reported as overridden, for any row type.
    /// </summary>
    public override bool Value_Override
    {
        get 
        { 
            return false; 
        }
    }

    /// <summary>
    /// Every override cell declares formula, units and error companion columns, matching the
    /// suffixed columns the properties above read.
    /// </summary>
    public override bool HasFormulaColumn { get { return true;} }

    public override bool HasUnitsColumn { get { return true; } }

    public override bool HasErrorColumn { get { return true; } }

    #endregion

    #region public methods
    /// <summary>
    /// Initial assignments satisfy the out parameters; ValidateFormula then overwrites newVal with
    /// its own result.
    /// </summary>
    public override bool Validate(string val, out string newVal, out string errorMessage)
    {
        newVal = val;
        errorMessage = string.Empty;
        string newFormula;

        // On success the second output of ValidateFormula is discarded; on failure it holds the
        // text shown to the user as the error message.
        bool result = CommonUtilities.ValidateFormula(val, m_row_type, out newVal, out newFormula);

        if (!result)
        {
            errorMessage = newFormula;
        }

        return result;
    }
    #endregion

  }

}
