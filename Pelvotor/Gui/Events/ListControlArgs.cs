using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// An argument for a List Control event.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class ListControlArgs: EventArgs
   {
      #region Types

      /// <summary>
      /// Defines the nature of a list Control event.
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for insert item
         /// </summary>
         
         InsertItem,
         
         /// <summary>
         /// Enum constant for insert range
         /// </summary>
         
         InsertRange,
         
         /// <summary>
         /// Enum constant for remove item
         /// </summary>
         
         RemoveItem,
         
         /// <summary>
         /// Enum constant for remove range
         /// </summary>
         
         RemoveRange,
         
         /// <summary>
         /// Enum constant for replace item
         /// </summary>
         
         ReplaceItem,
         
         /// <summary>
         /// Enum constant for move item
         /// </summary>
         
         MoveItem,
         
         /// <summary>
         /// Enum constant for clear
         /// </summary>
         
         Clear
      };

      #endregion

      #region Fields

      /// <summary>
      /// Event affecting the changed item.
      /// </summary>

      private EventType m_type;
      /// <summary>
      /// Value and Index have no default beyond null and 0; the shorter constructors leave them so,
      /// and 0 is also a valid position, so handlers cannot tell "not given" from index 0.
      /// </summary>
      private object m_value;
      private int m_index;

      #endregion

      #region Constructors

      /// <summary>
      /// The listview event whereby an item is inserted, removed, replaced, moved or cleared.
      /// </summary>
      ///
      /// <param name="type"> The type. </param>
      /// <param name="value"> Item. </param>
      /// <param name="index"> The index of the item. </param>

      public ListControlArgs(EventType type, object value, int index)
          : this(type, value)
      {
         // Constructors chain: type is set first, then value, then index, so all three overloads
         // share one place for each assignment.
         Index = index;
      }

      /// <summary>
      /// The listview event whereby an item is inserted, removed, replaced, moved or cleared.
      /// </summary>
      ///
      /// <param name="type"> The type. </param>
      /// <param name="value">    Item. </param>

      public ListControlArgs(EventType type, object value): this(type)
      {
         // Used for events like Clear where no index applies; Index stays 0.
         Value = value;
      }

      /// <summary>
      /// Explicit Constructor.
      /// </summary>
      ///
      /// <param name="type"> The type. </param>

      public ListControlArgs(EventType type)
      {
         // Only the type is set; Value is null and Index is 0.
         Type = type;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the type of the event.
      /// </summary>
      ///
      /// <value>  The type. </value>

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

      public int Index
      {
         get { return m_index; }

         set { m_index = value; }
      }

      #endregion
   };
}
