using System;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Syntactic sugar to reduce the number of things we need to instantiate in XAML
    /// </summary>
    [MarkupExtensionReturnType(typeof(BooleanToVisibilityConverter))]
    public class BooleanToVisibilityConverterExtension : MarkupExtension
    {
        /// <summary>
        /// Private store of a global instance of the converter, as converters don't need to be stateful for our purposes
        /// </summary>
        private static BooleanToVisibilityConverter m_converter;

        /// <summary>
        /// Instantiates our one and only converter and returns it
        /// </summary>
        /// <param name="serviceProvider">Service provider used by XAML</param>
        /// <returns>An ordinary boolean to visibility converter</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // WPF's built-in converter maps true to Visible and false to Collapsed. One shared
            // instance serves every XAML use.
            if (m_converter == null)
            {
                m_converter = new BooleanToVisibilityConverter();
            }

            return m_converter;
        }
    }
}
