using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Syntactic sugar to reduce the number of things we need to instantiate in XAML
    /// </summary>
    [MarkupExtensionReturnType(typeof(BooleanAndMultiValueConverter))]
    public class BooleanAndMultiConverterExtension : MarkupExtension
    {
        /// <summary>
        /// Private store of a global instance of the converter, as converters don't need to be stateful for our purposes
        /// </summary>
        private static BooleanAndMultiValueConverter m_converter;

        /// <summary>
        /// Instantiates our one and only converter and returns it
        /// </summary>
        /// <param name="serviceProvider">Service provider used by XAML</param>
        /// <returns>An ordinary boolean and converter</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Created once and shared by every XAML use, which relies on the converter holding no
            // state.
            if (m_converter == null)
            {
                m_converter = new BooleanAndMultiValueConverter();
            }

            return m_converter;
        }
    }
}
