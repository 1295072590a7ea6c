using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui
{
   /// <summary>
   /// Extension methods that make working with IEnumerable easier
   /// </summary>
   public static class EnumerableExtensions
   {
      /// <summary>
      /// Treat a single item as an IEnumerable
      /// </summary>
      /// <typeparam name="T">The item type</typeparam>
      /// <param name="item">The item we'd like to treat as IEnumerable</param>
      /// <returns>An IEnumerable containing a single item</returns>
      public static IEnumerable<T> AsEnumerable<T>(this T item)
      {
         // Each enumeration yields the one item, including a null item.
         yield return item;
      }

      /// <summary>
      /// Add a range of items to a collection
      /// </summary>
      /// <typeparam name="T">The collection type</typeparam>
      /// <param name="destination">The collection we are adding to</param>
      /// <param name="source">The items we are adding</param>
      public static void AddRange<T>(this ICollection<T> destination, IEnumerable<T> source)
      {
         foreach (T item in source)
         {
            destination.Add(item);
         }
      }

      /// <summary>
      /// Remove a range of items from a collection
      /// </summary>
      /// <typeparam name="T">The collection type</typeparam>
      /// <param name="destination">The collection we are removing from</param>
      /// <param name="source">The items we are removing</param>
      public static void RemoveRange<T>(this ICollection<T> destination, IEnumerable<T> source)
      {
         foreach (T item in source)
         {
            destination.Remove(item);
         }
      }

      /// <summary>
      /// Create a HashSet from a collection
      /// </summary>
      /// <typeparam name="T">The collection type</typeparam>
      /// <param name="items">The items to add into the HashSet</param>
      /// <returns>The HashSet with the unique items</returns>
      public static HashSet<T> ToHashSet<T>(this IEnumerable<T> items)
      {
         return new HashSet<T>(items);
      }

      /// <summary>
      /// Check whether our collection has at least 'count' items, without enumerating it fully
      /// </summary>
      /// <typeparam name="T">The collection type</typeparam>
      /// <param name="items">The items to check the count of</param>
      /// <param name="count">The number of items we would like to have at least</param>
      /// <returns>True if this collection contains at least 'count' items</returns>
      public static bool AtLeast<T>(this IEnumerable<T> items, int count)
      {
         // if possible, get the count directly from the collection rather than iteratiing
         ICollection<T> itemsC = items as ICollection<T>;
         // Collections report Count directly, so nothing is enumerated and a lazy sequence is not
         // run.
         if (itemsC != null)
            return itemsC.Count >= count;

         // With count 3, Skip(2) leaves items from the third on, so Any() is true only when at
         // least three exist. A count of zero or less makes Skip a no-op, so an empty sequence
         // then returns false while an empty collection returns true.
         return items.Skip(count-1).Any();
      }

      /// <summary>
      /// Check whether our collection has exactly 'count' items, without enumerating it fully
      /// </summary>
      /// <typeparam name="T">The collection type</typeparam>
      /// <param name="items">The items to check the count of</param>
      /// <param name="count">The number of items we would like to have</param>
      /// <returns>True if this collection contains exactly 'count' items</returns>
      public static bool Exactly<T>(this IEnumerable<T> items, int count)
      {
         // if possible, get the count directly from the collection rather than iteratiing
         ICollection<T> itemsC = items as ICollection<T>;
         // Collections answer from Count without enumerating.
         if (itemsC != null)
            return itemsC.Count == count;

         // to avoid enumerating the entire collection, we're interested in item 'count-1', and the item AFTER that one
         IEnumerable<T> remainder = items.Skip(count-1);
         // With count 2, Skip(1) must have an element and Skip(2) must not; the sequence is
         // enumerated twice, so a lazy source is run twice.
         return remainder.Any() && !remainder.Skip(1).Any();
      }

      /// <summary>
      /// Get a collection of all non-group items in a group hierarchy
      /// </summary>
      /// <param name="group">The group hierarchy to traverse to get all non-group items</param>
      /// <returns>The collection of all non-group items in a group hierararchy</returns>
      public static IEnumerable<SavedItem> FlattenedChildren(this GroupItem group)
      {
         // Accepting every group makes the result hold only non-group items.
         return group.FlattenedChildren(s => true);
      }

      /// <summary>
      /// Get a collection of all non-group items in a group hierarchy
      /// </summary>
      /// <param name="group">The group hierarchy to traverse to get all non-group items</param>
      /// <param name="predicate">A flattening predicate that stops or allows further grouping of those groups in the collection</param>
      /// <returns>The collection of all non-group items in a group hierarchy</returns>
      public static IEnumerable<SavedItem> FlattenedChildren(this GroupItem group, Func<SavedItem, bool> predicate)
      {
         // A group is expanded only when the predicate accepts it; a rejected group is returned
         // itself as a leaf item, so the result can contain groups.
         return
             group.Children.SelectMany(
                c =>
                    c.IsGroup && predicate(c)
                        ? FlattenedChildren((GroupItem) c, predicate)
                        : new List<SavedItem> {c});
      }
   }
}
