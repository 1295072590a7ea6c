using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// A turnarond style value converter where <see cref="Enum"/>s can be supported at the language level by xaml
    /// while still providing string representation to other languages. In that case at the very least the learningn
    /// curve for the additional languages is a lot less.
    /// </summary>
    [ValueConversion(typeof(Enum),typeof(string))]
    public sealed class EnumStringValueConverter : ValueConverterBase<Enum, string,object>
    {
        /// <inheritdoc />
        protected override bool ConvertCore(Enum value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            // GetName returns null for a value with no named member, such as a combined flag or an
            // out-of-range cast, and the result is still reported as success.
            output = Enum.GetName(value.GetType(), value);
            return true;
        }

        /// <inheritdoc />
        protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out Enum output)
        {
            try {
                // Parsing ignores case, so "red" matches Red. It also accepts numeric and
                // comma-separated strings. The target type must be the enum type.
                output = (Enum)Enum.Parse(targetType, value, true); }
            catch (ArgumentException) {
                // A failed parse reports failure instead of throwing. A null string is caught too,
                // because ArgumentNullException derives from ArgumentException.
                output = null;
                return false; }
            return true;
        }
    }
}
