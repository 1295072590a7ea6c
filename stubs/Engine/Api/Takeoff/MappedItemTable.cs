// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.MappedItemTable, the document's TK_PM_MappedItem table of the
// global map rules: each row names a takeoff variable and the model category and property (internal and display
// name) whose value the variable takes. Its variables, of purpose Reference, are the takeoff properties a rule
// may name: the objects' input variables.
using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class MappedItemTable : TakeoffTable
    {
        internal MappedItemTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_PM_MappedItem", LcTkTableEnum.LCTK_PM_MAPPED_ITEM)
        {
            VariableName = Column("VariableName", "TEXT");
            CategoryName = Column("CategoryName", "TEXT");
            CategoryDisplayName = Column("CategoryDisplayName", "TEXT");
            PropertyName = Column("PropertyName", "TEXT");
            PropertyDisplayName = Column("PropertyDisplayName", "TEXT");
            Options = Column("Options", "INTEGER");
            foreach (var v in takeoff.Objects.Variables)
                AddVariable(new TakeoffVariableDefinition(v.Name, Purpose.Reference, v.UnitsGroup, v.FixedUnits));
        }

        public TakeoffColumnDefinition VariableName { get; private set; }
        public TakeoffColumnDefinition CategoryName { get; private set; }
        public TakeoffColumnDefinition CategoryDisplayName { get; private set; }
        public TakeoffColumnDefinition PropertyName { get; private set; }
        public TakeoffColumnDefinition PropertyDisplayName { get; private set; }
        public TakeoffColumnDefinition Options { get; private set; }

        /// <summary>The model item's property that the first global rule for the variable names, or null.</summary>
        internal DataProperty FindMappedProperty(ModelItem item, string variableName)
        {
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT " + CategoryName.Name + ", " + CategoryDisplayName.Name + ", " + PropertyName.Name + ", " + PropertyDisplayName.Name
                    + " FROM " + DbTableName + " WHERE " + VariableName.Name + " = @name ORDER BY " + RowId.Name + " LIMIT 1";
                var p = cmd.CreateParameter();
                p.ParameterName = "@name";
                p.Value = variableName;
                cmd.Parameters.Add(p);
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    Func<int, string> text = i => reader.IsDBNull(i) ? string.Empty : reader.GetString(i);
                    return item.PropertyCategories.FindPropertyByCombinedName(new NamedConstant(text(0), text(1)), new NamedConstant(text(2), text(3)));
                }
            }
        }
    }
}
