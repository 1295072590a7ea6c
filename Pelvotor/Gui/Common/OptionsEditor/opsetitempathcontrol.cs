/*
 * Binds one option to a saved-items combo box. Refresh reads the item path stored for the option
 * in its parent option set, resolves it against that element's root and selects the matching item.
 * A user selection is turned back into a path, written to the option set and announced through
 * ChangeManager. The m_refreshing flag makes the handler ignore any selection event raised while
 * Refresh sets the item. The nested OpSetItemRoot and OpSetItemEnumerator expose the option's
 * saved-item tree to the combo and reject folders as selections.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
   using PelvoTor.clr;
   public class OpSetItemPathControl : OptionDataHandle<SavedItemsCombo<SavedItem>>
   {
      public OpSetItemPathControl(Option opt, CreateSettings settings)
               : base(opt, settings)
      {
         MyControl.SelectionChanged += MyControl_SelectionChanged;
      }
      
      /// <summary>
      /// Path segments are separated by '\n' and shown joined with '\\'; a path that fits is
      /// returned whole. Otherwise segments are prepended from the end while the text stays
      /// narrower than width minus the width of "...". For a too-wide a\nb\nc, "c\" is tried first,
      /// then "b\c\"; if the second is too wide, the result is "...c\". If every segment fits, the
      /// loop ends and "..." plus the last segment alone is returned.
      /// </summary>
      public static String TruncatedPathString(String path, Int32 width, Font font)
      {
         String newpath = path.Replace('\n', '\\');
         if (System.Windows.Forms.TextRenderer.MeasureText(newpath, font).Width < width)
            return newpath;
         var segments = path.Split(new Char[] { '\n' });
         int ellipsisWidth = System.Windows.Forms.TextRenderer.MeasureText("...", font).Width;
         String truncated = "";
         Int32 segmentCount = segments.Length;
         for (Int32 index = segmentCount - 1; index >= 0; -- index)
         {
            String extended = segments[index] + "\\" + truncated;
            if (System.Windows.Forms.TextRenderer.MeasureText(extended, font).Width > width - ellipsisWidth )
            {
               return "..." + truncated;
            }
            else
            {
               truncated = extended;
            }
         }
         return "..." + segments[segmentCount - 1];
      }

      /// <summary>
      /// Under an option lock, finds this option's index in its parent set by internal name. It
      /// then converts the selected item into a path relative to that element's root and stores it.
      /// When there is no root, the option is left unchanged.
      /// </summary>
      void MyControl_SelectionChanged(object sender, EventArgs e)
      {
         if (m_refreshing)
            return;

         using (LcUOptionLock optionLock = new LcUOptionLock())
         {
            LcOpOptionSet optset = Option.GetParentSet(optionLock) as LcOpOptionSet;
            int index = optset.FindOption(Option.GetInternalName(optionLock));

            SavedItem item = MyControl.SelectedItem;
            LcOpSavedItemsElement root = GetRootFrom(optset, index);
            if (root == null)
               return;

            SavedItemReference svpath = new SavedItemReference();
            root.MakePath(item, svpath);
            optset.SetElementItemPath(index, svpath);

            ChangeManager.OptionUpdated(Option);
            ChangeManager.Update();
         }
      }

      /// <summary>
      /// The tree interface is installed on the first refresh only. The control is reported
      /// disabled when the option has no root element.
      /// </summary>
      public override void Refresh(CreateSettings settings, RefreshState stateSettings)
      {
         m_refreshing = true;
         if (MyControl.Interface == null)
         {
            MyControl.Interface = new OpSetItemRoot(Option);
         }
         bool enabled = RefreshI(settings, stateSettings);
         if (stateSettings != null)
            stateSettings.Enabled = enabled;
         m_refreshing = false;
      }

      bool RefreshI(CreateSettings settings, RefreshState stateSettings)
      {
         LcOpOptionSet optset = Option.GetParentSet(settings.Lock) as LcOpOptionSet;
         int index = optset.FindOption(Option.GetInternalName(settings.Lock));

         SavedItemReference path = optset.GetElementItemPath(index);
         LcOpSavedItemsElement root = GetRootFrom(optset, index);
         if (root == null)
            return false;
         SavedItem item = root.Get(path);
         

         MyControl.SelectedItem = item;

         return true;
      }

      /// <summary>
      /// A fresh cache-path vector is passed on each call and not kept; only the returned root
      /// element is used.
      /// </summary>
      private static LcOpSavedItemsElement GetRootFrom(LcOpOptionSet optset, int index)
      {
         LcUInt32Vector cachepath = new LcUInt32Vector();
         return optset.GetElementItemPathInfo(index, cachepath);
      }

      private bool m_refreshing = false;

      /// <summary>
      /// Adapts the option's saved-item tree for the combo. Every item and its children are shown,
      /// folder items cannot be selected, names come from walking a path from the root, and no
      /// images are supplied.
      /// </summary>
      private class OpSetItemRoot : ISavedItemsTree<SavedItem>
      {
         private Option m_option;

         public OpSetItemRoot(Option option)
         {
            m_option = option;
         }

         public SavedItemEnumerator<SavedItem> GetRootItems()
         {
            return new OpSetItemEnumerator(m_option);
         }

         /// <summary>
         /// A null item yields an empty path.
         /// </summary>
         public SavedItemPathInt MakeItemPath(SavedItem item)
         {
            SavedItemPathInt retpath = new SavedItemPathInt();
            if (item != null)
            {
               LcOpSavedItem.MakePath(item, retpath);
            }
            return retpath;
         }

         public string GetItemName(SavedItemPathInt itemPath)
         {
            SavedItem item = GetElementItem(itemPath);
            if (item != null)
            {
               return item.DisplayName;
            }

            return string.Empty;
         }

         public bool DisplayItem(SavedItem item)
         {
            return true;
         }

         public bool DisplayChildren(SavedItem item)
         {
            return true;
         }

         public bool CanSelectItem(SavedItem item)
         {
            if (LcOpSavedItem.GetSavedItemType(item) == (uint)LcOpSavedItemType.FolderItem)
            {
               return false;
            }

            return true;
         }

         /// <summary>
         /// Fetches the root again, under a new lock, on every call; returns null when there is
         /// none.
         /// </summary>
         public SavedItem GetElementItem(SavedItemPathInt path)
         {
            GroupItem root = new OpSetItemEnumerator(m_option).GetRoot();
            if (root == null)
               return null;
            return LcOpGroupItem.GetChild(root, path);
         }

         public Icon GetImage(LcOpSavedItemCommentImage imageEnum)
         {
            return null;
         }
      }

      /// <summary>
      /// GetRoot takes its own option lock and returns null when the option's parent is not an
      /// option set or has no root element. It finds the element by the option's Index, whereas the
      /// control above uses FindOption with the internal name.
      /// </summary>
      public class OpSetItemEnumerator : SavedItemEnumerator<SavedItem>
      {
         public OpSetItemEnumerator(Option option)
         {
            m_option = option;
         }

         public override FolderItem GetRoot()
         {
            using (LcUOptionLock optionLock = new LcUOptionLock())
            {
               LcOpOptionSet optset = m_option.GetParentSet(optionLock) as LcOpOptionSet;
               if (optset == null)
                  return null;
               LcOpSavedItemsElement root = OpSetItemPathControl.GetRootFrom(optset, m_option.Index);
               if (root == null)
                  return null;
               return root.Get();
            }
         }
         private Option m_option;
      }
   }
}
