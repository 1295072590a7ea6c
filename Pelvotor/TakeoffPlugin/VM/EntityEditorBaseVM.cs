using System.Collections.Generic;
using System.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.View;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Base of the catalog editors (item group, resource, resource group, step resource): one row
    /// (EntityId) of a takeoff table, its properties as EntityRow (columns named by the keys of
    /// ColumnNameMap, whose values are the database columns) and its variables as VariableTable.
    /// An edit is written to the database at once, or, with NeedPendChangesToDb, kept pending
    /// (HasPendingChanges) for the caller to write.
    /// </summary>
    public abstract class EntityEditorBaseVM : BaseVM
    {
        /// <summary>The columns of VariableTable.</summary>
        public enum VariableTableColumns
        {
            Variable_Name,
            Formula,
            Units,
            UnitsGroup,
            Formula_Override,
            Units_Override,
            Formula_Editable,
            Units_Editable,
        }

        /// <summary>
        /// Null means no row: QueryProperty then loads one empty row and no values, and
        /// UpdateDBRecord only marks edits pending.
        /// </summary>
        private long? m_entity_id;
        private DataRowView m_selected_variable;

        protected EntityEditorBaseVM(LcTkTableEnum entity_type) : base("EntityEditorBaseVM")
        {
            EntityTypeName = entity_type;
            VariableActiveCell = new CellPos();
        }

        public LcTkTableEnum EntityTypeName { get; private set; }

        /// <summary>The row edited; setting it loads the row's properties and variables.</summary>
        public long? EntityId
        {
            get { return m_entity_id; }
            set
            {
                // The field is set before QueryProperty, which reads EntityId. The change notice
                // comes after the load, so listeners see the new EntityRow and VariableTable.
                m_entity_id = value;
                QueryProperty();
                OnPropertyChanged();
            }
        }

        public abstract Dictionary<string, string> ColumnNameMap { get; }

        /// <summary>The prefix of the editor's string ids.</summary>
        public abstract string PreStringForCIP { get; }

        public virtual string EntityDbTableName
        {
            get { return DocTakeoff.ConvertTableEnumToDBTableName(EntityTypeName); }
        }

        /// <summary>
        /// Only when this is true does QueryProperty call UpdateOverrideData, and only for a row
        /// with an id.
        /// </summary>
        public virtual bool IsVariableTableOverridable
        {
            get { return false; }
        }

        public DataRow EntityRow { get; private set; }

        public DataTable VariableTable { get; private set; }

        public DataRowView SelectedVariable
        {
            get { return m_selected_variable; }
            set
            {
                m_selected_variable = value;
                OnPropertyChanged();
                RaiseCommandStateChanged();
            }
        }

        public CellPos VariableActiveCell { get; private set; }

        /// <summary>
        /// When true, UpdateDBRecord writes nothing and only sets HasPendingChanges. QueryProperty
        /// clears that flag and replaces the rows, so the caller must write pending edits before
        /// reloading or changing EntityId.
        /// </summary>
        public bool NeedPendChangesToDb { get; set; }

        public bool HasPendingChanges { get; set; }

        protected DocumentTakeoff DocTakeoff
        {
            get { return Application.MainDocument.GetTakeoff(); }
        }

        /// <summary>Sets a property (a key of ColumnNameMap) once ValidateEntityProperty allows it.</summary>
        public bool SetEntityProperty(string fieldName, string fieldValue)
        {
            string newFieldValue;
            // The validator may rewrite the value, and newFieldValue is what gets stored. On
            // false, neither the row nor the database changes.
            if (!ValidateEntityProperty(fieldName, fieldValue, out newFieldValue))
                return false;
            // The row shows null as an empty string, but UpdateDBRecord is given the null, which
            // clears the database column. A name that is not a column of EntityRow throws here,
            // before anything is written.
            EntityRow[fieldName] = newFieldValue ?? string.Empty;
            // When the write goes through, UpdateDBRecord reloads the row, so EntityRow is a new
            // row after this call.
            UpdateDBRecord(ColumnNameMap[fieldName], newFieldValue, null);
            return true;
        }

        /// <summary>Sets a variable's formula once ValidateFormula accepts it; error_message tells why not.</summary>
        public bool SetVariableFormula(DataRow row, string formulaText, out string error_message)
        {
            string storageFormulaText;
            if (!ValidateFormula(formulaText, out storageFormulaText, out error_message))
                return false;
            // Both the row and the database get the storage form returned by ValidateFormula, not
            // the text as typed.
            row[VariableTableColumns.Formula.ToString()] = storageFormulaText ?? string.Empty;
            TakeoffVariableDefinition def = DocTakeoff.GetTakeoffTable(EntityTypeName)
                .GetVariableDefinition(row[VariableTableColumns.Variable_Name.ToString()].ToString());
            // Only the variable's formula column is written; its units are left as they are.
            UpdateDBRecord(def.FormulaDbColumnName, storageFormulaText, null);
            return true;
        }

        /// <summary>The query of EntityRow: the mapped columns of the row EntityId (@id).</summary>
        protected virtual string CreateEntityTableCommandText()
        {
            var columns = new List<string>();
            foreach (KeyValuePair<string, string> pair in ColumnNameMap)
                columns.Add(string.IsNullOrEmpty(pair.Value) ? "'' AS " + pair.Key : pair.Value + " AS " + pair.Key);
            return string.Format("SELECT {0} FROM {1} WHERE {2} = @id", string.Join(",", columns), EntityDbTableName,
                LcTkUtility.ConfigTableIDColumnName);
        }

        /// <summary>Loads EntityRow and VariableTable for EntityId (empty values without one).</summary>
        protected virtual void QueryProperty()
        {
            var entity = new DataTable();
            foreach (string column in ColumnNameMap.Keys)
                entity.Columns.Add(column, typeof(string));
            if (EntityId.HasValue)
            {
                using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
                {
                    cmd.CommandText = CreateEntityTableCommandText();
                    // An override may build a query without @id, so the parameter is added only
                    // when the text uses it.
                    if (cmd.CommandText.Contains("@id"))
                    {
                        PelvotorParameter id = cmd.CreateParameter();
                        id.ParameterName = "@id";
                        id.Value = EntityId.Value;
                        cmd.Parameters.Add(id);
                    }
                    using (PelvoTorDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row returned is kept, and every column is stored as text.
                        if (reader.Read())
                        {
                            DataRow loaded = entity.NewRow();
                            foreach (string column in ColumnNameMap.Keys)
                                loaded[column] = reader[column] == null ? string.Empty : reader[column].ToString();
                            entity.Rows.Add(loaded);
                        }
                    }
                }
            }
            // With no id or no matching row, EntityRow is a blank row with no values set, so
            // bindings always have a row to read.
            if (entity.Rows.Count == 0)
                entity.Rows.Add(entity.NewRow());
            EntityRow = entity.Rows[0];

            var variables = new DataTable();
            foreach (VariableTableColumns column in System.Enum.GetValues(typeof(VariableTableColumns)))
                variables.Columns.Add(column.ToString(), column == VariableTableColumns.Units ? typeof(int) : typeof(string));
            TakeoffTable table = DocTakeoff.GetTakeoffTable(EntityTypeName);
            if (table != null)
            {
                foreach (TakeoffVariableDefinition def in table.Variables)
                {
                    // Each variable costs two single-column queries: its formula and its units.
                    string formula = EntityId.HasValue ? DatabaseUtilities.SelectEntity(EntityTypeName, EntityId.Value, def.FormulaDbColumnName) : null;
                    string units = EntityId.HasValue ? DatabaseUtilities.SelectEntity(EntityTypeName, EntityId.Value, def.UnitsDbColumnName) : null;
                    int unitsValue;
                    DataRow row = variables.NewRow();
                    row[VariableTableColumns.Variable_Name.ToString()] = def.Name;
                    row[VariableTableColumns.Formula.ToString()] = formula ?? string.Empty;
                    // Units that are missing or not an integer fall back to the definition's fixed
                    // units.
                    row[VariableTableColumns.Units.ToString()] = int.TryParse(units, out unitsValue) ? unitsValue : (int)def.FixedUnits;
                    row[VariableTableColumns.UnitsGroup.ToString()] = def.UnitsGroup.ToString();
                    // The override flags start as "False"; UpdateOverrideData may set them later.
                    row[VariableTableColumns.Formula_Override.ToString()] = false.ToString();
                    row[VariableTableColumns.Units_Override.ToString()] = false.ToString();
                    row[VariableTableColumns.Formula_Editable.ToString()] = (!def.HasFixedFormula).ToString();
                    row[VariableTableColumns.Units_Editable.ToString()] = (!def.HasFixedUnits).ToString();
                    variables.Rows.Add(row);
                }
            }
            VariableTable = variables;
            if (IsVariableTableOverridable && EntityId.HasValue)
                UpdateOverrideData();
            // The rows now match the database, so the pending flag is reset.
            HasPendingChanges = false;
            OnPropertyChanged("EntityRow");
            OnPropertyChanged("VariableTable");
            RaiseCommandStateChanged();
        }

        /// <summary>Fills the override columns of VariableTable (editors whose variables inherit).</summary>
        protected virtual void UpdateOverrideData()
        {
        }

        /// <summary>
        /// By default any value is accepted unchanged.
        /// </summary>
        protected virtual bool ValidateEntityProperty(string fieldName, string fieldValue, out string newFieldValue)
        {
            newFieldValue = fieldValue;
            return true;
        }

        protected virtual bool ValidateFormula(string formulaText, out string storageFormulaText, out string error_message)
        {
            return CommonUtilities.ValidateFormula(formulaText, EntityTypeName, out storageFormulaText, out error_message);
        }

        protected virtual void RaiseCommandStateChanged()
        {
        }

        /// <summary>
        /// Writes one column of the row (a null value clears it), or, with NeedPendChangesToDb, only
        /// marks the change pending.
        /// </summary>
        protected void UpdateDBRecord(string dbFieldName, string fieldValue, string tooltip)
        {
            // Without an id there is no row to update, so the edit is only kept pending, just as
            // with NeedPendChangesToDb.
            if (NeedPendChangesToDb || !EntityId.HasValue)
            {
                HasPendingChanges = true;
                return;
            }
            // The callback's Commit result tells DBExecute to commit the update; tooltip is handed
            // on to DBExecute.
            DatabaseUtilities.DBExecute(connection =>
            {
                DatabaseUtilities.UpdateEntity(connection, EntityDbTableName, EntityId.Value, dbFieldName, fieldValue);
                return EndTransactionType.Commit;
            }, tooltip);
            // The reload makes EntityRow and VariableTable show what the database now holds, and
            // clears HasPendingChanges.
            QueryProperty();
        }
    }
}
