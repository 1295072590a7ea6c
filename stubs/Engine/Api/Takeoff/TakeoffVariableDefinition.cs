// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition, a variable of a takeoff table
// (a quantity such as Length or Area) and the database columns that hold its value, formula and units.
using System.Data;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class TakeoffVariableDefinition
    {
        public TakeoffVariableDefinition(string name, Purpose purpose, TakeoffUnitGroup unitsGroup, TakeoffUnits fixedUnits = TakeoffUnits.Unk)
        {
            Name = name;
            DisplayName = name;
            Purpose = purpose;
            UnitsGroup = unitsGroup;
            VariableType = VariableType.Number;
            FixedUnits = fixedUnits;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public Purpose Purpose { get; private set; }
        public VariableType VariableType { get; private set; }
        public TakeoffUnitGroup UnitsGroup { get; private set; }
        public DbType ValueDbType { get { return DbType.Double; } }

        public string ValueDbColumnName { get { return Name; } }
        public string FormulaDbColumnName { get { return Name + "Formula"; } }
        public string UnitsDbColumnName { get { return Name + "Units"; } }
        public string ErrorDbColumnName { get { return Name + "Error"; } }
        public string OriginalValueDbColumnName { get { return "Model" + Name; } }
        public string OriginalUnitsDbColumnName { get { return "Model" + Name + "Units"; } }
        public string PropertyStatusDbColumnName { get { return Name + "Status"; } }

        public bool HasFixedValue { get { return false; } }
        public VariantData FixedValue { get { return new VariantData(); } }
        public bool HasFixedFormula { get { return false; } }
        public string FixedFormula { get { return null; } }
        public bool HasFixedUnits { get { return FixedUnits != TakeoffUnits.Unk; } }
        public TakeoffUnits FixedUnits { get; private set; }
    }
}
