using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Define the event argument for a creating an edit control.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by the  UI Toolkit elements
   /// </remarks>

   public class EditControlArgs : EventArgs
   {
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
      /// 	<para>Class Explicit Constructor.</para>
      /// </summary>
      ///
      /// <param name="type">	<para>The event type.</para></param>
      /// <param name="value"><para>The event value.</para></param>

      public EditControlArgs(EventType type, object value)
      {
         // Value is the new validator for ValidatorChanged or the new mask for InputMaskChanged;
         // its concrete type is not checked.
         Type = type;
         // Value is untyped, so the handler must cast it according to Type.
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

         // Writable; no check ties Value to Type.
         set { m_value = value; }
      }

      #endregion

      #region Types

      /// <summary>
      /// Defines an enumeration for the types of edit control events that can be fired.
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for ValidatorChanged event type.
         /// </summary>
         
         ValidatorChanged,

         /// <summary>
         /// Enum constant for InputMaskChanged event type.
         /// </summary>
         
         InputMaskChanged,

         /// <summary>
         /// Enum constant for ShowInvalid event type (older LogEditControl).
         /// </summary>
         ShowInvalid
      };

      #endregion
   };
}
