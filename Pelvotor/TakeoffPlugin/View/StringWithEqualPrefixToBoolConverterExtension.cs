/*
 * Lets XAML use the converter as a markup extension. ProvideValue creates one converter lazily in
 * a static field and returns that same instance from every extension instance.
 */
using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    [MarkupExtensionReturnType(typeof(StringWithEqualPrefixToBoolConverter))]
    public sealed class StringWithEqualPrefixToBoolConverterExtension : MarkupExtension
    {
        public StringWithEqualPrefixToBoolConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new StringWithEqualPrefixToBoolConverter();
            }

            return m_converter;
        }

        private static StringWithEqualPrefixToBoolConverter m_converter;
    }
}
