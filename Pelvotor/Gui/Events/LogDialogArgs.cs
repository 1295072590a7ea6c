using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for an event fired by a log dialog..
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class LogDialogArgs : EventArgs
   {
      #region Types

      /// <summary>
      /// Defines the type of log dialog event..
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Show the log dialog
         /// </summary>
         
         Show,
         
         /// <summary>
         /// Show the log dialog as modal
         /// </summary>
         
         ShowModal,
         
         /// <summary>
         /// Close the log dialog
         /// </summary>
         
         Close,
         
         /// <summary>
         /// Set log dialog autoscroll
         /// </summary>
         
         AutoScroll,
         
         /// <summary>
         /// Set the log dialog icon
         /// </summary>
         
         Icon,
         
         /// <summary>
         /// Enum constant for ShowInTaskbar
         /// </summary>
         
         ShowInTaskbar,
         
         /// <summary>
         /// Enum constant for Idle
         /// </summary>
         
         Idle,
         
         /// <summary>
         /// Enum constant for AllowResize
         /// </summary>
         
         AllowResize,
      };

      #endregion

      #region Fields

      /// <summary>
      /// Causative event
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// Changed property value
      /// </summary>

      private object m_value;

      #endregion

      #region Constructors

      /// <summary>
      /// Explicit Constructor.
      /// </summary>
      ///
      /// <param name="type">     The type. </param>
      /// <param name="value">    The value. </param>

      public LogDialogArgs(EventType type, object value)
      {
         // Assigns the fields directly rather than through the properties, which is equivalent
         // here because the setters have no other logic.
         m_type  = type;
         // Value is null for command-like types such as Show, ShowModal and Close, via the
         // single-argument constructor.
         m_value = value;
      }

      /// <summary>
      /// Class constructor.
      /// </summary>
      ///
      /// <param name="type"> The type. </param>

      public LogDialogArgs(EventType type) : this( type, null)
      {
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

         // Value's type depends on Type, for example a flag for AutoScroll or an icon for Icon.
         set { m_value = value; }
      }

      #endregion
   }
}
