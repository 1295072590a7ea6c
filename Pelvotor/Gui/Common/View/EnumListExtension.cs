using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Markup extension that provides the values of an enum type.
    /// <para>
    /// When a converter is set, each value is converted before being returned.
    /// </para>
    /// </summary>
    [MarkupExtensionReturnType(typeof(Array))]
    public class EnumListExtension : MarkupExtension
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enum_type">Type that will have values extracted.</param>
        public EnumListExtension(Type enum_type)
        {
            // This goes through the setter, so a non-enum or nullable type throws here.
            EnumType = enum_type;
        }

        /// <summary>
        /// Gets or sets the type that will have values extracted.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Thrown if we attempt to set a null enum type.</exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if we attempt to set a type that isn't an <see cref="Enum"/> type or is a nullable type (hasn't been coded for so disallowed).
        /// </exception>
        /// <remarks>Expected to be a <see cref="Type"/> that is an enum.</remarks>
        public Type EnumType
        {
            get => m_enum_type;
            set {
                if (value == m_enum_type)
                    return;
                if (null == value)
                    throw new ArgumentNullException(nameof(value), @"Expected a non-null type");
                // A nullable enum type is not itself an enum, so this check comes first to give
                // the more specific message.
                if (Nullable.GetUnderlyingType(value) != null)
                    throw new ArgumentException(@"Code hasn't been adapted to cope with nullable enums",
                                                nameof(value));
                if (!value.IsEnum)
                    throw new ArgumentException(@"Type must be for an enum", nameof(value));
                m_enum_type = value; }}

        /// <summary>
        /// Accesses the value converter to run against the enum values.
        /// </summary>
        public IValueConverter Converter { get; set; }

        /// <inheritdoc />
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Values come back ordered by their underlying value, not declaration order, and
            // aliases appear once per name's value.
            Array values = Enum.GetValues(EnumType);
            // Without a converter, the typed enum array is returned as is.
            if (Converter == null)
                return values;
            object[] convertedValues = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
                convertedValues[i] = Converter.Convert(values.GetValue(i), typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture);
            return convertedValues;
        }

        /// <summary>Enum type that we are going to set the values for.</summary>
        private Type m_enum_type;
    }
}
