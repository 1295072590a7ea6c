/*
 * Ordered list of layout items that can also be looked up by each item's Name, so Contains and
 * Remove by string act on names.
 */
using System.Collections.ObjectModel;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Layout
{
   public class NWControlLayoutCollection : KeyedCollection<string, IControlLayoutItem>
   {
      protected override string GetKeyForItem(IControlLayoutItem item)
      {
         return item.Name;
      }
   }
}
