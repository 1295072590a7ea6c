// The program's own missing class SelectorListItemVM (no file held it), written from its callers (the
// selector list of an appearance profile: the loader's saved lists, SelectorListItemVM2, the rules run):
// one rule of a profile. It selects the model items whose property (category and property, as the
// find-property view model picks them) compares with a value by a condition, and gives them its
// colour and transparency (0 to 100 percent). It is saved (ISerializable) as the names, the condition,
// the value as text with its kind and units, the colour's red, green and blue, the transparency and
// the read-only flag.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using MediaColor = System.Windows.Media.Color;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel
{
    [Serializable]
    public class SelectorListItemVM : BaseVM, ISerializable
    {
        private string m_name = string.Empty;
        private byte m_red = 255, m_green = 255, m_blue = 255;
        private int m_transparency;
        private bool m_read_only;

        public SelectorListItemVM()
            : base("SelectorListItemVM")
        {
            Condition = SearchConditionComparison.Equal;
            Units = Units.Meters;
        }

        public SelectorListItemVM(int transparency, MediaColor color, bool is_read_only)
            : this()
        {
            m_transparency = transparency;
            m_red = color.R;
            m_green = color.G;
            m_blue = color.B;
            m_read_only = is_read_only;
        }

        public SelectorListItemVM(SerializationInfo info, StreamingContext context)
            : this()
        {
            m_name = info.GetString("name");
            Category = Constant(info.GetString("category"), info.GetString("categoryDisplay"));
            Property = Constant(info.GetString("property"), info.GetString("propertyDisplay"));
            Condition = (SearchConditionComparison)Enum.Parse(typeof(SearchConditionComparison), info.GetString("condition"));
            Value = ValueFromString((VariantDataType)Enum.Parse(typeof(VariantDataType), info.GetString("valueType")), info.GetString("value"));
            Units = (Units)Enum.Parse(typeof(Units), info.GetString("units"));
            m_red = info.GetByte("red");
            m_green = info.GetByte("green");
            m_blue = info.GetByte("blue");
            m_transparency = info.GetInt32("transparency");
            m_read_only = info.GetBoolean("readOnly");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("name", m_name);
            info.AddValue("category", Category?.Name);
            info.AddValue("categoryDisplay", Category?.DisplayName);
            info.AddValue("property", Property?.Name);
            info.AddValue("propertyDisplay", Property?.DisplayName);
            info.AddValue("condition", Condition.ToString());
            info.AddValue("valueType", (Value == null ? VariantDataType.None : Value.DataType).ToString());
            info.AddValue("value", ValueToString(Value));
            info.AddValue("units", Units.ToString());
            info.AddValue("red", m_red);
            info.AddValue("green", m_green);
            info.AddValue("blue", m_blue);
            info.AddValue("transparency", m_transparency);
            info.AddValue("readOnly", m_read_only);
        }

        /// <summary>The rule's name in the list.</summary>
        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value ?? string.Empty;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>The property category the rule looks in (null: none).</summary>
        public NamedConstant Category { get; set; }

        /// <summary>The property the rule compares (null: the category alone).</summary>
        public NamedConstant Property { get; set; }

        /// <summary>The value the property is compared with.</summary>
        public VariantData Value { get; set; }

        /// <summary>The units the value is shown in.</summary>
        public Units Units { get; set; }

        public SearchConditionComparison Condition { get; set; }

        public bool IsReadOnly
        {
            get { return m_read_only; }
            set { m_read_only = value; }
        }

        /// <summary>Transparency given to the selected items, 0 (opaque) to 100 percent.</summary>
        public int Transparency
        {
            get { return m_transparency; }
            set
            {
                if (m_transparency != value)
                {
                    m_transparency = value;
                    OnPropertyChanged(nameof(Transparency));
                }
            }
        }

        /// <summary>The colour given to the selected items, for the view.</summary>
        public MediaColor Color
        {
            get { return MediaColor.FromRgb(m_red, m_green, m_blue); }
            set { SetColor(value.R, value.G, value.B); }
        }

        /// <summary>The colour given to the selected items, as the document takes it.</summary>
        public Autodesk.Pelvotor.Api.Color OverrideColor
        {
            get { return Autodesk.Pelvotor.Api.Color.FromByteRGB(m_red, m_green, m_blue); }
            set { SetColor(value.GetClampedByteValue(0), value.GetClampedByteValue(1), value.GetClampedByteValue(2)); }
        }

        private void SetColor(byte red, byte green, byte blue)
        {
            if (m_red == red && m_green == green && m_blue == blue)
                return;
            m_red = red;
            m_green = green;
            m_blue = blue;
            OnPropertyChanged(nameof(Color));
        }

        /// <summary>Whether the rule selects the item.</summary>
        public bool Matches(ModelItem item)
        {
            var categories = item.PropertyCategories.Where(c => Category != null && c.CombinedName.UserEquals(Category)).ToList();
            switch (Condition)
            {
                case SearchConditionComparison.HasCategory:
                    return categories.Count > 0;
                case SearchConditionComparison.NotHasCategory:
                    return categories.Count == 0;
            }
            var values = categories.SelectMany(c => c.Properties).Where(p => Property != null && p.CombinedName.UserEquals(Property)).Select(p => p.Value).ToList();
            switch (Condition)
            {
                case SearchConditionComparison.HasProperty:
                    return values.Count > 0;
                case SearchConditionComparison.NotHasProperty:
                    return values.Count == 0;
                case SearchConditionComparison.NotEqual:
                    return values.Count > 0 && !values.Any(v => Compare(v) == 0);
                default:
                    return values.Any(Holds);
            }
        }

        private bool Holds(VariantData v)
        {
            switch (Condition)
            {
                case SearchConditionComparison.Equal:
                    return Compare(v) == 0;
                case SearchConditionComparison.NumericLessThan:
                    return Compare(v) < 0;
                case SearchConditionComparison.NumericLessThanOrEqual:
                    return Compare(v) <= 0;
                case SearchConditionComparison.NumericGreaterThan:
                    return Compare(v) > 0;
                case SearchConditionComparison.NumericGreaterThanOrEqual:
                    return Compare(v) >= 0;
                case SearchConditionComparison.DisplayStringContains:
                    return Text(v).IndexOf(Text(Value), StringComparison.CurrentCultureIgnoreCase) >= 0;
                case SearchConditionComparison.DisplayStringWildcard:
                    return Regex.IsMatch(Text(v), "^" + Regex.Escape(Text(Value)).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
                case SearchConditionComparison.DateTimeWithinDay:
                    return v.IsDateTime && Math.Abs((DateTime.Now - v.ToDateTime()).TotalDays) <= 1;
                case SearchConditionComparison.DateTimeWithinWeek:
                    return v.IsDateTime && Math.Abs((DateTime.Now - v.ToDateTime()).TotalDays) <= 7;
                default:
                    return false;
            }
        }

        private static string Text(VariantData v)
        {
            return v == null ? string.Empty : v.ToString();
        }

        // The item's value against the rule's: below 0, 0 or above 0; null when they do not compare.
        private int? Compare(VariantData v)
        {
            if (v == null || Value == null)
                return null;
            double a, b;
            if (Number(v, out a) && Number(Value, out b))
                return a.CompareTo(b);
            if (v.IsDateTime && Value.IsDateTime)
                return v.ToDateTime().CompareTo(Value.ToDateTime());
            if (v.IsNamedConstant && Value.IsNamedConstant)
                return v.ToNamedConstant().UserEquals(Value.ToNamedConstant()) ? 0 : (int?)null;
            if (v.IsBoolean && Value.IsBoolean)
                return v.ToBoolean().CompareTo(Value.ToBoolean());
            return string.Compare(Text(v), Text(Value), StringComparison.CurrentCultureIgnoreCase);
        }

        // A number's value (the rule's value and the items' are both in the document's units; Units is
        // how the rule shows its value).
        private static bool Number(VariantData v, out double d)
        {
            d = 0;
            if (v.IsInt32)
                d = v.ToInt32();
            else if (v.IsAnyDouble)
                d = v.ToAnyDouble();
            else
                return false;
            return true;
        }

        private static NamedConstant Constant(string name, string displayName)
        {
            return name == null && displayName == null ? null : new NamedConstant(name, displayName);
        }

        /// <summary>A value as text (invariant culture), as profiles save it.</summary>
        internal static string ValueToString(VariantData value)
        {
            if (value == null || value.IsNone)
                return string.Empty;
            if (value.IsAnyDouble)
                return value.ToAnyDouble().ToString("R", CultureInfo.InvariantCulture);
            if (value.IsDateTime)
                return value.ToDateTime().ToString("o", CultureInfo.InvariantCulture);
            if (value.IsNamedConstant)
                return value.ToNamedConstant().Name;
            return Convert.ToString(value.IsInt32 ? (object)value.ToInt32() : value.IsBoolean ? (object)value.ToBoolean() : value.ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>A value of the kind from its saved text.</summary>
        internal static VariantData ValueFromString(VariantDataType type, string text)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case VariantDataType.None: return new VariantData();
                case VariantDataType.Double: return VariantData.FromDouble(double.Parse(text, inv));
                case VariantDataType.DoubleLength: return VariantData.FromDoubleLength(double.Parse(text, inv));
                case VariantDataType.DoubleAngle: return VariantData.FromDoubleAngle(double.Parse(text, inv));
                case VariantDataType.Int32: return VariantData.FromInt32(int.Parse(text, inv));
                case VariantDataType.Boolean: return VariantData.FromBoolean(bool.Parse(text));
                case VariantDataType.DateTime: return VariantData.FromDateTime(DateTime.Parse(text, inv, DateTimeStyles.RoundtripKind));
                case VariantDataType.NamedConstant: return VariantData.FromNamedConstant(new NamedConstant(text));
                default: return VariantData.FromDisplayString(text);
            }
        }
    }
}
