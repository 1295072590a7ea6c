/*
 * Compares one takeoff variable with the matching variable rebuilt from the model. It records
 * which of value and units differ as PropertyStatus flags, and keeps both sides so
 * UpdateChangeCell can copy the model's value or units later.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh
{
    public class TakeoffVariableCompare
    {
        public TakeoffVariableCompare(TakeoffVariable takeoffObjectVariable, TakeoffVariable modelObjectVariable)
        {
            var definition = takeoffObjectVariable.Definition;
            PropertyStatus = ModelRefreshPropertyStatus.Same;
            // For a fixed-value variable the values are neither read nor compared, and both value
            // properties keep their default.
            if (!definition.HasFixedValue)
            {
                // The takeoff side uses the calculated original value, so a user override does not
                // count as a model change; the model side uses its active value.
                TakeoffObjectValue = takeoffObjectVariable.CalculateOriginalValue();
                ModelObjectValue = modelObjectVariable.ActiveValue;
                var equal = false;
                if (TakeoffObjectValue.IsDouble && ModelObjectValue.IsDouble)
                {
                    // Two doubles count as equal within a relative tolerance of 1e-09 passed to
                    // AlmostEqualRelative.
                    equal = ModelRefresh.AlmostEqualRelative(TakeoffObjectValue.ToDouble(), ModelObjectValue.ToDouble(), 1e-09);
                }
                else
                {
                    // Any other pair of kinds is compared with VariantData's == operator.
                    equal = TakeoffObjectValue == ModelObjectValue;
                }
                if (!equal)
                {
                    PropertyStatus |= ModelRefreshPropertyStatus.Value;
                }
            }
            // Units are always recorded, but they are compared only when not fixed. The takeoff
            // side uses the original units, not any overridden ones.
            TakeoffObjectUnits = takeoffObjectVariable.OriginalUnits;
            ModelObjectUnits = modelObjectVariable.Units;
            if (!definition.HasFixedUnits && TakeoffObjectUnits != ModelObjectUnits)
            {
                PropertyStatus |= ModelRefreshPropertyStatus.Unit;
            }
        }

        public ModelRefreshPropertyStatus PropertyStatus { get; private set; }
        public VariantData TakeoffObjectValue { get; private set; }
        public TakeoffUnits TakeoffObjectUnits { get; private set; }
        public VariantData ModelObjectValue { get; private set; }
        public TakeoffUnits ModelObjectUnits { get; private set; }
    }
}
