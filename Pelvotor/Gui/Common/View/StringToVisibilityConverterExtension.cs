using System;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     Extension to provide a converter from a string to a visibility enum value based on an empty string.
    /// </summary>
    [MarkupExtensionReturnType(typeof(StringToVisibilityConverter))]
    public sealed class StringToVisibilityConverterExtension : MarkupExtension
    {

        private static StringToVisibilityConverter m_converter;
        /// <summary>
        /// Every XAML use shares one lazily created converter, so the converter must keep no
        /// per-binding state.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new StringToVisibilityConverter();
            }

            return m_converter;
        }
    }
}
