using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common
{
   /// <summary>
   /// Gets sent to CollectionChanged events on an ObservableCollection
   /// represented by a BatchObservableCollection, allowing the individual
   /// bindings in a tree view to properly respond to changes in the underlying
   /// collection without extreme performance penalties
   /// </summary>
   public class BatchCollectionChangedEventArgs
      : EventArgs
   {
      public ReadOnlyCollection<object> AddedItems
      {
         get; private set;
      }

      public ReadOnlyCollection<object> RemovedItems
      {
         get; private set;
      }

      internal BatchCollectionChangedEventArgs(
         IEnumerable<object> added,
         IEnumerable<object> removed)
      {
         // Copied so the arguments stay fixed after the sets are cleared.
         AddedItems = new ReadOnlyCollection<object>(added.ToList());
         RemovedItems = new ReadOnlyCollection<object>(removed.ToList());
      }
   }

   /// <summary>
   /// Acts as if it is an ObservableCollection, but collects additions and removals from
   /// the collection, calling CollectionChanged only when it receives the EndEdit() method
   /// </summary>
   public class BatchObservableCollection : ObservableCollection<object>
   {
      public event EventHandler<BatchCollectionChangedEventArgs> BatchCollectionChanged;

      private readonly HashSet<object> m_itemsAdded = new HashSet<object>();
      private readonly HashSet<object> m_itemsRemoved = new HashSet<object>();
      private readonly HashSet<object> m_contentsHashed = new HashSet<object>();

      private int editing_counter = 0;

      public IDisposable PerformEdit()
      {
         return new PerformingEdit(this);
      }

      /// <summary>
      /// To be used with PerformEdit(). This call is made to signify that a series of
      /// batched adds or removals should be combined together before sending a CollectionChanged event
      /// </summary>
      void EndEdit()
      {
         // Only the outermost edit reports, so nested edits give one event.
         if (this.editing_counter == 0)
         {
            if (BatchCollectionChanged != null)
            {
               // do not take the same items out in added and removed,
               // because they were really added and removed, meaning they were actually not changed
               HashSet<object> different_actions_on_same_item = new HashSet<object>(m_itemsAdded.Count < m_itemsRemoved.Count ? m_itemsAdded : m_itemsRemoved);
               different_actions_on_same_item.IntersectWith(m_itemsAdded.Count < m_itemsRemoved.Count ? m_itemsRemoved : m_itemsAdded);
               this.m_itemsAdded.ExceptWith(different_actions_on_same_item);
               this.m_itemsRemoved.ExceptWith(different_actions_on_same_item);

               if (m_itemsAdded.Any() || m_itemsRemoved.Any())
               {
                  this.BatchCollectionChanged(this, new BatchCollectionChangedEventArgs(m_itemsAdded, m_itemsRemoved));
               }
            }
            // Sets are cleared after every outermost edit, so with no listener nothing is kept
            // for a later one.
            m_itemsAdded.Clear();
            m_itemsRemoved.Clear();
         }
      }

      protected override void ClearItems()
      {
         using (this.PerformEdit())
         {
            m_itemsRemoved.AddRange(this);
            // Items added and then cleared within the batch cancel out instead of showing as
            // removed.
            m_itemsRemoved.ExceptWith(m_itemsAdded);
            m_itemsAdded.Clear();
            m_contentsHashed.Clear();
            base.ClearItems();
         }
      }

      protected override void InsertItem(int index, object item)
      {
         // Duplicate inserts are ignored, so each item appears once.
         if (m_contentsHashed.Add(item))
         {
            using (this.PerformEdit())
            {
               // Re-adding an item removed in the same batch cancels the removal.
               if (m_itemsRemoved.Contains(item))
               {
                  m_itemsRemoved.Remove(item);
               }
               else
               {
                  m_itemsAdded.Add(item);
               }
               base.InsertItem(index, item);
            }
         }
      }

      protected override void RemoveItem(int index)
      {
         using (this.PerformEdit())
         {
            object item = this[index];
            // Removing an item added in the same batch cancels the addition.
            if (m_itemsAdded.Contains(item))
            {
               m_itemsAdded.Remove(item);
            }
            else
            {
               m_itemsRemoved.Add(item);
            }
            m_contentsHashed.Remove(item);
            base.RemoveItem(index);
         }
      }

      protected override void SetItem(int index, object item)
      {
         // Replacing an item would bypass the added and removed tracking.
         throw new NotSupportedException("We do not support ObservableCollection<>.SetItem");
      }

      private class PerformingEdit : IDisposable
      {
         private BatchObservableCollection parent;

         public PerformingEdit(BatchObservableCollection parent)
         {
            this.parent = parent;
            ++parent.editing_counter;
         }

         public void Dispose()
         {
            // The counter is decremented whenever it is not negative, and EndEdit runs on every
            // dispose.
            if (parent.editing_counter >= 0)
            {
               --parent.editing_counter;
            }

            parent.EndEdit();
         }
      }
   }
}
