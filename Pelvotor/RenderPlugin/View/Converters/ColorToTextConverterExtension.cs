/*
 * Lets XAML use this extension wherever a converter is expected: ProvideValue ignores its service
 * provider and returns one static ColorToTextConverter shared by every use.
 */
using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.RenderPlugin.View.Converters
{
    [MarkupExtensionReturnType(typeof(ColorToTextConverterExtension))]
    public class ColorToTextConverterExtension : MarkupExtension
    {
        public ColorToTextConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return converter;
        }
        static ColorToTextConverter converter = new ColorToTextConverter();
    }
}
