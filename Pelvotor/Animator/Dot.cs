/*
 * Builds the tree of saved animations and saved-view animations shown to the user, plus a picture
 * box that keeps arrow keys for itself. AnimationsTreeIteratorRoot wraps no saved item. It yields
 * up to two root iterators: the animations folder first, then the saved views folder, each only
 * when it exists and passes DisplayItem. Each AnimationsTreeIterator wraps one saved item and
 * yields wrapped children filtered by DisplayItem. DisplayItem recurses down group items, so
 * folders with nothing displayable are hidden. Both roots are re-read from the main document's
 * state on every access, and GetSavedItemPath maps an item to indices that follow the same child
 * order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Animator
{
    public class AnimationsTreeIterator : Autodesk.Pelvotor.Gui.Roamer.SavedItemTreeIterator
    {
        public AnimationsTreeIterator(Api.SavedItem savedItem)
          : base(savedItem)
        {
        }

        /// <summary>
        /// The two root folders get captions read from the application resources by key; any other
        /// item keeps the base name.
        /// </summary>
        public override string Name
        {
            get
            {
                if (Api.NativeHandle.ReferenceEquals(base.SavedItem, SavedAnimationsItem))
                    return Api.Application.Resources.GetStringSafe("AnimatorCombo_AnimationsRoot");
                if (Api.NativeHandle.ReferenceEquals(base.SavedItem, SavedViewsItem))
                    return Api.Application.Resources.GetStringSafe("AnimatorCombo_SavedViewAnimationsRoot");
                return base.Name;
            }
        }

        public override bool CanSelect
        {
            get
            {
                return this.CanSelectItem(base.SavedItem);
            }
        }

        /// <summary>
        /// Scenes never expand. Scene folders always report children, even when empty. Viewpoint
        /// animations and groups report children only when some child would be displayed.
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                return DisplayChildren(base.SavedItem);
            }
        }

        public override IEnumerable<Gui.Interface.ITreeIterator> GetChildren()
        {
            var result = new List<Gui.Interface.ITreeIterator>();
            // An item that fails DisplayItem yields no children, even if it is a group.
            if (DisplayItem(SavedItem))
            {
                var folder = SavedItem as Api.GroupItem;
                if (folder != null)
                {
                    for (var i = 0; i < folder.Children.Count; i++) // This can contain null items
                    {
                        var item = folder.Children[i];
                        // DisplayItem returns false for null, so null children are skipped here.
                        if (DisplayItem(item))
                            result.Add(new AnimationsTreeIterator(item));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each read re-queries the document and builds a new iterator, or gives null when the
        /// folder is absent or has nothing to display.
        /// </summary>
        public static AnimationsTreeIterator SavedAnimationsTreeIterator
        {
            get
            {
                return SavedAnimationsItem != null && DisplayItem(SavedAnimationsItem) ? new AnimationsTreeIterator(SavedAnimationsItem) : null;
            }
        }

        public static AnimationsTreeIterator SavedViewsTreeIterator
        {
            get
            {
                return SavedViewsItem != null && DisplayItem(SavedViewsItem) ? new AnimationsTreeIterator(SavedViewsItem) : null;
            }
        }

        public static Api.FolderItem SavedAnimationsItem
        {
            get
            {
                // The animations element is read only after its type reports that it is
                // initialised; otherwise the folder counts as absent.
                if (Api.Interop.LcAnSavedAnimationsElement.IsInitialised())
                {
                    var state = Api.Application.MainDocument.State;
                    var element = Api.Interop.LcAnSavedAnimationsElement.Get(state);
                    if (element != null)
                        return element.Get();
                }
                return null;
            }
        }

        public static Api.FolderItem SavedViewsItem
        {
            get
            {
                // Unlike the animations folder, no initialisation check is made here; a missing
                // element gives null.
                var state = Api.Application.MainDocument.State;
                var element = PelvoTor.clr.LcOpSavedViewsElement.Get(state);
                if (element != null)
                    return element.Get();
                return null;
            }
        }

        /// <summary>
        /// Delegates to the root's static builder, so an item's path is the same whether asked of
        /// the item or of the root.
        /// </summary>
        protected override List<int> GetItemPath()
        {
            return AnimationsTreeIteratorRoot.GetSavedItemPath(base.SavedItem);
        }

        /// <summary>
        /// Scenes and saved items of type 1 are selectable, scene folders and types 4 and 34 are
        /// not, and any other non-null item is selectable. The first test wins, so an item matching
        /// both lists is selectable.
        /// </summary>
        private bool CanSelectItem(Api.SavedItem item)
        {
            if (item == null)
                return false;
            if (item is Api.Interop.LcAnScene || PelvoTor.clr.LcOpSavedItem.GetSavedItemType(item) == 1)
                return true;
            return item is Api.Interop.LcAnSceneFolder || PelvoTor.clr.LcOpSavedItem.GetSavedItemType(item) == 4 || PelvoTor.clr.LcOpSavedItem.GetSavedItemType(item) == 34 ? false : true;
        }

        /// <summary>
        /// The item is cast with as to GroupItem, so a viewpoint animation that is not a group gets
        /// null and therefore false.
        /// </summary>
        private static bool DisplayChildren(Api.SavedItem savedItem)
        {
            if (savedItem == null || savedItem is Api.Interop.LcAnScene)
                return false;
            return savedItem is Api.Interop.LcAnSceneFolder || (savedItem is Api.SavedViewpointAnimation || savedItem is Api.GroupItem) && HasDisplayableChildren(savedItem as Api.GroupItem);
        }

        /// <summary>
        /// Scenes, scene folders and viewpoint animations always display. Because &amp;&amp; binds
        /// tighter than ||, only plain group items need a displayable child. For example, a folder
        /// holding an empty subfolder and one scene displays because of the scene.
        /// </summary>
        private static bool DisplayItem(Api.SavedItem savedItem)
        {
            if (savedItem == null)
                return false;
            return savedItem is Api.Interop.LcAnScene || savedItem is Api.Interop.LcAnSceneFolder || (savedItem is Api.SavedViewpointAnimation || savedItem is Api.GroupItem && HasDisplayableChildren(savedItem as Api.GroupItem));
        }

        /// <summary>
        /// Stops at the first displayable child. A null folder, or one whose children are all null
        /// or hidden, gives false.
        /// </summary>
        private static bool HasDisplayableChildren(Api.GroupItem folder)
        {
            if (folder == null)
                return false;
            for (var i = 0; i < folder.Children.Count; ++i) // This can contain null items
            {
                var item = folder.Children[i];
                if (DisplayItem(item))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Top of the tree with no item of its own: it supplies the two root folders and wraps
    /// arbitrary items on request.
    /// </summary>
    public class AnimationsTreeIteratorRoot : Autodesk.Pelvotor.Gui.Roamer.SavedItemTreeIterator
    {
        public AnimationsTreeIteratorRoot() : base(null)
        {
        }   

        public static Gui.Interface.ITreeIterator GetRootItem()
        {
            return new AnimationsTreeIteratorRoot();
        }

        /// <summary>
        /// Wraps any non-null item directly, without the DisplayItem filter that GetChildren
        /// applies.
        /// </summary>
        public override Gui.Interface.ITreeIterator GetTreeIterator(Api.SavedItem savedItem)
        {
            if (savedItem == null)
                return null;
            return new AnimationsTreeIterator(savedItem);
        }

        /// <summary>
        /// Builds the index path used to locate an item in the tree. The first entry picks the
        /// root: 0 for animations, or 1 for views, which drops to 0 when the animations root is
        /// missing or not shown, so the path matches GetChildren. For example, the third child of
        /// the second views folder gives [1, 1, 2]. Unknown items give an empty path.
        /// </summary>
        public static List<int> GetSavedItemPath(Api.SavedItem item)
        {
            var path = new List<int>();
            if (item == null)
                return path;
            // These root checks use only non-null roots; the views index allows for an animations
            // root that exists but is hidden by DisplayItem.
            if (AnimationsTreeIterator.SavedAnimationsItem != null && Api.NativeHandle.ReferenceEquals(item, AnimationsTreeIterator.SavedAnimationsItem))
            {
                path.Add(0);
            }
            else if (AnimationsTreeIterator.SavedViewsItem != null && Api.NativeHandle.ReferenceEquals(item, AnimationsTreeIterator.SavedViewsItem))
            {
                if (AnimationsTreeIterator.SavedAnimationsTreeIterator == null)
                    path.Add(0);
                else
                    path.Add(1);
            }
            else
            {
                // -1 marks an item reachable from neither root; the path then stays empty.
                var index = -1;
                var itemPath = new Gui.Common.SavedItemPathInt();
                // MakePath records only child indices. Resolving them from each root and comparing
                // handles shows which root the path belongs to, and the animations root is checked
                // first.
                PelvoTor.clr.LcOpSavedItem.MakePath(item, itemPath);
                if (AnimationsTreeIterator.SavedAnimationsItem != null && Api.NativeHandle.ReferenceEquals(item, PelvoTor.clr.LcOpGroupItem.GetChild(AnimationsTreeIterator.SavedAnimationsItem, itemPath)))
                {
                    index = 0;
                }
                else if (AnimationsTreeIterator.SavedViewsItem != null && Api.NativeHandle.ReferenceEquals(item, PelvoTor.clr.LcOpGroupItem.GetChild(AnimationsTreeIterator.SavedViewsItem, itemPath)))
                {
                    if (AnimationsTreeIterator.SavedAnimationsTreeIterator == null)
                        index = 0;
                    else
                        index = 1;
                }
                if (index >= 0)
                {
                    path.Add(index);
                    // After the root index, the item's recorded indices follow in order, one per
                    // entry of itemPath.
                    var depth = itemPath.Size();
                    for (var i = 0; i < depth; ++i)
                    {
                        path.Add(itemPath.ItemAt(i));
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Animations come before views, so each child's position matches the first index that
        /// GetSavedItemPath produces.
        /// </summary>
        public override IEnumerable<Autodesk.Pelvotor.Gui.Interface.ITreeIterator> GetChildren()
        {
            var result = new List<Gui.Interface.ITreeIterator>();
            if (AnimationsTreeIterator.SavedAnimationsTreeIterator != null)
                result.Add(AnimationsTreeIterator.SavedAnimationsTreeIterator);
            if (AnimationsTreeIterator.SavedViewsTreeIterator != null)
                result.Add(AnimationsTreeIterator.SavedViewsTreeIterator);
            return result;
        }
    }

    /// <summary>
    /// Picture box that raises standard click and double-click events and treats arrow keys as
    /// input.
    /// </summary>
    internal class GraphBoxI : System.Windows.Forms.PictureBox
    {
        public GraphBoxI() : base()
        {
            SetStyle(System.Windows.Forms.ControlStyles.StandardClick |
                     System.Windows.Forms.ControlStyles.StandardDoubleClick,
                     true);
        }

        /// <summary>
        /// Returning true for the four plain arrow keys sends them to this control's key events
        /// instead of moving focus. Arrows with modifiers, such as Shift+Left, fall through to the
        /// base check.
        /// </summary>
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            switch (keyData)
            {
                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Down:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }
    }
}
