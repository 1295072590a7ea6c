/*
 * Event arguments carrying the new Image, stored exactly as given to the constructor and
 * replaceable afterwards.
 */
namespace PelvoTor.Gui.Events
{
    using System;
    using System.Drawing;

    public class ImageChangedArgs : EventArgs
    {
        private Image m_image;

        public ImageChangedArgs(Image newImage)
        {
            Image = newImage;
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; }
        }
    }
}
