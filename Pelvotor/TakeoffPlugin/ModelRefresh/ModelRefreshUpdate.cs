/*
 * Applies model-refresh results to takeoff rows. It clears user overrides on variables, copies
 * changed model values and units into the variables' original value and units, and marks cells and
 * objects Same again. The row-level overloads load a row's variable collection and call the
 * per-variable overloads. They write the whole collection back with UpdateVariables only when
 * something changed. The grid commands UpdateDataCell and RemoveOverrides run inside a database
 * transaction with progress, commit unless the user cancels, and then reload. CanUpdateDataCell
 * and CanRemoveOverrides decide whether those commands apply to a selection.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh
{
    public class ModelRefreshUpdate
    {
        /// <summary>
        /// Fetched again from the main document on every access; nothing is cached.
        /// </summary>
        private static DocumentTakeoff DocTakeoff
        {
            get
            {
                return DocumentExtensions.GetTakeoff(Application.MainDocument);
            }
        }

        /// <summary>
        /// Returns false and leaves the variable untouched when it is not overridden. For an input
        /// it clears the value to None unless the value is fixed; otherwise it clears the formula
        /// unless the formula is fixed; in both cases it nulls the units unless the units are
        /// fixed. It returns true for any overridden variable, even when every part is fixed and
        /// nothing was cleared. Changes are only in memory; the caller must persist them.
        /// </summary>
        public static bool ResetOverrideCell(TakeoffVariable variable)
        {
            if (variable.IsOverridden)
            {
                if (Purpose.Input == variable.Definition.Purpose)
                {
                    if (!variable.Definition.HasFixedValue)
                    {
                        variable.Value = VariantData.FromNone();
                    }
                    if (!variable.Definition.HasFixedUnits)
                    {
                        variable.SetUnitsToNull();
                    }
                }
                else
                {
                    if (!variable.Definition.HasFixedFormula)
                    {
                        variable.Formula = null;
                    }
                    if (!variable.Definition.HasFixedUnits)
                    {
                        variable.SetUnitsToNull();
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Looks up the variable whose name matches the column in the row's collection and resets
        /// it. The whole collection is written back only when the reset reported true.
        /// </summary>
        public static bool ResetOverrideCell(long rowId, string columnName)
        {
            var variableCollection = DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.SelectVariables(rowId);
            var columnIndex = variableCollection.Find(columnName);
            var variable = variableCollection.GetItem(columnIndex);
            var isUpdate = ResetOverrideCell(variable);
            if (isUpdate)
            {
                DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateVariables(rowId , variableCollection);
            }
            return isUpdate;
        }
        /// <summary>
        /// Resets every variable in the row, inputs and non-inputs alike, then writes the
        /// collection back once if any reset reported true.
        /// </summary>
        public static bool ResetOverrideCell(long rowId)
        {
            var variableCollection = DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.SelectVariables(rowId);
            var isUpdated = false;
            foreach(var variable in variableCollection)
            {
                if (ResetOverrideCell(variable))
                {
                    isUpdated = true;
                }
            }
            if (isUpdated)
            {
                DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateVariables(rowId, variableCollection);
            }
            return isUpdated;
        }
        /// <summary>
        /// A null compare, such as when the model item is gone, or a Same status returns false.
        /// PropertyStatus is a flag set: the Value bit copies the model value unless the value is
        /// fixed, and the Unit bit copies the model units unless the units are fixed. For example,
        /// Value|Unit with fixed units copies only the value and still returns true. The variable's
        /// own PropertyStatus is left for callers to set.
        /// </summary>
        public static bool UpdateChangeCell(TakeoffVariable variable, TakeoffVariableCompare compare)
        {
            if (compare != null && compare.PropertyStatus != ModelRefreshPropertyStatus.Same)
            {
                if ((compare.PropertyStatus & ModelRefreshPropertyStatus.Value) != 0 && !variable.Definition.HasFixedValue)
                {
                    variable.SetOriginalValue(compare.ModelObjectValue);
                }
                if ((compare.PropertyStatus & ModelRefreshPropertyStatus.Unit) != 0 && !variable.Definition.HasFixedUnits)
                {
                    variable.OriginalUnits = compare.ModelObjectUnits;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Handles a single cell. After a successful update it marks this variable Same, then looks
        /// for any input variable in the row that is still not Same. Only when none remain is the
        /// takeoff object itself marked Same. The collection is then persisted.
        /// </summary>
        public static bool UpdateChangeCell(long rowId, string columnName)
        {
            var variableCollection = TakeoffVariableCompareUtillity.GetTakeoffVariableCollection(rowId);
            var variable = TakeoffVariableCompareUtillity.GetTakeoffVariable(variableCollection, columnName);
            var variableCompare = TakeoffVariableCompareUtillity.GetTakeoffVariableCompare(rowId, columnName, variable);
            var isUpdated = UpdateChangeCell(variable, variableCompare);
            if (isUpdated)
            {
                // Set before the scan so that the scan counts this cell as already resolved.
                variable.PropertyStatus = ModelRefreshPropertyStatus.Same;
                var allInputCellIsSame = true;
                foreach (var inputVariable in variableCollection)
                {

                    if (inputVariable.Definition.Purpose == Purpose.Input && inputVariable.PropertyStatus != ModelRefreshPropertyStatus.Same)
                    {
                        allInputCellIsSame = false;
                        break;
                    }
                }
                if (allInputCellIsSame)
                {
                    ModelRefresh.UpdateTakeoffObjectStatus(rowId, ModelRefreshStatus.Same);
                }
                DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateVariables(rowId, variableCollection);
            }
            return isUpdated;
        }
        /// <summary>
        /// Compares the whole row with the model in one pass and applies changes only to input
        /// variables. If any were applied, the object is marked Same without a further scan,
        /// because every input has just been processed.
        /// </summary>
        public static bool UpdateChangeCell(long rowId)
        {
            var variableCollection = DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.SelectVariables(rowId);
            var variablaCollectionCompare = TakeoffVariableCompareUtillity.GetTakeoffVariableCollectionCompare(rowId, variableCollection);
            var isUpdated = false;
            foreach (var variable in variableCollection)
            {
                if(variable.Definition.Purpose == Purpose.Input)
                {
                    // GetVariableCompare returns null for a name that has no entry, for example
                    // when the model item was deleted and the compare list stayed empty.
                    // UpdateChangeCell then returns false.
                    if (UpdateChangeCell(variable, variablaCollectionCompare.GetVariableCompare(variable.Definition.Name)))
                    {
                        isUpdated = true;
                        variable.PropertyStatus = ModelRefreshPropertyStatus.Same;
                    }
                }
            }
            if (isUpdated)
            {
                ModelRefresh.UpdateTakeoffObjectStatus(rowId, ModelRefreshStatus.Same);
                DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateVariables(rowId, variableCollection);
            }
            return isUpdated;
        }

        /// <summary>
        /// Returns true at the first non-null selected cell that meets two conditions: the row's
        /// takeoff SheetId column is not DBNull and equals the column named by the current active
        /// sheet id, and the cell's PropertyStatus is not Same. An empty selection returns false.
        /// </summary>
        public static bool CanUpdateDataCell(SelectedCellsInfo SelectedDataCells)
        {
            var takeoffSheetId = DocTakeoff.Objects.SheetId.Name;
            var currentSheetId = WorkbookGridTableBuilder.ExtensionField.CurrentActiveSheetId.ToString();
            foreach (var SelectedCell in SelectedDataCells.Cells)
            {
                if (null != SelectedCell)
                {
                    var cell = (BaseCell)SelectedCell.Row[SelectedCell.Column];
                    // The DBNull test comes first, so rows with no sheet value are skipped before
                    // they are compared.
                    if (!(SelectedCell.Row[takeoffSheetId] is DBNull) && SelectedCell.Row[takeoffSheetId].Equals(SelectedCell.Row[currentSheetId]))
                    {
                        if(cell.PropertyStatus != ModelRefreshPropertyStatus.Same)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// For each selected cell on the current sheet whose status is not Same, an overridden cell
        /// goes through UpdateOverrideAndChangedCell, which resets and then updates. Other cells go
        /// through UpdateChangeCell. Each call persists its own row inside the shared transaction.
        /// </summary>
        public static void UpdateDataCell(SelectedCellsInfo SelectedDataCells)
        {
            string title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Workbook_Update_Data_Cell_ToolTip");
            using (ProgressHelper.BeginProgress(title, title, true))
            {
                DatabaseUtilities.DBExecute((connection) =>
                {
                    using (ProgressDisposable progress = ProgressHelper.BeginProgress(title, title, false))
                    {
                        using (var subProgress = ProgressHelper.BeginSubProgress(progress.Progress, 1, null))
                        {
                            var selectedCellCount = SelectedDataCells.Cells.Count;
                            var tempCellCount = 0;
                            var userCanceled = false;
                            foreach (var currentCell in SelectedDataCells.Cells)
                            {
                                tempCellCount++;
                                var cell = (BaseCell)currentCell.Row[currentCell.Column];
                                if (!(currentCell.Row[DocTakeoff.Objects.SheetId.Name] is DBNull))
                                {
                                    if (currentCell.Row[DocTakeoff.Objects.SheetId.Name].Equals(currentCell.Row[WorkbookGridTableBuilder.ExtensionField.CurrentActiveSheetId.ToString()]))
                                    {
                                        if (cell.PropertyStatus != ModelRefreshPropertyStatus.Same)
                                        {
                                            if(cell.ValueOrFormula_Override || cell.Units_Override)
                                            {
                                                // The row id is read from the takeoff RowId column
                                                // and unboxed as long, so that column must hold a
                                                // long.
                                                UpdateOverrideAndChangedCell((long)currentCell.Row[DocTakeoff.Objects.RowId.Name], currentCell.Column);
                                            }
                                            else
                                            {
                                                UpdateChangeCell((long)currentCell.Row[DocTakeoff.Objects.RowId.Name], currentCell.Column);
                                            }
                                        }
                                        // Reports the fraction of the selection visited so far;
                                        // the third of four cells reports 0.75.
                                        subProgress.SubProgress.Update((double)tempCellCount / ((double)selectedCellCount));
                                        if (subProgress.SubProgress.IsCanceled)
                                        {
                                            userCanceled = true;
                                            break;                                            
                                        }
                                    }
                                }
                            }
                            // Rollback discards every row written during this run, not only the
                            // cell being processed when the user cancelled.
                            return userCanceled ? EndTransactionType.Rollback : EndTransactionType.Commit;
                        }
                    }
                }, title, DatabaseChangedAction.Reload);
            }
        }
        /// <summary>
        /// True if any non-null selected cell has a value/formula or units override. Unlike
        /// CanUpdateDataCell, it does not check the sheet.
        /// </summary>
        public static bool CanRemoveOverrides(SelectedCellsInfo SelectedDataCells)
        {
            foreach (var selectedCell in SelectedDataCells.Cells)
            {
                if (null != selectedCell)
                {
                    var cell = (BaseCell)selectedCell.Row[selectedCell.Column];
                    if (cell.ValueOrFormula_Override || cell.Units_Override)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Clears overrides through the grid cell objects rather than through ResetOverrideCell. It
        /// assigns DBNull to the editable value or formula and to the units, then commits or rolls
        /// back like UpdateDataCell.
        /// </summary>
        public static void RemoveOverrides(SelectedCellsInfo SelectedDataCells)
        {
            string title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Workbook_Reset_Data_Cell_ToolTip");
            using (ProgressHelper.BeginProgress(title, title, true))
            {
                DatabaseUtilities.DBExecute((connection) =>
                {
                    using (ProgressDisposable progress = ProgressHelper.BeginProgress(title, title, false))
                    {
                        using (var subProgress = ProgressHelper.BeginSubProgress(progress.Progress, 1, null))
                        {
                            var selectedCellCount = SelectedDataCells.Cells.Count;
                            var tempCellCount = 0;
                            var userCanceled = false;
                            foreach (var currentCell in SelectedDataCells.Cells)
                            {
                                tempCellCount++;
                                var cell = (BaseCell)currentCell.Row[currentCell.Column];
                                if (cell.ValueOrFormula_Override)
                                {
                                    cell.ValueOrFormulaForEditing = DBNull.Value;
                                }
                                // Units are cleared only when the cell has a units column as well
                                // as a units override.
                                if(cell.HasUnitsColumn && cell.Units_Override)
                                {
                                    cell.Units = DBNull.Value;
                                }

                                subProgress.SubProgress.Update((double)tempCellCount / ((double)selectedCellCount));
                                if (subProgress.SubProgress.IsCanceled)
                                {
                                    userCanceled = true;
                                    break;                                     
                                }
                            }
                            return userCanceled ? EndTransactionType.Rollback : EndTransactionType.Commit;
                        }
                    }
                }, title, DatabaseChangedAction.Reload);
            }
        }
        /// <summary>
        /// Only resets overrides and returns ResetOverrideCell's result.
        /// </summary>
        public static bool ResetOverrideAndChangedCell(TakeoffVariable variable, TakeoffVariableCompare compare)
        {
            return ResetOverrideCell(variable);
        }
        /// <summary>
        /// Delegates to the row and column reset, which persists the row when the reset reported
        /// true.
        /// </summary>
        public static bool ResetOverrideAndChangedCell(long rowId, string columnName)
        {
            return ResetOverrideCell(rowId , columnName);
        }
        /// <summary>
        /// Delegates to the whole-row reset.
        /// </summary>
        public static bool ResetOverrideAndChangedCell(long rowId)
        {
            return ResetOverrideCell(rowId);
        }
        public static bool UpdateOverrideAndChangedCell(TakeoffVariable variable,TakeoffVariableCompare compare)
        {
            // Note:must reset overrided value at first, then update changed value, because for input variable, after reset value, its units will be reset too 
            var isUpdate = ResetOverrideCell(variable);
            // Both steps always run; the result is true when either one did something.
            if (UpdateChangeCell(variable, compare))
            {
                isUpdate = true;
            }
            return isUpdate;
        }
        /// <summary>
        /// Like the single-cell UpdateChangeCell, but the row is also persisted when only the reset
        /// did something. The cell and object statuses change only when a model change was applied.
        /// </summary>
        public static bool UpdateOverrideAndChangedCell(long rowId , string columnName)
        {
            var variableCollection = TakeoffVariableCompareUtillity.GetTakeoffVariableCollection(rowId);
            var variable = TakeoffVariableCompareUtillity.GetTakeoffVariable(variableCollection, columnName);
            var variableCompare = TakeoffVariableCompareUtillity.GetTakeoffVariableCompare(rowId, columnName, variable);
            // Note:must reset overrided value at first, then update changed value, because for input variable, after reset value, its units will be reset too 
            var isResetOverride = ResetOverrideCell(variable);
            var isUpdateChanged = UpdateChangeCell(variable, variableCompare);
            if (isResetOverride || isUpdateChanged)
            {
                if (isUpdateChanged)
                {
                    variable.PropertyStatus = ModelRefreshPropertyStatus.Same;
                    var allInputCellIsSame = true;
                    foreach (var inputVariable in variableCollection)
                    {
                        if (inputVariable.Definition.Purpose == Purpose.Input && inputVariable.PropertyStatus != ModelRefreshPropertyStatus.Same)
                        {
                            allInputCellIsSame = false;
                            break;
                        }
                    }
                    if (allInputCellIsSame)
                    {
                        ModelRefresh.UpdateTakeoffObjectStatus(rowId, ModelRefreshStatus.Same);
                    }
                }
                DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateVariables(rowId, variableCollection);
            }
            return isResetOverride || isUpdateChanged;
        }
        /// <summary>
        /// Builds the comparison for the whole row, then resets every variable and applies model
        /// changes only to input variables.
        /// </summary>
        public static bool UpdateOverrideAndChangedCell(long rowId)
        {
            var variableCollection = DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.SelectVariables(rowId);
            var variablaCollectionCompare = TakeoffVariableCompareUtillity.GetTakeoffVariableCollectionCompare(rowId, variableCollection);
            var isResetOverride = false;
            var isUpdateChanged = false;
            // Note:must reset overrided value at first, then update changed value, because for input variable, after reset value, its units will be reset too
            foreach (var variable in variableCollection)
            {
                if (ResetOverrideCell(variable))
                { 
                    isResetOverride = true; 
                }
                if (variable.Definition.Purpose == Purpose.Input)
                {
                    if(UpdateChangeCell(variable, variablaCollectionCompare.GetVariableCompare(variable.Definition.Name)))
                    {
                        variable.PropertyStatus = ModelRefreshPropertyStatus.Same;
                        isUpdateChanged = true; 
                    }
                }
            }
            if (isUpdateChanged || isResetOverride)
            {
                if(isUpdateChanged)
                {
                    // The object is marked Same only when a model change was applied; a reset
                    // alone leaves the object's status as it was.
                    ModelRefresh.UpdateTakeoffObjectStatus(rowId, ModelRefreshStatus.Same);
                }
                DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateVariables(rowId, variableCollection);
            }
            return isUpdateChanged || isResetOverride;
        }
    }
}
