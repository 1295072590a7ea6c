/*
 * Lets the user tick options in an options tree for export, keeping the selection as a map from
 * options to their fully-qualified names. Each tick-box state is a tree node type, one per
 * eCheckIcon value, registered by the constructor. A click on a node's state image goes through
 * NodeChecked, which updates the map with SafeAddOrRemove and then recolors the whole tree from
 * its root. Recoloring recurses through the option sets and works out checked, unchecked or grey
 * from each set's children, while m_fixing_checks makes click handling do nothing. SelectionToSet
 * copies the full option set and prunes everything not selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    /// <summary>
    /// Dialog that allows selection of options to export (or import).
    /// </summary>
    public class ExportDialog : LogDialog
    {
        /// <summary>
        /// Tick-box states. A node's state is held as its node type, compared by identity with the
        /// entries of m_node_types. eGREYCHECK marks a set whose children are partly selected, and
        /// eUNCHECKABLE a set flagged CantHaveInstances.
        /// </summary>
        private enum eCheckIcon
        {
            eUNCHECKED,
            eCHECKED,
            eGREYCHECK,
            eUNCHECKABLE,

            /// <summary>
            /// Not a state: its value is the count of real states, and it sizes m_node_types.
            /// </summary>
            N_CHECKTYPES,
        }

        private OptionTreeControl m_tree;
        /// <summary>
        /// Nesting depth of recoloring. While it is above zero NodeChecked does nothing, so icon
        /// changes made during recoloring are never taken as user clicks.
        /// </summary>
        private uint m_fixing_checks = 0;
        /// <summary>
        /// Indexed by eCheckIcon value and filled by LoadImage; all four must be loaded before any
        /// node's type is compared.
        /// </summary>
        private NWNodeType[] m_node_types = new NWNodeType[(int)(eCheckIcon.N_CHECKTYPES)];
        /// <summary>
        /// Selected options mapped to their fully-qualified names. SafeAddOrRemove only ever adds
        /// options that are not simple sets, so a set shows as checked when all of its children are
        /// in here.
        /// </summary>
        private Dictionary<Option, string> m_to_export = new Dictionary<Option, string>();

        /// <summary>
        /// Pops up a dialog where the user can select options to export.
        /// </summary>
        public ExportDialog(Option startPath, OptionTreeControl tree)
            : base(tree, DialogButtons.OKCancel, Application.Resources.GetStringSafe("RoamerGui_OptionsExportTitle"), "OptionsEditor_ExportDialog", null)
        {
            m_tree = tree;

            // The tree is opened down to startPath before the handlers are attached, so this
            // expansion does not run NodeExpanded.
            m_tree.ExpandNodes(null, startPath);

            m_tree.NodeExpanded += NodeExpanded;
            m_tree.MouseClick += tree_MouseClick;

            // Order does not matter here, since each node type is stored at its own enum index.
            LoadImage("OptionsEditorUncheck.ico", eCheckIcon.eUNCHECKED);
            LoadImage("OptionsEditorCheck.ico", eCheckIcon.eCHECKED);
            LoadImage("OptionsEditorGreyed.ico", eCheckIcon.eGREYCHECK);
            LoadImage("OptionsEditorUncheckable.ico", eCheckIcon.eUNCHECKABLE);

            HelpFile = NWHelp.DefaultHelpFile;
            HelpID = "dlg_EXPORT_OPTIONS";
        }

        private void tree_MouseClick(object sender, NWMouseArgs e)
        {
            // Only clicks on the tick-box image toggle a node; clicks elsewhere on the node leave
            // the selection alone.
            if (m_tree.GetNodeLocation(e.Position) == NWLocation.StateImage)
            {
                ITreeNode t = m_tree.GetNodeAt(e.Position);
                NodeChecked(t);
            }
        }

        /// <summary>
        /// The selected paths are a dictionary of pairs for the option value which is the fully-qualified path
        /// (as in the first arg of Option.CreateHandle() , but relative to the fresh LcRootOption taken while
        /// building the export set), mapped inline to the string of that path for efficiency.
        /// </summary>
        public Dictionary<Option, string> SelectedPaths
        {
            get { return m_to_export; }
            set
            {
                // A null assignment becomes an empty map, so later ContainsKey calls still have a
                // map to work on.
                if (value == null)
                {
                    value = new Dictionary<Option, string>();
                }
                m_to_export = value;
                // Recolors the tree to match the new map. Each root is recolored from scratch
                // under its own lock.
                foreach (ITreeNode tn in m_tree.RootNodes)
                {
                    using (var olock = new LcUOptionLock())
                    {
                        CheckTreeBranch((NWTreeNodeData<Option>)tn, olock);
                    }
                }
            }
        }

        /// <summary>
        /// Ultimate method for returning options to the user as a set.
        /// </summary>
        public LcUExOptionSet SelectionToSet()
        {
            LcUExOptionSet set = null;
            using (new WaitCursor())
            {
                using (var olock = new LcUOptionLock())
                {
                    // The root option set is copied under the lock, and the lock is released
                    // before pruning. Pruning works on this copy, not on the options the tree
                    // shows.
                    set = (LcUExOptionSet)m_tree.OptionRoot.Root(olock).Copy();
                }
                // If pruning leaves nothing, no option was selected; the caller gets null and the
                // user sees a message.
                if (!StripUnusedOptions(set, ""))
                {
                    set = null;
                }
            }
            if (set == null)
            {
                NWMessageBox.Show(Application.Resources.GetStringSafe("RoamerGui_OptionsNoExportSelected"));
            }
            return set;
        }

        /// <summary>
        /// Removes from set every option that is neither selected nor a set holding a selected
        /// descendant, and reports whether any option remains. nestedPath is the path of set
        /// relative to the root and is empty at the top.
        /// </summary>
        private bool StripUnusedOptions(LcUExOptionSet set, string nestedPath)
        {
            // this is safe here because we're not actually changing objects that coincide with the options tree
            var numOtps = set.GetNumOptions();
            // Indices are walked downward so that removing index i leaves the indices still to
            // visit unchanged. For example, with three options where only index 1 is removed,
            // numOtps drops to 2 and the result is true.
            for (int i = numOtps - 1; i >= 0; i--)
            {
                var keep = StripShouldKeep(set, i, nestedPath);
                if (!keep)
                {
                    set.RemoveOption(i);
                    --numOtps;
                }
            }
            return (numOtps != 0);
        }

        /// <summary>
        /// Option index of ownSet is kept outright if its handle is in the selection map. The
        /// handle is built from nestedPath and index against the tree's live option root.
        /// </summary>
        private bool StripShouldKeep(LcUExOptionSet ownSet, int index, string nestedPath)
        {
            var handle = Option.CreateHandle(nestedPath, index, m_tree.OptionRoot);
            if (m_to_export.ContainsKey(handle))
            {
                return true;
            }
            var subset = ownSet.GetSubOptions(index) as LcUExOptionSet;
            // Unselected options that are not sets, look-up tables and options with a class name
            // are dropped whole, without looking at their contents.
            if ((subset == null) || (((subset.GetMyFlags() & OptionSetFlags.IsLookUpTable) != 0))
                || (!String.IsNullOrEmpty(ownSet.GetClassName(index))))
            {
                return false;
            }
            try
            {
                var s = Option.MakeFullPath(nestedPath, ownSet.GetName(index));
                // A plain subset is kept only if pruning it leaves at least one option; that
                // pruning also strips its unselected contents in place.
                return StripUnusedOptions(subset, s);
            }
            catch (InvalidCastException)
            {
                // An InvalidCastException at this step drops the option instead of ending the
                // export.
                return false;
            }
        }


        /// <summary>
        /// Recolors the whole tree whenever a node is expanded, so newly shown child nodes get
        /// their icons.
        /// </summary>
        private void NodeExpanded(object sender, EventArgs e)
        {
            NWTreeNodeData<Option> treenode = (NWTreeNodeData<Option>)sender;
            using (var olock = new LcUOptionLock())
            {
                CheckTreeBranch(treenode, olock);

                int childCount = treenode.Nodes.Count;
                for (int i = 0; i != childCount; ++i)
                {
                    NWTreeNodeData<Option> child = (NWTreeNodeData<Option>)treenode.Nodes[i];
                    // The children of an uncheckable set are removed from the tree, so nothing
                    // beneath it is listed for selection.
                    if (child.NodeType == m_node_types[(int)eCheckIcon.eUNCHECKABLE])
                    {
                        child.Nodes.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the node the user clicked. An unchecked node becomes selected, while a checked
        /// or grey node clears its whole branch; an uncheckable node only shows a message.
        /// </summary>
        private void NodeChecked(ITreeNode sender)
        {
            // Ignores calls that arrive while icons are being recolored.
            if (m_fixing_checks > 0)
            {
                return;
            }
            var node = (NWTreeNodeData<Option>)sender;
            var opt = node.Data;
            using (var olock = new LcUOptionLock())
            {
                bool should_export = false;
                if (node.NodeType == m_node_types[(int)eCheckIcon.eUNCHECKABLE])
                {
                    String fmt = Application.Resources.GetStringSafe("RoamerGUI_OptionsWontSerialize{0}");
                    string msg = String.Format(fmt, opt.GetUserName(olock));
                    NWMessageBox.Show(msg);
                    return;
                }
                if (node.NodeType == m_node_types[(int)eCheckIcon.eUNCHECKED])
                {
                    should_export = true;
                }
                else
                {
                    should_export = false;
                }
                // For a set this applies to every descendant. The recoloring then climbs from this
                // node to its root, so the grey states of its ancestors update too.
                SafeAddOrRemove(opt, should_export, olock);
                CheckTreeBranch(node, olock);
            }
        }

        /// <summary>
        /// Uncheckable is sticky: once a node has that type it is never replaced, so later
        /// recoloring can't make it tickable.
        /// </summary>
        private void SetTreeIcon(ITreeNode node, eCheckIcon icon)
        {
            if (node.NodeType != m_node_types[(int)eCheckIcon.eUNCHECKABLE])
            {
                node.NodeType = m_node_types[(int)icon];
            }
            m_tree.SelectedNode = null;
        }

        /// <summary>
        /// Climbs to the root first, because a change at one node can alter the states of all its
        /// ancestors.
        /// </summary>
        private void CheckTreeBranch(NWTreeNodeData<Option> node, LcUOptionLock olock)
        {
            while (node.Parent != null)
            {
                node = (NWTreeNodeData<Option>)node.Parent;
            }
            ++m_fixing_checks; //blocks checks events while we're coloring interdependently
            GetCheckStateR(node.Data, olock);
            --m_fixing_checks;
        }

        /// <summary>
        /// Returns the check state of the option.  If it's a set, checks (and fixes) the states of all the 
        /// children recursively.
        /// </summary>
        private eCheckIcon GetCheckStateR(Option opt, LcUOptionLock olock)
        {
            ++m_fixing_checks; //we are the only function that calls SetTreeIcon, so we make sure not to check from there
            // Nodes are found by fully-qualified path. An option with no node currently shown
            // still gets a state computed, but no icon is set.
            string path = opt.GetFullyQualifiedName(olock);
            NWTreeNodeData<Option> thisnode = m_tree.NodeForPath(path);
            eCheckIcon st = InternalGetCheckStateR(opt, olock, path, thisnode);
            if (thisnode != null)
            {
                SetTreeIcon(thisnode, st);
            }
            --m_fixing_checks;
            return st;
        }

        /// <summary>
        /// Recursion workhorse, for when no more locking is necesary.
        /// </summary>
        private eCheckIcon InternalGetCheckStateR(Option opt, LcUOptionLock olock, string path, NWTreeNodeData<Option> thisnode)
        {
            LcUOptionSet me = opt.GetAsSet(olock);
            ITreeNodeCollection children = null;
            int num_children = -1;
            // The uncheckable test only runs for options that have a displayed node. A set flagged
            // CantHaveInstances that has no node is tallied from its children instead.
            if (thisnode != null)
            {
                children = thisnode.ChildNodes;
                num_children = children.Count;
                if ((me.GetMyFlags() & OptionSetFlags.CantHaveInstances) != 0) //can't check 
                {
                    return eCheckIcon.eUNCHECKABLE;
                }
            }
            int checks = 0;
            int unchecks = 0;

            bool props_only = (m_tree.ChangeManager.CurrentProfile != LcUOptionSetProfile.eDefault);

            // Tallies each child. A selected child counts as checked, an unselected simple set is
            // recursed into, and any other unselected option counts as unchecked.
            int N = me.GetNumOptions();
            for (int i = 0; i != N; ++i)
            {
                var child = Option.CreateHandle(path, i, opt.Root);
                eCheckIcon state = eCheckIcon.eCHECKED; //just to initialize
                if (m_to_export.ContainsKey(child))
                {
                    state = eCheckIcon.eCHECKED;
                }
                else
                {
                    LcUOptionSet ch = child.GetAsSimpleSet(olock);
                    if (ch != null)
                    {
                        state = GetCheckStateR(child, olock);
                    }
                    else
                    {
                        state = eCheckIcon.eUNCHECKED;
                    }
                }

                // Uncheckable counts as unchecked, so an uncheckable child turns a partly selected
                // parent grey.
                switch (state)
                {
                    case eCheckIcon.eCHECKED: ++checks; break;
                    case eCheckIcon.eUNCHECKED:
                    case eCheckIcon.eUNCHECKABLE:
                        ++unchecks;
                        break;
                    case eCheckIcon.eGREYCHECK: ++checks; ++unchecks; break; //all this does is terminate early, flagging for a grey
                }

                // When this option has a displayed node, each matching child node gets its icon,
                // so the loop runs to the end. Without a node the loop stops at the first mix,
                // since the grey result can no longer change.
                if (children != null)
                {
                    NWTreeNodeData<Option> childnode = null;
                    for (int j = 0; j != num_children; ++j)
                    {
                        NWTreeNodeData<Option> c = (NWTreeNodeData<Option>)children[j];
                        Option c_opt = c.Data;
                        if (c_opt != null && c_opt.Equals(child))
                        {
                            childnode = c;
                            break;
                        }
                    }
                    if (childnode != null)
                    {
                        SetTreeIcon(childnode, state);
                    }
                }
                else if ((state == eCheckIcon.eGREYCHECK) || ((checks > 0) && (unchecks > 0)))
                {
                    return eCheckIcon.eGREYCHECK;
                }
            }
            // For example, two selected leaves and one unselected leaf give checks 2 and unchecks
            // 1, so grey. If all are selected the result is checked; a set with no children, or
            // with none selected, is unchecked.
            if (checks > 0)
            {
                if (unchecks > 0)
                {
                    return eCheckIcon.eGREYCHECK;
                }
                else
                {
                    return eCheckIcon.eCHECKED;
                }
            }
            return eCheckIcon.eUNCHECKED;
        }

        /// <summary>
        /// Safely adds or removes an option from the paths list.
        /// </summary>
        private void SafeAddOrRemove(Option opt, bool to_add, LcUOptionLock olock)
        {
            bool already_there = m_to_export.ContainsKey(opt);
            var me = opt.GetAsSimpleSet(olock);
            // Simple sets are never stored themselves: the request is pushed down to every child,
            // so selecting a set selects all of its leaves.
            if (me != null)
            {
                // An uncheckable set can't be added. Instead, every key whose fully-qualified name
                // begins with this set's name is removed.
                if ((me.GetMyFlags() & OptionSetFlags.CantHaveInstances) != 0)
                {
                    to_add = false;
                    string selfname = opt.GetFullyQualifiedName(olock);
                    // Iterates over a copy of the keys because entries are removed from the map
                    // inside the loop.
                    foreach (var key in new List<Option>(m_to_export.Keys))
                    {
                        var child_path = key.GetFullyQualifiedName(olock);
                        if (child_path.IndexOf(selfname) == 0)
                        {
                            m_to_export.Remove(Option.CreateHandle(child_path, opt.Root));
                        }
                    }
                    return;
                }
                string path = opt.GetFullyQualifiedName(olock);
                int N = me.GetNumOptions();
                for (int i = 0; i != N; ++i)
                {
                    var child = Option.CreateHandle(path, i, opt.Root);
                    SafeAddOrRemove(child, to_add, olock);
                }
                return;
            }
            // Adding an option that is already present, or removing one that is absent, leaves the
            // map unchanged.
            if (to_add)
            {
                if (!already_there)
                {
                    string fqname = opt.GetFullyQualifiedName(olock);
                    m_to_export.Add(opt, fqname);
                }
            }
            else
            {
                if (already_there)
                {
                    m_to_export.Remove(opt);
                }
            }
        }

        private void LoadImage(string filename, eCheckIcon icon)
        {
            Icon icon_load = null;
            Icon[] shared_icons = Utilities.ImageUtils.LoadIcons(new string[] { filename });
            // If the icon fails to load, the node type is still made with a null icon, so the slot
            // in m_node_types is still filled.
            if ((shared_icons != null) && (shared_icons[0] != null))
            {
                icon_load = shared_icons[0];
            }

            int index = (int)icon;

            NWNodeType t = new NWNodeType(icon.ToString(), icon_load);
            m_tree.AddNodeType(t);
            m_node_types[index] = t;
        }
    }

}
