using PelvoTor.clr;

namespace PelvoTor.Animator
{
    public class ScenesCombo : PelvoTor.CommonGUI.SavedItemsCombo<LcAnAnimationGroup>
    {
        public ScenesCombo()
        {
        }
    }
    public class ScenesComboRoot : global::PelvoTor.CommonGUI.ISavedItemsTree<global::PelvoTor.clr.LcAnAnimationGroup>
    {

        // Get an enumerator for all root items within this collection.
        public CommonGUI.SavedItemEnumerator<LcAnAnimationGroup> GetRootItems()
        {
            return new AnimGroupEnumerator();
        }

        // Create a new itempath for the given item
        public global::PelvoTor.CommonGUI.SavedItemPathInt MakeItemPath(global::PelvoTor.clr.LcOpSavedItem item)
        {
            global::PelvoTor.CommonGUI.SavedItemPathInt path = new global::PelvoTor.CommonGUI.SavedItemPathInt();
            // Paths here are relative to the saved animations folder and have no leading root
            // index, unlike AnimatorComboRoot, because this combo shows a single tree.
            if (item != null)
                item.MakePath(path);

            return path;
        }

        // Get the name of the item to be used throughout the UI.
        public string GetItemName(global::PelvoTor.CommonGUI.SavedItemPathInt itemPath)
        {
            global::PelvoTor.clr.LcOpSavedItem element = this.GetElementItem(itemPath);
            if (element != null)
                return element.GetName();
            return string.Empty;
        }

        // Given an element, determine if it should be displayed in the GUI.
        public bool DisplayItem(global::PelvoTor.clr.LcAnAnimationGroup item)
        {
            // Only scenes and scene folders are listed; any other animation group is hidden.
            if (item is LcAnScene || item is LcAnSceneFolder)
                return true;
            return false;
        }

        // Given an element, determine if the children should be displayed in the GUI.
        public bool DisplayChildren(global::PelvoTor.clr.LcAnAnimationGroup item)
        {
            // Display of children is left to the enumerator
            return false;
        }

        // Given an element, determine if it can be selected in the GUI.
        public bool CanSelectItem(global::PelvoTor.clr.LcAnAnimationGroup item)
        {
            return true;
        }

        // Find the element matching the given item path
        public global::PelvoTor.clr.LcAnAnimationGroup GetElementItem(global::PelvoTor.CommonGUI.SavedItemPathInt path)
        {
            // The root is looked up fresh on every call, so a saved animations element that is not
            // yet initialised gives null here instead of an error.
            LcOpGroupItem root = AnimGroupEnumerator.Root;
            if (root == null)
                return null;

            global::PelvoTor.clr.LcOpSavedItem element = root.GetChild(path);
            // A child that is not an animation group comes back as null.
            return element as LcAnAnimationGroup;
        }

        // Get any specific image that should be associated with a particular comment
        public System.Drawing.Icon GetImage(global::PelvoTor.clr.LcOpSavedItem.CommentImage imageEnum)
        {
            return null;
        }
    }

    // Enumerator for the scenes combo box - enumerates the items below the
    // saved animations root.
    public class AnimGroupEnumerator : global::PelvoTor.CommonGUI.SavedItemEnumerator<global::PelvoTor.clr.LcAnAnimationGroup>
    {

        public AnimGroupEnumerator()
        {
        }

        // Get the root of the tree to be enumerated
        public override PelvoTor.clr.LcOpFolderItem GetRoot()
        {
            return Root;
        }


        // Get all animation groups
        public static global::PelvoTor.clr.LcOpFolderItem Root
        {
            get
            {
                // This is null until the saved animations element is initialised or when the state
                // has none, and then the tree is empty.
                LcAnSavedAnimationsElement state = StateI;
                if (state != null)
                    return state.Get();

                return null;
            }
        }

        // Get the saved animations element (these are the roots of this tree) in the roamer state.
        // If the root does not exist, null is returned.
        private static global::PelvoTor.clr.LcAnSavedAnimationsElement StateI
        {
            get
            {
                if (PelvoTor.clr.LcAnSavedAnimationsElement.IsInitialised())
                {
                    global::PelvoTor.clr.LcOpState state = global::PelvoTor.OdViewDll.Bridge.GetRoamerState();
                    global::PelvoTor.clr.LcAnSavedAnimationsElement classes = global::PelvoTor.clr.LcAnSavedAnimationsElement.Get(state);
                    return classes;
                }
                return null;
            }
        }
    }


}
