using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for a TextEdit text change event.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by  UI Toolkit elements
   /// </remarks>

   public class TextChangeArgs : EventArgs
   {
      /// <summary>
      /// Current text value
      /// </summary>

      private string m_text;

      /// <summary>
      /// An explicit constructor for use by the text change event.
      /// </summary>
      ///
      /// <param name="newText"> The new text. </param>

      public TextChangeArgs(string newText)
      {
         // The text may be null or empty; no normalisation is applied.
         Text = newText;
      }

      /// <summary>
      /// Read/write access to the text
      /// </summary>
      ///
      /// <value>  The text. </value>

      public string Text
      {
         get { return m_text; }
         // Writable so a handler can change the text seen by later handlers.
         set { m_text = value; }
      }
   }
}
