using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// 	<para>Defines the event argument for a logical generic user interface event.</para>
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class LogicalControlArgs: EventArgs
   {
      #region Types

      /// <summary>
      /// Defines the types of logical control events.
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Value's type depends on the event type: typically a flag for Enabled and SetVisible, or
         /// a size for SetSize.
         /// </summary>
         Enabled,
         
         SetVisible,
         
         /// <summary>
         /// Get-style types such as GetVisible and GetScreenPosition use Value to return a result,
         /// which is why it is writable.
         /// </summary>
         GetVisible,
         
         SetCursor,
         
         AutoSize,
         
         SetSize,
         
         GetScreenPosition,
         
         ToolTip,
         
         Refresh,
         
         ErrorText,
         
         ShowError,
         
         /// <summary>
         /// SuspendLayout and ResumeLayout are separate types and are expected to be sent in pairs.
         /// </summary>
         SuspendLayout,
         
         ResumeLayout,
         
         ShowBalloon,
         
         HideBalloon,
         
         BalloonLinkClicked
      };

      #endregion

      #region Fields

      /// <summary>
      /// 	<para>The event type.</para>
      /// </summary>

      private EventType m_event_type;

      /// <summary>
      /// 	<para>The event value.</para>
      /// </summary>

      private object m_value;

      #endregion

      #region Constructors

      /// <summary>
      /// 	<para>Class constructor.</para>
      /// </summary>
      ///
      /// <param name="type">	<para>The event type.</para></param>
      /// <param name="value"><para>The event value.</para></param>

      public LogicalControlArgs(EventType type, object value)
      {
         // No validation ties Value's type to Type; a mismatch only shows up as a cast failure in
         // the handler.
         Type = type;
         Value = value;
      }

      #endregion

      #region Properties

      /// <summary>
      /// 	<para>Gets or sets the type of the event.</para>
      /// </summary>
      ///
      /// <value>
      /// 	<para>The type.</para>
      /// </value>

      public EventType Type
      {
         get { return m_event_type; }

         set { m_event_type = value; }
      }

      /// <summary>
      /// 	<para>Gets or sets the value.</para>
      /// </summary>
      ///
      /// <value>
      /// 	<para>The value.</para>
      /// </value>

      public object Value
      {
         get { return m_value; }

         // Writable so a handler can hand a result back for the Get-style event types.
         set { m_value = value; }
      }

      #endregion
   };
}
