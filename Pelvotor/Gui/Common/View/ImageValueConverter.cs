/*
 * Converts a file path to a BitmapImage for data binding, reusing a bitmap already loaded for the
 * same path while anything still holds it. ConvertCore checks the path and looks it up through
 * FindImage in a static dictionary of weak references. Only on a miss does it load, freeze and
 * record a new image with AddImage. ImageConverterExtension hands every markup use the same
 * converter instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    [MarkupExtensionReturnType(typeof(ImageValueConverter))]
    public sealed class ImageConverterExtension : MarkupExtension
    {
        public ImageConverterExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new ImageValueConverter();
            }

            return m_converter;
        }

        private static ImageValueConverter m_converter; // Shared by all instances of this class
    }

    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public sealed class ImageValueConverter : ValueConverterBase<string, BitmapImage, object>
    {
        protected override bool ConvertCore(string uri, Type targetType, object parameter, CultureInfo culture, out BitmapImage output)
        {
            output = null;

            // Empty paths and paths with no file on disk fail with a null output, so the target
            // gets no image.
            if (string.IsNullOrEmpty(uri))
            {
                return false;
            }

            if (!File.Exists(uri))
            {
                return false;
            }

            BitmapImage img = FindImage(uri);
            if (img == null)
            {
                img = new BitmapImage();
                img.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not needed once the
                // bitmap is built.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.UriSource = new Uri(uri);
                img.EndInit();
                // Freezing makes the cached bitmap immutable, so every binding can share the same
                // instance.
                img.Freeze();

                // Reached only on a miss or on a collected entry, which FindImage has already
                // removed, so the key is absent when Add runs.
                AddImage(uri, img);
            }

            output = img;

            return true;
        }

        /// <summary>
        /// A null image fails. Otherwise the output is the LocalPath of the image's UriSource.
        /// </summary>
        protected override bool ConvertBackCore(BitmapImage image, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            if (image == null)
            {
                output = null;
                return false;
            }

            Uri uri = image.UriSource;

            // LocalPath turns a file URI back into a plain path, so a bitmap made by ConvertCore
            // round-trips to the path it came from.
            string ab_path = uri.LocalPath;

            output = ab_path;
            return true;
        }

        /// <summary>
        /// Created lazily on first access and shared by all converter instances.
        /// </summary>
        private static Dictionary<string, WeakReference> ImageDictionary
        {
            get
            {
                if (m_image_dictionary == null)
                {
                    m_image_dictionary = new Dictionary<string, WeakReference>();
                }

                return m_image_dictionary;
            }
        }

        private static void AddImage(string uri, BitmapImage new_image)
        {
            // The weak reference lets the bitmap be collected once no binding uses it; the
            // dictionary entry then stays until the next lookup of that path.
            WeakReference wr = new WeakReference(new_image);
            ImageDictionary.Add(uri, wr);
        }

        /// <summary>
        /// Attempt to match an image using it's uri.
        /// </summary>
        /// <param name="imageUri">The uri of the source image.</param>
        /// <returns>The cached image if it is still alive, otherwise null.</returns>
        private static BitmapImage FindImage(string imageUri)
        {
            if (string.IsNullOrEmpty(imageUri))
            {
                return null;
            }

            WeakReference wr;
            BitmapImage bmp = null;

            if (ImageDictionary.TryGetValue(imageUri, out wr))
            {
                bmp = ConvertImage(wr);
                if (bmp == null)
                {
                    // Dropping the dead entry lets ConvertCore add a fresh image under the same
                    // key.
                    ImageDictionary.Remove(imageUri);
                }
            }

            return bmp;
        }

        private static BitmapImage ConvertImage(WeakReference weak_ref)
        {
            if (weak_ref != null)
            {
                BitmapImage img = (BitmapImage)weak_ref.Target;
                if (img != null)
                {
                    return img;
                }
            }

            return null;
        }

        // Store only weak reference to otherwise expensive bitmap images
        private static Dictionary<string, WeakReference> m_image_dictionary;
    }
}
