


/*
 * Presents the document's saved animations and saved viewpoints as one two-root tree for a combo
 * box. The enumerator yields two roots in order: index 0 is the saved animations folder and index
 * 1 is the saved viewpoints folder. The tree class turns items into integer paths and back; the
 * first path element picks the root and the rest walk that root's children. Its display and
 * selection rules keep scenes, scene folders, saved animations, and groups that hold something
 * displayable. Nothing is cached, because both roots are read again from the main document's state
 * on every access.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.Roamer;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
	public class AnimatorCombo : SavedItemsCombo<LcOpSavedItem>
	{
		public AnimatorCombo()
		{
		}
	}

	public class AnimatorComboRoot : ISavedItemsTree<LcOpSavedItem>
	{
		/// <summary>
		/// A new enumerator is returned on each call, so every walk starts again at position -1.
		/// </summary>
		public SavedItemEnumerator<LcOpSavedItem> GetRootItems()
		{
			return new AnimatorComboEnumerator();
		}

        //turn an item into a path of child indices
        public SavedItemPathInt MakeItemPath(LcOpSavedItem item)
        {
            // Stays empty for a null item or for an item that is found under neither root.
            SavedItemPathInt ret = new SavedItemPathInt();
 
            if (item == null)
            {
                return ret;
            }
            // Roots are matched by reference identity, so the animations folder itself becomes the
            // one-element path [0].
            if ((AnimatorComboEnumerator.SavedAnimI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedAnimI))
            {
                ret.PushBack(0);
            }
            else if ((AnimatorComboEnumerator.SavedViewI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedViewI))
            {
                ret.PushBack(1);
            }
            else
            {
                // Stays -1 when the item's own path does not lead back to the same object under
                // either root, and the result is then left empty.
                int retVal = -1;
                SavedItemPathInt ret1 = new SavedItemPathInt();
                // The item's path is relative to its own tree, which it does not name, so the path
                // is tried against each root. For example, ret1 = [2,0] that resolves under the
                // animations root gives [0,2,0].
                item.MakePath(ret1);
                // switch tree and walk path
                if ((AnimatorComboEnumerator.SavedAnimI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedAnimI.GetChild(ret1)))
                {
                    retVal = 0;
                }
                else if ((AnimatorComboEnumerator.SavedViewI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedViewI.GetChild(ret1)))
                {
                    retVal = 1;
                }
                if (retVal >= 0)
                {
                    ret.PushBack(retVal);
                    for (int i = 0; i < ret1.Size(); ++i)
                    {
                        ret.PushBack(ret1.ItemAt(i));
                    }
                }
            }
            return ret;
        }

        public string GetItemName(SavedItemPathInt itemPath)
        {
            // A one-element path names a root by a resource string, and any other root index falls
            // through to an empty name.
            if (itemPath.Size() == 1)
            {
                if (itemPath.ItemAt(0) == 0)
                {
                    return NWString.GetResString("AnimatorCombo_AnimationsRoot");
                }
                else if (itemPath.ItemAt(0) == 1)
                {
                    return NWString.GetResString("AnimatorCombo_SavedViewAnimationsRoot");
                }
            }
            else
            {
                // Longer paths are resolved by GetElementItem, which is the inverse of
                // MakeItemPath.
                LcOpSavedItem item = GetElementItem(itemPath);
                
                if (item != null)
                {
                    return item.GetName();
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// A root is shown only when it has children, and scenes, scene folders and saved
        /// animations are always shown. A group is shown only when HasDisplayableChildren finds a
        /// displayable child, which recurses back into this method.
        /// </summary>
        public bool DisplayItem(LcOpSavedItem item)
        {
            if (item == null)
            {
                return false;
            }
            if ((AnimatorComboEnumerator.SavedAnimI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedAnimI) && // must be the root folder
                AnimatorComboEnumerator.SavedAnimI.GetNumChildren() > 0)
            {
                return true;
            }
            if ((AnimatorComboEnumerator.SavedViewI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedViewI) && // must be the root folder
                AnimatorComboEnumerator.SavedViewI.GetNumChildren() > 0)
            {
                return true;
            }
            if (item is LcAnScene || item is LcAnSceneFolder)
            {
                return true;
            }
            if (item.GetType() == LcOpSavedItemType.SavedAnimation)
            {
                return true;
            }
            else if (item.GetType() == LcOpSavedItemType.SavedAnimationGroup && HasDisplayableChildren(item as LcOpFolderItem))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the same rules as DisplayItem, except that scenes and saved animations are
        /// leaves and so are never expanded.
        /// </summary>
        public bool DisplayChildren(LcOpSavedItem item)
        {
            if (item == null)
            {
                return false;
            }
            if ((AnimatorComboEnumerator.SavedAnimI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedAnimI) && // must be the root folder
                AnimatorComboEnumerator.SavedAnimI.GetNumChildren() > 0)
            {
                return true;
            }
            if ((AnimatorComboEnumerator.SavedViewI != null) && LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedViewI) && // must be the root folder
                AnimatorComboEnumerator.SavedViewI.GetNumChildren() > 0)
            {
                return true;
            }
            if (item is LcAnScene)
            {
                return false;
            }
            if (item is LcAnSceneFolder)
            { 
                return true; 
            }
            if (item.GetType() == LcOpSavedItemType.SavedAnimation)
            {
                return false;
            }
            else if (item.GetType() == LcOpSavedItemType.SavedAnimationGroup && HasDisplayableChildren(item as LcOpFolderItem))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Neither root nor an animation group can be selected, while scenes, scene folders, saved
        /// animations and every other item type can.
        /// </summary>
        public bool CanSelectItem(LcOpSavedItem item)
        {
            if (LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedAnimI))
            {
                return false;
            }
            if (LcOpSavedItem.ReferenceEquals(item, AnimatorComboEnumerator.SavedViewI))
            {
                return false;
            }
            if (item is LcAnScene || item is LcAnSceneFolder)
            {
                return true;
            }
            if (item.GetType() == LcOpSavedItemType.SavedAnimation) 
            {
                return true;
            }
            else if (item.GetType() == LcOpSavedItemType.SavedAnimationGroup)
            {
                return false;
            }
            return true;
        }

        public LcOpSavedItem GetElementItem(SavedItemPathInt path)
        {
            // A one-element path returns a root folder itself. For example, [1] gives the saved
            // viewpoints folder.
            if (path.Size() == 1)
            {
                if (path.ItemAt(0) == 0)
                {
                    return AnimatorComboEnumerator.SavedAnimI;
                }
                else if (path.ItemAt(0) == 1)
                {
                    return AnimatorComboEnumerator.SavedViewI;
                }
            }
            else
            {
                LcOpSavedItem ret = null;
                // path1 receives the path without its leading root index, so [1,3] becomes [3] and
                // is walked under the viewpoints folder.
                SavedItemPathInt path1 = new SavedItemPathInt();
                LcOpFolderItem tree = null;
                // switch tree
                if (path.ItemAt(0) == 0)
                {
                    tree = AnimatorComboEnumerator.SavedAnimI;
                }
                else if (path.ItemAt(0) == 1)
                {
                    tree = AnimatorComboEnumerator.SavedViewI;
                }
                //make a new path skipping the tree folder selection at the start of the path
                for (int i = 1; i < path.Size(); ++i)
                {
                    path1.PushBack(path.ItemAt(i));
                }
                // A root index other than 0 or 1, or a missing root, leaves tree null, and null is
                // returned.
                if (tree != null)
                {
                    //walk the new path
                    ret = tree.GetChild(path1);
                }

                return ret;
            }
            return null;
        }

        /// <summary>
        /// No images are supplied for any comment state.
        /// </summary>
        public System.Drawing.Icon GetImage(LcOpSavedItemCommentImage imageEnum)
        {
            return null;
        }

        /// <summary>
        /// Checks only direct children and stops at the first displayable one. Nested groups are
        /// reached through DisplayItem calling back here, so the cost grows with the size of the
        /// subtree.
        /// </summary>
        private bool HasDisplayableChildren(LcOpFolderItem folder)
        {
            if (folder == null)
            {
                return false;
            }
            for (int i = 0; i < folder.GetNumChildren(); i++)
            {
                LcOpSavedItem child = folder.GetChild(i);
                if (this.DisplayItem(child))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class AnimatorComboEnumerator : SavedItemEnumerator<LcOpSavedItem>
	{
        /// <summary>
        /// -1 means before the first root, 0 is the animations root, and 1 is the viewpoints root.
        /// </summary>
        private int mpos = -1;

		public AnimatorComboEnumerator() { }

        public override void Reset()
        {
            mpos = -1;
        }

		protected override LcOpSavedItem CurrentI
		{
			get
			{
                // Returns null before the first MoveNext, past the end, or when the root at the
                // current position is absent.
                if (mpos < 0)
                {
                    return null;
                }
                else if (mpos == 0)
                {
                    if (SavedAnimI != null)
                    {
                        return SavedAnimI as LcOpSavedItem;
                    }
                }
                else if (mpos == 1)
                {
                    if (SavedViewI != null)
                    {
                        return SavedViewI as LcOpSavedItem;
                    }
                }
                return null;
			}
		}

		/// <summary>
		/// Returns true for the first two calls and false after that, and mpos keeps rising on
		/// further calls until Reset. Both positions are yielded even when their root is null.
		/// </summary>
		public override bool MoveNext()
		{
			mpos++;

			if (mpos > 1)
				return false;

			return true;
		}

		/// <summary>
		/// There is no single root folder, because the two roots are reported by position instead.
		/// </summary>
		public override LcOpFolderItem GetRoot()
		{
			return null;
		}

		/// <summary>
		/// Queries the element only after it is initialised, and returns null until then. Every
		/// access reads the main document's state again, so each reference comparison above costs a
		/// fresh lookup.
		/// </summary>
		static public LcOpFolderItem SavedAnimI
		{
			get
			{
				if (LcAnSavedAnimationsElement.IsInitialised())
				{
					LcOpState state = Application.MainDocument.State;
					LcAnSavedAnimationsElement elem = LcAnSavedAnimationsElement.Get(state);

					if (elem != null)
					{
						return elem.Get();
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Has no initialisation check, unlike SavedAnimI, and otherwise reads the folder from the
		/// main document's state in the same way.
		/// </summary>
		static public LcOpFolderItem SavedViewI
		{
			get
			{
                LcOpState state = Application.MainDocument.State;

                LcOpSavedViewsElement elem = LcOpSavedViewsElement.Get(state);

                if (elem != null)
                {
                    return elem.Get();
                }
				return null;
			}
		}
	}
}
