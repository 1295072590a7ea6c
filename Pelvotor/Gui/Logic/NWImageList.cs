namespace Autodesk.Pelvotor.Gui.Logic
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    public class NWImageList
    {
        /// <summary>
        /// Returns null when the file cannot be read as a bitmap, but throws when the widths do not
        /// fit; callers must handle both.
        /// </summary>
        public static NWImageList LoadImage(string filename, int imageWidth)
        {
            if( imageWidth <= 0 )
                throw new Exception(filename + " needs positive imageWidth");
            Image image;
            try
            {
                image = new Bitmap(filename);
            }
            catch (ArgumentException) // Arises in particular when format is not recognised, presumably
            {
                return null;
            }
            int imageWidthFile = image.Width;
            // Every icon must be whole: a 160 pixel strip with imageWidth 32 gives 5 icons, while
            // imageWidth 30 is rejected.
            if (imageWidthFile % imageWidth != 0)
                throw new Exception(filename + " needs the subimage size to be a factor of the image width");

            return new NWImageList(image, imageWidth);

        }
        //
        // Return the number of smaller images contained in the set
        //
        public int Count
        {
            get
            {
                // Integer division is exact because LoadImage rejects widths that leave a
                // remainder.
                return sourceImage.Width / imageWidth;
            }
        }

        public int Height
        {
            get
            {
                return sourceImage.Height;
            }
        }
        // Private attributes
        private Image sourceImage;
        ImageAttributes transparencyKey = new ImageAttributes();
        private int imageWidth;

        public Color TransparencyKey
        {
            set
            {
                // Same colour as low and high key, so only that exact colour becomes transparent.
                transparencyKey.SetColorKey(value, value);
            }
        }

        public void ClearTransparencyKey()
        {
            transparencyKey.ClearColorKey();
        }

        //
        // Draws the index'th image in the set into the given graphics
        // context, at the specified location, such that its bounding box's
        // top-left corner is at the (x, y) point, in the target graphics context.
        // The image is resized to fit the imageHeight specified
        //
        public void DrawToGraphic(Graphics graph, int index, int x, int y, int imageHeight)
        {
            // A height of zero means drawing at the strip's own height, a scale of 1.
            if (imageHeight == 0) imageHeight = sourceImage.Height;

            // The factor by which the image will be enlarged
            float scaleFactor = imageHeight / (float) sourceImage.Height;
            
            // Icons sit side by side from the left, so icon 3 of width 16 starts at pixel 48.
            int imageLeftEdgeInSetImage = index * imageWidth;
            // The cast truncates, so a non-integer scale can lose up to one pixel in each
            // direction.
            Rectangle destRect = new Rectangle(x, y, (Int32) (imageWidth * scaleFactor), (Int32) (sourceImage.Height * scaleFactor)); 
            graph.DrawImage(sourceImage,
                destRect,
                imageLeftEdgeInSetImage, 0, //src 
                imageWidth, sourceImage.Height,
                GraphicsUnit.Pixel,
                transparencyKey);
        }

        //
        // Constructor is used by the static factory method.
        //
        protected NWImageList(Image image, int fileImageWidth)
        {
            if (image == null || fileImageWidth <= 0)
                throw new Exception("Created NWImageList with incorrect parameters");
            sourceImage = image;
            imageWidth = fileImageWidth;
        }

             
        protected Image SourceImage
        {
            get
            {
                return sourceImage;
            }
        }
    }

}
