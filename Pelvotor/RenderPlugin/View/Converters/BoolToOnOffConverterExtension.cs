/*
 * Lets XAML use this extension wherever a converter is expected: ProvideValue ignores its service
 * provider and returns one static BoolToOnOffConverter shared by every use.
 */
using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.RenderPlugin.View.Converters
{
    [MarkupExtensionReturnType(typeof(BoolToOnOffConverter))]
    public class BoolToOnOffConverterExtension : MarkupExtension
    {
        public BoolToOnOffConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return converter;
        }

        private static readonly BoolToOnOffConverter converter = new BoolToOnOffConverter();
    }
}
