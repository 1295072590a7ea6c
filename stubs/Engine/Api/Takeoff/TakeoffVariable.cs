// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffVariable, one variable of one takeoff row: its
// value, formula and units, and the value and units the model gave (Original*).
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffVariable
    {
        public TakeoffVariable(TakeoffVariableDefinition definition)
        {
            Definition = definition;
            Value = new VariantData();
            OriginalValue = new VariantData();
        }

        public TakeoffVariableDefinition Definition { get; private set; }
        public string Name { get { return Definition.Name; } }
        public string DisplayName { get { return Definition.DisplayName; } }
        public Purpose Purpose { get { return Definition.Purpose; } }

        public VariantData Value { get; set; }
        /// <summary>The value in force: the value set on the row, else the model's.</summary>
        public VariantData ActiveValue { get { return Value.IsNone ? OriginalValue : Value; } }
        public VariantData OriginalValue { get; set; }

        public string Formula { get; set; }
        public bool IsFormulaNull { get { return Formula == null; } }

        private TakeoffUnits? m_units;
        public TakeoffUnits Units
        {
            get { return m_units ?? (Definition.HasFixedUnits ? Definition.FixedUnits : TakeoffUnits.Unk); }
            set { m_units = value; }
        }
        public bool IsUnitsNull { get { return m_units == null; } }
        public void SetUnitsToNull() { m_units = null; }

        private TakeoffUnits? m_original_units;
        public TakeoffUnits OriginalUnits
        {
            get { return m_original_units ?? TakeoffUnits.Unk; }
            set { m_original_units = value; }
        }
        public bool IsOriginalUnitsNull { get { return m_original_units == null; } }

        public void SetOriginalValue(VariantData value)
        {
            OriginalValue = value;
        }

        /// <summary>How the variable stands against the model after a model refresh.</summary>
        public ModelRefreshPropertyStatus PropertyStatus { get; set; }

        /// <summary>True when the row's own formula, or a value no inherited formula gave, stands in place of the model's.</summary>
        public bool IsOverridden { get { return !IsFormulaNull || (!Value.IsNone && IsInheritedFormulaNull); } }

        public double ValueToDouble()
        {
            return ActiveValue.IsNone ? 0.0 : ActiveValue.ToAnyDouble();
        }

        public string ValueToDisplayString()
        {
            return ActiveValue.IsDisplayString ? ActiveValue.ToDisplayString() : ValueToDouble().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The value the model gave this row.</summary>
        public VariantData CalculateOriginalValue()
        {
            return OriginalValue;
        }
    }
}
