using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.TakeoffDatabase;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
  public abstract class BaseCell : IComparable
  {
    #region Field Names
    /// <summary>
    /// The Temp fields are snapshots taken by AssignTempProperties; CompareTo sorts on them, not on
    /// the live Value, Units and Error, so sorting does not read the row again.
    /// </summary>
    private object m_temp_value;
    private object m_temp_units;
    private LcTkFormulaErrorCode m_temp_error;
    protected DataRow m_row;
    protected string m_column_name;
    protected LcTkTableEnum m_row_type;
    protected const double m_display_precision = 0.001;
    #endregion

    public abstract BaseCell Clone();

    #region Public Properties

    public abstract object Value { get; set; }
    public abstract object Formula { get; set; }
    public abstract object Units { get; set; }
    public abstract LcTkFormulaErrorCode Error { get; }
    public abstract bool Value_Editable { get; }
    public abstract bool Formula_Editable { get; }
    public abstract bool Units_Editable { get; }

    public abstract bool Value_Override { get; }
    public abstract bool Units_Override { get; }
    public abstract bool Formula_Override { get; }
    public abstract bool HasFormulaColumn { get; }
    public abstract bool HasUnitsColumn { get; }
    public abstract bool HasErrorColumn { get; }
    #endregion

    #region Public Methods

    public abstract void GetOverridenInfo(out string originalString, out string overrideString, out string differenceString);
    public abstract bool Validate(string val, out string newVal, out string errorMessage);
    #endregion


    #region Constructors

    public BaseCell()
    {
    }

    public BaseCell(string columnName, DataRow row, LcTkTableEnum rowType)
    {
      m_row = row;
      m_column_name = columnName;
      m_row_type = rowType;
      // The snapshot needs m_row, m_column_name and m_row_type set first, because the abstract
      // getters in derived classes may read them.
      AssignTempProperties();
    }

    #endregion

    public override string ToString()
    {
      return string.Format("{0}{1}", ValueOrErrorForViewing, UnitsForViewing);
    }

    // We use the following conventions for comparing cells:
    // - If the cells have an error column, a cell with an error is less than a cell without one.
    // - Otherwise the values are compared.
    // - If the values are equal and the cells have units, the unit abbreviations are compared.
    public int CompareTo(object obj)
    {
      // obj must be a BaseCell; anything else makes rhs null, and the first member access on it
      // throws.
      BaseCell rhs = obj as BaseCell;
      int result;
      if (HasErrorColumn)
      {
        int error_compare_result = 0;
        // Any code other than kLcTkFormulaOk counts as an error, so all error cells sort below all
        // good cells whatever their values are.
        bool errorA = (LcTkFormulaErrorCode.kLcTkFormulaOk == TempError) ? false : true;
        bool errorB = (LcTkFormulaErrorCode.kLcTkFormulaOk == rhs.TempError) ? false : true;
        if (errorA == errorB)
        {
          error_compare_result = 0;
        }
        else if (errorA && !errorB)
        {
          error_compare_result = -1;
        }
        else if (!errorA && errorB)
        {
          error_compare_result = 1;
        }
        // Cells with an equal error state, including two error cells, go on to be compared by
        // value.
        if (error_compare_result != 0)
        {
          return error_compare_result;
        }
      }

      result = CompareValueTo(rhs);

      // If the values differ or there are no units, don't compare by units.
      if (0 != result || !(HasUnitsColumn))
      {
        return result;
      }

      string unitsAbbreviation;
      // TempUnits is cast straight to TakeoffUnits, so it must hold a boxed TakeoffUnits or a
      // boxed value of its underlying type; a DBNull here throws.
      Autodesk.Pelvotor.Api.Interop.LcTkUnit.GetAbbrevByUnit((TakeoffUnits)TempUnits, out unitsAbbreviation);

      string rhsUnitsAbbreviation;
      Autodesk.Pelvotor.Api.Interop.LcTkUnit.GetAbbrevByUnit((TakeoffUnits)rhs.TempUnits, out rhsUnitsAbbreviation);

      // Units break ties by abbreviation text, not by physical size, so equal numbers in different
      // units sort alphabetically by unit.
      result = String.Compare(unitsAbbreviation, rhsUnitsAbbreviation);

      return result;
    }

    /// <summary>
    /// Call this again after Value, Units or Error change, or sorting keeps using the old snapshot.
    /// </summary>
    public void AssignTempProperties()
    {
      TempValue = Value;
      TempUnits = Units;
      TempError = Error;
    }

    #region Protected Properties

    public object TempValue
    {
      get { return m_temp_value; }
      set { m_temp_value = value; }
    }
    public object TempUnits
    {
      get { return m_temp_units; }
      set { m_temp_units = value; }
    }
    public LcTkFormulaErrorCode TempError
    {
      get { return m_temp_error; }
      set { m_temp_error = value; }
    }

    #endregion

    #region Protected Methods
    // A numeric CompareTo base method 
    protected  virtual int CompareValueTo(object obj)
    {
      return CompareDoubleValueTo(obj);
    }

    protected int CompareDoubleValueTo(object obj)
    {
      BaseCell rhs = obj as BaseCell;
      int result = 0;
      // A cell whose value is not a double, such as DBNull or text, sorts below every numeric
      // cell, and all such cells compare equal to each other.
      bool lhsValueIsDouble = TempValue is double;
      bool rhsValueIsDouble = rhs.TempValue is double;

      if (lhsValueIsDouble && rhsValueIsDouble)
      {
        // The boxed rhs value goes to double.CompareTo(object), which can take it here because rhs
        // is known to hold a double.
        result = ((double)TempValue).CompareTo(rhs.TempValue);
      }
      else if (lhsValueIsDouble && !rhsValueIsDouble)
      {
        result = 1;
      }
      else if (!lhsValueIsDouble && rhsValueIsDouble)
      {
        result = -1;
      }
      else if (!lhsValueIsDouble && !rhsValueIsDouble)
      {
        result = 0;
      }
      return result;
    }
    protected int CompareIntValueTo(object obj)
    {
      BaseCell rhs = obj as BaseCell;
      int result = 0;
      // Only a boxed int counts; a long or a double in the same column sorts with the non-numeric
      // cells.
      bool lhsValueIsInt = TempValue is int;
      bool rhsValueIsInt = rhs.TempValue is int;

      if (lhsValueIsInt && rhsValueIsInt)
      {
        result = ((int)TempValue).CompareTo(rhs.TempValue);
      }
      else if (lhsValueIsInt && !rhsValueIsInt)
      {
        result = 1;
      }
      else if (!lhsValueIsInt && rhsValueIsInt)
      {
        result = -1;
      }
      else if (!lhsValueIsInt && !rhsValueIsInt)
      {
        result = 0;
      }
      return result;
    }

    // A String CompareTo base method 
    protected int CompareStringValueTo(object obj)
    {
      BaseCell rhs = obj as BaseCell;
      int result = 0;
      bool lhsValueIsString = TempValue is string;
      bool rhsValueIsString = rhs.TempValue is string;

      if (lhsValueIsString && rhsValueIsString)
      {
        // String.CompareTo is culture-sensitive, so the order of text values follows the current
        // culture.
        result = ((string)TempValue).CompareTo(rhs.TempValue);
      }
      else if (lhsValueIsString && !rhsValueIsString)
      {
        result = 1;
      }
      else if (!lhsValueIsString && rhsValueIsString)
      {
        result = -1;
      }
      else if (!lhsValueIsString && !rhsValueIsString)
      {
        result = 0;
      }
      return result;
    }

    #endregion

    #region Helper Methods For Derived Classes

    #region Grid Presentation

    #region Numbers
    public virtual string ValueForViewing
    {
      get
      {
        object value = Value;
        // A DBNull value shows as an empty cell, and UnitsForViewing also drops the units for it.
        if (value is DBNull)
        {
          return String.Empty; //Just display an empty string in the cell
        }

        double convertedValue = 0.0;
        string result = String.Empty;

        // Any type other than double or string falls through and formats as zero.
        if (value is double)
          convertedValue = (double)value;
        else if (value is string)   // different types of columns
          return (string)value;

        // Units is cast to int only when a units column exists; units 303105 get two decimal
        // places and all others three.
        bool areas_column = HasUnitsColumn && (int)Units == 303105;

        if (areas_column)
          result = string.Format("{0:#,##0.00; -#,##0.00; 0.00}", convertedValue);   // 2 decimal places
        else
          result = string.Format("{0:#,##0.000; -#,##0.000; 0.000}", convertedValue);   // 3 decimal places
        return result;
      }
    }
    #endregion
    #region Units
    public string UnitsForViewing
    {
      get
      {
        if (!HasUnitsColumn)
        {
          // Returning null, not an empty string, still formats as nothing in ToString.
          return null;
        }
        if (Value is DBNull)
        {
          return String.Empty;
        }

        String unitsAbbreviation;
        Autodesk.Pelvotor.Api.Interop.LcTkUnit.GetAbbrevByUnit((TakeoffUnits)Units, out unitsAbbreviation);

        // If there is an error, hide the units too
        if (HasErrorColumn && LcTkFormulaErrorCode.kLcTkFormulaOk != Error)
        {
          // For an error cell the units are hidden, which matches ValueOrErrorForViewing showing
          // only "%ERROR%", so ToString gives "%ERROR%" alone.
          unitsAbbreviation = String.Empty;
        }
        else
        {
          // The leading space lets ToString join value and units with no separator, for example
          // "12.500 m".
          unitsAbbreviation = " " + unitsAbbreviation;
        }

        return unitsAbbreviation;
      }
    }
    #endregion

    #region ValueOrError
    public string ValueOrErrorForViewing
    {
      get
      {
        if (HasErrorColumn && LcTkFormulaErrorCode.kLcTkFormulaOk != Error)
        {
          return "%ERROR%";
        }
        else
        {
          return ValueForViewing;
        }
      }
    }
    #endregion

    #endregion

    #region Grid Editing
    /// <summary>
    /// Editable value or formula. Just return the formula only if it has one
    /// </summary>
    public object ValueOrFormulaForEditing
    {
      // A cell with a formula column always edits its formula, never the raw value, and writes go
      // to the same target.
      get { return HasFormulaColumn ? Formula : Value; }
      set
      {
        if (HasFormulaColumn)
        {
          Formula = value;
        }
        else
        {
          Value = value;
        }
      }
    }
    /// <summary>
    /// Editable or not value or formula. Just return the formula_editable flag only if it has one
    /// </summary>
    public bool ValueOrFormula_Editable
    {
      get { return HasFormulaColumn ? Formula_Editable : Value_Editable; }
    }
    /// <summary>
    /// Override or not value or formula. Just return the formula_override flag only if it has one
    /// </summary>
    public bool ValueOrFormula_Override
    {
      get { return HasFormulaColumn ? Formula_Override : Value_Override; }
    }
    #endregion

    #region Others
    public virtual BitmapImage Image => null;

    virtual public ModelRefreshPropertyStatus PropertyStatus => default(ModelRefreshPropertyStatus);

    public ObservableCollection<string> UnitsList
    {
      get
      {
        ObservableCollection<string> items = new ObservableCollection<string>();
        // Only configuration tables offer units, so other row types get an empty list.
        if (!Utils.CommonUtilities.IsConfigTable(m_row_type))
        {
          return items;
        }

        LcTkTableDef tableDef = LcTkConfigManager.Instance.GetTableDef(m_row_type);
        if (null == tableDef || String.IsNullOrEmpty(m_column_name))
        {
          return items;
        }

        Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition varDef = tableDef.GetColumnRef(m_column_name);
        if (null == varDef)
        {
          return items;
        }

        Autodesk.Pelvotor.Api.Interop.LcUConstWCharPtrVector names = new Autodesk.Pelvotor.Api.Interop.LcUConstWCharPtrVector();
        Autodesk.Pelvotor.Api.Interop.LcTkUnit.GetFullNameUnitStrings(names, LcTkConfigManager.Instance.UnitsSystem, varDef.UnitsGroup, false);

        for (int i = 0; i < names.Size(); i++)
        {
          items.Add(names.ItemAt(i));
        }

        // The unit strings may not include the dimensionless unit, so add it when it is missing
        string dimensionless = string.Empty;
        // The dimensionless unit is taken as the default TakeoffUnits value and is put first in
        // the list.
        bool bNotNull = Autodesk.Pelvotor.Api.Interop.LcTkUnit.GetFullNameByUnit(default(TakeoffUnits), out dimensionless);
        if (bNotNull && !items.Contains(dimensionless))   // only add it when it does not exist
          items.Insert(0, dimensionless);

        //add current value if it is not the common - this way current value will be always listed and selected
        //for example: we create a markup without units i.e. dimensionless and use inches as system unit. 
        //While we place dropdown, we see the current value -  Dimensionless, which is not included in inches
        //collection and hence it won't be placed in the dropdown. The solution is to check the value of the cell
        //and add it to the collection it in addition.
        TakeoffUnits units = (TakeoffUnits)Units;
        string abbreviation = string.Empty;
        bool bOK = Autodesk.Pelvotor.Api.Interop.LcTkUnit.GetFullNameByUnit(units, out abbreviation);
        if (bOK && !items.Contains(abbreviation))   // only add it when it does not exist
        {
          items.Add(abbreviation);
        }

        return items;
      }
    }


    #endregion
    #region Cell Clicking - Synchronise selection of models in Viewpoint with rows in takeoff summary 
    public virtual void ExecuteClickCommand()
    {
      // Object and Name cells drive selection; every other column can only select a saved
      // viewpoint.
      if (m_column_name.Equals("Object") || m_column_name.Equals("Name"))
      {
        var tkTableEnumType = WorkbookGridTableBuilder.GetRowType(m_row);

        List<DataRow> selectedDataRows = new() { m_row };
        if (TakeoffUtilities.IsBelongToObjectPane(tkTableEnumType))
        {
          // The row must carry a numeric configuration ID; long.Parse throws if that column is
          // empty or not a number.
          long id = long.Parse(m_row[Autodesk.Pelvotor.Api.Interop.LcTkUtility.ConfigTableIDColumnName].ToString());
          var objectId = TakeoffUtilities.GetReferencedObjectId(tkTableEnumType, id);
          bool isRowHasMarkup = DatabaseUtilities.IsTableContainsValue(LcTkTableEnum.Markup, Autodesk.Pelvotor.Api.Interop.LcTkUtility.MarkupTableObjectIdColumnName, (long)objectId);
          // Object rows that have a 2D markup select the markup and return early, so the model
          // items are not selected as well.
          if (isRowHasMarkup)
          {
            SelectMarkups.Execute(selectedDataRows, tkTableEnumType);

            // Delay action to be performed after the viewer is active again 
            m_delay_action = new Takeoff2D.DelayAction(() =>
            {
              Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
            }, 1);
            return;
          }
        }

        // Code here only is execute when click on sheet, view or space name, or object name without 2D markup.
        using (var transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Transaction_Select_Model_Items")))
        {
          SelectModelItems.UpdateModelItemsSelection(selectedDataRows, tkTableEnumType);
          transaction.Commit();
        }
      }
      else
      {
        string colName = m_column_name;
        if (colName.Equals(WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString()) &&
            m_row.Table.Columns.Contains("SavedViewpointId") &&
            Guid.TryParse(m_row["SavedViewpointId"].ToString(), out var savedViewpointId))
        {
          QuantityTakeOff.TakeoffSavedViewpointsManager.SelectSavedViewpoint(savedViewpointId);
        } 
      }
    }

    public virtual bool CanExecuteClickCommand()
    {
      if (m_column_name.Equals("Object") || m_column_name.Equals("Name"))
      {
        // The Hyperlink column must hold an integer; int.Parse throws on DBNull or text.
        int mdlRefHypType = int.Parse(m_row[WorkbookGridTableBuilder.ExtensionField.Hyperlink.ToString()].ToString());
        if ((WorkbookGridTableBuilder.HyperlinkType)mdlRefHypType == WorkbookGridTableBuilder.HyperlinkType.Enabled)
        {
          List<DataRow> selectedDataRows = new() { m_row };
          var tkTableEnumType = WorkbookGridTableBuilder.GetRowType(m_row);
          if (TakeoffUtilities.IsBelongToObjectPane(tkTableEnumType))
          {
            // First check whether it's possible to selected markups for object name
            // , if this is not possible check whether it's possible to select model items.
            return SelectMarkups.CanExecute(selectedDataRows, tkTableEnumType)
              || SelectModelItems.CanExecute(selectedDataRows, tkTableEnumType);
          }
          else
          {
            return SelectModelItems.CanExecute(selectedDataRows, tkTableEnumType);
          }
        }
      }
      else
      {
        if (m_column_name.Equals(WorkbookGridTableBuilder.ExtensionField.SavedViewpointImage.ToString()) &&
            m_row.Table.Columns.Contains("SavedViewpointId") &&
            Guid.TryParse(m_row["SavedViewpointId"].ToString(), out var savedViewpointId))
        {
          return true;
        }
      }
      return false;
    }

    #region Command Binding Property
    public Microsoft.Practices.Prism.Commands.DelegateCommand<object> ClickCommand
    {
      get
      {
        // The command is created once and then reused, so every binding shares the same instance.
        m_click_command ??= new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(
                 p =>
                 {
                   ExecuteClickCommand();
                 },
                 p =>
                 {
                   return CanExecuteClickCommand();
                 }
                 );
        return m_click_command;
      }
    }

    private Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_click_command;

    #endregion

    private DelayAction m_delay_action = null;
    #endregion
    #region Database methods to Set value and formula, set and get units
    public virtual void ClearValueOrFormula()
    {
      // An empty string is written, not null, so a formula cell gets an empty formula rather than
      // DBNull.
      ValueOrFormulaForEditing = string.Empty;
    }

    #endregion

    #region Get Changed Infomation

    /// <summary>
    /// Get Changed Information
    /// </summary>
    public virtual void GetChangedInfo(out string originalString, out string newString, out string differenceString)
    {
      string nullStr = null;
      differenceString = null;
      originalString = newString = nullStr;
    }
    #endregion
    #endregion



    #region Private Methods
    #region Get/Set Value Methods
    protected object GetColumnValue(string columnName)
    {
      return m_row[columnName];
    }
    protected object TryGetColumnValue(string columnName)
    {
      // A missing column reads as DBNull, matching a stored empty value, so callers can handle
      // both the same way.
      return m_row.Table.Columns.Contains(columnName) ? m_row[columnName] : DBNull.Value;
    }
    /// <summary>
    /// Place a value or units string into the database, or as a temp value while the end user is editing (so it doesn't actually hit the database yet 
    /// and cause event handleing to blow up because the formula is no longer consistent.
    /// END USER CHANGE EVENT
    /// </summary> 
    protected void SetColumnValue(string columnName, object value, EditField editField = EditField.EditOther)
    {
      // A null value is stored as DBNull because a DataRow column cannot hold null; this also
      // makes ValueForViewing show an empty cell for it.
      object new_value = value == null ? DBNull.Value : value;

      m_row.BeginEdit();

      if (editField == EditField.EditValue || editField == EditField.EditUnits)
      {
        // For value or units edits, a clone of this cell is written into the cell's own column,
        // holding the pending value and units as temp fields, so the grid can show and sort by the
        // edit before the row is consistent.
        BaseCell custom_row = this.Clone();
        switch (editField)
        {
          case EditField.EditValue:
            custom_row.TempValue = new_value;
            custom_row.TempUnits = Units;
            break;
          case EditField.EditUnits:
            custom_row.TempValue = Value;
            custom_row.TempUnits = new_value;
            break;
        }
        // TempError is taken from the clone's Error as it stands now, so the pending edit does not
        // change the error flag used for sorting until Refresh reassigns the temp properties.
        custom_row.TempError = custom_row.Error; // don't want to trigger errors until everything is set and Refresh is called
        // This write and the write to columnName below share one BeginEdit/EndEdit pair, so row
        // change events fire once for both rather than once per write.
        m_row[m_column_name] = custom_row;
      }

      // Writing the real column last means the row ends the edit holding both the cell object and
      // the new raw value.
      m_row[columnName] = new_value;
      m_row.EndEdit();
    }

    #region try
    protected void TrySetColumnValue(string columnName, object value)
    {
      // if the client validates the column name before (alike Value_Editable cases)
      // then it's not necessary to check additionally whether the column exists
      if (m_row.Table.Columns.Contains(columnName))
      {
        SetColumnValue(columnName, value);
      }
    }
    #endregion
    #endregion

    #region Get calculation's column's presentation

    #region Get calculation's column's different values
    /// <summary>
    /// get presentation string of calculation/finish area's columns's different values
    /// </summary>
    protected static string GetCalculationCellValueDifference(bool isUnitsOverride, bool isFormulaOverride, string originalValue, string overrideValue, int originalUnits, int overrideUnits, string abbrevOverrideUnits)
    {
      string differenceString = String.Empty;
      double origin = 0.0;
      double over = 0.0;
      double originOut = 0.0;
      double diff = 0.0;

      // Despite its name, over holds the parsed original value and originOut holds the override
      // value; text that does not parse reads as 0.
      double.TryParse(originalValue, out over);
      double.TryParse(overrideValue, out originOut);

      if (isUnitsOverride)
      {
        differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Units_Changed");
        // The original value is first converted into the override units, for example 1 in original
        // units converted as 1000 in the override units against an override of 1200 gives a
        // difference of 200.
        if (Autodesk.Pelvotor.Api.Interop.LcTkUnit.Convert(over, (TakeoffUnits)originalUnits, (TakeoffUnits)overrideUnits, ref origin))
        {
          diff = Math.Abs(origin - originOut);
          differenceString = diff.ToString();
        }
        else if (isFormulaOverride)
        {
          differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Units_Formula_Changed");
        }
      }
      else
      {
        diff = Math.Abs(over - originOut);
        // Differences below 0.001 count as equal, so a formula change that leaves the value the
        // same shows as "formula changed" rather than 0.
        if (Math.Abs(diff) < m_display_precision)
        {
          differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Formula_Changed");
        }
        else
        {
          differenceString = diff.ToString();
        }
      }
      return differenceString;
    }
    /// <summary>
    /// get presentation string of input's columns's different values
    /// </summary>
    protected static string GetInputCellValueDifference(bool isUnitsOverride, bool isValueOverride, string originalValue, string overrideValue, int originalUnits, int overrideUnits, string abbrevOverrideUnits)
    {
      string differenceString = String.Empty;
      double origin = 0.0;
      double over = 0.0;
      double originOut = 0.0;
      double diff = 0.0;

      double.TryParse(originalValue, out over);
      double.TryParse(overrideValue, out originOut);

      if (isUnitsOverride)
      {
        differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Units_Changed");
        if (Autodesk.Pelvotor.Api.Interop.LcTkUnit.Convert(over, (TakeoffUnits)originalUnits, (TakeoffUnits)overrideUnits, ref origin))
        {
          diff = Math.Abs(origin - originOut);
          differenceString = diff.ToString();
        }
        else if (isValueOverride)
        {
          differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Units_Value_Changed");
        }
      }
      else
      {
        diff = Math.Abs(over - originOut);
        // Input cells have no precision threshold, so a tiny difference still shows as a number.
        differenceString = diff.ToString();
      }
      return differenceString;
    }

    #endregion
    #endregion
    #region Presentation Formatting/Style

    protected static string GetCellFromattedValue(string value, int units, string abbrev_units)
    {
      // An empty value shows as a zero with its units, for example "0.000 m", rather than as an
      // empty cell.
      if (String.IsNullOrEmpty(value))
      {
        if (units == 303105)
          value = String.Format("{0:#,##0.00; -#,##0.00; 0.00}", 0) + " " + abbrev_units;   // 2 decimal places
        else
          value = String.Format("{0:#,##0.000; -#,##0.000; 0.000}", 0) + " " + abbrev_units;   // 3 decimal places
      }
      else
      {
        double result;
        // Text that does not parse as a number is returned unchanged, with no units added.
        if (double.TryParse(value, out result))
        {
          if (units == 303105)
            value = String.Format("{0:#,##0.00; -#,##0.00; 0.00}", result) + " " + abbrev_units;   // 2 decimal places
          else
            value = String.Format("{0:#,##0.000; -#,##0.000; 0.000}", result) + " " + abbrev_units;   // 3 decimal places
        }
      }
      return value;
    }

    #endregion

    #endregion

    public enum EditField
    {
      EditValue,
      EditUnits,
      EditOther
    }
  }
}
