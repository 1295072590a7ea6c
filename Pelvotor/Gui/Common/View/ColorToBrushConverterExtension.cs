using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     Extension to provide a converter from a <see cref="System.Drawing.Color" /> to a 
    ///     <see cref="System.Windows.Media.SolidColorBrush"/> using the built in color property converter.
    /// </summary>
    [MarkupExtensionReturnType(typeof(ColorToBrushValueConverter))]
    public sealed class ColorToBrushConverterExtension : MarkupExtension
    {

        private static ColorToBrushValueConverter m_converter;
        /// <summary>
        /// Created once and shared by all XAML uses of the extension, so the converter must stay
        /// stateless.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new ColorToBrushValueConverter();
            }

            return m_converter;
        }
    }
}
