using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Don't need to actually use this converter directly
    /// Its a XAML converter in the Views
    /// You can use this to convert the slider into something else
    /// Here: we assume the slider is there to be rounded to integers
    /// </summary>
    [MarkupExtensionReturnType(typeof(SliderValueToTextValueConverter))]
    public class SliderValueToTextConverterExtension : MarkupExtension
    {
        private static SliderValueToTextValueConverter m_converter;
        public SliderValueToTextConverterExtension() : base()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // One converter instance is shared by every XAML use; it keeps no state.
            return (m_converter ?? (m_converter = new SliderValueToTextValueConverter()));
        }
    }
}
