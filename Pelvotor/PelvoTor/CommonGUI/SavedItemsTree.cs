using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using System.Drawing;

namespace PelvoTor.CommonGUI
{
	/// <summary>
	/// Specialise log tree to provide high level interface to common saved item type trees.
	/// </summary>
	public partial class SavedItemsTree<SavedType> : LogTreeControl
		where SavedType : LcOpSavedItem
	{
		private System.Collections.Generic.Dictionary<
			string, ITreeNode> m_ItemNodeMap
			=
			new System.Collections.Generic.Dictionary<string, ITreeNode>();

		private List<ITreeNode>		m_selectable_nodes = new List<ITreeNode>();
		private ISavedItemsTree<SavedType>	m_interface;
		private ITreeNode			m_expanding_node;

		// =========================================================================

		public SavedItemsTree()
		{
			ShowPlusSigns = true;

			SetupNodeTypes();

			BeforeSelect	+= OnBeforeSelect;
			BeforeExpand	+= OnBeforeExpand;
		}

		public ISavedItemsTree<SavedType>	Interface
		{
			get { return m_interface; }
			set
			{
				m_interface = value;
				// The node types were made before Interface could be set, so they get their images now.
				for (int itemType = 0; m_interface != null && itemType < 8; ++itemType)
				{
					LcOpSavedItem.CommentImage	iconMapping = (LcOpSavedItem.CommentImage)System.Enum.ToObject(
						typeof(LcOpSavedItem.CommentImage), itemType);
					NWNodeType	nodetype = GetNodeType(iconMapping.ToString());
					Icon	icon = m_interface.GetImage(iconMapping);
					if (nodetype != null && icon != null)
					{
						nodetype.Image = icon;
					}
				}
			}
		}

		private void SetupNodeTypes()
		{
			// One node type is registered for each of the first eight CommentImage values, named
			// by the enum value's string, so GetNodeType can look it up by the same name.
			for (int itemType = 0; itemType < 8; ++itemType)
			{
				LcOpSavedItem.CommentImage	iconMapping = (LcOpSavedItem.CommentImage)System.Enum.ToObject(
					typeof(LcOpSavedItem.CommentImage), itemType);

				NWNodeType nodetype = new NWNodeType(iconMapping.ToString());

				AddNodeType(nodetype);
				
				// This runs from the constructor, before Interface can be set, so these node types
				// start without images; the Interface setter gives them theirs.
				if (Interface != null)
				{
					Icon icon = Interface.GetImage(iconMapping);
					if (icon != null)
					{
						nodetype.Image = icon;					
					}
				}
			}
		}

		private NWNodeType GetNodeType(SavedType item)
		{
			LcOpSavedItem.CommentImage	iconMapping = item.GetIconMapping();

			return GetNodeType(iconMapping.ToString());
		}

		// =========================================================================
		/// <summary>
		/// Reload the whole tree including data from model
		/// </summary>
		public void Reload()
		{
			Clear();
			// The path map is cleared together with the nodes so it never points at removed nodes.
			m_ItemNodeMap.Clear();
			AddRootElements();

			//Display the first element
			if (RootNodes.Length > 0)
			{
				SelectedNode = RootNodes[0];
			}
		}

		/// <summary>
		/// Add the root elements.
		/// </summary>
		private void AddRootElements()
		{
			if (Interface != null)
			{
				System.Collections.Generic.IEnumerator<SavedType> RootSavedItems
					= Interface.GetRootItems();
				// Reset is called first so the enumerator starts before the first item even if it
				// was used before.
				RootSavedItems.Reset();
				for (int cnt = 0; RootSavedItems.MoveNext(); cnt++)
				{
					SavedType item = RootSavedItems.Current;
					AddNode(item, null);
				}
			}
		}

		// =========================================================================
		/// <summary>
		/// Add an item to the tree.
		/// </summary>
		/// <param name="item">The new saved item to add.</param>
		/// <param name="parent">The parent of it all.</param>
		private void AddNode(SavedType item, ITreeNode parent)
		{
			if (parent == null)
			{
				InsertNode(item, null, Count);
			}
			else
			{
				InsertNode(item, parent, parent.ChildNodes.Count);
			}
		}

		/// <summary>
		/// Insert item into a specific position.
		/// </summary>
		/// <param name="item">An item to insert.</param>
		/// <param name="parent">Its parent node.</param>
		/// <param name="posInTree">Where in the tree.</param>
		private void InsertNode(SavedType item, ITreeNode parent, int posInTree)
		{
			// Items that are null, hidden by the interface, or have an empty name are skipped
			// without adding a node.
			if (item == null || Interface == null || !Interface.DisplayItem(item))
			{
				return;
			}

			SavedItemPathInt itemPath = Interface.MakeItemPath(item);
			string name = Interface.GetItemName(itemPath);
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			SavedItemTreeNode parentNode = new SavedItemTreeNode(name, GetNodeType(item));
			parentNode.Data = itemPath;

			// Nodes are keyed by the string form of their path; an item with the same path
			// replaces the earlier entry.
			m_ItemNodeMap[itemPath.ToString()] = parentNode;

			if (parent == null)
			{
				InsertNode(parentNode, posInTree);
				AddChildNodes(parentNode);
			}
			else
			{
				parent.ChildNodes.InsertNode(parentNode, posInTree);
				// Children of a collapsed parent are not built now; OnBeforeExpand marks the
				// expanding node so that nodes added during its refresh get their children.
				if (parent.Expanded || parent == m_expanding_node)
				{
					// Add new node to lists, also its children
					AddChildNodes(parentNode);
				}
			}
		}

		// =========================================================================
		private void RemoveChildNode(ITreeNode child)
		{
			if (child == null)
			{
				return;
			}

			ITreeNode parent = child.ParentNode;
			if (parent != null)
			{
				RemoveChildNode(parent, parent.ChildNodes.IndexOf(child));
			}
			else
			{
				int pos = base.IndexOf(child);
				if (pos >= 0)
				{
					RemoveChildNode(null, pos);
				}
			}
		}

		/// <summary>
		/// Remove a single child, specified by position
		/// </summary>
		/// <param name="child">Position of child</param>
		private void RemoveChildNode(ITreeNode parent, int child)
		{
			ITreeNode node = null;
			if (parent == null)
			{
				// Check that child is less than the set of children
				if (child >= Count)
				{
					return;
				}

				node = this[child];
			}
			else
			{
				// Check that child is less than the set of children
				if (child >= parent.ChildNodes.Count)
				{
					return;
				}

				node = parent.ChildNodes[child];
			}

			if (node == null)
			{
				return;
			}

			// Recurse through the child nodes to remove them too
			while (node.ChildNodes.Count > 0)
			{
				RemoveChildNode(node, 0);
			}

			if (m_ItemNodeMap.ContainsKey(node.Data.ToString()))
			{
				m_ItemNodeMap.Remove(node.Data.ToString());
			}

			if (parent == null)
			{
				RemoveNode(node);
			}
			else
			{
				parent.ChildNodes.RemoveNode(node);
			}
		}

		// =========================================================================
		private void OnBeforeExpand(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The expanding node is only recorded while RefreshNode runs, so InsertNode treats it
			// as expanded.
			m_expanding_node = sender as ITreeNode;
			RefreshNode(m_expanding_node);
			m_expanding_node = null;
		}
		
		private void OnBeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ITreeNode node = sender as ITreeNode;
			if (node != null && Interface != null)
			{
				SavedItemPathInt itemPath = node.Data as SavedItemPathInt;
				SavedType handle = Interface.GetElementItem(itemPath);
				// Selection is cancelled whenever the interface refuses the item, including when
				// the path maps to no item.
				if (!Interface.CanSelectItem(handle))
				{
					e.Cancel = true;
				}
			}
		}

		public SavedItemPathInt SelectedItemPath
		{
			get
			{
				if (SelectedNode != null)
				{
					return (SelectedNode.Data as SavedItemPathInt);
				}
				return null;
			}
			set
			{
				if (value != null)
				{
					// Paths are checked one prefix at a time: each mapped ancestor is expanded so
					// its children exist before the next level is looked up.
					int level = value.Size();
					SavedItemPathInt currentPath = new SavedItemPathInt();
					for (int cnt = 0; cnt < level; cnt++)
					{
						int levelTag = value.ItemAt(cnt);
						currentPath.PushBack(levelTag);

						if (m_ItemNodeMap.ContainsKey(currentPath.ToString()))
						{
							SavedItemTreeNode selectNode =
								m_ItemNodeMap[currentPath.ToString()] as SavedItemTreeNode;
							// The comparison ignores case; when it matches, the node is selected
							// and the search stops.
							if (string.Equals(value.ToString(), currentPath.ToString(), StringComparison.OrdinalIgnoreCase))
							{
								SelectedNode = selectNode;
								break;
							}
							else if (selectNode.Expanded == false)
							{
								selectNode.Expand();
							}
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
				if (SelectedItemPath != null && Interface != null)
				{
					return Interface.GetElementItem(SelectedItemPath);
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (value != null && Interface != null)
				{
					SavedItemPathInt itemPath = Interface.MakeItemPath(value);

					// Select the appropriate item in the tree, 
					SelectedItemPath = itemPath;
				}
				else
				{
					SelectedNode = null;
				}
			}
		}

	}
}
