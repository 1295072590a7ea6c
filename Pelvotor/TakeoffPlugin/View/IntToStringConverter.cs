/*
 * Converts an integer takeoff unit to its full display name for WPF bindings, and parses a display
 * string back into the unit's integer value. A markup extension creates one shared converter the
 * first time it is used and hands that same instance to every XAML use. Both directions pass along
 * LcTkUnit's boolean result as the success flag instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    [System.Windows.Markup.MarkupExtensionReturnType(typeof(IntToStringConverter))]
    public sealed class IntToStringConverterExtension : System.Windows.Markup.MarkupExtension
    {
        private static IntToStringConverter m_converter;

        public IntToStringConverterExtension()
            : base()
        {

        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new IntToStringConverter();
            }
            return m_converter;
        }
    }

    [ValueConversion(typeof(int), typeof(string))]
    sealed public class IntToStringConverter : ValueConverterBase<int, string, object>
    {
        protected override bool ConvertCore(int value, Type targetType, object parameter,
                                            CultureInfo culture, out string output)
        {
            // The int is cast to TakeoffUnits without a range check, so whether it names a unit is
            // decided by the lookup.
            TakeoffUnits enm_ref = (TakeoffUnits) value;
            return LcTkUnit.GetFullNameByUnit(enm_ref, out output);
        }

        protected override bool ConvertBackCore(string value, Type targetType, object parameter,
                                                CultureInfo culture, out int output)
        {
            TakeoffUnits enm_ref = (TakeoffUnits) 0;
            bool success = LcTkUnit.GetUnitByDisplayString(value, ref enm_ref);
            // Output gets whatever the lookup left in enm_ref, which starts at zero, even when
            // success is false.
            output = (int) enm_ref;
            return success;
        }
    }
}
