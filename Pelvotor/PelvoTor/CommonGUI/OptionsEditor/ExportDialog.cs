/*
 * Shows the option tree in a dialog where the user ticks options to export, and keeps the ticked
 * options in a dictionary from option handle to fully qualified path. Clicking a node's state
 * image toggles its whole subtree in that dictionary through SafeAddOrRemove. CheckTreeBranch then
 * recomputes the tri-state icons from that node's top-level ancestor down. Icons are four
 * registered node types, and a node's current type is read back as its check state. SelectionToSet
 * later copies the full option set and strips from the copy everything that is neither selected
 * nor leads to a selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.WinformsWrappers;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    /// <summary>
    /// This class accumulates dotted paths to options that should be
    /// exported.
    /// </summary>
    public class ExportDialog : LogDialog
    {
        private OptionTreeControl m_tree;
        /// <summary>
        /// Keys are option handles compared by index, parent index and owner path; values are their
        /// dotted paths.
        /// </summary>
        private Dictionary<Option, string> m_to_export = new Dictionary<Option, string>();

        /// <summary>
        /// Nesting depth of icon recomputation; while it is nonzero, NodeChecked returns at once.
        /// </summary>
        private uint m_fixing_checks = 0; // for initialising purposes etc

        private enum eCheckIcon
        {
            eUNCHECKED = 0,
            eCHECKED,
            eGREYCHECK,
            eUNCHECKABLE,

            /// <summary>
            /// Count of icon kinds, used only to size m_node_types.
            /// </summary>
            N_CHECKTYPES
        };

        /// <summary>
        /// Indexed by eCheckIcon; each entry is the node type that LoadImage registers with the
        /// tree in the constructor.
        /// </summary>
        private NWNodeType[] m_node_types = new NWNodeType[(int)eCheckIcon.N_CHECKTYPES];

        public ExportDialog(Option startPath, OptionTreeControl tree)
            : base(tree, DialogButtons.eOK_Cancel, NWString.GetResString("RoamerGui_OptionsExportTitle"), "OptionsEditor_ExportDialog", null)
        {
            m_tree = tree;

            m_tree.ExpandNodes(null, startPath);
            m_tree.NodeExpanded += new EventHandler(NodeExpanded);
            ((LogControl)m_tree).MouseClick += new NWMouseArgs.Handler(tree_MouseClick);

            LoadImage("OptionsEditorUncheck.ico", eCheckIcon.eUNCHECKED);
            LoadImage("OptionsEditorCheck.ico", eCheckIcon.eCHECKED);
            LoadImage("OptionsEditorGreyed.ico", eCheckIcon.eGREYCHECK);
            LoadImage("OptionsEditorUncheckable.ico", eCheckIcon.eUNCHECKABLE);


        }

        void tree_MouseClick(object sender, NWMouseArgs e)
        {
            // Only clicks on the state image toggle a check; clicks elsewhere on a node leave the
            // selection alone.
            if (m_tree.GetNodeLocation(e.Position) == NWLocation.eLocationStateImage)
            {
                ITreeNode node = m_tree.GetNodeAt(e.Position);
                NodeChecked(node);
            }
        }

        public Dictionary<Option, string> SelectedPaths
        {
            get { return m_to_export; }
            set { 
                // Assigning null clears the selection instead of storing null.
                if (value == null) 
                    value = new Dictionary<Option,string>();

                m_to_export = value;
                // Each root node triggers a recomputation; CheckTreeBranch climbs to the top
                // anyway, so each call refreshes that root's whole branch.
                foreach (ITreeNode node in m_tree.RootNodes)
                {
                    using (LcUOptionLock olock = new LcUOptionLock())
                    {
                        CheckTreeBranch((NWTreeNodeData<Option>)node, olock);
                    } //using
                } //foreach
            }
        }

        public LcUExOptionSet SelectionToSet()
        {
            LcUExOptionSet set = null;
            using (new NWWaitCursor())
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    // The copy is taken under the lock, so stripping never alters the live option
                    // set.
                    set = m_tree.OptionRoot.Root(olock).Copy();
                }
                // The copy is stripped in place; if nothing remains, null is returned and the user
                // is told that nothing was selected.
                if (!StripUnusedOptions(set, ""))
                    set = null;
            } //using


            if (set == null)
                NWMessageBox.Show(NWString.GetResString("RoamerGui_OptionsNoExportSelected"));

            return set;
        }

        private bool StripUnusedOptions( LcUExOptionSet set, string nestedPath)
		{
			int num = set.GetNumOptions();
            // Walks backwards so RemoveOption(i) only shifts entries already visited, and entries
            // below i keep their index for the handle built in StripShouldKeep. Example: with
            // three options and only index 1 kept, index 2 is removed (num 2), index 1 stays, and
            // index 0 is removed (num 1), so the result is true.
            for (int i = (num - 1); i >= 0; --i)
			{
                bool keep = StripShouldKeep(set, i, nestedPath);

                if (!keep)
                {
                    set.RemoveOption(i);
                    --num;
                }
			}
			// True when at least one option survived, which tells the caller to keep this set.
			return num != 0;
		}

		private bool StripShouldKeep( LcUExOptionSet ownSet, int index, string nestedPath)
		{
            // The handle is resolved against the live tree root but compared only by index and
            // path, so it matches a selection made at the same position in the tree.
            Option opt = Option.CreateHandle(nestedPath, index, m_tree.OptionRoot);
			if (m_to_export.ContainsKey(opt))
			{
				return true;
			}
            LcUExOptionSet childSet = ownSet.GetSubOptions(index) as LcUExOptionSet;
			// An unselected leaf is dropped whole, and so is an unselected set with flag bit 2 or
			// a class name, because SafeAddOrRemove stores such sets as single entries.
			if (childSet == null || ((uint)((LcUOptionSet)childSet).GetMyFlags() & 2) != 0 
				|| !System.String.IsNullOrEmpty(ownSet.GetClassName(index) ))
			{
				return false;
			}
            string fullpath = Option.MakeFullPath(nestedPath, ownSet.GetName(index));
            // A plain set is kept only if something beneath it survives; its unselected children
            // are removed from the copy along the way.
            return StripUnusedOptions(childSet, fullpath);
		}

        #region tree UI stuff

        /// <summary>
        /// make the tree UI check bits accurately reflect the internal state of m_to_export
        /// </summary>

        private void NodeExpanded(object sender, EventArgs e)
        {
            // The tree raises this event with the expanded node as sender.
            NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)sender;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                CheckTreeBranch(node, olock);

                // After the icons are set, uncheckable children lose their subnodes, so their
                // contents are not offered for ticking.
                for (int i = node.Nodes.Count, index = 0; index != i; ++index)
                {
                    NWTreeNodeData<Option> child = (NWTreeNodeData<Option>)node.Nodes[index];
                    if (child.NodeType == m_node_types[(int)eCheckIcon.eUNCHECKABLE])
                    {
                        child.Nodes.Clear();
                    }
                }
            }
        }

		private void NodeChecked(ITreeNode sender) 
		{
            if (m_fixing_checks != 0)
                return;

            NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)sender;
            Option opt = node.Data;

            using (LcUOptionLock olock = new LcUOptionLock()) 
            {
                bool toadd = false;
                if (node.NodeType == m_node_types[(int)eCheckIcon.eUNCHECKABLE])
                {
                    // Uncheckable options are refused with a warning, and the selection is left
                    // unchanged.
                    string warning = string.Format(NWString.GetResString("RoamerGUI_OptionsWontSerialize{0}"), opt.GetUserName(olock));
                    NWMessageBox.Show(warning);
                    return;
                }
                // An unchecked node is added; a checked or grey node is removed, so clicking a
                // partly ticked branch clears all of it.
                if (node.NodeType == m_node_types[(int)eCheckIcon.eUNCHECKED])
                {
                    toadd = true;
                }
                else
                {
                    toadd = false;
                }
                SafeAddOrRemove(opt, toadd, olock);
                // Recomputes icons from the top, because a change here alters the state of every
                // ancestor.
                CheckTreeBranch(node, olock);
            }
		}

        private void SetTreeIcon(ITreeNode node, eCheckIcon icon)
        {
            // Once a node is uncheckable its icon is never replaced; the tree selection is cleared
            // on every call.
            if (node.NodeType != m_node_types[(int)eCheckIcon.eUNCHECKABLE])
            {
                node.NodeType = m_node_types[(int)icon];
            }
            m_tree.SelectedNode = null;
        }

        /// <summary>
        /// recurse up to the top, and run through the whole tree, checking whether all of its subelements
        /// are checked or not( or partially )
        /// </summary>
        ///
        private void CheckTreeBranch(NWTreeNodeData<Option> node, LcUOptionLock olock)
        {
            // ascend
            while (node.Parent != null)
                node = (NWTreeNodeData<Option>)node.Parent;

            // The counter stays raised for the whole descent, so icon changes made during it do
            // not run NodeChecked.
            ++m_fixing_checks;
            // run descent
            GetCheckStateR(node.Data, olock);

            --m_fixing_checks;
        }

        /// <summary>
        /// pre and post call wrappers for InternalGetCheckStateR
        /// m_fixing_checks is incremented to prevent tree ui from checking each node when tree icons are set
        /// </summary>
        ///
        private eCheckIcon GetCheckStateR(Option opt, LcUOptionLock olock)
        {
            ++m_fixing_checks;

            string path = opt.GetFullyQualifiedName(olock);
            // When no tree node is found for the path, the state is still computed for the
            // parent's tally, but no icon is set.
            NWTreeNodeData<Option> node = m_tree.NodeForPath(path);
            eCheckIcon check = InternalGetCheckStateR(opt, olock, path, node);
            if (node != null) 
            {
                SetTreeIcon(node, check);
            }
            --m_fixing_checks;
            return check;
        }
        /// <summary>
        /// recurse over all items in to_export, checking whether each and every item is checked or not
        /// it also checks icons against the m_to_export dictionary as it goes along, marking ineligable nodes
        /// as uncheckable as needed
        /// </summary>
        ///
        private eCheckIcon InternalGetCheckStateR(Option opt, 
                                                  LcUOptionLock olock, 
                                                  string path, 
                                                  NWTreeNodeData<Option> thisnode)
        {
            LcUOptionSet set = opt.GetAsSet(olock);
            ITreeNodeCollection childNodes = null;
            int childnodect = -1;
            // The uncheckable state from flag bit 8 is reported only for options that have a tree
            // node; a set with no node is judged from its children.
            if (thisnode != null)
            {
                childNodes = thisnode.ChildNodes;
                childnodect = childNodes.Count;
                if (0 != ((uint)set.GetMyFlags() & 8))
                {
                    return eCheckIcon.eUNCHECKABLE;
                }
            }

            // A grey child counts as both checked and unchecked, and an uncheckable child counts
            // as unchecked.
            int numChecked = 0, numUnchecked = 0;
            OptionChangeProfile prof = m_tree.ChangeManager.CurrentProfile;
            int ct = set.GetNumOptions();
            for (int i = 0; i != ct ; ++i )
            {

                Option subopt = Option.CreateHandle(path, i, opt.Root);
                eCheckIcon subcheck = (eCheckIcon)~0; // -1 
                // A selected entry counts as checked without looking inside it; otherwise plain
                // sets are recursed into, and anything else counts as unchecked.
                if (m_to_export.ContainsKey(subopt))
                {
                    subcheck = eCheckIcon.eCHECKED;
                }
                else
                {
                    LcUOptionSet subset = subopt.GetAsSimpleSet(olock);
                    if (subset != null) 
                    {
                        subcheck = GetCheckStateR(subopt, olock);
                    }
                    else
                    {
                        subcheck = eCheckIcon.eUNCHECKED;
                    }
                }

                switch (subcheck)
                { 
                    case eCheckIcon.eCHECKED:
                        ++numChecked;
                        break;
                    case eCheckIcon.eUNCHECKED:
                    case eCheckIcon.eUNCHECKABLE:
                        ++numUnchecked;
                        break;
                    case eCheckIcon.eGREYCHECK:
                        ++numChecked;
                        ++numUnchecked;
                        break;
                }				
                // With a displayed node, every child is visited so that its icon can be set, with
                // child nodes matched by option equality. Without a node, no icons need setting,
                // so the loop can stop as soon as the tally is mixed.
                if (childNodes != null) 
                {
                    NWTreeNodeData<Option> childnode = null;
                    for (int index = 0; index != childnodect; ++index )
                    {
                        NWTreeNodeData<Option> child = (NWTreeNodeData<Option>)childNodes[index];
                        Option childopt = child.Data; 
                        if (childopt != null && childopt.Equals(subopt))
                        {
                            childnode = child;
                            break;
                        }
                    }
                    if (childnode != null)
                    {
                        SetTreeIcon(childnode, subcheck);
                    }
                }
                else if (subcheck == eCheckIcon.eGREYCHECK || 
                         ( numChecked > 0 && numUnchecked > 0 ) )
				{	// return at the first unchecked item we find
					return eCheckIcon.eGREYCHECK;
				}
			}
            // Checked children with no unchecked ones give eCHECKED, a mix gives eGREYCHECK, and
            // no children or none checked give eUNCHECKED. Example: children that are checked,
            // unchecked and grey give numChecked 2 and numUnchecked 2, so the result is grey.
            if (numChecked > 0)
            {
                if (numUnchecked > 0)
                {
                    return eCheckIcon.eGREYCHECK;
                }
                return eCheckIcon.eCHECKED;
            }
			return eCheckIcon.eUNCHECKED;
        }

        #endregion

        /// <summary>
        /// Toggling a plain set applies the same add or remove to each descendant, so this method
        /// adds only leaves and non-simple sets to the dictionary.
        /// </summary>
        private void SafeAddOrRemove(Option opt, bool toAdd, LcUOptionLock olock) 
		{
			bool contains = m_to_export.ContainsKey(opt);
            LcUOptionSet set = opt.GetAsSimpleSet(olock);

            if (set != null)
            {
                // A set with flag bit 8 is never added; instead, every selected entry whose path
                // starts with this set's path is removed.
                if (0 != ((uint)set.GetMyFlags() & 8))
                {
                    toAdd = false;
                    string thispath = opt.GetFullyQualifiedName(olock);
                    // The entries are copied into a list first, because removing from the
                    // dictionary while enumerating it directly would throw.
                    var keys = new List<KeyValuePair<Option, string>>(m_to_export).GetEnumerator();
                    while (keys.MoveNext())
                    {
                        string convpath = keys.Current.Key.GetFullyQualifiedName(olock);
                        if (convpath.IndexOf(thispath) == 0)
                            m_to_export.Remove(Option.CreateHandle(convpath, opt.Root));
                    }
                }
                else
                {
                    string path = opt.GetFullyQualifiedName(olock);

                    for (int i = 0, ct = set.GetNumOptions(); i != ct; ++i)
                    {
                        Option subopt = Option.CreateHandle(path, i, opt.Root);
                        SafeAddOrRemove(subopt, toAdd, olock);
                    }
                }
            }
            else if(toAdd)
            {
                // An entry that is already present is skipped, because Dictionary.Add throws on a
                // duplicate key.
                if(!contains)
                {
                    string path = opt.GetFullyQualifiedName(olock);
                    m_to_export.Add(opt, path);
                }		
            }
            else if(contains)
            {
                m_to_export.Remove(opt);
            }
        }

        private void LoadImage(string filename, eCheckIcon icon) 
        {
            Icon img = null;
            Icon[] images = PelvoTor.Gui.Utilities.ImageUtils.LoadIcons(new string[] { filename });
            // A failed icon load leaves img null, but the node type is still registered so that
            // its slot is filled.
            if (images != null && images[0] != null)
                img = images[0];

            int i = (int)icon;

            // The node type is named after the enum member and stored at the member's index; node
            // types are later compared against these entries to read a node's check state.
            NWNodeType nodetype = new NWNodeType(icon.ToString(), img);
            m_tree.AddNodeType(nodetype);
            m_node_types[i] = nodetype;
        }  
    }
}
