namespace Autodesk.Pelvotor.Clash
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Markup;
    using Autodesk.Pelvotor.Api.Clash;
    using Autodesk.Pelvotor.Api;

    /// <summary>
    /// Provides a Markup service for converting ClashTestStatus instances to Strings.
    /// </summary>
    [MarkupExtensionReturnType(typeof(ClashStatusToStringConverterExtension))]
    [ValueConversion(typeof(ClashTestStatus), typeof(string))]
    public class ClashStatusToStringConverterExtension : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// The only instance of this converter that we should ever be using.
        /// </summary>
        static ClashStatusToStringConverterExtension m_converter;

        /// <summary>
        /// Create an instance of this converter.
        /// </summary>
        public ClashStatusToStringConverterExtension()
        {
        }

        /// <summary>
        /// Returns the singleton for this converter.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Create one if it's the first time it's used, otherwise use the one we have.
            if (m_converter == null)
            {
                m_converter = new ClashStatusToStringConverterExtension();
            }
            // Every XAML use gets this one shared instance, created the first time it is needed.
            return m_converter;
        }

        /// <summary>
        /// Converts from a ClashTestStatus to a String.
        /// </summary>
        /// <param name="value">The ClashTestStatus value.</param>
        /// <param name="targetType">Must be typeof(String).</param>
        /// <param name="parameter">Not Supported</param>
        /// <param name="culture">Not Supported</param>
        /// <returns>The equivalent string value.</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Validate param values
            if (value == null)
            {
                return null;
            }

            // Only ClashTestStatus input and a string target are accepted; anything else throws
            // rather than showing wrong text.
            if (!(value is ClashTestStatus))
            {
                throw new System.ArgumentException("This converter only converts from ClashTestStatus to strings.");
            }

            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            if (targetType != typeof(String))
            {
                throw new ArgumentException("This converter is only intended for binding to String types", "targetType");
            }

            // Convert the value
            ClashTestStatus status = (ClashTestStatus)value;
            string string_representation = string.Empty;
            // A status outside these four cases gives an empty string.
            switch (status)
            {
                case ClashTestStatus.New:
                    string_representation = Application.Resources.GetStringSafe("lcclash_status_new");
                    break;
                case ClashTestStatus.Old:
                    string_representation = Application.Resources.GetStringSafe("lcclash_status_old");
                    break;
                case ClashTestStatus.Partial:
                    string_representation = Application.Resources.GetStringSafe("lcclash_status_partial");
                    break;
                case ClashTestStatus.Ok:
                    string_representation = Application.Resources.GetStringSafe("lcclash_status_ok");
                    break;
            }

            return string_representation;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Conversion is one-way only; status text is never parsed back.
            throw new NotSupportedException();
        }
    }
}
