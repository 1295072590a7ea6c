// The program's own class VariantDataVM (named by FindConditionVM and RuleValueVM; no file holds it),
// written from its callers: a property value offered in a value list, shown by its pretty-printed text;
// two are equal when their values are. Build parses typed text as a value of the property's type.
using System;
using System.Globalization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.InteropHelper;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class VariantDataVM
    {
        public VariantDataVM(VariantData value)
        {
            Value = value;
        }

        public VariantData Value { get; }

        public string DisplayValue
        {
            get
            {
                string text;
                return Value != null && Value.PrettyPrint(out text) && !string.IsNullOrEmpty(text) ? text : Value?.ToString() ?? string.Empty;
            }
        }

        /// <summary>Text that does not parse as the type is kept as a display string.</summary>
        public static VariantDataVM Build(string text, VariantDataType type)
        {
            text = text ?? string.Empty;
            VariantData value;
            switch (type)
            {
                case VariantDataType.Int32:
                    value = int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var i) ? VariantData.FromInt32(i) : null;
                    break;
                case VariantDataType.Double:
                    value = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var d) ? VariantData.FromDouble(d) : null;
                    break;
                case VariantDataType.DoubleLength:
                    value = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var l) ? VariantData.FromDoubleLength(l) : null;
                    break;
                case VariantDataType.DoubleAngle:
                    value = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var a) ? VariantData.FromDoubleAngle(a) : null;
                    break;
                case VariantDataType.Boolean:
                    value = bool.TryParse(text, out var b) ? VariantData.FromBoolean(b) : null;
                    break;
                case VariantDataType.DateTime:
                    value = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var t) ? VariantData.FromDateTime(t) : null;
                    break;
                default:
                    value = null;
                    break;
            }

            return new VariantDataVM(value ?? VariantData.FromDisplayString(text));
        }

        public override bool Equals(object obj)
        {
            var other = obj as VariantDataVM;
            return other != null && Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }

        public override string ToString()
        {
            return DisplayValue;
        }
    }
}
