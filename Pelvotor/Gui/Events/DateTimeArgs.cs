using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for an adjustment to a NWDateTime Control..
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class DateTimeArgs : EventArgs
   {
      #region Types
      /// <summary>
      /// Defines the type of NWDateTime event.
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for ValueChanged
         /// </summary>
         
         ValueChanged,
         
         /// <summary>
         /// Enum constant for MinDateChanged
         /// </summary>
         
         MinDateChanged,
         
         /// <summary>
         /// Enum constant for MaxDateChanged
         /// </summary>
         
         MaxDateChanged,
         
         /// <summary>
         /// Enum constant for CheckBox
         /// </summary>
         
         CheckBox,
         
         /// <summary>
         /// Enum constant for ShowSpinCtrl
         /// </summary>
         
         ShowSpinCtrl,
         
         /// <summary>
         /// Enum constant for DropDownEvent
         /// </summary>
         
         DropDownEvent,
         
         /// <summary>
         /// Enum constant for FormatChanged
         /// </summary>
         
         FormatChanged,
         
         /// <summary>
         /// Enum constant for SetCustomFormat
         /// </summary>
         
         SetCustomFormat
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
      #endregion
        
      #region Constructors
      
      /// <summary>
      /// Class Explicit Constructor.
      /// </summary>
      ///
      /// <param name="eventType"> The event type. </param>
      /// <param name="value"> The current date time control value. </param>
      

      public DateTimeArgs(EventType eventType, object value)
      {
         // Value's type depends on the event type; for ValueChanged, MinDateChanged and
         // MaxDateChanged it is presumably a date, for the flag events a boolean, but nothing here
         // enforces that.
         Type = eventType;
         // Value is untyped; the sender and handler must agree on its concrete type for each event
         // type.
         Value = value;
      }
      #endregion
        
      #region Properties
      /// <summary>
      /// Gets or sets the type.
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

         // Writable; no check ties Value to Type.
         set { m_value = value; }
      }

      #endregion
   };
}
