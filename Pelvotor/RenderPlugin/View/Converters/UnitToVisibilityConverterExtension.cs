/*
 * Lets XAML use this extension wherever a converter is expected: ProvideValue ignores its service
 * provider and returns one static UnitToVisibilityConverter shared by every use.
 */
using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.RenderPlugin.View.Converters
{
    [MarkupExtensionReturnType(typeof(UnitToVisibilityConverter))]
    public class UnitToVisibilityConverterExtension : MarkupExtension
    {
        public UnitToVisibilityConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return converter;
        }

        private static readonly UnitToVisibilityConverter converter = new UnitToVisibilityConverter();
    }
}
