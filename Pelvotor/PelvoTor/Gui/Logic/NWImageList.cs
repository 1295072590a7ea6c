using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PelvoTor.Gui.Logic
{
   /// <summary>
   /// This class represents a list of images stored as one horizonatally wide image. 
   /// These images would typically be used in buttons or menu's. It uses
   /// an ImageAttributes object in order to provide us with a transparency 
   /// on a colour. 
   /// </summary>
   public class NWImageList
   {
      /// <summary>
      /// Loads a strip image and cuts it into subimages of imageWidth pixels each. For example a
      /// 160 pixel wide file with imageWidth 16 holds 10 images. A file that Bitmap cannot read
      /// returns null instead of throwing.
      /// </summary>
      public static NWImageList LoadImage(string filename, int imageWidth)
      {
         // Checked before the modulo below, which would divide by zero for a width of 0.
         if (imageWidth <= 0)
            throw new Exception(filename + " needs positive imageWidth");

         try
         {
            Image image = new Bitmap(filename);
            int width = image.Width;

            // The strip must divide evenly, otherwise Count would drop the partial last image and
            // DrawToGraphic could read past the edge.
            if (width % imageWidth != 0)
               throw new Exception(filename + " needs the subimage size to be a factor of the image width");

            return new NWImageList(image, imageWidth);
         }
         catch (ArgumentException)
         {
            return null;
         }
      }

      /// <summary>
      // The number of images contained in the image list
      /// </summary>
      public int Count
      {
         // Integer division; the constructor does not repeat the divisibility check made in
         // LoadImage.
         get
         {
            return sourceImage.Width / imageWidth;
         }
      }

      /// <summary>
      /// The height of the subimages contained in the image list
      /// </summary>
      public int Height
      {
         get
         {
            return sourceImage.Height;
         }
      }

      /// <summary>
      /// The colour that we do not want to display, will be displayed
      /// as transparent.
      /// </summary>
      public Color TransparencyKey
      {
         set
         {
            // Low and high keys are the same colour, so only that exact colour becomes
            // transparent.
            this.transparencyKey.SetColorKey(value, value);
         }
      }

      /// <summary>
      /// Clears any assigned transparency key.
      /// </summary>
      public void ClearTransparencyKey()
      {
         this.transparencyKey.ClearColorKey();
      }

      /// <summary>
      /// Draws the subimage onto a graphic. The index number tells us which
      /// subimage we will be displaying.
      /// </summary>
      public void DrawToGraphic(Graphics graph, int index, int x, int y)
      {
         // Source offset of the subimage. Index 3 with 16 pixel images starts at x1 = 48. The
         // index is not range checked.
         int x1 = index * this.imageWidth;
         Rectangle area = new Rectangle(x, y, this.imageWidth, sourceImage.Height);

         // Passing the ImageAttributes applies any colour key set through TransparencyKey.
         graph.DrawImage(sourceImage, area, x1, 0, imageWidth, sourceImage.Height,
            GraphicsUnit.Pixel, transparencyKey);
      }

      /// <summary>
      /// Stores the image as one long image containing many subimages.
      /// </summary>
      private Image sourceImage;

      /// <summary>
      /// Stores each subimage's width within this image list.
      /// </summary>
      private int imageWidth;

      /// <summary>
      /// Keeps transparency information for certain colours associated with 
      /// this image.
      /// </summary>
      private ImageAttributes transparencyKey = new ImageAttributes();

      /// <summary>
      /// Protected so instances come from LoadImage or a subclass; null or non-positive widths
      /// throw.
      /// </summary>
      protected NWImageList(Image image, int fileImageWidth)
      {
         if (image == null || fileImageWidth <= 0)
            throw new Exception("Created NWImageList with incorrect parameters");

         this.sourceImage = image;
         this.imageWidth = fileImageWidth;
      }


      /// <summary>
      /// Image of complete imagelist
      /// </summary>
      protected Image SourceImage
      {
         get
         {
            return this.sourceImage;
         }
      }
   }
}
