/*
 * Edits one step resource record from the takeoff tables. It shows the record's name, description
 * and breakdown string, and lets the user clear values that the step resource overrides instead of
 * inheriting. CreateEntityTableCommandText gathers the name, description and the parent resource's
 * breakdown string into a one-row select of literals. UpdateOverrideData refills the formula,
 * units and override flags of each variable row. The validation overrides prompt when an
 * overridden description or formula is emptied, and a Yes turns the empty value into a null. The
 * remove commands write nulls to override columns inside a committed transaction, and
 * RaiseCommandStateChanged refreshes the flag bindings and the commands' enabled state.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using TableEnum = Autodesk.Pelvotor.Api.Interop.LcTkTableEnum;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public partial class StepResourceEditorVM : EntityEditorBaseVM
    {
        #region define these field and property names in database.
        /// <summary>
        /// These names serve both as the column aliases in the select built by
        /// CreateEntityTableCommandText and as the keys of ColumnNameMap, so renaming one means
        /// renaming the other.
        /// </summary>
        private const string m_name_property_name = "Name";
        private const string m_description_property_name = "Description";
        private const string m_RBS_property_name = "RBS";
        #endregion

        #region Fields
        // Is the item description value overidden.
        private bool m_is_description_override = false;

        /// <summary>
        /// Each command field stays null until its property getter first builds it; after that the
        /// same instance is returned.
        /// </summary>
        private DelegateCommand<object> m_remove_description_override = null;
        private DelegateCommand<object> m_remove_variable_override = null;
        private DelegateCommand<object> m_remove_all_overrides = null;
        private DelegateCommand<object> m_edit_original = null;
        private DelegateCommand<object> m_edit_master_resource = null;
        /// <summary>
        /// The dialog host and the resource editor view model are built once on first use and kept
        /// for every later opening of the master resource.
        /// </summary>
        private ModalDialogHost m_edit_master_resource_dialog_host = null;
        private ResourceEditorDialogVM m_resource_editor_dialog_vm = null;
        #endregion

        #region constructor
        public StepResourceEditorVM() : base(TableEnum.StepResource) { }
        #endregion

        #region public properties
        /// <summary>
        /// A fresh dictionary is built on every read. Only Description maps to a real column of the
        /// step resource table; Name and RBS map to an empty string.
        /// </summary>
        public override Dictionary<string, string> ColumnNameMap
        {
            get
            {
                Dictionary<string, string> name_map = new Dictionary<string, string>();
                name_map.Add(m_name_property_name, string.Empty);
                name_map.Add(m_description_property_name, DocTakeoff.StepResources.Description.Name);
                name_map.Add(m_RBS_property_name, string.Empty);
                return name_map;
            }
        }

        public override string PreStringForCIP
        {
            get { return "Takeoff_ItemCatalog_StepResourceEditor_"; }
        }

        /// <summary>
        /// Always true, so the base editor treats this entity's variable table as overridable.
        /// </summary>
        public override bool IsVariableTableOverridable
        {
            get { return true; }
        }

        public bool IsDescOverride
        {
            get { return m_is_description_override; }
            // Notification fires only on a real change, so the reassignment made each time
            // CreateEntityTableCommandText runs raises nothing when the flag is unchanged.
            set
            {
                if (this.m_is_description_override != value)
                {
                    this.m_is_description_override = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsDescOverride));
                }
            }
        }

        /// <summary>
        /// Returns false when no variable is selected or the active cell is invalid. Otherwise it
        /// parses the Formula_Override cell, which UpdateOverrideData stores as the text of a bool
        /// ("True" or "False"); Boolean.Parse throws on any other text.
        /// </summary>
        public bool IsSelectedFormulaOverride
        {
            get
            {
                if (SelectedVariable == null)
                    return false;

                if (!VariableActiveCell.IsValidPos)
                    return false;

                return Boolean.Parse(SelectedVariable.Row[VariableTableColumns.Formula_Override.ToString()].ToString());
            }
        }

        /// <summary>
        /// True when either the formula or the units of the selected row is overridden; the same
        /// guards as IsSelectedFormulaOverride return false first.
        /// </summary>
        public bool IsSelectedVarOverride
        {
            get
            {
                if (SelectedVariable == null)
                    return false;

                if (!VariableActiveCell.IsValidPos)
                    return false;

                if (Boolean.Parse(SelectedVariable.Row[VariableTableColumns.Formula_Override.ToString()].ToString()))
                    return true;

                if (Boolean.Parse(SelectedVariable.Row[VariableTableColumns.Units_Override.ToString()].ToString()))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// The plain negation of IsSelectedVarOverride, so with nothing selected this reports true.
        /// </summary>
        public bool IsSelectedVarInhirted
        {
            get { return !IsSelectedVarOverride; }
        }

        /// <summary>
        /// The description flag is checked first. Then the rows are scanned, stopping at the first
        /// row with either flag set; for rows (False,False) then (False,True) the result is true at
        /// the second row. A null table yields false unless the description is overridden.
        /// </summary>
        public bool HasOverride
        {
            get
            {
                if (IsDescOverride)
                    return true;

                if (VariableTable == null)
                    return false;

                foreach (DataRow row in VariableTable.Rows)
                {
                    if (!Boolean.Parse(row[VariableTableColumns.Formula_Override.ToString()].ToString())&&
                        !Boolean.Parse(row[VariableTableColumns.Units_Override.ToString()].ToString()))
                            continue;

                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Enabled only while the selected variable has an override; RaiseCommandStateChanged
        /// re-queries this after changes.
        /// </summary>
        public DelegateCommand<object> RemoveVariableOverride
        {
            get
            {
                if (m_remove_variable_override == null)
                {
                    m_remove_variable_override =
                        new DelegateCommand<object>((p) => { RemoveSelectedVarOverride(); }, (p) => { return IsSelectedVarOverride; });
                }
                return m_remove_variable_override;
            }
        }

        /// <summary>
        /// Enabled only while the description is overridden.
        /// </summary>
        public DelegateCommand<object> RemoveDescOverride
        {
            get
            {
                if (m_remove_description_override == null)
                {
                    m_remove_description_override =
                        new DelegateCommand<object>((p) => { InternalRemoveDescOverride(); }, (p) => { return IsDescOverride; });
                }
                return m_remove_description_override;
            }
        }

        /// <summary>
        /// Enabled while HasOverride finds the description or any variable row overridden.
        /// </summary>
        public DelegateCommand<object> RemoveAllOverrides
        {
            get
            {
                if (m_remove_all_overrides == null)
                {
                    m_remove_all_overrides =
                            new DelegateCommand<object>((p) => { InternalRemoveAllOverrides(); }, (p) => { return HasOverride; });
                }
                return m_remove_all_overrides;
            }
        }

        /// <summary>
        /// Always enabled; it hands off to the master resource command.
        /// </summary>
        public DelegateCommand<object> EditOriginal
        {
            get
            {
                if (m_edit_original == null)
                {
                    m_edit_original = new DelegateCommand<object>((p) => { DoEditOriginal(); }, (p) => { return true; });
                }
                return m_edit_original;
                    
            }
        }

        /// <summary> The original of a step resource is its master resource: editing it opens the master resource's editor. */
        private void DoEditOriginal()
        {
            // Runs the master resource command with a null parameter, which that command's handler
            // does not read.
            EditMasterResource.Execute(null);
        }

        public DelegateCommand<object> EditMasterResource
        {
            get
            {
                if (this.m_edit_master_resource == null)
                {
                    this.m_edit_master_resource =
                        new DelegateCommand<object>((p) =>
                        {
                            if (EditMasterResourceDialogHost != null)
                            {
                                // Opens the master resource that this step resource refers to,
                                // loaded through its stored resource id; with no id stored there is
                                // nothing to open.
                                string mater_resource_id =
                                    DatabaseUtilities.SelectEntity(TableEnum.StepResource, ((long)EntityId), DocTakeoff.StepResources.ResourceId.Name);
                                // A missing or empty resource id stops the command before the
                                // dialog is touched.
                                if (String.IsNullOrEmpty(mater_resource_id))
                                    return;

                                // The shared editor view model is reset before each opening: not a
                                // helper resource, changes to be pended to the database, no
                                // pending changes yet. EntityId is assigned after these flags, and
                                // long.Parse throws if the stored id is not numeric.
                                ResourceEditorDialogVM.ResourceEditorVM.IsEditingHelperResource = false;
                                ResourceEditorDialogVM.ResourceEditorVM.NeedPendChangesToDb = true;
                                ResourceEditorDialogVM.ResourceEditorVM.HasPendingChanges = false;
                                ResourceEditorDialogVM.ResourceEditorVM.EntityId = long.Parse(mater_resource_id);
                                // The data context and content are attached only on the first
                                // opening; later openings reuse the same view model with a new
                                // EntityId.
                                if (EditMasterResourceDialogHost.WindowDataContext == null)
                                    EditMasterResourceDialogHost.WindowDataContext = ResourceEditorDialogVM;
                                if (EditMasterResourceDialogHost.WindowContent == null)
                                    this.EditMasterResourceDialogHost.WindowContent =
                                        ResourceEditorDialogVM;
                                EditMasterResourceDialogHost.ShowDialog.Execute(null);
                            }
                        },
                        (p) => { return true; });
                }
                return m_edit_master_resource;
            }
        }

        public ModalDialogHost EditMasterResourceDialogHost
        {
            get
            {
                if (m_edit_master_resource_dialog_host == null)
                {
                    string strDialogId = "dlg_Takeoff_EditMasterResourceDialog";
                    Style resizingDialogHostStyle = new Style();
                    // The help id reaches the host through a style setter on Help.IDProperty
                    // rather than a direct property.
                    resizingDialogHostStyle.Setters.Add(new Setter(Help.IDProperty, strDialogId));

                    ModalDialogHost mdh = new ModalDialogHost();
                    // The dialog is resizable and does not size itself to its content; its title
                    // comes from the application resources.
                    mdh.CanResize = true;
                    mdh.SizeToContent = false;
                    mdh.Title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Edit_Master_Resource_Dialog_Title");
                    mdh.Style = resizingDialogHostStyle;
                    m_edit_master_resource_dialog_host = mdh;
                }
                return m_edit_master_resource_dialog_host;
            }
        }

        public ResourceEditorDialogVM ResourceEditorDialogVM
        {
            get
            {
                if (m_resource_editor_dialog_vm == null)
                    m_resource_editor_dialog_vm = new ResourceEditorDialogVM(true);

                return m_resource_editor_dialog_vm;
            }
        }

        #endregion

        #region protected methods
        /// <summary>
        /// Every selected column is a string literal escaped with TakeoffUtilities.EscapeSQL, not a
        /// table column. The table is used only to produce one row for the matching id. For a name
        /// "Pipe" and id 42 the text is "select 'Pipe' as Name,'…' as Description,'…' as RBS from
        /// &lt;table&gt; where &lt;id column&gt; = 42". Reading the properties also updates
        /// IsDescOverride as a side effect.
        /// </summary>
        protected override string CreateEntityTableCommandText()
        {
            string name = String.Empty;
            string description = String.Empty;
            string fullBS = String.Empty;
            bool isDescriptionOverride = false;

            GetStepResourceProperties(out name, out description, out fullBS, out isDescriptionOverride);
            IsDescOverride = isDescriptionOverride;

            StringBuilder comboColumn = new StringBuilder();
            comboColumn.AppendFormat("'{0}' as {1}", TakeoffUtilities.EscapeSQL(name), m_name_property_name);
            comboColumn.AppendFormat(",'{0}' as {1}", TakeoffUtilities.EscapeSQL(description), m_description_property_name);
            comboColumn.AppendFormat(",'{0}' as {1}", TakeoffUtilities.EscapeSQL(fullBS), m_RBS_property_name);
            string command_text = String.Format("select {0} from {1} where {2} = {3}", comboColumn.ToString(), EntityDbTableName, LcTkUtility.ConfigTableIDColumnName, EntityId.ToString());
            return command_text;
        }

        /// <summary>
        /// For each variable row, looks up the formula and units together with whether each is
        /// inherited or overridden. A null formula is stored as an empty string. The flags are
        /// stored as "True" or "False" text, which IsSelectedFormulaOverride,
        /// IsSelectedVarOverride, HasOverride and InternalRemoveVarOverride parse back.
        /// </summary>
        protected override void UpdateOverrideData()
        {
            foreach (DataRow row in VariableTable.Rows)
            {
                string variableName = row[VariableTableColumns.Variable_Name.ToString()].ToString();
                string foramulaText = String.Empty;
                CommonUtilities.InheritedTypeEnum foramulaInheritedType = CommonUtilities.InheritedTypeEnum.Inherit;
                int units = 0;
                CommonUtilities.InheritedTypeEnum unitsInheritedType = CommonUtilities.InheritedTypeEnum.Inherit;
                CommonUtilities.GetFormulaAndUnits(
                    EntityTypeName, ((long)(EntityId)), variableName,
                    out foramulaText, out foramulaInheritedType,
                    out units, out unitsInheritedType);

                if (foramulaText == null)
                    foramulaText = String.Empty;

                row[VariableTableColumns.Formula.ToString()] = foramulaText;
                row[VariableTableColumns.Units.ToString()] = units;
                row[VariableTableColumns.Formula_Override.ToString()] = (foramulaInheritedType == CommonUtilities.InheritedTypeEnum.Override).ToString();
                row[VariableTableColumns.Units_Override.ToString()] = (unitsInheritedType == CommonUtilities.InheritedTypeEnum.Override).ToString();
            }
        }

        protected override bool ValidateEntityProperty(string fieldName, string fieldValue, out string newFieldValue)
        {
            // Only clearing the Description field while it is overridden is intercepted. Cancel
            // rejects the edit. Yes returns null so the override is removed and the value is
            // inherited again. No returns an empty string, keeping an override whose value is
            // empty. All other fields go to the base validation.
            if (String.Equals(fieldName, m_description_property_name) &&
                String.IsNullOrEmpty(fieldValue) && IsDescOverride)
            {
                string message = ItemCatalogDockPanePlugin.MyPlugin.TryGetString(
                    "TakeoffPlugin_Item_Catalog_Remove_Desciption_Override_Warning");
                
                NWDialogResult retVal = NWMessageBox.Show(message, DialogButtons.YesNoCancel);
                if (retVal == NWDialogResult.Cancel)
                {
                    newFieldValue = String.Empty;
                    return false;
                }
                if (retVal == NWDialogResult.Yes)
                    newFieldValue = null; //removing item description property override
                else
                    newFieldValue = String.Empty;
                return true;
            }
            return base.ValidateEntityProperty(fieldName, fieldValue, out newFieldValue);
        }

        protected override bool ValidateFormula(string formulaText, out string storageFormulaText, out string error_message)
        {
            error_message = String.Empty;
            // Mirrors the description case for the selected variable's formula: Cancel rejects,
            // Yes yields a null storage text that drops the override, and No stores an empty
            // formula. Non-empty text, or an empty formula that is not overridden, goes to the
            // base validation.
            if (String.IsNullOrEmpty(formulaText) && IsSelectedFormulaOverride)
            {
                //remove the override
                string message = ItemCatalogDockPanePlugin.MyPlugin.TryGetString(
                    "TakeoffPlugin_Item_Catalog_Remove_Variable_Override_Warning");

                NWDialogResult retVal = NWMessageBox.Show(message, DialogButtons.YesNoCancel);
                if (retVal == NWDialogResult.Cancel)
                {
                    storageFormulaText = String.Empty;
                    return false;
                }
                if (retVal == NWDialogResult.Yes)
                {
                    storageFormulaText = null;
                }
                else
                {
                    storageFormulaText = String.Empty;
                }
                return true;
            }

            return base.ValidateFormula(formulaText, out storageFormulaText, out error_message);
        }


        /// <summary>
        /// The base refresh runs first. The three override flags are then re-announced to bindings,
        /// and the three remove commands re-query CanExecute. EditOriginal and EditMasterResource
        /// are not refreshed because their CanExecute is always true.
        /// </summary>
        protected override void RaiseCommandStateChanged()
        {
            base.RaiseCommandStateChanged();
            OnPropertyChanged(PropertyUtils.GetName(() => IsDescOverride));
            OnPropertyChanged(PropertyUtils.GetName(() => IsSelectedVarOverride));
            OnPropertyChanged(PropertyUtils.GetName(() => IsSelectedVarInhirted));
            RemoveDescOverride.RaiseCanExecuteChanged();
            RemoveVariableOverride.RaiseCanExecuteChanged();
            RemoveAllOverrides.RaiseCanExecuteChanged();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Reads the ResourceId column of this step resource and returns -1 when nothing is stored;
        /// Int64.Parse throws on non-numeric text.
        /// </summary>
        private long GetParentResourceId()
        {
            string parentResourceId = DatabaseUtilities.SelectEntity(
                this.EntityTypeName, (long)this.EntityId, DocTakeoff.StepResources.ResourceId.Name);

            if (String.IsNullOrEmpty(parentResourceId))
                return -1;

            return Int64.Parse(parentResourceId);
        }

        /// <summary>
        /// The outputs start empty or false and are returned that way when EntityId has no value.
        /// Whether the description is overridden comes from the inherit type that
        /// GetInheritedDescription returns alongside the description text.
        /// </summary>
        private void GetStepResourceProperties(out string name, out string description, out string fullBS, out bool isDescriptionOverride)
        {
            name = String.Empty;
            description = String.Empty;
            fullBS = String.Empty;
            isDescriptionOverride = false;

            if (!EntityId.HasValue)
                return;

            name = CommonUtilities.GetStepResourceName((long)(EntityId));
            // Get the description
            CommonUtilities.InheritedTypeEnum descriptionInherited = CommonUtilities.GetInheritedDescription((long)(EntityId), out description);
            isDescriptionOverride = descriptionInherited == CommonUtilities.InheritedTypeEnum.Override;

            // Get RBS
            List<string> BSList = CommonUtilities.GetBreakdownStringList(TableEnum.eRESOURCES, this.GetParentResourceId());
            BreakdownObject bo = new BreakdownObject(BSList);
            fullBS = bo.ToString();
        }

        /// <summary>
        /// The removal runs inside DBExecute, which commits it and reports
        /// DatabaseChangedAction.ItemsEvaluated. SelectedVariable is read without a null check; the
        /// command is enabled only when IsSelectedVarOverride, which requires a selection, is true.
        /// </summary>
        private void RemoveSelectedVarOverride()
        {
            DatabaseUtilities.DBExecute((connection_internal) =>
                {
                    TakeoffTable tableDef = DocTakeoff.GetTakeoffTable(this.EntityTypeName);
                    InternalRemoveVarOverride(connection_internal, tableDef, SelectedVariable.Row);
                    return EndTransactionType.Commit;
                },
                Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Step_Resource_Editor_Remove_Override_ToolTip"),
                DatabaseChangedAction.ItemsEvaluated);
        }

        private void InternalRemoveDescOverride()
        {
            // Writes null to the description column, the same null that a Yes in
            // ValidateEntityProperty produces to drop the override.
            UpdateDBRecord(DocTakeoff.StepResources.Description.Name, null, null);
        }

        /// <summary>
        /// The description and every variable row are cleared in one transaction, so their removals
        /// are committed together.
        /// </summary>
        private void InternalRemoveAllOverrides()
        {
            DatabaseUtilities.DBExecute((connection_internal) =>
                {
                    // The description column is nulled only when IsDescOverride is set; every row
                    // is still passed on and cleared flag by flag.
                    if (IsDescOverride)
                    {
                        DatabaseUtilities.UpdateEntity(connection_internal, this.EntityTypeName, (long)this.EntityId,
                            DocTakeoff.StepResources.Description.Name, null);
                    }

                    TakeoffTable tableDef = DocTakeoff.GetTakeoffTable(this.EntityTypeName);

                    foreach (DataRow row in VariableTable.Rows)
                    {
                        InternalRemoveVarOverride(connection_internal, tableDef, row);
                    }
                    return EndTransactionType.Commit;
                },
                Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Step_Resource_Editor_Remove_All_Override_ToolTip"),
                DatabaseChangedAction.ItemsEvaluated);
        }

        /// <summary>
        /// Only the columns whose flags are set are written, and each is set to null. The flags are
        /// read from the row as UpdateOverrideData last filled it, not reread from the database.
        /// Formula and units use separate columns named by the variable's definition, so clearing
        /// one leaves the other untouched.
        /// </summary>
        private void InternalRemoveVarOverride(PelvotorConnection connection, TakeoffTable tableDef, DataRow row)
        {
            // row = {Name, Formula, Units, FormulaOverride, UnitsOverride}
            bool is_formula_override = Boolean.Parse(row[VariableTableColumns.Formula_Override.ToString()].ToString());
            if (is_formula_override)
            {
                TakeoffVariableDefinition def = tableDef.GetVariableDefinition(row[VariableTableColumns.Variable_Name.ToString()].ToString());
                DatabaseUtilities.UpdateEntity(connection,
                    this.EntityTypeName, (long)this.EntityId,
                    def.FormulaDbColumnName, null);
            }

            bool is_units_override = Boolean.Parse(row[VariableTableColumns.Units_Override.ToString()].ToString());
            if (is_units_override)
            {
                TakeoffVariableDefinition def = tableDef.GetVariableDefinition(row[VariableTableColumns.Variable_Name.ToString()].ToString());
                DatabaseUtilities.UpdateEntity(connection,
                    this.EntityTypeName, (long)this.EntityId,
                    def.UnitsDbColumnName, null);
            }
        }
        #endregion
    }
}
