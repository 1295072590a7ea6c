using System.Drawing;

namespace PelvoTor.Animator
{
    // Returns the list of items to display in the Animator combo box.
    // This combo box contains heterogenous root items at the top level -
    // this class dispatches to the appropriate enumerator for each type.
    public class AnimatorComboRoot : global::PelvoTor.CommonGUI.ISavedItemsTree<clr.LcOpSavedItem>
    {
        // Get an enumerator for all root items within this collection.
        public global::PelvoTor.CommonGUI.SavedItemEnumerator<PelvoTor.clr.LcOpSavedItem> GetRootItems()
        {
            return new AnimatorComboEnumerator();
        }

        // Create a new item path for the given item
        public CommonGUI.SavedItemPathInt MakeItemPath(PelvoTor.clr.LcOpSavedItem item)
        {
            global::PelvoTor.CommonGUI.SavedItemPathInt path1 = new global::PelvoTor.CommonGUI.SavedItemPathInt();
            if (item == null)
                return path1;

            // Path index 0 stands for the saved animations root and index 1 for the saved views
            // root; GetItemName, GetElementItem and the enumerator's CurrentI all assume this same
            // mapping.
            if (AnimatorComboEnumerator.SavedAnimI != null && item.nwRefEquals(AnimatorComboEnumerator.SavedAnimI))
            {
                path1.PushBack(0);
            }
            else if (AnimatorComboEnumerator.SavedViewI != null && item.nwRefEquals(AnimatorComboEnumerator.SavedViewI))
            {
                path1.PushBack(1);
            }
            else
            {
                // Stays -1 when the item belongs to neither root, so the path comes back empty.
                int rootIndex = -1;

                // The parent is one of the saved animations or saved views, so
                // we just determine the item path as relative to that parent
                global::PelvoTor.CommonGUI.SavedItemPathInt path2 = new global::PelvoTor.CommonGUI.SavedItemPathInt();
                // MakePath gives the path relative to the item's own folder tree, so it is only
                // trusted when resolving it under one of the two roots returns this same item.
                item.MakePath(path2);
                // An animation that happens to have the same relative path as a saved view is told
                // apart here, because the resolved child has to be this very item.
                if (AnimatorComboEnumerator.SavedAnimI != null && item.nwRefEquals(AnimatorComboEnumerator.SavedAnimI.GetChild(path2)))
                {
                    rootIndex = 0;
                }
                else if (AnimatorComboEnumerator.SavedViewI != null && item.nwRefEquals(AnimatorComboEnumerator.SavedViewI.GetChild(path2)))
                {
                    rootIndex = 1;
                }

                // Create an item path
                if (rootIndex >= 0)
                {
                    // Example: an item at relative path [2,0] under the saved views root becomes
                    // [1,2,0].
                    path1.PushBack(rootIndex);
                    for (int i = 0; i < path2.Size(); i++)
                    {
                        path1.PushBack(path2.ItemAt(i));
                    }
                }
            }

            return path1;
        }

        // Get the name of the item to be used throughout the UI.
        public string GetItemName(global::PelvoTor.CommonGUI.SavedItemPathInt itemPath)
        {
            // Return root item names if necessary
            if (itemPath.Size() == 1)
            {
                // Single-index paths name the virtual root folders, which get localised titles in
                // place of their stored names.
                if (itemPath.ItemAt(0) == 0)
                    return global::PelvoTor.Gui.NWString.GetResString("AnimatorCombo_AnimationsRoot");

                if (itemPath.ItemAt(0) == 1)
                    return global::PelvoTor.Gui.NWString.GetResString("AnimatorCombo_SavedViewAnimationsRoot");
            }

            // Deeper paths, and single indexes other than 0 or 1, are resolved through
            // GetElementItem; an empty string comes back when nothing matches.
            global::PelvoTor.clr.LcOpSavedItem element1 = this.GetElementItem(itemPath);
            if (element1 != null)
                return element1.GetName();
            return string.Empty;
        }

        // Given an element, determine if it should be displayed in the GUI.
        public bool DisplayItem(PelvoTor.clr.LcOpSavedItem item)
        {
            // The roots are only shown when they have children, so an empty saved animations or
            // saved views folder leaves no bare heading in the combo.
            if (item == null)
                return false;

            // We include the parent folders for compound display
            if ((AnimatorComboEnumerator.SavedAnimI != null
                && item.nwRefEquals(AnimatorComboEnumerator.SavedAnimI)
                && AnimatorComboEnumerator.SavedAnimI.GetNumChildren() > 0)
                ||
                (AnimatorComboEnumerator.SavedViewI != null
                && item.nwRefEquals(AnimatorComboEnumerator.SavedViewI)
                && AnimatorComboEnumerator.SavedViewI.GetNumChildren() > 0))
                return true;

            // We also include all animations and sequences
            if (item is global::PelvoTor.clr.LcAnScene || item is global::PelvoTor.clr.LcAnSceneFolder)
                return true;

            // And obviously the current camera comment is helpful.
            if (item.GetType() == (global::PelvoTor.clr.LcOpSavedItem.nwEType.ECurrCameraComment))
                return true;


            return false;
        }

        // Given an element, determine if the children should be displayed in the GUI.
        public bool DisplayChildren(PelvoTor.clr.LcOpSavedItem item)
        {
            // Only the two roots expand; scenes and scene folders are listed without their
            // keyframes, and every other item type stays collapsed.
            if (item == null)
                return false;

            // We include the parent folders for compound display
            if ((AnimatorComboEnumerator.SavedAnimI != null
                && item.nwRefEquals(AnimatorComboEnumerator.SavedAnimI)
                && AnimatorComboEnumerator.SavedAnimI.GetNumChildren() > 0)
                ||
                (AnimatorComboEnumerator.SavedViewI != null
                && item.nwRefEquals(AnimatorComboEnumerator.SavedViewI)
                && AnimatorComboEnumerator.SavedViewI.GetNumChildren() > 0))
                return true;

            // We also include all animations and sequences (but we don't
            // list their individual keyframes)
            if (item is global::PelvoTor.clr.LcAnScene || item is global::PelvoTor.clr.LcAnSceneFolder)
                return false;

            // And obviously the current camera comment doesn't show children.
            if (item.GetType() == (global::PelvoTor.clr.LcOpSavedItem.nwEType.ECurrCameraComment))
                return false;


            return false;
        }

        // Given an element, determine if it can be selected in the GUI.
        public bool CanSelectItem(PelvoTor.clr.LcOpSavedItem item)
        {
            // We don't select the root items
            if (item.nwRefEquals(AnimatorComboEnumerator.SavedAnimI))
                return false;

            // This depends on nwRefEquals accepting a null argument whenever either root is
            // missing.
            if (item.nwRefEquals(AnimatorComboEnumerator.SavedViewI))
                return false;

            return true;
        }

        // Find the element matching the given item path
        public global::PelvoTor.clr.LcOpSavedItem GetElementItem(global::PelvoTor.CommonGUI.SavedItemPathInt path)
        {
            // Return root items if necessary
            if (path.Size() == 1)
            {
                // Same index mapping as MakeItemPath: 0 is saved animations, 1 is saved views.
                if (path.ItemAt(0) == 0)
                    return AnimatorComboEnumerator.SavedAnimI;

                if (path.ItemAt(0) == 1)
                    return AnimatorComboEnumerator.SavedViewI;
            }

            // Get the item for the path - since it doesn't know the root is
            // the saved anims and views folder, we must remove the first
            // index from the path.

            global::PelvoTor.clr.LcOpSavedItem element1 = null;
            global::PelvoTor.CommonGUI.SavedItemPathInt pathChild = new global::PelvoTor.CommonGUI.SavedItemPathInt();
            global::PelvoTor.clr.LcOpFolderItem root = null;
            // A path whose first index is neither 0 nor 1, or whose root is absent, leaves root
            // null and returns null. An empty path is not checked before this index is read.
            if (path.ItemAt(0) == 0)
                root = AnimatorComboEnumerator.SavedAnimI;
            else if (path.ItemAt(0) == 1)
                root = AnimatorComboEnumerator.SavedViewI;
            // The leading root index is dropped, so [0,3,1] is looked up as [3,1] under the saved
            // animations folder.
            for (int i = 1; i < path.Size(); i++)
                pathChild.PushBack(path.ItemAt(i));

            if (root != null)
                element1 = root.GetChild(pathChild);

            return element1;
        }

        // Get any specific image that should be associated with a particular comment
        public System.Drawing.Icon GetImage(global::PelvoTor.clr.LcOpSavedItem.CommentImage imageEnum)
        {
            return null;
        }

    }

    // Enumerator for the animator root items - we start with a virtual item
    // of the saved animations root and then the saved views root.
    public class AnimatorComboEnumerator : global::PelvoTor.CommonGUI.SavedItemEnumerator<PelvoTor.clr.LcOpSavedItem>
    {
        /// <summary>
        /// Enumeration begins before the first item, so MoveNext must run before CurrentI; position
        /// 0 is the saved animations root and 1 the saved views root.
        /// </summary>
        private int mpos = -1;

        public AnimatorComboEnumerator()
        {
        }

        // Move to start of list
        public override void Reset()
        {
            this.mpos = -1;
        }

        // Current element
        protected override PelvoTor.clr.LcOpSavedItem CurrentI
        {
            get
            {
                if (this.mpos < 0)
                    return null;
                else if (this.mpos == 0)
                {
                    // A missing root still takes up its position and yields null rather than
                    // shifting the other root down, which keeps positions lined up with path
                    // indexes.
                    if (SavedAnimI != null)
                        return SavedAnimI;
                }
                else if (this.mpos == 1)
                {
                    if (SavedViewI != null)
                        return SavedViewI;
                }

                return null;
            }
        }

        // Try to move to the next element.  Returns false if there are no
        // more root elements to traverse.
        public override bool MoveNext()
        {
            this.mpos++;
            // There are exactly two root positions; once past them, further calls keep returning
            // false.
            if (mpos > 1)
                return false;

            return true;
        }

        // Get the root of the tree being enumerated
        public override PelvoTor.clr.LcOpFolderItem GetRoot()
        {
            // No single folder holds both roots, so there is no real root to hand back.
            return null;
        }

        // Get the saved animations folder in the roamer state.
        // If the root does not exist, then null is returned.
        public static PelvoTor.clr.LcOpFolderItem SavedAnimI
        {
            get
            {
                // The saved animations element is only looked up once it has been initialised;
                // before that the root is reported as null.
                if (PelvoTor.clr.LcAnSavedAnimationsElement.IsInitialised())
                {
                    global::PelvoTor.clr.LcOpState state = global::PelvoTor.OdViewDll.Bridge.GetRoamerState();
                    global::PelvoTor.clr.LcAnSavedAnimationsElement anims = global::PelvoTor.clr.LcAnSavedAnimationsElement.Get(state);
                    if (anims != null)
                        return anims.Get();
                }

                return null;
            }
        }

        // Get the saved view animations folder in the roamer state.
        // If the root does not exist, then null is returned.
        public static PelvoTor.clr.LcOpFolderItem SavedViewI
        {
            get
            {
                // Saved views need no initialisation check here, unlike saved animations.
                global::PelvoTor.clr.LcOpState state = global::PelvoTor.OdViewDll.Bridge.GetRoamerState();
                global::PelvoTor.clr.LcOpSavedViewsElement views = global::PelvoTor.clr.LcOpSavedViewsElement.Get(state);
                if (views != null)
                    return views.Get();

                return null;
            }
        }
    }
}
