/*
 * Shows a hierarchy of option sets as a lazily filled tree, building nodes from dotted paths and
 * caching each by path so later lookups and expansions reuse it. A node that can show more gets
 * one child with null Data as a placeholder; expanding it replaces the placeholder with the sets,
 * and with ShowData the data options, visible under the change manager's current profile.
 * Collapsing discards the descendants and, if they had been loaded, puts the placeholder back.
 * Create rebuilds everything while keeping the expanded nodes and selection, and every read of
 * option data happens inside an LcUOptionLock passed down to the helpers.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    public class OptionTreeControl : LogTreeControl
    {
        public OptionTreeControl(ChangeManager manager, ControlFactory factory, string basePath, OptionRoot root)
            : base()
        {
            m_manager = manager;
            m_factory = factory;
            m_base_path = basePath;
            m_root = root;

            Create();

            base.NodeExpanded += OptionTreeControl_NodeExpanded;
            base.NodeCollapsed += OptionTreeControl_NodeCollapsed;
        }

        public void Create()
        {
            // Selection and expanded nodes are captured before clearing because Clear discards the
            // nodes they come from; they are restored afterwards by path.
            Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option selectedLoggingOption = SelectedOption;

            System.Collections.Generic.Dictionary<Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option, string> expandedNodes = ExpandedNodes();

            // The path cache must be emptied with the tree, or CreateNodeR would hand back cached
            // nodes no longer in the control; the mapped root is reset so SafeMappedRoot adds a
            // fresh one.
            pathNodes.Clear();
            Clear();
            m_mapped_tree_root = null;

            // With no base path and an unmapped root, each top-level set with options or
            // sub-options for the current profile gets its own node; entries whose GetSubOptions
            // is null are skipped.
            if (System.String.IsNullOrEmpty(m_base_path) && !m_root.IsMapped)
            {
                LcUOptionSetProfile profile = m_manager.CurrentProfile;
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    LcUOptionSet root = m_root.Root(olock);
                    for (int index = 0, count = root.GetNumOptions()
                        ; index != count
                        ; index++)
                    {
                        LcUOptionSet set = root.GetSubOptions(index);
                        if (set != null)
                        {
                            if (set.HasOptionsForProfile(profile) || set.HasSubOptionsForProfile(profile))
                            {
                                CreateChildren(root.GetName(index));
                            }
                        }
                    }
                }
            }
            else
            {
                CreateChildren(m_base_path);
            }

            if (expandedNodes != null || selectedLoggingOption != null)
            {
                ExpandNodes(expandedNodes, selectedLoggingOption);
            }
        }

        /// <summary>
        /// Reading yields null when nothing is selected or the selection is a placeholder. Setting
        /// resolves the option's qualified name and builds any missing nodes on that path first, so
        /// an option in a never-loaded branch can still be selected.
        /// </summary>
        public Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option SelectedOption
        {
            get
            {
                NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)SelectedNode;
                if (node != null)
                {
                    return node.Data;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    SelectedNode = null;
                }
                else
                {
                    NWTreeNodeData<Option> valueNode = null;
                    using (LcUOptionLock olock = new LcUOptionLock())
                    {
                        string path = value.GetFullyQualifiedName(olock);
                        valueNode = CreateNode(path);

                        if (valueNode != null)
                        {
                            SelectedNode = valueNode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each expanded node's option to its qualified name. Only expanded nodes are
        /// descended into, so an expanded node under a collapsed parent is not recorded.
        /// </summary>
        public System.Collections.Generic.Dictionary<Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option, string> ExpandedNodes()
        {
            System.Collections.Generic.Dictionary<Option, string> entries = new System.Collections.Generic.Dictionary<Option, string>();
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                foreach (ITreeNode node in this.RootNodes)
                {
                    this.ExpandedNodesR(node, olock, ref entries);
                }
            }
            return entries;
        }

        public void ExpandNodes(System.Collections.Generic.Dictionary<Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option, string> to_expand, Option optToHighlight)
        {
            if (to_expand != null && to_expand.Count != 0)
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    LcUOptionSetProfile profile = m_manager.CurrentProfile;
                    foreach (System.Collections.Generic.KeyValuePair<Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option, string> entry in to_expand)
                    {
                        Option option = entry.Key;
                        // An entry is restored when the profile is eNone or the option has global
                        // content: a data option whose profile in its parent set is eGlobal, or a
                        // set with global options or sub-options.
                        bool has_data = option.IsData() && option.GetParentSet(olock).GetProfile(option.Index) == LcUOptionSetProfile.eGlobal;
                        bool has_options = !option.IsData() && (option.GetAsSet(olock).HasOptionsForProfile(LcUOptionSetProfile.eGlobal) || option.GetAsSet(olock).HasSubOptionsForProfile(LcUOptionSetProfile.eGlobal));

                        if (profile == LcUOptionSetProfile.eNone || has_data || has_options)
                        {
                            // CreateNodeR throws ApplicationException if a segment of the saved
                            // path no longer resolves.
                            NWTreeNode node = this.CreateChildren(entry.Value);
                            if (!node.IsExpanded)
                            {
                                ExpandNodeR(node);
                            }
                        }
                    }
                }
            }

            SelectedOption = optToHighlight;
        }

        /// <summary>
        /// Setting only stores the flag; loaded branches keep their children until re-expanded or
        /// until Create runs again.
        /// </summary>
        public bool ShowData
        {
            get { return m_show_data; }
            set { m_show_data = value; }
        }

        public ChangeManager ChangeManager
        {
            get { return m_manager; }
        }

        public OptionRoot OptionRoot
        {
            get { return m_root; }
        }

        #region Internals
        void ExpandedNodesR(ITreeNode iNode, LcUOptionLock olock, ref System.Collections.Generic.Dictionary<Option, string> entries)
        {
            NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)iNode;
            if (node.IsExpanded)
            {
                Option option = node.Data;
                string name = option.GetFullyQualifiedName(olock);
                entries.Add(option, name);
                foreach (ITreeNode childNode in node.Nodes)
                {
                    ExpandedNodesR(childNode, olock, ref entries);
                }
            }
        }

        /// <summary>
        /// Expands collapsed ancestors first, top-down through the recursion, then the node; the
        /// expand handler is then called directly to load its children.
        /// </summary>
        void ExpandNodeR(NWTreeNode node)
        {
            NWTreeNode parent = (NWTreeNode)node.Parent;
            if (parent != null && !parent.IsExpanded)
            {
                ExpandNodeR(parent);
            }

            node.Expand();

            OptionTreeControl_NodeExpanded(node, new System.EventArgs());
        }

        /// <summary>
        /// Sub-sets become children when they have options below them, or options of their own that
        /// are not hidden (hidden ones appear only with ShowData on); a set drawn by a custom
        /// control within the pane counts as empty and is skipped. Plain data entries are added
        /// when ShowThisData allows.
        /// </summary>
        private void OptionTreeControl_NodeExpanded(object sender, System.EventArgs e)
        {
            NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)sender;

            using (LcUOptionLock olock = new LcUOptionLock())
            {
                TreeNodeCollection children = node.Nodes;
                RemovePlaceholders(ref children);

                // add children
                bool show_data = ShowData;
                string name = node.Data.GetFullyQualifiedName(olock);
                LcUOptionSetProfile profile = m_manager.CurrentProfile;
                LcUOptionSet set = node.Data.GetAsSet(olock);
                for (int index = 0, count = set.GetNumOptions()
                    ; index != count
                    ; index++)
                {
                    LcUOptionSet sub_set = set.GetSubOptions(index);
                    bool hidden = (set.GetFlags(index) & LcUOptionStreamFlags.eFLAGS_STR_HIDE_PATHS) != 0;

                    if (sub_set != null)
                    {
                        bool has_options = sub_set.HasOptionsForProfile(profile);
                        bool has_options_below = sub_set.HasSubOptionsForProfile(profile);
                        // The child's own qualified name is used as the path, so CreateNodeR
                        // returns a node that already exists instead of adding a duplicate when a
                        // node is expanded again.
                        Option handle = Option.CreateHandle(name, index, node.Data.Root);
                        string fname = handle.GetFullyQualifiedName(olock);
                        if (m_factory.IsCustomControl(handle, olock, ControlFactory.eLevel.eWITHIN_PANE))
                        {
                            has_options = false;
                            has_options_below = false;
                        }

                        if (((show_data || !hidden) && has_options) || has_options_below)
                        {
                            NWTreeNodeData<Option> child = CreateNodeR(fname, olock);

                            // Together the three branches give a placeholder whenever there are
                            // options below, or when ShowData is on, the set has its own options,
                            // is not a top-level custom control and is not flagged hide-paths or
                            // custom-UI.
                            if (has_options_below && !m_factory.IsCustomControl(child.Data, olock, ControlFactory.eLevel.eTOP_LEVEL))
                            {
                                AddPlaceholder(child);
                            }
                            else if ((show_data && has_options) && !m_factory.IsCustomControl(child.Data, olock, ControlFactory.eLevel.eTOP_LEVEL) && ((sub_set.GetMyFlags() & (LcUOptionStreamFlags.eFLAGS_STR_HIDE_PATHS | LcUOptionStreamFlags.eFLAGS_STR_CUSTOM_UI_BIT)) == 0))
                            {
                                AddPlaceholder(child);
                            }
                            else if (has_options_below)
                            {
                                AddPlaceholder(child);
                            }
                        }
                    }
                    else if (ShowThisData(set, index, profile))
                    {
                        CreateNodeR(Option.MakeFullPath(name, set.GetName(index)), olock);
                    }
                }
            }
        }

        /// <summary>
        /// has_data is read before removal: a real first child means the node was filled, and only
        /// then is a placeholder added back so it can be expanded again.
        /// </summary>
        private void OptionTreeControl_NodeCollapsed(object sender, System.EventArgs e)
        {
            NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)sender;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                string name = node.Data.GetFullyQualifiedName(olock);
                // remove all children;
                bool has_data = node.Nodes.Count != 0 && ((NWTreeNode)node.Nodes[0]).Data != null;
                RemoveSubpathsR(node.Nodes, olock);
                if (has_data)
                {
                    AddPlaceholder(node);
                }
            }
        }


        /// <summary>
        /// Works bottom-up, dropping each option node's path from the cache so a later CreateNodeR
        /// builds fresh nodes rather than returning detached ones; placeholders have no option and
        /// are only cleared.
        /// </summary>
        void RemoveSubpathsR(TreeNodeCollection nodes, LcUOptionLock olock)
        {
            foreach (NWTreeNodeData<Option> node in nodes)
            {
                RemoveSubpathsR(node.Nodes, olock);
                Option option = node.Data;
                if (option != null)
                {
                    string path = option.GetFullyQualifiedName(olock);
                    pathNodes.Remove(path);
                }
            }
            nodes.Clear();
        }

        /// <summary>
        /// Ensures the node for path exists and gives it a placeholder if expanding would show
        /// sub-options for the profile or, with ShowData on, own options not flagged custom-UI.
        /// Sets flagged hide-paths or whose option has a class name get none.
        /// </summary>
        public NWTreeNodeData<Option> CreateChildren(string path)
        {
            NWTreeNodeData<Option> node = null;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                node = CreateNodeR(path, olock);
                if (node == null)
                {
                    return null;
                }
                Option option = node.Data;

                LcUOptionSet set = option.GetAsSet(olock);

                int count = set.GetNumOptions();
                VariantData val = new VariantData();
                bool noexpand = (set.GetMyFlags() & LcUOptionStreamFlags.eFLAGS_STR_HIDE_PATHS) != 0 || !System.String.IsNullOrEmpty(option.GetClassName(olock));

                if (!noexpand && (set.HasSubOptionsForProfile(m_manager.CurrentProfile)
                    || (m_show_data && set.HasOptionsForProfile(m_manager.CurrentProfile) && ((set.GetMyFlags() & LcUOptionStreamFlags.eFLAGS_STR_CUSTOM_UI_BIT) == 0))))
                {
                    if (node.Nodes.Count == 0)
                    {
                        AddPlaceholder(node);
                    }
                }
            }
            return node;
        }

        public NWTreeNodeData<Option> CreateNode(string path)
        {
            NWTreeNodeData<Option> node = null;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                node = CreateNodeR(path, olock);
            }
            return node;
        }

        /// <summary>
        /// Only consults the cache, so it returns null for paths not yet built or dropped on
        /// collapse.
        /// </summary>
        public NWTreeNodeData<Option> NodeForPath(string path)
        {
            if (path == null)
            {
                return null;
            }

            NWTreeNodeData<Option> node = null;
            if (pathNodes.TryGetValue(path, out node))
            {
                return node;
            }
            return null;
        }

        /// <summary>
        /// Walks the dotted path segment by segment from the option root, reusing cached nodes and
        /// building missing ones under the previous segment's node: "A.B.C" looks up A, then B
        /// inside A's set, then C inside B's set. An empty path returns the mapped root or null.
        /// </summary>
        NWTreeNodeData<Option> CreateNodeR(string set_path, LcUOptionLock olock)
        {
            NWTreeNodeData<Option> node = null;
            node = SafeMappedRoot(ref set_path, olock);

            string path = "";

            LcUOptionSet root = m_root.Root(olock);
            for (string s = set_path; !System.String.IsNullOrEmpty(s);)
            {
                int ppos = s.IndexOf('.');
                string name;
                if (ppos != -1)
                {
                    name = s.Substring(0, ppos);
                    s = s.Substring(ppos + 1);
                }
                else
                {
                    name = s;
                    s = null;
                }

                string name_path = Option.MakeFullPath(path, name);

                // If index is negative afterwards, the name is missing from the current set and
                // the whole call fails.
                int index = -1;
                root.FindSubOption(name, ref index);

                if (index < 0)
                {
                    throw new System.ApplicationException("Path " + set_path + " not found");
                }

                LcUOptionSet subset = root.GetSubOptions(index);

                NWTreeNodeData<Option> child_node;
                if (!pathNodes.TryGetValue(name_path, out child_node))
                {
                    Option option = Option.CreateHandle(path, index, m_root);

                    // BuildNodeI returns null for ancestors above the base path; the next segment
                    // then gets a null parent and becomes a top-level node.
                    node = BuildNodeI(node, option, olock);
                }
                else
                {
                    node = child_node;
                }

                root = subset;
                path = name_path;
            }
            return node;
        }

        /// <summary>
        /// Acts only when the root is mapped and a base path is set. A path starting with the base
        /// path creates the mapped root on first use and loses the prefix plus one character: base
        /// "X.Y" turns "X.Y.Z" into "Z", and "X.Y" itself, compared ignoring case, into an empty
        /// string. Once created, the mapped root is returned for any path.
        /// </summary>
        NWTreeNodeData<Option> SafeMappedRoot(ref string path, LcUOptionLock olock)
        {
            if (!m_root.IsMapped || System.String.IsNullOrEmpty(m_base_path))
            {
                return null;
            }

            if (path.IndexOf(m_base_path) == 0)
            {
                if (m_mapped_tree_root == null)
                {
                    m_mapped_tree_root = new NWTreeNodeData<Option>(m_base_path);
                    m_mapped_tree_root.Data = Option.GetRoot(m_root);

                    AddNode(m_mapped_tree_root);
                }

                if (string.Compare(path, m_base_path, true) == 0)
                {
                    path = "";
                }
                else
                {
                    path = path.Substring(m_base_path.Length + 1);
                }
            }

            return m_mapped_tree_root;
        }

        /// <summary>
        /// Returns the cached node for the option's qualified name or creates one labelled with its
        /// user name, at top level without a parent, and caches it. A null name, or one shorter
        /// than a non-empty base path, yields null.
        /// </summary>
        NWTreeNodeData<Option> BuildNodeI(NWTreeNodeData<Option> parent, Option option, LcUOptionLock olock)
        {
            string path;

            NWTreeNodeData<Option> node = null;

            path = option.GetFullyQualifiedName(olock);

            if (path == null)
            {
                return null;
            }

            if (!System.String.IsNullOrEmpty(m_base_path) && path.Length < m_base_path.Length)
            {
                return null;
            }

            if (!pathNodes.TryGetValue(path, out node))
            {
                node = new NWTreeNodeData<Option>(option.GetUserName(olock));
                node.Data = option;
                if (parent == null)
                {
                    AddNode(node);
                }
                else
                {
                    LcUOptionSet set = parent.Data.GetAsSet(olock);
                    bool ordered = (set.GetMyFlags() & LcUOptionStreamFlags.eFLAGS_STR_ORDERED_FLAG) != 0;
                    AddNode(node, parent.ChildNodes, ordered);
                }
                pathNodes.Add(path, node);
            }

            return node;
        }

        /// <summary>
        /// Ordered mode inserts before the first node whose text compares greater ignoring case,
        /// else at the end: "Beta" among "Alpha", "Gamma" lands at index 1. Otherwise nodes keep
        /// creation order.
        /// </summary>
        void AddNode(NWTreeNodeData<Option> node, ITreeNodeCollection nodes, bool ordered)
        {
            if (ordered)
            {
                int i = 0;

                for (int n = nodes.Count; i != n; i++)
                {
                    string nodeName = nodes[i].Text;
                    if (string.Compare(nodeName, ((NWTreeNode)node).Text, true) == 1)
                    {
                        break;
                    }
                }

                nodes.InsertNode(node, i);
            }
            else
            {
                nodes.AddNode(node);
            }
        }

        /// <summary>
        /// Also hides entries whose profile value exceeds the current profile.
        /// </summary>
        bool ShowThisData(LcUOptionSet set, int index, LcUOptionSetProfile profile)
        {
            return (ShowData && (set.GetMyFlags() & LcUOptionStreamFlags.eFLAGS_STR_HIDE_PATHS) == 0 && !(set.GetProfile(index) > profile));
        }

        /// <summary>
        /// Null Data marks the placeholder for RemovePlaceholders, the collapse handler and
        /// SelectedOption.
        /// </summary>
        void AddPlaceholder(NWTreeNodeData<Option> node)
        {
            if (node.Nodes.Count == 0)
            {
                node.Nodes.Add(new NWTreeNodeData<Option>("(placeholder)"));
            }
        }

        /// <summary>
        /// The index advances only when nothing is removed, since RemoveAt shifts the later nodes
        /// down.
        /// </summary>
        void RemovePlaceholders(ref TreeNodeCollection nodes)
        {
            for (int index = 0; index != nodes.Count;)
            {
                if (((NWTreeNodeData<Option>)nodes[index]).Data == null)
                {
                    nodes.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }

        #endregion

        #region Data Members
        private ChangeManager m_manager;
        private ControlFactory m_factory;
        private string m_base_path;
        private OptionRoot m_root;
        private NWTreeNodeData<Option> m_mapped_tree_root = null;

        private bool m_show_data;

        /// <summary>
        /// Qualified path to built node; the mapped root is never entered here.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, NWTreeNodeData<Option>> pathNodes = new System.Collections.Generic.Dictionary<string, NWTreeNodeData<Option>>();
        #endregion
    }
}
