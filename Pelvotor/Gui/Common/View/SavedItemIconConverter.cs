/*
 * Turns a SavedItem into its icon for XAML bindings. The markup extension hands out one shared
 * converter instance. The converter maps the item to an icon resource name and resolves that name
 * through IconsHelper.LookupIcon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    using PelvoTor.clr;
    [MarkupExtensionReturnType(typeof(SavedItemIconConverter))]
    public class SavedItemIconConverterExtension : MarkupExtension
    {
        /// <summary>
        /// Static and created on the first ProvideValue call, so every XAML use after that shares
        /// the same converter.
        /// </summary>
        private static SavedItemIconConverter m_converter;

        public SavedItemIconConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new SavedItemIconConverter();
            }
            return m_converter;
        }
    }

    public class SavedItemIconConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not a SavedItem, and any target type other than ImageSource, return
            // Binding.DoNothing, which leaves the target unchanged.
            if (!(value is SavedItem savedItem) || savedItem == null || targetType != typeof(ImageSource))
            {
                return Binding.DoNothing;
            }
            // LookupIcon first tries an application resource named with an "Image" suffix. Next it
            // tries a PNG from the images data folder, decoded 16 pixels wide. If neither is
            // found, it returns null.
            return IconsHelper.LookupIcon(LcOpSavedItem.GetIconResourceName(savedItem));
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
