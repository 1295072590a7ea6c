/*
 * Turns a bound string into a BitmapImage that loads from it as a relative or absolute URI; a null
 * value gives a null image and converting back is refused.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    /// <summary>
    /// Binding converter from URL string to BitmapImage.
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Uri uriSource = new Uri(value as string, UriKind.RelativeOrAbsolute);

            // BeginInit and EndInit bracket the UriSource assignment, so the image takes its
            // source once it is fully set.
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = uriSource;
            bitmapImage.EndInit();

            return bitmapImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
