/*
 * Binding converter that yields true for any non-null value and false for null. A markup extension
 * always returns the same static instance, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    [ValueConversion(typeof(object), typeof(bool))]
    public class IsNotNullConverter : ValueConverterBase<object, bool, object>
    {
        protected override bool ConvertCore(object value, Type targetType, object parameter, CultureInfo culture, out bool output)
        {
            // Only the reference is tested, so an empty string or a boxed zero still gives true.
            output = value != null;
            return true;
        }

        protected override bool ConvertBackCore(bool value, Type targetType, object parameter, CultureInfo culture, out object output)
        {
            throw new NotImplementedException();
        }
    }

    public class IsNotNullConverterExtension : MarkupExtension
    {
        private static readonly IsNotNullConverter s_converter = new IsNotNullConverter(); // Shared by all instances of this class

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return s_converter;
        }
    }
}
