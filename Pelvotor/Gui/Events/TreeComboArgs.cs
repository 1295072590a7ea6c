using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// An argument for a Tree Combobox event.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class TreeComboArgs: EventArgs
   {
      #region Types

      /// <summary>
      /// Defines the types of combobox with embedded tree events...
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for the tree change
         /// </summary>
         
         TreeChange,
         
         /// <summary>
         /// Enum constant for drop down width change
         /// </summary>
         
         DropDownWidth,
         
         /// <summary>
         /// Enum constant for drop down height change
         /// </summary>
         
         DropDownHeight
      };

      #endregion

      #region Fields

      /// <summary>
      /// The event that has been triggered.
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// The object that occasions the event.
      /// </summary>

      private object m_value;

      #endregion

      #region Constructors

      /// <summary>
      /// Class explicit constructor.
      /// </summary>
      ///
      /// <param name="type">The TreeCombo Event.</param>
      /// <param name="value">The object that triggered the event.</param>

      public TreeComboArgs(EventType type, object value): this(type)
      {
         // The type is set through the chained constructor first, then the value.
         Value = value;
      }

      /// <summary>
      /// Class constructor with event type arg.
      /// </summary>
      ///
      /// <param name="type">The event type.</param>

      public TreeComboArgs(EventType type)
      {
         // With this constructor Value stays null.
         Type = type;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the type of the event.
      /// </summary>
      ///
      /// <value>  The type. </value>
      ///
      ///
      public EventType Type
      {
         get
         {
            return m_type;
         }

         set
         {
            m_type = value;
         }
      }

      /// <summary>
      /// Gets or sets the value.
      /// </summary>
      ///
      /// <value>  The value. </value>
      ///
      ///
      public object Value
      {
         get
         {
            return m_value;
         }

         set
         {
            // Value's type depends on Type: the new tree for TreeChange, a size for DropDownWidth
            // and DropDownHeight; nothing here enforces that.
            m_value = value;
         }
      }

      #endregion
   };
}
