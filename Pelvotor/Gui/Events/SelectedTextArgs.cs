using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for a change in selected text in a combobox or editcontrol.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by  UI Toolkit controls.
   /// </remarks>

   public class SelectedTextArgs : EventArgs
   {
      /// <summary>
      /// Start character of selected text
      /// </summary>

      private int m_start_char;

      /// <summary>
      /// Selection length
      /// </summary>

      private int m_length;

      /// <summary>
      /// Constructor for use by selection change events. 
      /// </summary>
      ///
      /// <param name="startPos">       Start pos. </param>
      /// <param name="selectionLength">   Length of the selection. </param>

      public SelectedTextArgs(int startPos, int selectionLength)
      {
         // Start and length are in characters; no check is made that they are non-negative or lie
         // within the text.
         StartChar = startPos;
         // A length of 0 means a caret position with no selected text.
         Length = selectionLength;
      }

      /// <summary>
      /// Read/write access to the start selection
      /// </summary>
      ///
      /// <value>  The start character. </value>

      public int StartChar
      {
         get { return m_start_char; }
         // Writable; start plus length is not checked against the text length.
         set { m_start_char = value; }
      }

      /// <summary>
      /// Read/write access to the length of selection
      /// </summary>
      ///
      /// <value>  The length. </value>

      public int Length
      {
         get { return m_length; }
         // Writable; a negative value is not rejected.
         set { m_length = value; }
      }
   }
}
