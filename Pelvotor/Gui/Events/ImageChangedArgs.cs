using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the Image changed event argument.
    /// </summary>
    public class ImageChangedArgs : EventArgs
    {
        /// <summary>
        /// The image to set for the control
        /// </summary>
        private Image m_image;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageChangedArgs"/> class.
        /// </summary>
        /// <param name="newImage">The new image.</param>
        public ImageChangedArgs(Image newImage)
        {
            // The image is held by reference, not copied; disposing it elsewhere affects every
            // reader of these arguments.
            Image = newImage;
        }

        /// <summary>
        /// Gets or sets the new image.
        /// </summary>
        /// <value>The new image.</value>
        public Image Image
        {
            get { return m_image; }
            // Setter allows handlers to replace the image, including with null.
            set { m_image = value; }
        }
    }
}
