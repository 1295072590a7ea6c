// Written from its caller (014 VaultFileWrapper.Thumbnail): the thumbnail of a local file, at one of the
// shell's thumbnail sizes.
using System;
using System.Drawing;
using System.IO;

namespace Autodesk.Pelvotor.Gui.Utilities
{
    public static class ThumbnailUtils
    {
        /// <summary>The edge, in pixels, of each thumbnail size.</summary>
        public enum ThumbnailSize
        {
            SmallThumbnail = 32,
            MediumThumbnail = 96,
            LargeThumbnail = 256,
        }

        /// <summary>
        /// The file's thumbnail scaled to fit the size (its aspect kept), or null when there is none. There is
        /// no shell here to draw one for any file, so only image files (their own picture) have one.
        /// quality: 1 to 100, how finely the picture is scaled.
        /// </summary>
        public static Bitmap GetThumbnailAsBitmap(string fileName, ThumbnailSize size, int quality)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;
            try
            {
                using (Image image = Image.FromFile(fileName))
                {
                    int edge = (int)size;
                    double scale = Math.Min((double)edge / image.Width, (double)edge / image.Height);
                    var thumbnail = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                    using (Graphics g = Graphics.FromImage(thumbnail))
                    {
                        g.InterpolationMode = quality >= 50 ? System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic : System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                        g.DrawImage(image, 0, 0, thumbnail.Width, thumbnail.Height);
                    }
                    return thumbnail;
                }
            }
            catch (OutOfMemoryException)
            {
                // Image.FromFile's answer for a file that is no picture.
                return null;
            }
        }
    }
}
