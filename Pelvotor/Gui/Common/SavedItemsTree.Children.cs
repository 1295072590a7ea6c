// The program's own missing members of SavedItemsTree (SavedItemsTree.cs and its older copy call
// them; no file holds them), written from their callers: a node's children are filled from its
// saved item when the tree opens it.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common
{
  public partial class SavedItemsTree<SavedType>
  {
    /// <summary>
    /// Adds a node for each child of the node's item that the interface shows, when the
    /// interface shows that item's children.
    /// </summary>
    private void AddChildNodes(ITreeNode node)
    {
      if (node == null || Interface == null)
      {
        return;
      }
      SavedType item = Interface.GetElementItem(node.Data as SavedItemPathInt);
      GroupItem group = item as GroupItem;
      if (group == null || !Interface.DisplayChildren(item))
      {
        return;
      }
      foreach (SavedItem child in group.Children)
      {
        AddNode(child as SavedType, node);
      }
    }

    /// <summary>Rebuilds the node's children from its item.</summary>
    private void RefreshNode(ITreeNode node)
    {
      if (node == null)
      {
        return;
      }
      while (node.ChildNodes.Count > 0)
      {
        RemoveChildNode(node, 0);
      }
      AddChildNodes(node);
    }
  }
}
