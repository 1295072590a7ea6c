/*
 * Binding converter that takes a packed integer and yields true when the tier in its upper 16 bits
 * is 2 or higher. A markup extension returns one shared instance, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    [MarkupExtensionReturnType(typeof(IsRenderingTierTwoPresentValueConverter))]
    public sealed class IsRenderingTierTwoPresentExtension : MarkupExtension
    {
        public IsRenderingTierTwoPresentExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new IsRenderingTierTwoPresentValueConverter();
            }

            return m_converter;
        }

        private static IsRenderingTierTwoPresentValueConverter m_converter; // Shared by all instances of this class
    }

    [ValueConversion(typeof(int), typeof(bool))]
    public sealed class IsRenderingTierTwoPresentValueConverter : ValueConverterBase<int, bool, object>
    {
        protected override bool ConvertCore(int value, Type targetType, object parameter, CultureInfo culture, out bool output)
        {
            // The rendering tier is the upper 16 bits of the value
            int rendering_tier = value >> 16;

            // For example, 0x00020000 shifts to 2 and gives true, while 0x00010000 shifts to 1 and
            // gives false; the lower 16 bits never affect the result.
            output = rendering_tier >= 2;

            return true;
        }

        protected override bool ConvertBackCore(bool value, Type targetType, object parameter, CultureInfo culture, out int output)
        {
            throw new NotSupportedException("Not feasible to convert bool back to the tier value it began as - and why would you want to...");
        }
    }
}
