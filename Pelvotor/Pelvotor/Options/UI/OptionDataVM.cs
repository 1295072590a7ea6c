/*
 * Presents one option value to the UI as a .NET object and writes every change straight back to
 * the owning option list. Values are held as VariantData and converted in both directions by
 * ToValue and FromValue. The constructor loads either the list of named constants or the numeric
 * range, and adds a unit abbreviation to DisplayName. Reload pulls the current value from the
 * parent by index. Revert pushes back the value captured at construction.
 */
using System.Collections.Generic;
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Point2D = Autodesk.Pelvotor.Api.Point2D;
using Point3D = Autodesk.Pelvotor.Api.Point3D;
using Autodesk.Pelvotor.Gui;


namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// A class representing the leaf node of an option set hierarchy: an option set's option data,
    /// e.g. a single boolean value or a set of predefined integer values
    /// </summary>
    class OptionDataVM : OptionNodeVM
    {
        #region Interface

        /// <summary>
        /// Setting Value is private and goes through Data, so every accepted edit is written to the
        /// parent at once, not on dialog OK.
        /// </summary>
        public Autodesk.Pelvotor.Api.VariantData Value
        {
            get
            {
                return m_value;
            }
            private set
            {
                if (m_value != value)
                {
                    m_value = value;
                    // The write is keyed by Name, while Reload and NeedsRestart look the option up
                    // by m_parent_idx.
                    m_parent.SetData(Name, value);

                    OnPropertyChanged(nameof(Value));
                    // Data is derived from Value, so bindings to either one must hear about the
                    // change.
                    OnPropertyChanged(nameof(Data));
                    // IsEnabled depends on Value's DataType, so it is refreshed along with the
                    // value.
                    RefreshImpl(nameof(IsEnabled));
                }
            }
        }

        // only for integers or floating-point values
        public double? MinValue { get; }
        /// <summary>
        /// Both bounds are set only in the constructor and stay null when there is no range or its
        /// conversion to double fails.
        /// </summary>
        public double? MaxValue { get; }

        // only for named constant options
        public IEnumerable<NamedConstant> Values
        {
            // This is null unless the option is a NamedConstant.
            get { return m_values; }
        }

        // the value in .net-type space
        public object Data
        {
            // Returns the boxed value chosen by ToValue, or null for None and unlisted types.
            get { return ToValue(Value); }
            set {
                // FromValue returns null when the incoming object cannot be cast to the stored
                // variant type; such a value is ignored and the option keeps its current value.
                var set_value = FromValue(Value, value);
                // The inequality check avoids a write-back and notifications when the converted
                // value matches the current one.
                if (!ReferenceEquals(set_value, null) && set_value != Value)
                {
                    Value = set_value;
                }
            }
        }

        /// <summary>
        /// For example, a NamedConstant option with exactly one allowed value is shown disabled
        /// even when the base allows editing.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // disable enumerated types with only a single value
                return base.IsEnabled && (Value.DataType != VariantDataType.NamedConstant || Values.AtLeast(2));
            }
        }

        /// <summary>
        /// This tests the restart bit in the parent's flags for this option's index.
        /// </summary>
        public bool NeedsRestart { get { return (m_parent.GetFlags(m_parent_idx) & LcUOptionSetFlag.eFLAG_RESTART_NEEDED) != 0; } }


        #endregion
        #region Constructor

        public OptionDataVM(LcUOptionSet parent_set, OptionsListVM parent, int parent_idx, Autodesk.Pelvotor.Api.VariantData data)
            : base(parent_set, parent, parent_idx)
        {
            // get any enumerated constants for this option
            if (data.DataType == VariantDataType.NamedConstant)
            {
                var options = new LcUNameRefPtrVector();
                // The parent set fills the vector with the allowed constants for this index.
                parent_set.EnumerateNameValues(parent_idx, options);

                if (options != null)
                {
                    m_values = new List<NamedConstant>();

                    // Each entry is copied into a managed list, so Values does not depend on the
                    // vector's lifetime.
                    int end = options.Size();
                    for (int i = 0; i < end; i++)
                    {
                        var opt = options.ItemAt(i);
                        m_values.Add(opt);
                    }
                }
            }
            // get any allowed range of values for this option
            else if (data.IsAnyDouble || data.IsInt32 || data.IsInt64 || data.IsNat32 || data.IsNat64)
            {
                var min = new VariantData();
                var max = new VariantData();
                // GetRange fills min and max and reports whether this option has a range at all.
                if (parent_set.GetRange(parent_idx, min, max))
                {
                    try { MinValue = Convert.ToDouble(ToValue(min)); }
                    catch { }
                    try { MaxValue = Convert.ToDouble(ToValue(max)); }
                    catch { }
                }

                // An abbreviation that stays empty means no unit suffix is added to the name.
                string abbr = string.Empty;
                string post = string.Empty;

                if (data.IsDoubleAngle)
                {
                    // The angular unit and format come from the user's unit preferences.
                    LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetAngularUnitPref(), LcOaUnitProps.GetAngularFormatPref(), out abbr);

                    // special case category to add angular unit abbreviations to the option names for strings we are using elsewhere
                    if (ClassName == "velocity")
                    {
                        post = LcUResource.FindString("RoamerGUI_OptionAngularSpeedUnits", "({0}/s)");
                    }
                }
                else if (data.IsDoubleLength)
                {
                    // Length, area and volume all use the linear unit preference and differ only
                    // in the trailing argument.
                    LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out abbr, 1);

                    // special case category to add linear unit abbreviations to the option names for strings we are using elsewhere
                    if (ClassName == "velocity")
                    {
                        post = LcUResource.FindString("RoamerGUI_OptionLinearSpeedUnits", "({0}/s)");
                    }
                }
                else if (data.IsDoubleArea)
                {
                    LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out abbr, 2);

                    // special case category to add linear unit abbreviations to the option names for strings we are using elsewhere
                    if (ClassName == "velocity")
                    {
                        post = LcUResource.FindString("RoamerGUI_OptionLinearSpeedUnits", "({0}/s)");
                    }
                }
                else if (data.IsDoubleVolume)
                {
                    LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out abbr, 3);

                    // special case category to add linear unit abbreviations to the option names for strings we are using elsewhere
                    if (ClassName == "velocity")
                    {
                        post = LcUResource.FindString("RoamerGUI_OptionLinearSpeedUnits", "({0}/s)");
                    }
                }
                // Example: with abbr "m" and no special format, "Speed" becomes "Speed (m)". For a
                // velocity class whose format resolves to "({0}/s)", it becomes "Speed (m/s)".
                if (!string.IsNullOrEmpty(abbr))
                {
                    if (string.IsNullOrEmpty(post))
                    {
                        post = "({0})";
                    }
                    DisplayName = DisplayName + " " + string.Format(post, abbr);
                }
            }

            // The original and current values start out identical; Revert compares them later.
            m_original_value = data;
            m_value = data;
        }

        #endregion
        #region Implementation

        /// <summary>
        /// This assigns the field directly, so nothing is written back to the parent. Only Value
        /// and Data are notified, not IsEnabled.
        /// </summary>
        public override void Reload()
        {
            var value = new VariantData();
            if (m_parent.GetDataValue(m_parent_idx, value))
            {
                m_value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(Data));
            }
        }
        /// <summary>
        /// The original value is restored in the parent and locally, but no property-change
        /// notifications are raised here.
        /// </summary>
        public override void Revert()
        {
            if (m_original_value != m_value)
            {
                m_parent.SetData(Name, m_original_value);
                m_value = m_original_value;
            }
        }

        /// <summary>
        /// Maps each variant type to its .NET form. None and any type not listed give null.
        /// </summary>
        static object ToValue ( VariantData data )
        {
            switch (data.DataType)
            {
                case VariantDataType.None: return null;
                case VariantDataType.Double: return data.ToDouble();
                case VariantDataType.Int32: return data.ToInt32();
                case VariantDataType.Boolean: return data.ToBoolean();
                case VariantDataType.DisplayString: return data.ToDisplayString();
                case VariantDataType.DateTime: return data.ToDateTime();
                case VariantDataType.DoubleLength: return data.ToDoubleLength();
                case VariantDataType.DoubleAngle: return data.ToDoubleAngle();
                case VariantDataType.NamedConstant: return data.ToNamedConstant();
                case VariantDataType.IdentifierString: return data.ToIdentifierString();
                case VariantDataType.DoubleArea: return data.ToDoubleArea();
                case VariantDataType.DoubleVolume: return data.ToDoubleVolume();
                case VariantDataType.Point3D: return data.ToPoint3D();
                case VariantDataType.Point2D: return data.ToPoint2D();
                case VariantDataType.Nat32: return data.ToNat32();
                case VariantDataType.Int64: return data.ToInt64();
                case VariantDataType.Nat64: return data.ToNat64();

                default: return null;
            }
        }
        /// <summary>
        /// Unboxing casts need the exact runtime type. For example, a boxed int passed to a Double
        /// option throws InvalidCastException and yields null, so Data ignores it. A None base type
        /// also falls through to null.
        /// </summary>
        static VariantData FromValue ( VariantData base_type, object value )
        {
            try
            {
                switch (base_type.DataType)
                {
                    case VariantDataType.Double: return VariantData.FromDouble((double)value);
                    case VariantDataType.Int32: return VariantData.FromInt32((int)value);
                    case VariantDataType.Boolean: return VariantData.FromBoolean((bool)value);
                    case VariantDataType.DisplayString: return VariantData.FromDisplayString((string)value);
                    case VariantDataType.DateTime: return VariantData.FromDateTime((System.DateTime)value);
                    case VariantDataType.DoubleLength: return VariantData.FromDoubleLength((double)value);
                    case VariantDataType.DoubleAngle: return VariantData.FromDoubleAngle((double)value);
                    case VariantDataType.NamedConstant: return VariantData.FromNamedConstant((NamedConstant)value);
                    case VariantDataType.IdentifierString: return VariantData.FromIdentifierString((string)value);
                    case VariantDataType.DoubleArea: return VariantData.FromDoubleArea((double)value);
                    case VariantDataType.DoubleVolume: return VariantData.FromDoubleVolume((double)value);
                    case VariantDataType.Point3D: return VariantData.FromPoint3D((Point3D)value);
                    case VariantDataType.Point2D: return VariantData.FromPoint2D((Point2D)value);
                    case VariantDataType.Nat32: return VariantData.FromNat32((uint)value);
                    case VariantDataType.Int64: return VariantData.FromInt64((long)value);
                    case VariantDataType.Nat64: return VariantData.FromNat64((ulong)value);
                }
            }
            catch (System.InvalidCastException) { } // do nothing on type conversion errors 

            return null;
        }

        /// <summary>
        /// The value captured at construction; Revert restores it.
        /// </summary>
        private readonly Autodesk.Pelvotor.Api.VariantData m_original_value;
        private Autodesk.Pelvotor.Api.VariantData m_value;
        /// <summary>
        /// Filled only for NamedConstant options.
        /// </summary>
        private List<Autodesk.Pelvotor.Api.NamedConstant> m_values;

        #endregion
    }
}
