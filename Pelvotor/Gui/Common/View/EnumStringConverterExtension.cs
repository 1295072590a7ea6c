using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// A markup extension that allows to ready access the enum string value converter.
    /// </summary>
    [MarkupExtensionReturnType(typeof(EnumStringValueConverter))]
    public sealed class EnumStringConverterExtension : MarkupExtension
    {
        /// <inheritdoc />
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A single converter is created on first use and shared by every use of the extension.
            if (m_converter == null)
                m_converter = new EnumStringValueConverter();
            return m_converter;
        }

        /// <summary>Manages access to the singleton enum string value converter.</summary>
        private static EnumStringValueConverter m_converter;
    }
}
