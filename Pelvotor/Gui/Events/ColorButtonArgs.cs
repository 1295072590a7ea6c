using System;

namespace Autodesk.Pelvotor.Gui.Events
{
   /// <summary>
   /// Defines the event argument for a ColorButton Event.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by the Color button UI element
   /// </remarks>

   public class ColorButtonArgs : EventArgs
   {
      /// <summary>
      /// Defines the nature of the ColorButtonEvent..
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for ShowAutomaticButton
         /// </summary>
         
         ShowAutomaticButton,
         
         /// <summary>
         /// Enum constant for AutomaticButtonColor
         /// </summary>
         
         AutomaticButtonColor,
         
         /// <summary>
         /// Enum constant for AutomaticButtonText
         /// </summary>
         
         AutomaticButtonText
      };

      #region Fields

      /// <summary>
      /// The generating event.
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// The new value of the item.
      /// </summary>

      private object m_value;

      #endregion

      #region Constructors

      /// <summary>
      /// Constructor for use by the Color button event.
      /// </summary>
      ///
      /// <param name="eventType"> The event type. </param>
      /// <param name="value"> The value. </param>

      public ColorButtonArgs(EventType eventType, object value)
      {
         // Value's type depends on Type: a flag for ShowAutomaticButton, a color for
         // AutomaticButtonColor, text for AutomaticButtonText.
         Type = eventType;
         // No check is made that Value matches Type; a mismatch fails only when the handler casts.
         Value = value;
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

         // Writable; handlers may replace the value for later handlers.
         set { m_value = value; }
      }

      #endregion
   }
}
