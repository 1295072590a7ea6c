using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for a 'Drop Down' event type..
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by Focusable UI elements that may be manipulated to
   /// draw (or not) a Drop down Box
   /// </remarks>

   public class DropDownArgs : EventArgs
   {
      #region Types

      /// <summary>
      /// Defines event type wrt dropping a list down..
      /// </summary>

      public enum EventType
      { 
         /// <summary>
         /// Enum constant for open
         /// </summary>
         
         DropDownOpen,
         
         /// <summary>
         /// Enum constant for closed
         /// </summary>
         
         DropDownClosed,
         
         /// <summary>
         /// Enum constant for before dropping
         /// </summary>
         
         BeforeDropDown,

         /// <summary>
         /// Enum constant for selecting null
         /// </summary>

         NullSelection
      };

      #endregion

      #region Fields

      /// <summary>
      /// The event type.
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// Cancel flag for the dropdown event.
      /// </summary>

      private bool m_cancel;

      #endregion

      #region Constructors

      /// <summary>
      /// Default constructor.
      /// </summary>

      public DropDownArgs()
      {
      }

      /// <summary>
      /// Constructor for the dropdown event.
      /// </summary>
      ///
      /// <param name="type"> The dropdown event type. </param>

      public DropDownArgs(EventType type) : this(type, false)
      {
      }

      /// <summary>
      /// Class constructor.
      /// </summary>
      ///
      /// <param name="type"> The type of event. </param>
      /// <param name="cancel"> True to cancel. </param>

      public DropDownArgs(EventType type, bool cancel)
      {
         // Cancel defaults to false through the single-argument constructor, so a handler must set
         // it to true to veto.
         Type   = type;
         // Cancel is the way back to the sender: a handler sets it to true, for example on
         // BeforeDropDown, and the sender reads it afterward.
         Cancel = cancel;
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
         // The parameterless constructor leaves Type as the first member, DropDownOpen, and Cancel
         // as false.
         get { return m_type; }

         set { m_type = value; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether the cancel.
      /// </summary>
      ///
      /// <value>  True if cancel, false if not. </value>

      public bool Cancel
      {
         get { return m_cancel; }

         // Writable so a handler can request cancellation; the sender must read it after raising
         // the event.
         set { m_cancel = value; }
      }

      #endregion
   }
}
