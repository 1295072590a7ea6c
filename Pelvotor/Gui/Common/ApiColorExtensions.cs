using System.Windows.Media;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common
{
   /// <summary>
   /// Extends the Autodesk.Pelvotor.Api.Color class
   /// to make it work better with WPF
   /// </summary>
   public static class ApiColorExtensions
   {
      /// <summary>
      /// Converts an Autodesk.Pelvotor.Api.Color to a SolidColorBrush object
      /// </summary>
      /// <param name="c">The colour you want to convert</param>
      /// <returns>The converted colour</returns>
      public static SolidColorBrush AsBrush(this Autodesk.Pelvotor.Api.Color c)
      {
         SolidColorBrush b = new SolidColorBrush();
         System.Windows.Media.Color color = new System.Windows.Media.Color();
         // The API channels are used as scRGB values, which are linear, and alpha is always
         // opaque.
         color.ScR = (float)c.R;
         color.ScG = (float)c.G;
         color.ScB = (float)c.B;
         color.ScA = 1.0f;
         b.Color = color;
         return b;
      }
   }
}
