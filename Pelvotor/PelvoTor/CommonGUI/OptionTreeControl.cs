/*
 * Builds a lazily filled tree of options from an option-set hierarchy, with nodes addressed by
 * dotted fully qualified paths. CreateNodeR walks a path one segment at a time, reusing nodes
 * cached in pathNodes and making missing ones through BuildNodeI. A node that may have children
 * but is not yet expanded gets a "(placeholder)" child whose Data is null, so it can be expanded.
 * Expanding a node swaps its placeholders for real children, filtered by the current profile, the
 * hidden flag and ShowData. Collapsing drops its descendants from the tree and the cache, and
 * Create rebuilds everything while restoring the expanded nodes and the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor.Gui.WinformsWrappers;
using PelvoTor.Gui.Logic;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI
{
	public class OptionTreeControl : Gui.Logic.LogTreeControl
	{
		private OptionsEditor.ChangeManager				m_manager= null;
		private OptionsEditor.ControlFactory			m_factory	= null;
		/// <summary>
		/// Dotted path the tree starts from; when empty and the root is not mapped, Create shows
		/// each top-level set that has options for the current profile.
		/// </summary>
		private string									m_base_path	= null;
		private OptionsEditor.OptionRoot				m_root		= null;
		private bool									m_show_data	= false;
		/// <summary>
		/// Cache from fully qualified path to node, filled in BuildNodeI and emptied by Create or,
		/// for a subtree, by RemoveSubpathsR; placeholder nodes are never stored.
		/// </summary>
		private Dictionary<string, NWTreeNodeData<OptionsEditor.Option>>
														pathNodes = new Dictionary<string,NWTreeNodeData<OptionsEditor.Option>>();

		/// <summary>
		/// Single top node for a mapped root with a base path, created on first use by
		/// SafeMappedRoot and reset to null by Create.
		/// </summary>
		private NWTreeNodeData<OptionsEditor.Option> m_mapped_tree_root = null;

		/// <param name="basePath">The root of this tree given an options tree</param>
		public OptionTreeControl(OptionsEditor.ChangeManager manager,
								 OptionsEditor.ControlFactory factory,
								 string						 basePath,
								 OptionsEditor.OptionRoot	 root)
		{
			m_manager = manager;
			m_factory = factory;
			m_base_path = basePath;
			m_root = root;
			this.Create();
			NodeExpanded += new EventHandler(this.OptionTreeControl_NodeExpanded);
			NodeCollapsed += new EventHandler(this.OptionTreeControl_NodeCollapsed);
		}

		/// <summary>
		/// Creates the nodes for this tree
		/// </summary>
		public void Create()
		{
			// Selection and expanded nodes are read before the tree is cleared, because both come
			// from the existing nodes; ExpandNodes restores them after the rebuild.
			OptionsEditor.Option selected = SelectedOption;
			Dictionary<OptionsEditor.Option, string> expanded = ExpandedNodes();
			pathNodes.Clear();
			this.Clear();
			m_mapped_tree_root = null;
			// An unmapped root with no base path lists top-level sets directly; otherwise only the
			// base path and its placeholder are built.
			if(String.IsNullOrEmpty(m_base_path) && !m_root.IsMapped)
			{
				LcUOptionSet.Profile profile = m_manager.CurrentProfile;
				using(LcUOptionLock l = new LcUOptionLock())
				{
					LcUOptionSet root = m_root.Root(l);
					int i, n = root.GetNumOptions();
					for(i = 0; i != n; ++i)
					{
						LcUOptionSet set = root.GetSubOptions(i);
						// A null sub-set means entry i is a data item, which never becomes a
						// top-level node.
						if(set != null)
						{
							if(set.HasOptionsForProfile(profile) || 
							   set.HasSubOptionsForProfile(profile) )
							{
								CreateChildren(root.GetName(i));
							}
						}
					}
				}
			}
			else
			{
				CreateChildren(m_base_path);
			}
			if((expanded!=null) || (selected!=null))
				ExpandNodes(expanded, selected);
		}

		/// <summary>
		/// The option for the currently selected node
		/// </summary>
		public new OptionsEditor.Option SelectedOption
		{ 
			get 
			{ 
				// A selected placeholder yields null, since its Data is null.
				NWTreeNodeData<OptionsEditor.Option> node =
					(NWTreeNodeData<OptionsEditor.Option>)SelectedNode;
				if(node!=null)
					return node.Data;
				return null;
			}
			set 
			{
				if(value==null)
					SelectedNode = null;
				else
				{
					using(LcUOptionLock l = new LcUOptionLock())
					{
						string path = value.GetFullyQualifiedName(l);
						// CreateNode builds every missing node along the path, so an option inside
						// a collapsed branch can still be selected; an unknown path throws
						// ApplicationException.
						NWTreeNodeData<OptionsEditor.Option> node = CreateNode(path);
						if(node!=null)
							SelectedNode = node;
					}
				}
			}
		}

		/// <summary>
		/// Saves a table of the currently expanded nodes
		/// </summary>
		public Dictionary<OptionsEditor.Option, string> ExpandedNodes()
		{
			Dictionary<OptionsEditor.Option, string> entries;
			entries = new Dictionary<OptionsEditor.Option, string>();
			using(LcUOptionLock l = new LcUOptionLock())
			{
				// Recursion goes only into expanded nodes, so collapsed subtrees add no entries.
				foreach(ITreeNode node in RootNodes)
					ExpandedNodesR(node, l, ref entries);
			}
			return entries;
		}

		/// <summary>
		/// Expands this table of nodes
		/// </summary>
		public void ExpandNodes(Dictionary<OptionsEditor.Option, string> 
								to_expand, 
								OptionsEditor.Option optToHighlight)
		{
			if(to_expand!=null && to_expand.Count>0)
			{
				using(LcUOptionLock l = new LcUOptionLock())
				{	
					LcUOptionSet.Profile profile = m_manager.CurrentProfile;
					foreach(KeyValuePair<OptionsEditor.Option, string> entry in to_expand)
					{
						OptionsEditor.Option opt = entry.Key;
						// An entry is re-expanded if the profile is LC_PROFILE_UI_FULL, or if it
						// is data whose parent profile is 0, or if it is a set with options or
						// sub-options for LC_PROFILE_UI.
						if(profile == LcUOptionSet.Profile.LC_PROFILE_UI_FULL ||
							(opt.IsData() && opt.GetParentSet(l).GetProfile(opt.Index)== 0) ||
							(!opt.IsData() && 
							 (opt.GetAsSet(l).HasOptionsForProfile(LcUOptionSet.Profile.LC_PROFILE_UI) ||
						      opt.GetAsSet(l).HasSubOptionsForProfile(LcUOptionSet.Profile.LC_PROFILE_UI))) )
						{
							// CreateChildren rebuilds the path's nodes after Create cleared them;
							// ExpandNodeR then opens the ancestors before the node itself.
							NWTreeNode node = CreateChildren(entry.Value);
							if(!node.IsExpanded)
								ExpandNodeR(node);
						}
					}
				}
			}
			// Runs even when nothing was expanded; a null option clears the selection.
			SelectedOption = optToHighlight;
		}

		/// <summary>
		/// True if data should be shown in the tree
		/// </summary>
		public bool ShowData
		{
			// Changing this does not rebuild anything; it takes effect on the next expansion or
			// Create.
			get { return m_show_data; }
			set { m_show_data = value; }
		}

		/// <summary>
		/// The change manager for this tree
		/// </summary>
		public OptionsEditor.ChangeManager ChangeManager { get { return m_manager; } }

		/// <summary>
		/// The option root for this tree
		/// </summary>
		public OptionsEditor.OptionRoot OptionRoot { get { return m_root; } }

		private void ExpandedNodesR(ITreeNode iNode, LcUOptionLock olock, ref Dictionary<OptionsEditor.Option, string> entries)
		{
			NWTreeNodeData<OptionsEditor.Option> node = (NWTreeNodeData<OptionsEditor.Option>)iNode;
			if(node.IsExpanded)
			{
				OptionsEditor.Option option = node.Data;
				string path = option.GetFullyQualifiedName(olock);
				// The stored path lets ExpandNodes find the node again after Create has cleared
				// the tree.
				entries.Add(option, path);
				foreach(ITreeNode child in node.Nodes)
					ExpandedNodesR(child, olock, ref entries);
			}
		}

		private void ExpandNodeR(NWTreeNode node)
		{
			// Ancestors are expanded first, root side first, so each level's children exist before
			// the next one opens.
			NWTreeNode parent = (NWTreeNode)node.Parent;
			if(parent!=null && !parent.IsExpanded)
				ExpandNodeR(parent);

			node.Expand();
			// The expansion handler is called directly so the node's real children are filled in.
			OptionTreeControl_NodeExpanded(node, new EventArgs());
		}

		private void OptionTreeControl_NodeExpanded(object sender, EventArgs e)
		{
			NWTreeNodeData<OptionsEditor.Option> node = (NWTreeNodeData<OptionsEditor.Option>)sender;
			
			using(LcUOptionLock l = new LcUOptionLock())
			{
				// Since we're reloading all of the children we need to remove the 
				// placeholder entries
				TreeNodeCollection nodes = node.Nodes;
				RemovePlaceholders(ref nodes);

				bool show_data = this.ShowData;
				string parent_name = node.Data.GetFullyQualifiedName(l);
				LcUOptionSet.Profile profile = m_manager.CurrentProfile;
				LcUOptionSet set = node.Data.GetAsSet(l);
				// Each entry is a sub-set when GetSubOptions returns non-null; otherwise it is a
				// data item, which is shown only if ShowThisData accepts it.
				for(int i=0, n=set.GetNumOptions(); i != n; ++i)
				{
					LcUOptionSet subset = set.GetSubOptions(i);
					bool isHidden = (0!=(set.GetFlags(i) & (uint)LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_HIDDEN));
					if(subset!=null)
					{
						bool hasOptions = subset.HasOptionsForProfile(profile);
						bool hasSubOptions = subset.HasSubOptionsForProfile(profile);
						OptionsEditor.Option opt = OptionsEditor.Option.CreateHandle(parent_name, i, node.Data.Root);
						string path = opt.GetFullyQualifiedName(l);

						// Sets drawn by a custom control inside the pane get no child node of
						// their own.
						if(m_factory.IsCustomControl(opt, l, OptionsEditor.ControlFactory.eLevel.eWITHIN_PANE))
						{
							hasOptions = hasSubOptions = false;
						}

						// && binds tighter than ||, so this reads ((show_data || !isHidden) &&
						// hasOptions) || hasSubOptions; for example, a hidden set with sub-options
						// and show_data false is still shown.
						if ((show_data || !isHidden) && hasOptions != false || hasSubOptions)
						{
							NWTreeNodeData<OptionsEditor.Option> child = CreateNodeR(path, l);
							// Build a placeholder tree node for pre-loading if sub-options, don't create tree data again
							// Don't need to do this if the data is a custom control AT TOP LEVEL
							if(hasSubOptions && !m_factory.IsCustomControl(child.Data, l, OptionsEditor.ControlFactory.eLevel.eTOP_LEVEL))
								AddPlaceholder(child);
							else if (show_data)
							{
								if (hasOptions && !m_factory.IsCustomControl(child.Data, l, OptionsEditor.ControlFactory.eLevel.eTOP_LEVEL))
								{
									LC_UOPTION_SET_FLAG flags = subset.GetMyFlags();
									if((flags & (LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_AUTO_DATA |
												  LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_AS_TYPE ))==0)
										AddPlaceholder(child);
								}
							}
						}

					}
					else if(ShowThisData(set, i, profile))
					{
						CreateNodeR(OptionsEditor.Option.MakeFullPath(parent_name, set.GetName(i)), l);
					}
				}
			}
		}

		private void OptionTreeControl_NodeCollapsed(object sender, EventArgs e)
		{
			NWTreeNodeData<OptionsEditor.Option> node = (NWTreeNodeData<OptionsEditor.Option>)sender;
			using(LcUOptionLock l = new LcUOptionLock())
			{
				string fqn = node.Data.GetFullyQualifiedName(l);
				// True only when the first child is a real node, not a placeholder; only then is a
				// fresh placeholder added after the children are cleared.
				bool hasChildren = ((node.Nodes.Count!=0) && 
										(((NWTreeNodeData<OptionsEditor.Option>)node.Nodes[0]).Data!=null));
				RemoveSubpathsR(node.Nodes, l);
				if(hasChildren)
					AddPlaceholder(node);
			}

		}

		private void RemoveSubpathsR(TreeNodeCollection nodes, LcUOptionLock olock)
		{
			// Depth first, so grandchildren leave the cache before their parents; placeholders are
			// skipped because their Data is null.
			foreach(NWTreeNodeData<OptionsEditor.Option> node in nodes)
			{
				RemoveSubpathsR(node.Nodes, olock);
				OptionsEditor.Option opt = node.Data;
				if(opt!=null)
				{
					string path = opt.GetFullyQualifiedName(olock);
					pathNodes.Remove(path);
				}
			}
			nodes.Clear();
		}

		public NWTreeNodeData<OptionsEditor.Option> CreateChildren(string path)
		{
			NWTreeNodeData<OptionsEditor.Option> result = null;
			using(LcUOptionLock l = new LcUOptionLock())
			{
				result = CreateNodeR(path, l);
				if(result==null) return null;

				OptionsEditor.Option opt = result.Data;
				LcUOptionSet set = opt.GetAsSet(l);
				set.GetNumOptions();
				LcUData data = new LcUData();
				// Sets flagged AS_TYPE or having a class name get no placeholder, so their
				// contents are never listed in the tree.
				bool custom = (0!= (set.GetMyFlags() & LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_AS_TYPE)) ||
					           !String.IsNullOrEmpty(opt.GetClassName(l));
				if(!custom)
				{
					LcUOptionSet.Profile profile = m_manager.CurrentProfile;
					if(set.HasSubOptionsForProfile(profile))
					{
						if(result.Nodes.Count==0)
							AddPlaceholder(result);
					}
					else if(ShowData && set.HasOptionsForProfile(profile) &&
						(0==(set.GetMyFlags() & LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_AUTO_DATA)))
					{
						AddPlaceholder(result);
					}
				}
			}
			return result;
		}

		public NWTreeNodeData<OptionsEditor.Option> CreateNode(string path)
		{
			NWTreeNodeData<OptionsEditor.Option> result = null;
			using(LcUOptionLock l = new LcUOptionLock())
			{
				result = CreateNodeR(path, l);
			}
			return result;
		}

		public NWTreeNodeData<OptionsEditor.Option> NodeForPath(string path)
		{
			// Looks only in the cache and never creates nodes, unlike CreateNode.
			if(path==null)
				return null;
			NWTreeNodeData<OptionsEditor.Option> node;
			if(pathNodes.TryGetValue(path, out node))
				return node;
			return null;
		}

		private NWTreeNodeData<OptionsEditor.Option> CreateNodeR(string path, LcUOptionLock olock)
		{
			// For a mapped root this may cut the base path off the front of path and start from
			// the mapped top node.
			NWTreeNodeData<OptionsEditor.Option> parent = SafeMappedRoot(ref path, olock);

			string parent_path = "";
			LcUOptionSet set = m_root.Root(olock);
			string childPath = path;
			// A path "a.b.c" is handled as "a", then "b", then "c", each found by name in the
			// current set; a missing segment throws with the full path, and an empty path returns
			// the starting parent.
			while(!String.IsNullOrEmpty(childPath))
			{
				int index = childPath.IndexOf('.');
				string name;
				if(index!=-1)
				{
					name = childPath.Substring(0, index);
					childPath = childPath.Substring(index+1);
				}
				else
				{
					name = childPath;
					childPath = null;
				}
				string path_so_far = OptionsEditor.Option.MakeFullPath(parent_path, name);
				int index_found = -1;
				set.FindSubOption(name, ref index_found);
				if(index_found<0)
					throw new System.ApplicationException("Path "+path+" not found");
				LcUOptionSet childSet = set.GetSubOptions(index_found);
				
				NWTreeNodeData<OptionsEditor.Option> node;
				if(!pathNodes.TryGetValue(path_so_far, out node))
				{
					OptionsEditor.Option item = OptionsEditor.Option.CreateHandle(parent_path, index_found, m_root);
					// BuildNodeI can return null for names shorter than the base path, and the
					// next segment is then added at top level.
					parent = BuildNodeI(parent, item, olock);
				}
				else
					parent = node;

				set = childSet;				// continue,
				parent_path = path_so_far;	// recursive
			}
			return parent;
		}

		#region mapped root helpers
		private NWTreeNodeData<OptionsEditor.Option> SafeMappedRoot(ref string path, LcUOptionLock olock)
		{
			// Only a mapped root with a base path has a mapped top node.
			if(!m_root.IsMapped || String.IsNullOrEmpty(m_base_path))
				return null;

			// When path starts with the base path, the prefix and its separator are removed: base
			// "x" with path "x.y" gives "y", and a path equal to the base, ignoring case, gives
			// "".
			if(path.IndexOf(m_base_path)==0)
			{
				if(m_mapped_tree_root==null)
				{
					m_mapped_tree_root = new NWTreeNodeData<OptionsEditor.Option>(m_base_path);
					m_mapped_tree_root.Data = OptionsEditor.Option.GetRoot(m_root);
					AddNode(m_mapped_tree_root);
				}
				if(String.Compare(path, m_base_path, true)==0)
					path = "";
				else
					path = path.Substring(m_base_path.Length+1);
			}
			return m_mapped_tree_root;
		}

		#endregion
		private NWTreeNodeData<OptionsEditor.Option> BuildNodeI(NWTreeNodeData<OptionsEditor.Option> parent,
																 OptionsEditor.Option						 option,
																 LcUOptionLock								 olock)
		{
			string path = option.GetFullyQualifiedName(olock);
			if(path==null)
				return null;
			// Options whose name is shorter than the base path lie above this tree's start and get
			// no node.
			if(!String.IsNullOrEmpty(m_base_path) && (path.Length < m_base_path.Length))
				return null;

			NWTreeNodeData<OptionsEditor.Option> node;
			if(!pathNodes.TryGetValue(path, out node))
			{
				node = new NWTreeNodeData<OptionsEditor.Option>(option.GetUserName(olock));
				node.Data = option;
				if(parent==null)
					AddNode(node);
				else
				{
					LcUOptionSet set = parent.Data.GetAsSet(olock);
					// Children are inserted in sorted order when the parent set has the UNORDERED
					// flag, and are appended otherwise.
					bool ordered = (0!=(set.GetMyFlags() & LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_UNORDERED));
					AddNode(node, parent.ChildNodes, ordered);
				}
				pathNodes.Add(path, node);
			}
			return node;
		}

		private void AddNode(NWTreeNodeData<OptionsEditor.Option> node,
							 ITreeNodeCollection nodes,
							 bool ordered)
		{
			if(ordered)
			{
				int i=0, n = nodes.Count;
				for(; i!=n; ++i)
				{
					string text = nodes[i].Text;
					// The new node goes before the first sibling whose text compares greater,
					// ignoring case; for example, "Beta" among "Alpha" and "Gamma" lands at index
					// 1.
					if(String.Compare(text, node.Text, true)==1)
						break;
				}
				nodes.InsertNode(node, i);
			}
			else
				nodes.AddNode(node);
		}

		private bool ShowThisData(LcUOptionSet set, int index, LcUOptionSet.Profile profile)
		{
			// Data is shown only when ShowData is on, the set is not AUTO_DATA, and the item's
			// profile is not above the current one.
			return ShowData && 
				    (0==(set.GetMyFlags() & LC_UOPTION_SET_FLAG.LC_UOPTION_SET_F_AUTO_DATA)) &&
					((int)set.GetProfile(index) <= (int)profile);
		}

		private void AddPlaceholder(NWTreeNodeData<OptionsEditor.Option> node)
		{
			// Keeps at most one placeholder and adds none when real children already exist.
			if(node.Nodes.Count==0)
				node.Nodes.Add(new NWTreeNodeData<OptionsEditor.Option>("(placeholder)"));
		}

		private void RemovePlaceholders(ref TreeNodeCollection nodes)
		{
			int index = 0;
			// The index advances only when a node is kept, because RemoveAt shifts the later nodes
			// down.
			while(index != nodes.Count)
			{
				NWTreeNodeData<OptionsEditor.Option> node = (NWTreeNodeData<OptionsEditor.Option>) nodes[index];
				if(node.Data==null)
					nodes.RemoveAt(index);
				else
					++index;
			}
		}

	}
}
