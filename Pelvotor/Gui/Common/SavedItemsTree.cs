using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Gui.Common
{
  using PelvoTor.clr;
  /// <summary>
  /// This class is a wrapper of the PelvoTor LogTreeControl (aka SavedItemsTree).
  /// The 'SavedType' template is used to indicate that the tree is populated with saved items
  /// of that type (e.g. SelectionSets, FolderItems or Viewpoints).
  /// 
  /// Setting the Interface property using an object that implements ISavedItemsTree and calling
  /// Reload will populate the tree with nodes given the text of the tree elements the status of each tree 
  /// element and if they can be selected.
  /// 
  /// </summary>
  public partial class SavedItemsTree<SavedType> : LogTreeControl where SavedType : SavedItem
  {
    private ISavedItemsTree<SavedType> m_interface;
    
    /// <summary>
    /// Set only while OnBeforeExpand refreshes a node, so InsertNode also fills grandchildren of a
    /// node that is about to open but is not yet Expanded.
    /// </summary>
    private ITreeNode m_expanding_node;

    /// <summary>
    /// Keyed by SavedItemPathInt.ToString(); each path maps to one node, and a second insert with
    /// the same path replaces the earlier entry.
    /// </summary>
    private Dictionary<string, ITreeNode> m_ItemNodeMap = new Dictionary<string, ITreeNode>();
    
    private List<ITreeNode> m_selectable_nodes = new List<ITreeNode>();
    /// <summary>
    /// Constructor
    /// </summary>
    public SavedItemsTree() : base()
    {
      ShowPlusSigns = true;

      // Node types are registered here, before Interface can be set, so the Interface check inside
      // SetupNodeTypes is false at this point and the types get their images when Interface is set.
      SetupNodeTypes();

      BeforeSelect += OnBeforeSelect;

      BeforeExpand += OnBeforeExpand;
    }

    /// <summary>
    /// The interface this SavedItemsTree will use to get information about the structure of the tree.
    /// </summary>
    public ISavedItemsTree<SavedType> Interface
    {
      get { return m_interface; }
      set
      {
        m_interface = value;
        for (int i = 0; m_interface != null && i <= 7; i++)
        {
          LcOpSavedItemCommentImage img = (LcOpSavedItemCommentImage)Enum.ToObject(typeof(LcOpSavedItemCommentImage), i);
          SetNodeTypeImage(GetNodeType(img.ToString()), img);
        }
      }
    }

    /// <summary>
    /// This method creates a type of node for every possible comment image
    /// </summary>
    private void SetupNodeTypes()
    {
      // The loop runs 0 through icount inclusive, so eight node types are made, one per
      // LcOpSavedItemCommentImage value 0..7, named by the enum's ToString().
      int icount = 7;
      for(int i = 0; i <= icount; i++)
      {
        LcOpSavedItemCommentImage img = (LcOpSavedItemCommentImage)Enum.ToObject(typeof(LcOpSavedItemCommentImage), i);
        NWNodeType nt = new NWNodeType(img.ToString());
        AddNodeType(nt); 
        SetNodeTypeImage(nt, img);
      }
    }

    /// <summary>
    /// Gives the node type the interface's image for its comment image, when both exist.
    /// </summary>
    private void SetNodeTypeImage(NWNodeType nt, LcOpSavedItemCommentImage img)
    {
      if (nt != null && Interface != null)
      {
        Icon icon = Interface.GetImage(img);
        if (icon != null)
        {
          nt.Image = icon;
        }
      }
    }

    private NWNodeType GetNodeType(SavedType item)
    {
      // The node type is looked up by the same enum name that SetupNodeTypes registered under.
      LcOpSavedItemCommentImage img = LcOpSavedItem.GetIconMapping(item);
      return GetNodeType(img.ToString());
    }

    /// <summary>
    /// Clears the tree and rebuilds all of the node elements. 
    /// 
    /// This is somewhat slow but should only be done when a new
    /// the model loads.
    /// </summary>
    public void Reload()
    {
      // remove all nodes from the tree
      Clear();
      // this map allows us to find a node easily given it's path
      m_ItemNodeMap.Clear();
      // add all the root nodes
      AddRootElements();
      // select the first root node by default
      if (RootNodes.Length > 0)
      {
        // Assigning SelectedNode may raise BeforeSelect, so the first root stays unselected when
        // Interface.CanSelectItem rejects it.
        SelectedNode = RootNodes[0];
      }
    }

    /// <summary>
    /// This method adds all the root node it receives from the SavedItemsTreeInterface
    /// </summary>
    private void AddRootElements()
    {
      if (Interface != null)
      {
        IEnumerator<SavedType> e = Interface.GetRootItems();
        // Reset is called first so a reused enumerator starts again before the first item.
        e.Reset();
        int pos = 0;
        while (e.MoveNext())
        {
          SavedType item = e.Current;
          AddNode(item, null);
          pos++;
        }
      }
    }

    private void AddNode(SavedType item, ITreeNode parent)
    {
      if (parent == null)
      {
        // Root nodes are appended at the end, position Count.
        InsertNode(item, null, Count);
      }
      else
      {
        InsertNode(item, parent, parent.ChildNodes.Count);
      }
    }

    /// <summary>
    /// This method inserts an item at a specific position 
    /// without updating the backing data.
    /// </summary>
    private void InsertNode(SavedType item, ITreeNode parent, int posInTree)
    {
      // Items that are null, hidden by DisplayItem, or have no Interface are skipped without an
      // error.
      if ((item != null) && ((Interface != null) && (Interface.DisplayItem(item))))
      {
        SavedItemPathInt path_int = Interface.MakeItemPath(item);
        string name = Interface.GetItemName(path_int);
        // An item whose name is null or empty gets no node and no map entry.
        if (!string.IsNullOrEmpty(name))
        {
          SavedItemTreeNode node = new SavedItemTreeNode(name, GetNodeType(item));
          node.Data = path_int;
          m_ItemNodeMap[path_int.ToString()] = node;
          if (parent == null)
          {
            InsertNode(node, posInTree);
            // Children of a root are always filled in; under a non-root parent they are filled
            // only when that parent is open or being opened, so deeper levels load lazily.
            AddChildNodes(node);
          }
          else
          {
            parent.ChildNodes.InsertNode(node, posInTree);
            if (parent.Expanded || parent == m_expanding_node)
            {
              AddChildNodes(node);
            }
          }
        }
      }
    }

    /// <summary>
    /// This methods removes a child node and all of it's children from the tree.
    /// This methods only removes the target node from the UI it will not change the data backing the UI.
    /// </summary>
    private void RemoveChildNode(ITreeNode child)
    {
      if (child != null)
      {
        ITreeNode parent = child.ParentNode;
        if (parent != null)
        {
          // IndexOf returns -1 for a node that is not a child; the overload then reads a negative
          // index, because only the upper bound is checked there.
          RemoveChildNode(parent, parent.ChildNodes.IndexOf(child));
        }
        else
        {
          int index = IndexOf(child);
          // is it one of the root nodes
          if (index >= 0)
          {
            RemoveChildNode(null, index);
          }
        }
      }
    }

    /// <summary>
    /// This methods removes a child at index position 'child' from parent node 'parent'. 
    /// Removes all of the child node's descendants as well.
    /// 
    /// This methods only removes the target node from the UI it will not change the data backing the UI.
    /// 
    /// This methods will adjust the node count and node display.
    /// </summary>
    private void RemoveChildNode(ITreeNode parent, int child)
    {
      ITreeNode childnode = null;
      if (parent == null)
      {
        if (child >= Count)
        {
          return;
        }
        childnode = this[child];
      }
      else
      {
        if (child >= parent.ChildNodes.Count)
        {
          return;
        }
        childnode = parent.ChildNodes[child];
      }

      if (childnode != null)
      {
        // Descendants are removed first, depth first, so their map entries are dropped before
        // their parent goes.
        while (childnode.ChildNodes.Count > 0)
        {
          RemoveChildNode(childnode, 0);
        }
        // Data is dereferenced without a null check; every node built by InsertNode has its path
        // set.
        if (m_ItemNodeMap.ContainsKey(childnode.Data.ToString()))
        {
          m_ItemNodeMap.Remove(childnode.Data.ToString());
        }
        if (parent == null)
        {
          RemoveNode(childnode);
        }
        else
        {
          parent.ChildNodes.RemoveNode(childnode);
        }
      }
    }

    private void OnBeforeExpand(object sender, CancelEventArgs e)
    {
      // Set for the length of the refresh only and cleared right after, so later inserts under
      // closed nodes stay lazy.
      m_expanding_node = sender as ITreeNode;
      RefreshNode(m_expanding_node);
      m_expanding_node = null;
    }

    private void OnBeforeSelect(object sender, CancelEventArgs e)
    {
      ITreeNode currnode = sender as ITreeNode;
      if (currnode != null)
      {
        // The path may be null when Data is not a SavedItemPathInt; it is still handed to
        // GetElementItem and CanSelectItem.
        SavedItemPathInt path = currnode.Data as SavedItemPathInt;
        if (Interface != null)
        {
          SavedType item = Interface.GetElementItem(path);
          if (!Interface.CanSelectItem(item))
          {
            e.Cancel = true;
          }
        }
      }
    }

    public SavedItemPathInt SelectedItemPath
    {
      get
      {
        if (SelectedNode != null)
        {
          return SelectedNode.Data as SavedItemPathInt;
        }
        return null;
      }
      set
      {
        // The path is walked one level at a time, for example 2 then 2/0 then 2/0/3, and each
        // closed ancestor found in the map is expanded so that its children are built and the next
        // prefix can be found.
        if (value != null)
        {
          int size = value.Size();
          SavedItemPathInt keypath = new SavedItemPathInt();
          for (int i = 0; i < size; ++i)
          {
            int pos = value.ItemAt(i);
            keypath.PushBack(pos);
            if (m_ItemNodeMap.ContainsKey(keypath.ToString()))
            {
              SavedItemTreeNode node = m_ItemNodeMap[keypath.ToString()] as SavedItemTreeNode;
              // The prefix and the target are compared by their string form, ignoring case, which
              // is the same form used as the map key.
              if (String.Equals(value.ToString(), keypath.ToString(), StringComparison.OrdinalIgnoreCase))
              {
                SelectedNode = node;
                return;
              }
              else if (!node.Expanded)
              {
                node.Expand();
              }
            }
            else
            {
              // An unmapped prefix is skipped; if the target itself never turns up, the selection
              // is left as it was.
              System.Diagnostics.Debug.WriteLine("Node not in map");
            }
          }
        }
        else
        {
          SelectedNode = null;
        }
      }
    }

    public SavedType SelectedItem
    {
      get
      {
        if ((SelectedItemPath != null) && (Interface != null))
        {
          return Interface.GetElementItem(SelectedItemPath);
        }
        return null;
      }
      set
      {
        if ((value != null) && (Interface != null))
        {
          // Setting by item goes through its path, so the same expand-and-select walk runs.
          SavedItemPathInt path = Interface.MakeItemPath(value);
          SelectedItemPath = path;
        }
        else
        {
          // A null item or a missing Interface clears the selection.
          SelectedNode = null;
        }
      }
    }
  }

  /// <summary>
  /// This class acts as a node in a SavedItemsTree. 
  /// m_data holds the SavedItemPathInt of a SavedItem
  /// </summary>
  public class SavedItemTreeNode : NWTreeNodeData<SavedItemPathInt>
  {
    private bool m_show;

    public SavedItemTreeNode(string displayName) : base(displayName)
    {
    }

    public SavedItemTreeNode(string displayName, NWNodeType nodetype) : base(displayName, nodetype)
    {
    }

    public bool Show
    {
      get { return m_show; }
      set { m_show = value; }
    }
  }
  
  /// <summary>
  /// This is an abstract base for any generic enumerator over the 
  /// items within a directory, such as FolderItem, SelectionSetItem.
  /// </summary>
  public abstract partial class SavedItemEnumerator<SavedType> : IEnumerator<SavedType>
                                                                 where SavedType : SavedItem
  {
    /// <summary>
    /// -1 means before the first element; MoveNext increments before it tests the position.
    /// </summary>
    private int m_pos = -1;

    public SavedItemEnumerator()
    {
    }

    /// <summary>
    /// This method should return the starting point to iterate over.
    /// </summary>
    public abstract FolderItem GetRoot();

    public SavedType Current
    {
      get { return CurrentI; }
    }

    public void Dispose()
    {
    }

    object System.Collections.IEnumerator.Current
    {
      get { return CurrentI; }
    }

    public virtual bool MoveNext()
    {
      ++m_pos;
      // GetRoot is called again on every step, so a change to the root's children count while
      // iterating changes where the iteration ends.
      FolderItem root = GetRoot();
      if (root == null)
      {
        return false;
      }
      int count = root.Children.Count;
      // For example, with 3 children MoveNext returns true for positions 0, 1 and 2, then false.
      return m_pos < count;
    }

    public virtual void Reset()
    {
      m_pos = -1;
    }

    /// <summary>
    /// The root's child at the current position (null when that child is not a SavedType).
    /// </summary>
    private SavedType CurrentI
    {
      get { return GetRoot().Children[m_pos] as SavedType; }
    }

  }
}
