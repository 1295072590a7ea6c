// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffTable, one table of the document's takeoff data
// (items, steps, resources, objects …) in the document's SQLite database: its fixed columns, its variables
// (each a value, formula, units column, and for objects the model's value and units) and the reading and
// writing of a row's variables.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public abstract class TakeoffTable
    {
        private readonly List<TakeoffColumnDefinition> m_columns = new List<TakeoffColumnDefinition>();
        private readonly List<TakeoffVariableDefinition> m_variables = new List<TakeoffVariableDefinition>();

        protected TakeoffTable(DocumentTakeoff takeoff, string dbTableName, LcTkTableEnum tableEnum)
        {
            DocumentTakeoff = takeoff;
            DbTableName = dbTableName;
            TableEnum = tableEnum;
            RowId = Column("ID", "INTEGER PRIMARY KEY");
        }

        public DocumentTakeoff DocumentTakeoff { get; private set; }
        public string DbTableName { get; private set; }
        internal LcTkTableEnum TableEnum { get; private set; }
        public TakeoffColumnDefinition RowId { get; private set; }
        public TakeoffVariableDefinitionCollection Variables { get { return new TakeoffVariableDefinitionCollection(m_variables); } }
        internal IEnumerable<TakeoffColumnDefinition> Columns { get { return m_columns; } }

        public LcTkTableEnum GetTableEnum()
        {
            return TableEnum;
        }

        protected TakeoffColumnDefinition Column(string name, string sqlType)
        {
            var column = new TakeoffColumnDefinition(name, sqlType);
            m_columns.Add(column);
            return column;
        }

        /// <summary>The quantity variables (Length … Count) every takeoff table carries.</summary>
        protected void AddQuantityVariables(bool fromModel)
        {
            AddVariable(new TakeoffVariableDefinition("Length", Purpose.Input, TakeoffUnitGroup.Length));
            AddVariable(new TakeoffVariableDefinition("Width", Purpose.Input, TakeoffUnitGroup.Length));
            AddVariable(new TakeoffVariableDefinition("Thickness", Purpose.Input, TakeoffUnitGroup.Length));
            AddVariable(new TakeoffVariableDefinition("Height", Purpose.Input, TakeoffUnitGroup.Length));
            AddVariable(new TakeoffVariableDefinition("Perimeter", Purpose.Input, TakeoffUnitGroup.Length));
            AddVariable(new TakeoffVariableDefinition("Area", Purpose.Input, TakeoffUnitGroup.Area));
            AddVariable(new TakeoffVariableDefinition("Volume", Purpose.Input, TakeoffUnitGroup.Volume));
            AddVariable(new TakeoffVariableDefinition("Weight", Purpose.Input, TakeoffUnitGroup.Mass));
            AddVariable(new TakeoffVariableDefinition("Count", Purpose.Input, TakeoffUnitGroup.Count, TakeoffUnits.NoUnits));
            HasModelValues = fromModel;
        }

        internal bool HasModelValues { get; private set; }

        protected void AddVariable(TakeoffVariableDefinition definition)
        {
            m_variables.Add(definition);
        }

        public TakeoffVariableDefinition GetVariableDefinition(string name)
        {
            return m_variables.FirstOrDefault(v => v.Name == name || v.ValueDbColumnName == name || v.FormulaDbColumnName == name || v.UnitsDbColumnName == name);
        }

        public TakeoffVariableDefinition GetColumnRef(string name)
        {
            return GetVariableDefinition(name);
        }

        internal string CreateSql()
        {
            var sql = new StringBuilder("CREATE TABLE IF NOT EXISTS " + DbTableName + " (");
            sql.Append(string.Join(", ", m_columns.Select(c => c.Name + " " + c.SqlType)));
            foreach (var v in m_variables)
            {
                sql.Append(", " + v.ValueDbColumnName + " REAL, " + v.FormulaDbColumnName + " TEXT, " + v.UnitsDbColumnName + " INTEGER");
                if (HasModelValues)
                    sql.Append(", " + v.OriginalValueDbColumnName + " REAL, " + v.OriginalUnitsDbColumnName + " INTEGER, " + v.PropertyStatusDbColumnName + " INTEGER");
            }
            return sql.Append(")").ToString();
        }

        public TakeoffVariableCollection CreateDefaultInputVariables()
        {
            return new TakeoffVariableCollection(m_variables);
        }

        /// <summary>The row's variables as stored, or null when there is no such row.</summary>
        public TakeoffVariableCollection SelectVariables(long rowId)
        {
            var variables = CreateDefaultInputVariables();
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM " + DbTableName + " WHERE rowid = @id";
                var p = cmd.CreateParameter();
                p.ParameterName = "@id";
                p.Value = rowId;
                cmd.Parameters.Add(p);
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    foreach (var variable in variables)
                    {
                        var d = variable.Definition;
                        object value = reader[d.ValueDbColumnName];
                        if (!(value is DBNull))
                            variable.Value = VariantData.FromDouble(Convert.ToDouble(value));
                        object formula = reader[d.FormulaDbColumnName];
                        variable.Formula = formula is DBNull ? null : (string)formula;
                        object units = reader[d.UnitsDbColumnName];
                        if (!(units is DBNull))
                            variable.Units = (TakeoffUnits)Convert.ToInt32(units);
                        if (HasModelValues)
                        {
                            object original = reader[d.OriginalValueDbColumnName];
                            if (!(original is DBNull))
                                variable.OriginalValue = VariantData.FromDouble(Convert.ToDouble(original));
                            object originalUnits = reader[d.OriginalUnitsDbColumnName];
                            if (!(originalUnits is DBNull))
                                variable.OriginalUnits = (TakeoffUnits)Convert.ToInt32(originalUnits);
                            object status = reader[d.PropertyStatusDbColumnName];
                            if (!(status is DBNull))
                                variable.PropertyStatus = (ModelRefreshPropertyStatus)Convert.ToInt32(status);
                        }
                    }
                }
            }
            InheritFormulas(rowId, variables);
            return variables;
        }

        /// <summary>Gives the row's variables the formulas of the row they inherit from (none here; see ObjectTable).</summary>
        internal virtual void InheritFormulas(long rowId, TakeoffVariableCollection variables)
        {
        }

        /// <summary>Works out the row's values before they are written (none here; see ObjectTable).</summary>
        internal virtual void WorkOutValues(long rowId, TakeoffVariableCollection variables)
        {
        }

        /// <summary>After the row's variables are written (nothing here; see ItemTable).</summary>
        internal virtual void VariablesWritten(long rowId)
        {
        }

        /// <summary>Writes the variables' values (worked out first), formulas and units (and the model's) to the row.</summary>
        public void UpdateVariables(long rowId, TakeoffVariableCollection variables)
        {
            WorkOutValues(rowId, variables);
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                var sets = new List<string>();
                int n = 0;
                Action<string, object> set = (column, value) =>
                {
                    var p = cmd.CreateParameter();
                    p.ParameterName = "@p" + n++;
                    p.Value = value ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                    sets.Add(column + " = " + p.ParameterName);
                };
                foreach (var variable in variables)
                {
                    var d = variable.Definition;
                    set(d.ValueDbColumnName, variable.Value.IsNone ? null : (object)variable.Value.ToAnyDouble());
                    set(d.FormulaDbColumnName, variable.Formula);
                    set(d.UnitsDbColumnName, variable.IsUnitsNull ? null : (object)(int)variable.Units);
                    if (HasModelValues)
                    {
                        set(d.OriginalValueDbColumnName, variable.OriginalValue.IsNone ? null : (object)variable.OriginalValue.ToAnyDouble());
                        set(d.OriginalUnitsDbColumnName, variable.IsOriginalUnitsNull ? null : (object)(int)variable.OriginalUnits);
                        set(d.PropertyStatusDbColumnName, (int)variable.PropertyStatus);
                    }
                }
                set("rowid", rowId);
                sets.RemoveAt(sets.Count - 1);
                cmd.CommandText = "UPDATE " + DbTableName + " SET " + string.Join(", ", sets) + " WHERE rowid = @p" + (n - 1);
                cmd.ExecuteNonQuery();
            }
            VariablesWritten(rowId);
        }

        public void UpdateInputVariables(long rowId, TakeoffVariableCollection variables)
        {
            UpdateVariables(rowId, variables);
        }

        public TakeoffVariableCollection SelectInputVariables(long rowId)
        {
            return SelectVariables(rowId);
        }

        private readonly LcTkFormulaCache m_formula_cache = new LcTkFormulaCache();

        public LcTkFormulaCache GetFormulaCache()
        {
            return m_formula_cache;
        }

        /// <summary>
        /// Puts the model item's quantities into the variables as the model's values: the property a global
        /// map rule names for the variable, else a property of the item (any category) named as the variable
        /// (its name or display name), whose value is a number.
        /// The item's own settings (itemId) do not change the mapping here.
        /// </summary>
        public void MapModelItemPropertiesToInputVariables(long itemId, ModelItem modelItem, TakeoffVariableCollection variables)
        {
            foreach (var variable in variables)
            {
                if (variable.Purpose != Purpose.Input)
                    continue;
                var mapped = DocumentTakeoff.MappedItems.FindMappedProperty(modelItem, variable.Name);
                foreach (var category in modelItem.PropertyCategories)
                {
                    var property = mapped ?? category.Properties.FirstOrDefault(p => p.Name == variable.Name || p.DisplayName == variable.Name);
                    if (property != null && property.Value.IsAnyDouble)
                    {
                        variable.OriginalValue = VariantData.FromDouble(property.Value.ToAnyDouble());
                        variable.OriginalUnits = variable.Definition.HasFixedUnits ? variable.Definition.FixedUnits : UnitsOf(variable.Definition.UnitsGroup);
                        variable.Units = variable.OriginalUnits;
                        break;
                    }
                }
            }
        }

        private static TakeoffUnits UnitsOf(TakeoffUnitGroup group)
        {
            switch (group)
            {
                case TakeoffUnitGroup.Length: return TakeoffUnits.Meters;
                case TakeoffUnitGroup.Area: return TakeoffUnits.SquareMeters;
                case TakeoffUnitGroup.Volume: return TakeoffUnits.CubicMeters;
                case TakeoffUnitGroup.Mass: return TakeoffUnits.Kilograms;
            }
            return TakeoffUnits.NoUnits;
        }
    }
}
