using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for a focus change event, either getting or losing focus.  Used
   /// by Focusable UI elements.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by some of the UI elements.
   /// </remarks>

   public class NWFocusArgs : EventArgs
   {
      /// <summary>
      /// Current focus state.
      /// </summary>

      private bool m_focus;

      /// <summary>
      /// Constructor for use by the focus change event.
      /// </summary>
      ///
      /// <param name="hasFocus"> True if the event gets focus. </param>

      public NWFocusArgs(bool hasFocus)
      {
         // True means the control gained focus, false that it lost it.
         Focus = hasFocus;
      }

      /// <summary>
      /// Read/write access to the Focus
      /// </summary>
      ///
      /// <value>  True if has focus, false if not. </value>

      public bool Focus
      {
         get { return m_focus; }
         // Writable; handlers may change the flag seen by later handlers.
         set { m_focus = value; }
      }
   }
}
