using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// 	<para>Defines a tree event argument.</para>
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class TreeArgs : EventArgs
   {
      #region Types

      /// <summary>
      /// Defines an enumeration of node events..
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Enum constant for inserting a node by value
         /// </summary>
         
         InsertChild,
         
         /// <summary>
         /// Enum constant for remove by value
         /// </summary>
         
         RemoveChild,
         
         /// <summary>
         /// Enum constant for clear all
         /// </summary>
         
         ClearAll,
         
         /// <summary>
         /// Enum constant for show plus signs
         /// </summary>
         
         ShowPlus,
         
         /// <summary>
         /// Enum constant for CheckBoxes
         /// </summary>
         
         CheckBoxes,
         
         /// <summary>
         /// Enum constant for Images
         /// </summary>
         
         Images,
         
         /// <summary>
         /// Enum constant for sorted
         /// </summary>
         
         Sorted,
         
         /// <summary>
         /// Enum constant for changing node text
         /// </summary>
         
         Edit
      };

      #endregion

      #region Fields

      /// <summary>
      /// Causative event.
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// Value of tree.
      /// </summary>

      private object m_value;

      /// <summary>
      /// Index of collection.
      /// </summary>

      private int m_index;

      #endregion

      #region Constructors

      /// <summary>
      /// Class Explicit Constructor.
      /// </summary>
      ///
      /// <param name="type"> Type of event. </param>
      /// <param name="value"> The affected value. </param>
      /// <param name="index"> The position in the list. </param>

      public TreeArgs(EventType type, object value, int index)
      {
         // Value's meaning depends on Type: a child node for InsertChild/RemoveChild, or a setting
         // for flags such as ShowPlus, CheckBoxes, Images or Sorted.
         Type = type;
         Value = value;
         // The index is not validated; for ClearAll and the flag events it carries whatever the
         // sender passes.
         Index = index;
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
      /// 	<para>Gets or sets the index.</para>
      /// </summary>
      ///
      /// <value>
      /// 	<para>The index.</para>
      /// </value>

      public int Index
      {
         get { return m_index; }

         set { m_index = value; }
      }

      #endregion
   };
}
