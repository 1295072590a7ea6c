using System;
using System.Data;
using System.Linq;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Internal.Interop.ComApi;
using Autodesk.Pelvotor.Api.Takeoff.Interop.ComApi;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Controls;
using System.Windows;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.TreeGrid;
using Syncfusion.UI.Xaml.TreeGrid.Helper;
using System.Data.Common;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Defines a grid cell that has a value or a formula. 
    /// 
    /// If there is no value or formula specified, the cell 
    /// will display a default value.
    /// </summary> 
    public abstract class InputCell : BaseCell
    {
        public InputCell(string columnName, DataRow row, LcTkTableEnum rowType)
            : base(columnName, row, rowType)
        {
        }
        /// <summary>
        /// The value of the named cell.
        /// 
        /// If no value has been assigned, the original value is returned.
        /// </summary>
        public override object Value
        {
            get
            {
                // The assigned value lives in a column named after this cell's column plus the
                // assigned-value suffix; a DBNull there means no override.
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
            set
            {
                // Two nulls count as unchanged; a null current value cannot call Equals, so it is
                // tested first.
                if (this.Value == null)
                {
                    if (value == null)
                    {
                        return;
                    }

                }
                else if (this.Value.Equals(value))
                {
                    // Writing an equal value is skipped so that no edit is recorded when nothing
                    // changed.
                    return;
                }
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value];
                // Any non-equal value, including null when an original exists, is written as an
                // edit of the value field.
                SetColumnValue(n, value, EditField.EditValue);
            }
        }

        /// <summary>
        /// The formula of the named cell.
        ///
        /// Nonnumeric input cells do not support formula: 
        /// Implement the setter as no-op, and always return DBNull when getting.
        /// </summary>
        public override object Formula
        {
            get
            {
                // Returning DBNull rather than null marks the formula as absent in the same way
                // the table does.
                return DBNull.Value;
            }
            set
            {                
            }
        }

        /// <summary>
        /// The evaluation error of the formula in the named cell.
        /// 
        /// No-op for nonnumeric input cells.
        /// </summary>
        public override LcTkFormulaErrorCode Error
        {
            get
            {
                return LcTkFormulaErrorCode.eFE_Ok;
            }
        }

        /// <summary>
        /// Edit state indicator for the value of the named cell.
        /// 
        /// Nonnumeric input cells: Return true if the 'editable' 
        /// column value is true; otherwise, return false.        
        /// </summary>        
        public override bool Value_Editable
        {
            get
            {
                // A missing editable flag (DBNull) means not editable; a present flag must parse
                // as a boolean or bool.Parse throws.
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value_Editable];
                object val = GetColumnValue(n);
                if (val != DBNull.Value)
                {
                    return bool.Parse(val.ToString());
                }

                return false;
            }

        }

        /// <summary>
        /// Edit state indicator for the formula of the named cell.
        /// 
        /// Nonnumeric input cells:
        /// Always return false for the edit state indicator for the formula.
        /// </summary>
        public override bool Formula_Editable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Override state indicator of the named cell.
        /// 
        /// Nonnumeric input cells:
        /// Returns false when the value column is DBNull. Otherwise, it returns true.
        /// </summary>
        public override bool Value_Override
        {
            get
            {
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Value];
                object val = GetColumnValue(n);
                // An override exists exactly when the assigned-value column holds something,
                // independent of whether it equals the original.
                if (val == DBNull.Value)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Override state indicator of the formula in the named cell.
        /// 
        /// Nonnumeric input cells:
        /// Always returns false for the edit state indicator for the formula.
        /// </summary>        
        public override bool Formula_Override
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Since nonnumeric input cells can't have formulas, the value of this 
        /// proporty is always false.
        /// </summary>        
        public override bool HasFormulaColumn
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Since nonnumeric input cells can't have evaluation errors, the value of this 
        /// proporty is always false.
        /// </summary>  
        public override bool HasErrorColumn
        {
            get
            {
                return false;
            }
        }
        public override ModelRefreshPropertyStatus PropertyStatus
        {
            get
            {
                // Non-editable cells always report Normal, even if a status column is present.
                if (Value_Editable)
                {
                    string property_status_column_name = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Status];
                    // The status column is optional in the table, so its presence is checked
                    // before reading it.
                    if (m_row.Table.Columns.Contains(property_status_column_name))
                    {
                        object val = GetColumnValue(property_status_column_name);
                        if(val!=DBNull.Value)
                        {
                            // The stored status is parsed as an integer and cast to the flags
                            // enum; a non-integer text throws here.
                            int property_status = int.Parse(val.ToString());
                            return (ModelRefreshPropertyStatus)property_status;
                        }
                    }
                }
                return ModelRefreshPropertyStatus.Normal;
            }
        }

        protected object Original_Value
        {
            get
            {
                string n = m_column_name + "_" + WorkbookGridTableBuilder.ConfigColumnSuffixStrings[(int)WorkbookGridTableBuilder.ConfigColumnSuffix.Original_Value];
                // TryGetColumnValue is used because the original-value column may be absent for
                // some rows.
                object original_value = TryGetColumnValue(n);             

                return original_value;
            }
        }


    }
}
