/*
 * Binding converter that maps a bool to the opposite of the usual visibility: true collapses the
 * element and false shows it. A markup extension returns one shared instance. Converting back
 * accepts both hidden states as true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    [MarkupExtensionReturnType(typeof(InverseBooleanToVisibilityConverter))]
    public sealed class InverseBooleanToVisibilityConverterExtension : MarkupExtension
    {
        public InverseBooleanToVisibilityConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new InverseBooleanToVisibilityConverter();
            }

            return m_converter;
        }

        private static InverseBooleanToVisibilityConverter m_converter; // Shared by all instances of this class
    }

    [ValueConversion(typeof(bool), typeof(Visibility))]
    public sealed class InverseBooleanToVisibilityConverter : ValueConverterBase<bool, Visibility, object>
    {
        protected override bool ConvertCore(bool value, Type targetType, object parameter, CultureInfo culture, out Visibility output)
        {
            if (value == true)
            {
                output = Visibility.Collapsed;
                return true;
            }
            else
            {
                output = Visibility.Visible;
                return true;
            }
        }

        protected override bool ConvertBackCore(Visibility value, Type targetType, object parameter, CultureInfo culture, out bool output)
        {
            // Hidden and Collapsed both read back as true, so Hidden does not round-trip: true
            // converts forward to Collapsed.
            switch (value)
            {
                case Visibility.Hidden:
                case Visibility.Collapsed:
                    output = true;
                    return true;
                case Visibility.Visible:
                    output = false;
                    return true;
                default:
                    // Any value outside the three named members fails with output false.
                    output = false;
                    return false;
            }
        }
    }
}
