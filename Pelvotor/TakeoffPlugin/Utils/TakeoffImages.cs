/*
 * Caches bitmap images by file name behind the single shared instance TakeoffImages.Cache.
 * GetBitmapImage resolves each name once and then reuses the result.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;
    using Autodesk.Pelvotor.Gui.Utilities;

    public class TakeoffImages
    {
        // A singleton pattern
        public static readonly BitmapIamgeCache Cache = new BitmapIamgeCache();
        public TakeoffImages() { }
    }

    /// <summary>
    /// Actual image cache to hold bitmap images
    /// </summary>
    public class BitmapIamgeCache
    {
        private Dictionary<string, BitmapImage> m_cache = new Dictionary<string, BitmapImage>();
        /// <summary>
        /// A null or empty name gives null. On a name's first request, ImageUtils.FindImage
        /// supplies an absolute path. The result is stored even when it is null, so an image that
        /// is not found is never searched for again.
        /// </summary>
        public BitmapImage GetBitmapImage(string imageFile)
        {
            if (string.IsNullOrEmpty(imageFile))
            {
                return null;
            }

            if (!m_cache.ContainsKey(imageFile))
            {
                string searchPath = null;
                ImageUtils.FindImage(imageFile, out searchPath);

                // When not found, return null
                BitmapImage image = null;
                if (searchPath != null)
                {
                    image = new BitmapImage(new Uri(searchPath, UriKind.Absolute));
                }
                m_cache.Add(imageFile, image);
            }

            return m_cache[imageFile];
        }
    }
}
