using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers 
{
   /// <summary>
   /// Defines a data structure that saves the placement and position of a window.
   /// </summary>
   ///
   /// <remarks>
   /// Data structure that saves the placement and position of a window.
   /// </remarks>

   public struct WindowPlacement
   {
      /// <summary>
      /// Describes the state of this window placement.
      /// </summary>

      public FormWindowState State;

      /// <summary>
      /// The normal placement rectangle that the window is to attain.
      /// </summary>

      public Rectangle NormalPlacement;
   }
}
