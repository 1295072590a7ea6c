/*
 * Input cell for text values, built on InputCell's stored-value and original-value columns. Values
 * are compared as strings, units are reported as absent, and any text passes validation. For the
 * "Object" column, the viewing text is given a default when empty and a prefix on object rows.
 * Comparison output pairs the original value with either the overriding value or the model's
 * current display string, and it never has a difference string.
 */
using System;
using System.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Takeoff.Interop.ComApi;
using Autodesk.Pelvotor.TakeoffPlugin;
using Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh;


namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class NonNumericInputCell : InputCell
    {
        public NonNumericInputCell(string columnName, DataRow row, LcTkTableEnum rowType)
            : base(columnName, row, rowType)
        {
        }   

        public override BaseCell Clone()
        {
            return new NonNumericInputCell(m_column_name, m_row, m_row_type);
        }    
        
        /// <summary>
        /// For the "Object" column, empty text becomes the localized default hyperlink string. On
        /// object rows the text is then prefixed with another row field and " : ", e.g. field "A"
        /// and value "Door" give "A : Door". Other columns show Value's text as is.
        /// </summary>
        public override string ValueForViewing
        {
            get
            {
                string valueForViewing = Value.ToString();
                if (string.Equals(m_column_name, "Object"))
                {
                    if (string.IsNullOrEmpty(valueForViewing))
                    {
                        valueForViewing = Application.Resources.TryGetString("TakeoffPlugin_Workbook_Hyperlink_Default_String");
                    }
                    if (m_row_type == LcTkTableEnum.eOBJECTS)
                    {
                        valueForViewing = string.Format("{0} : {1}", m_row[WorkbookGridTableBuilder.ExtensionFieldStrings[8]].ToString(), valueForViewing);
                    }
                }
                return valueForViewing;
            }
        }
        /// <summary>
        /// Ordering uses string comparison, so "10" sorts before "9".
        /// </summary>
        protected override int CompareValueTo(object obj)
        {
            int valueResult = CompareStringValueTo(obj);            
            return valueResult;
        }

        /// <summary>
        /// Units always read as 0 and writes are ignored, so setting units on a text cell never
        /// changes the row.
        /// </summary>
        public override object Units
        {
            get
            {
                // Nonnumeric input cell does not support units
                return 0;
            }
            set
            {
                // Nonnumeric input cell does not support units
            }
        }

        public override bool Units_Editable
        {
            get
            {
                // Nonnumeric input cell does not support units
                return false;
            }
        }

        public override bool Units_Override
        {
            get
            {
                // Nonnumeric input cell does not support units
                return false;
            }
        }

        public override bool HasUnitsColumn
        {
            get
            {
                // Nonnumeric input cell does not support units                
                return false;
            }
        }        
        #region Comparison


        /// <summary>
        /// The original text comes from the original-value column and the override text from Value.
        /// The difference is null because two texts have no numeric difference.
        /// </summary>
        public override void GetOverridenInfo(out string originalString, out string overrideString, out string differenceString)
        {
            string originalValue;
            string overrideValue;

            originalValue = Original_Value.ToString();
            overrideValue = this.Value.ToString();

            originalString = originalValue;
            overrideString = overrideValue;
            differenceString = null;
        }

        /// <summary>
        /// The new value comes from the model. The row's object row id selects the takeoff variable
        /// collection, and the variable named by this column is compared. The text stays the
        /// localized "not available" string unless a compare result exists and its model value is a
        /// display string.
        /// </summary>
        public override void GetChangedInfo(out string originalString, out string newString, out string differenceString)
        {
            string originalValue;
            string newValue;            

            //original value
            originalValue = Original_Value.ToString();

            //new value
            long objectRowID = (long)m_row[TakeoffVariableCompareUtillity.DocTakeoff.Objects.RowId.Name];
            TakeoffVariableCollection modelVariables = TakeoffVariableCompareUtillity.GetTakeoffVariableCollection(objectRowID);

            TakeoffVariable newVariable = TakeoffVariableCompareUtillity.GetTakeoffVariable(modelVariables, m_column_name);            

            TakeoffVariableCompare compareResult = TakeoffVariableCompareUtillity.GetTakeoffVariableCompare(objectRowID, m_column_name, newVariable);
            newValue = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Not_Available");
            if (compareResult != null)
            {
                VariantData modelValue = compareResult.ModelObjectValue;
                if (modelValue.IsDisplayString)
                {
                    newValue = modelValue.ToDisplayString();
                }
            }
 
            originalString = originalValue;
            newString = newValue ;
            differenceString = null ;
        }

        #endregion Comparison

        #region Validation
        /// <summary>
        /// Any text is accepted unchanged with an empty error message.
        /// </summary>
        public override bool Validate(string val, out string newVal, out string errorMessage)
        {
            newVal = val;
            errorMessage = string.Empty;
            return true;
        }

        #endregion Validation
    }
}
