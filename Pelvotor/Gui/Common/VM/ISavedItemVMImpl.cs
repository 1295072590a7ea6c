/*
 * Declares the operations an implementation supplies for a SavedItemVM: connecting to it, work
 * before dispose, moving items between groups, renaming, and updating from a resolved saved item.
 */
namespace Autodesk.Pelvotor.Gui.Common.VM
{
   using System.Xml.Serialization;
   using Autodesk.Pelvotor.Api;

   public interface ISavedItemVMImpl
   {
      void Connect(SavedItemVM item);
      void PreDispose();

      void MoveItem(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex);
      void EditDisplayName(SavedItem item, string name);
      void EditFromResolvedSavedItem(bool identity_changed, bool full_change);
    }
}
