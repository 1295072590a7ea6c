/*
 * Binding converter that reports whether an integer is above a threshold, with a markup extension
 * that returns one shared instance; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    [MarkupExtensionReturnType(typeof(IntToBooleanValueConverter))]
    public sealed class IntToBooleanConverterExtension : MarkupExtension
    {
        public IntToBooleanConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new IntToBooleanValueConverter();
            }

            return m_converter;
        }

        private static IntToBooleanValueConverter m_converter; // Shared by all instances of this class
    }

    [ValueConversion(typeof(int), typeof(bool))]
    public sealed class IntToBooleanValueConverter : ValueConverterBase<int, bool, int?>
    {
        protected override bool ConvertCore(int value, Type targetType, int? parameter, CultureInfo culture, out bool output)
        {
            // Without a parameter the threshold is 0, so the result tells whether the value is
            // positive.
            int threashold = 0;
            if (parameter != null)
            {
                threashold = (int)parameter;
            }

            // The comparison is strict: value 5 with parameter 5 gives false, while value 6 gives
            // true.
            output = value > threashold;

            return true;
        }

        protected override bool ConvertBackCore(bool value, Type targetType, int? parameter, CultureInfo culture, out int output)
        {
            throw new NotSupportedException("Not feasible to convert bool back to the same integer it began as");
        }
    }
}
