/*
 * Provides a one-way WPF value converter that reports whether a bound value is present. It comes
 * with a markup extension that creates one static instance on first use and returns it from every
 * ProvideValue call. Conversion succeeds for every input, and converting back is not supported and
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    [System.Windows.Markup.MarkupExtensionReturnType(typeof(NullToFalseConverter))]
    public sealed class NullToFalseConverterExtension : System.Windows.Markup.MarkupExtension
    {
        private static NullToFalseConverter m_converter;

        public NullToFalseConverterExtension()
            : base()
        {

        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new NullToFalseConverter();
            }
            return m_converter;
        }
    }

    /// <summary>
    /// This converter sets the output to true if the input value is not null,
    /// and to false otherwise.
    /// </summary>
    [ValueConversion(typeof(object), typeof(bool))]
    sealed public class NullToFalseConverter : ValueConverterBase<object, bool, object>
    {
        protected override bool ConvertCore(object value, Type targetType, object parameter,
                                            CultureInfo culture, out bool output)
        {
            output = value != null;
            // Returning true marks the result as valid for every input, null included, so the
            // binding always receives a bool.
            return true;
        }

        protected override bool ConvertBackCore(bool value, Type targetType, object parameter,
                                                 CultureInfo culture, out object output)
        {
            // A bool cannot recover the original object, so any two-way binding through this
            // converter throws here.
            throw new NotSupportedException();
        }
    }
}
