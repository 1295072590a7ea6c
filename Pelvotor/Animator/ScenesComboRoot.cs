
/*
 * Supplies the tree behind the scenes combo. Root items come from AnimGroupEnumerator, and items
 * are found by integer paths resolved under AnimGroupEnumerator.Root. Only scenes and scene
 * folders are displayed, and only folders show children. Names come from the resolved item's
 * DisplayName.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
	/// <summary>
	/// ISavedItemsTree representation of the root animation component
	/// </summary>
	public class ScenesComboRoot : ISavedItemsTree<LcAnAnimationGroup>
	{
		public SavedItemEnumerator<LcAnAnimationGroup> GetRootItems()
		{
			return new AnimGroupEnumerator();
		}

		public SavedItemPathInt MakeItemPath(SavedItem item)
		{
			SavedItemPathInt savedItemPathInt = new SavedItemPathInt();
			// A null item yields an empty path object rather than null.
			if (item != null)
			{
				LcOpSavedItem.MakePath(item, savedItemPathInt);
			}
			return savedItemPathInt;
		}

		public string GetItemName(SavedItemPathInt itemPath)
		{
			// An unresolvable path, or a missing root, gives an empty name.
			SavedItem item = GetElementItem(itemPath);
			if (item != null)
			{
				return item.DisplayName;
			}
			else return string.Empty;
		}

		public bool DisplayItem(LcAnAnimationGroup item)
		{
			if (item is LcAnScene || item is LcAnSceneFolder)
				return true;
			else
				return false;
		}

		public bool DisplayChildren(LcAnAnimationGroup item)
		{
			return (item is LcAnSceneFolder);
		}

		public bool CanSelectItem(LcAnAnimationGroup item)
		{
			// Every item can be selected except those whose saved item type is 4.
			if (LcOpSavedItem.GetSavedItemType(item) == 4)
			{
				return false;
			}
			return true;
		}

		public LcAnAnimationGroup GetElementItem(SavedItemPathInt path)
		{
			GroupItem root = AnimGroupEnumerator.Root;
			if (root == null) return null;
			// The as-cast returns null when the child at that path is not an LcAnAnimationGroup.
			return LcOpGroupItem.GetChild(root, path) as LcAnAnimationGroup;
		}

		public System.Drawing.Icon GetImage(LcOpSavedItemCommentImage imageEnum)
		{
			return null;
		}
	}
}
