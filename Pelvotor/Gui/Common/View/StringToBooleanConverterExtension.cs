using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     Extension to provide a converter from a string to a boolean based on an empty string.
    /// </summary>
    [MarkupExtensionReturnType(typeof(StringToBooleanConverter))]
    public sealed class StringToBooleanConverterExtension : MarkupExtension
    {

        private static StringToBooleanConverter m_converter;
        /// <summary>
        /// Every XAML use shares one lazily created converter, so the converter must keep no
        /// per-binding state.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new StringToBooleanConverter();
            }

            return m_converter;
        }
    }
}
