using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines an argument type for events handling when a control's handle is destroyed.
   /// </summary>

   public class HandleDestroyedArgs: EventArgs
   {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public HandleDestroyedArgs() {}
   }
}
