using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines an Event Argument for a NWListItem event.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class ListItemArgs : EventArgs
   {
      #region Types

      /// <summary>
      /// Defines the nature of a NWListItem Event..
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for text changing
         /// </summary>
         
         TextChanged,
         
         /// <summary>
         /// Enum constant for image changing
         /// </summary>
         
         ImageChanged,
         
         /// <summary>
         /// Enum constant for check changed
         /// </summary>
         
         CheckedState,
         
         /// <summary>
         /// Enum constant for selection changed
         /// </summary>
         
         Selected
      };

      #endregion

      #region Fields

      /// <summary>
      /// Causative event
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// Property affected by the event
      /// </summary>

      private object m_value;

      /// <summary>
      /// Index of the item affected by the event.
      /// </summary>

      private int m_index;

      #endregion

      #region Constructors

      /// <summary>
      /// Class Explicit Constructor.
      /// </summary>
      ///
      /// <param name="type"> The type of event. </param>
      /// <param name="value"> The affected value. </param>
      /// <param name="index"> A position in the list. </param>

      public ListItemArgs(EventType type, object value, int index)
      {
         // Value holds whichever property changed (text, image, check state or selection flag), so
         // its concrete type depends on Type.
         Type = type;
         Value = value;
         // Index is the item's position in its list; no range check is done.
         Index = index;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the type of the event.
      /// </summary>
      ///
      /// <value>  The type. </value>
      ///

      public EventType Type
      {
         get { return m_type; }

         set { m_type = value; }
      }

      /// <summary>
      /// Gets or sets the value.
      /// </summary>
      ///
      /// <value>  The value. </value>
      ///

      public object Value
      {
         get { return m_value; }

         set { m_value = value; }
      }

      /// <summary>
      /// Gets or sets the index.
      /// </summary>
      ///
      /// <value>  The index. </value>
      ///

      public int Index
      {
         get { return m_index; }

         set { m_index = value; }
      }

      #endregion
   };
}
