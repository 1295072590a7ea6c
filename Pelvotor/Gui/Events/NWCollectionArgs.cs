using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument for a collection event triggered by an
   /// adjustment to a NWNodeCollection.
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />

   public class NWCollectionArgs : EventArgs
   {
      #region Events
      
      /// <summary>
      /// Defines an arg for a collection event..
      /// </summary>
      /// <param name="sender">The object that generated the event.</param>
      /// <param name="e">The event argument.</param>
      public delegate void Handler(object sender, NWCollectionArgs e);   

      #endregion

      #region Types

      /// <summary>
      /// Defines the three event types from adjustments to a collection..
      /// </summary>

      public enum EventType
      {
         /// <summary>
         /// Event resulting from an insert action to the collection
         /// </summary>
         
         Insert,

         /// <summary>
         /// Event resulting from a remove action to the collection
         /// </summary>
         
         Remove,

         /// <summary>
         /// Event resulting from a clear action to the collection
         /// </summary>
         
         Clear

      };

      #endregion

      #region Fields

      /// <summary>
      /// Causative event
      /// </summary>

      private EventType m_type;

      /// <summary>
      /// Item affected by the change
      /// </summary>

      private object m_item;

      /// <summary>
      /// Index of the item affected by the event
      /// </summary>

      private int m_index;

      #endregion

      #region Constructors

      /// <summary>
      /// Explicit Constructor.
      /// </summary>
      ///
      /// <param name="type"> Event type. </param>
      /// <param name="item"> The item. </param>
      /// <param name="index"> The index of the item. </param>

      public NWCollectionArgs(EventType type, object item, int index)
      {
         // Index refers to the item's position for Insert and Remove; for Clear there is no single
         // item, so Item and Index carry whatever the sender passes.
         Type = type;
         // Item is untyped; the sender and handler must agree on its concrete type.
         Item = item;
         // No range check: the index is not validated against the collection's size.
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
      /// Gets or sets the item.
      /// </summary>
      ///
      /// <value>  The item. </value>

      public object Item
      {
         get { return m_item; }

         set { m_item = value; }
      }

      /// <summary>
      /// Gets or sets the index of the item in the collection.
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
