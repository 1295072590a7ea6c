// Host API stand-in: Application.RegisterBitmap, a bitmap the views may draw by index (the 2D takeoff's float
// bar images): its index in the application's list of registered bitmaps.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static readonly List<System.Drawing.Bitmap> s_registered_bitmaps = new List<System.Drawing.Bitmap>();

        public static int RegisterBitmap(System.Drawing.Bitmap bitmap)
        {
            s_registered_bitmaps.Add(bitmap);
            return s_registered_bitmaps.Count - 1;
        }
    }
}
