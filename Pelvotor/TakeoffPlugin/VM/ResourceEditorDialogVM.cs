/*
 * View model for the modal resource editor dialog, which wraps one lazily created ResourceEditorVM
 * and acts on it when the dialog is accepted or cancelled. In edit mode, accepting writes the
 * editor's mapped columns and editable variable formulas and units to the existing resource row,
 * but only if there are pending changes. In new-resource mode, accepting adds a resource row,
 * builds step resources from the current takeoff selection inside the same DBExecute delegate, and
 * then replaces the selection with just those step resources. GetFields supplies the
 * column-to-value dictionary for both paths, and both the new-resource accept and the cancel clear
 * the editor's EntityId.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class ResourceEditorDialogVM : BaseVM, IModalAcceptCancelVM
    {
        /// <summary>
        /// The flag is fixed for the dialog's lifetime and chooses both the accept button title and
        /// the branch that OnDialogAccepted takes.
        /// </summary>
        public ResourceEditorDialogVM(bool isEditExistingResource) :
            base("ResourceEditorDialogVM")
        {
            m_is_edit_existing_resource = isEditExistingResource;
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
        }

        private ResourceEditorVM m_resource_editor_vm;
        /// <summary>
        /// The editor is created on first access and reused afterwards, so GetFields,
        /// OnDialogAccepted and OnDialogCancelled all act on the same instance.
        /// </summary>
        public ResourceEditorVM ResourceEditorVM
        {
            get
            {
                if (null == m_resource_editor_vm)
                {
                    m_resource_editor_vm = new ResourceEditorVM();
                }

                return m_resource_editor_vm;
            }
        }

        private bool m_is_edit_existing_resource;

        public string AcceptButtonTitle
        {
            get
            {
                if (m_is_edit_existing_resource)
                {
                    return Application.Resources.TryGetString("TakeoffPlugin_Resource_Editor_Dialog_Accecpt_Button_Title_When_Edit_Master_Resource");
                }
                else
                {
                    return Application.Resources.TryGetString("TakeoffPlugin_Resource_Editor_Dialog_Accecpt_Button_Title_When_Use_New_Master_Resource");
                }
            }
        }

        /// <summary>
        /// The takeoff is looked up from the main document on every access rather than cached.
        /// </summary>
        private DocumentTakeoff DocTakeoff
        {
            get
            {
                return DocumentExtensions.GetTakeoff(Application.MainDocument);
            }
        }

        /// <summary>
        /// The edit branch reads EntityId.Value, so EntityId must already hold a value when there
        /// are pending changes; Nullable.Value throws InvalidOperationException otherwise.
        /// </summary>
        public void OnDialogAccepted(object param)
        {
            if (m_is_edit_existing_resource)
            {
                if (ResourceEditorVM.HasPendingChanges)
                {
                    // Fields are collected inside the delegate, and the delegate always returns
                    // Commit after the single update.
                    DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection)
                    {
                        var fields = this.GetFields();
                        DatabaseUtilities.UpdateEntity(connection, LcTkTableEnum.eRESOURCES, ResourceEditorVM.EntityId.Value, fields);
                        return EndTransactionType.Commit;
                    },Application.Resources.TryGetString("TakeoffPlugin_Item_Catalog_VM_Edit_Master_Resource_ToolTip"));
                }
            }
            else
            {
                // The list is declared outside the delegate because its count after DBExecute
                // returns decides whether the selection is refilled at the end.
                List<long> new_step_resource_ids = new List<long>();
                string message = Application.Resources.TryGetString("TakeoffPlugin_Item_Catalog_VM_Use_New_Master_Resource_ToolTip");

                // This flag becomes true only when a resource row was added but no step resources
                // were created, which makes the delegate return Rollback instead of Commit.
                bool isCancled = false;
                using (ProgressHelper.BeginProgress(message, message, isForTheTaskBar: true))
                {
                    DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection)
                    {
                        var fields = this.GetFields();

                        var newResourceId = DatabaseUtilities.AddEntity(connection, LcTkTableEnum.eRESOURCES, fields);
                        // If AddEntity returns 0 or less, isCancled stays false, so the selection
                        // is still cleared and the delegate returns Commit even though no step
                        // resources exist.
                        if (newResourceId > 0)
                        {
                            // The master id passed on is read from GetLastInsertRowId, not taken
                            // from AddEntity's return value.
                            long newMasterResourceId = CommonUtilities.GetLastInsertRowId();
                            var new_master_resources = new List<long>();
                            new_master_resources.Add(newMasterResourceId);
                            // These two locals only receive the out values of
                            // CreateStepResourceBaseOnTakeoffSelection, and nothing reads them
                            // afterwards.
                            LcTkTableEnum baseResourceType = (LcTkTableEnum)(-1);
                            long baseResourceId = 0;
                            using (var progress = ProgressHelper.BeginProgress(message, message, false))
                            {
                                using (ProgressHelper.BeginSubProgress(progress.Progress, 1, null))
                                {
                                    new_step_resource_ids = CommonUtilities.CreateStepResourceBaseOnTakeoffSelection(connection, new_master_resources, out baseResourceType, out baseResourceId, null);
                                }
                            }
                            if (new_step_resource_ids.Count == 0)
                            {
                                isCancled = true;
                            }
                        }

                        if(!isCancled)
                        {
                            // The selection is emptied inside the delegate, within PerformEdit,
                            // before the transaction ends.
                            var takeoff_selection = DocTakeoff.CurrentSelection;
                            using (TakeoffSelectionHelper.PerformEdit(takeoff_selection))
                            {
                                takeoff_selection.ItemGroups.Clear();
                                takeoff_selection.Items.Clear();
                                takeoff_selection.StepResources.Clear();
                                takeoff_selection.Steps.Clear();
                            }
                        }

                        if(isCancled)
                        {
                            return EndTransactionType.Rollback;
                        }
                        else
                        {
                            return EndTransactionType.Commit;
                        }

                    }, Application.Resources.TryGetString("TakeoffPlugin_Item_Catalog_VM_Use_New_Master_Resource_ToolTip"));
                }

                // After DBExecute returns, the selection is cleared once more and filled with only
                // the new step resources between BeginEdit and EndEdit; an empty list leaves the
                // selection as the delegate left it.
                if(new_step_resource_ids.Count > 0)
                {
                    DocTakeoff.CurrentSelection.BeginEdit();
                    DocTakeoff.CurrentSelection.ItemGroups.Clear();
                    DocTakeoff.CurrentSelection.Items.Clear();
                    DocTakeoff.CurrentSelection.Steps.Clear();
                    DocTakeoff.CurrentSelection.StepResources.Clear();
                    DocTakeoff.CurrentSelection.StepResources.AddRange(new_step_resource_ids);
                    DocTakeoff.CurrentSelection.EndEdit();
                }

                // Only the new-resource path resets EntityId on accept, which matches what
                // OnDialogCancelled does.
                ResourceEditorVM.EntityId = null;
            }
        }

        /// <summary>
        /// Keys are database column names. For example, the map entry "Name" maps to
        /// ConfigTableNameColumnName, with EntityRow["Name"].ToString() as its value.
        /// Dictionary.Add throws ArgumentException if two entries produce the same column.
        /// </summary>
        private Dictionary<string, string> GetFields()
        {
            var fields = new Dictionary<string, string>();
            foreach (var pair in this.ResourceEditorVM.ColumnNameMap)
            {
                var actualColumn = pair.Key;
                var dbColumn = pair.Value;

                fields.Add(dbColumn, ResourceEditorVM.EntityRow[actualColumn].ToString());
            }

            TakeoffTable baseResourceTable = DocTakeoff.GetTakeoffTable(LcTkTableEnum.eRESOURCES);
            TakeoffVariableDefinitionCollection variables = baseResourceTable.Variables;

            foreach (DataRow row in this.ResourceEditorVM.VariableTable.Rows)
            {
                // Definitions are matched by exact, case-sensitive string equality on the variable
                // name, and the loop stops at the first match.
                var varName = row[EntityEditorBaseVM.VariableTableColumns.Variable_Name.ToString()].ToString();
                TakeoffVariableDefinition var = null;
                foreach(var d in variables)
                {
                    if(d.Name.Equals(varName))
                    {
                        var = d;
                        break;
                    }
                }
                // bool.Parse accepts only "True" or "False" (case-insensitive) and throws
                // FormatException for any other text in these cells.
                var formulaEditable = bool.Parse(row[EntityEditorBaseVM.VariableTableColumns.Formula_Editable.ToString()].ToString());
                var unitEditable = bool.Parse(row[EntityEditorBaseVM.VariableTableColumns.Units_Editable.ToString()].ToString());

                if (formulaEditable)
                {
                    string validatedFormulaString = null;
                    string formulaEngineFormulaString = null;
                    string formula = row[EntityEditorBaseVM.VariableTableColumns.Formula.ToString()].ToString();
                    // Only the validated formula string is stored; the formula-engine string
                    // produced here is discarded.
                    CommonUtilities.ValidateFormula(formula, LcTkTableEnum.eRESOURCES, out validatedFormulaString, out formulaEngineFormulaString);
                    fields.Add(var.FormulaDbColumnName, validatedFormulaString);
                }
                if (unitEditable)
                {
                    // The Units cell is cast directly, so it must hold a boxed int, which is then
                    // stored as its decimal string.
                    int unitId = (int)row[EntityEditorBaseVM.VariableTableColumns.Units.ToString()];
                    fields.Add(var.UnitsDbColumnName, unitId.ToString());
                }
            }
            return fields;
        }

        /// <summary>
        /// This always returns true, so this view model never disables the accept button.
        /// </summary>
        public bool IsAcceptingEnabled(object param)
        {
            return true;
        }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        /// <summary>
        /// Cancelling only clears EntityId; nothing is written to the database.
        /// </summary>
        public void OnDialogCancelled(object param)
        {
            ResourceEditorVM.EntityId = null;
        }

        public void OnDialogShowing(object param)
        {
        }

        private void OnIsAcceptingEnableChanged()
        {
            if (IsAcceptingEnabledChanged != null)
            {
                IsAcceptingEnabledChanged.Invoke(this, null);
            }
        }
    }
}
