// The program's own missing class LogTreeControl (no file held it), written from its callers
// (PhysTreeControl, LogTreeCombo, the saved items and options trees): the logical tree control
// that the control factory pairs with PhysTreeControl.
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// A tree of NWTreeNode nodes. Root nodes and node types added here are sent to the physical
    /// tree; the tree's expand, collapse, select, check and edit steps come back as events, and a
    /// Before* handler may cancel the step.
    /// </summary>
    public class LogTreeControl : LogControl
    {
        private readonly List<ITreeNode> m_root_nodes = new List<ITreeNode>();
        private readonly List<NWNodeType> m_node_types = new List<NWNodeType>();
        private ITreeNode m_selected_node;
        private NWNodeType m_default_node_type;
        private bool m_check_boxes;
        private bool m_show_plus_signs = true;
        private bool m_sorted;

        public LogTreeControl()
        {
        }

        /// <summary>Raised with the node as sender before it expands; set Cancel to keep it closed.</summary>
        public event CancelEventHandler BeforeExpand;

        /// <summary>Raised with the node as sender after it expanded.</summary>
        public event EventHandler NodeExpanded;

        public event CancelEventHandler BeforeCollapse;

        public event EventHandler NodeCollapsed;

        /// <summary>Raised with the node as sender before it is selected; set Cancel to keep the selection.</summary>
        public event CancelEventHandler BeforeSelect;

        /// <summary>Raised with the node as sender after it was selected.</summary>
        public event EventHandler NodeSelected;

        public event CancelEventHandler BeforeCheck;

        public event EventHandler NodeChecked;

        public event CancelEventHandler BeforeEdit;

        public event EventHandler NodeEdited;

        public ITreeNode[] RootNodes
        {
            get { return m_root_nodes.ToArray(); }
        }

        /// <summary>The number of root nodes.</summary>
        public int Count
        {
            get { return m_root_nodes.Count; }
        }

        /// <summary>The root node at index.</summary>
        public ITreeNode this[int index]
        {
            get { return m_root_nodes[index]; }
        }

        public NWNodeType[] NodeTypes
        {
            get { return m_node_types.ToArray(); }
        }

        public ITreeNode SelectedNode
        {
            get { return m_selected_node; }
            set
            {
                m_selected_node = value;
                OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.SelectNode, value, -1));
            }
        }

        /// <summary>The node type a node without its own type is drawn with.</summary>
        public NWNodeType DefaultNodeType
        {
            get { return m_default_node_type; }
            set
            {
                m_default_node_type = value;
                AddNodeType(value);
                OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.DefaultNodeType, value, -1));
            }
        }

        public bool CheckBoxes
        {
            get { return m_check_boxes; }
            set
            {
                m_check_boxes = value;
                OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.CheckBoxes, value, -1));
            }
        }

        public bool ShowPlusSigns
        {
            get { return m_show_plus_signs; }
            set
            {
                m_show_plus_signs = value;
                OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.ShowPlusSigns, value, -1));
            }
        }

        public bool Sorted
        {
            get { return m_sorted; }
            set
            {
                m_sorted = value;
                OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.Sorted, value, -1));
            }
        }

        /// <summary>Adds a node type (its images); a type already added is not added again.</summary>
        /// <summary>The node type added under key; null if none was.</summary>
        public NWNodeType GetNodeType(string key)
        {
            return m_node_types.Find(t => t.Key == key);
        }

        /// <summary>The node under a point of the tree; null where there is none (asked of the physical tree).</summary>
        public ITreeNode GetNodeAt(System.Drawing.Point p)
        {
            var args = new TreeControlArgs(TreeControlArgs.EventType.NodeAtPoint, p, -1);
            OnLogicChanged(this, args);
            return args.Value as ITreeNode;
        }

        /// <summary>The part of a node under a point (label, state image …), asked of the physical tree.</summary>
        public Autodesk.Pelvotor.Gui.Interface.NWLocation GetNodeLocation(System.Drawing.Point p)
        {
            var args = new TreeControlArgs(TreeControlArgs.EventType.LocationOnNode, p, -1);
            OnLogicChanged(this, args);
            return args.Value is Autodesk.Pelvotor.Gui.Interface.NWLocation ? (Autodesk.Pelvotor.Gui.Interface.NWLocation)args.Value : Autodesk.Pelvotor.Gui.Interface.NWLocation.None;
        }

        public void AddNodeType(NWNodeType nodeType)
        {
            if (nodeType == null || m_node_types.Contains(nodeType))
            {
                return;
            }
            m_node_types.Add(nodeType);
            OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.AddNodeType, nodeType, -1));
        }

        public void AddNode(ITreeNode node)
        {
            InsertNode(node, m_root_nodes.Count);
        }

        public void InsertNode(ITreeNode node, int index)
        {
            m_root_nodes.Insert(index, node);
            if (node.NodeType != null)
            {
                AddNodeType(node.NodeType);
            }
            OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.AddNode, node, index));
        }

        public void RemoveNode(ITreeNode node)
        {
            if (m_root_nodes.Remove(node))
            {
                if (m_selected_node == node)
                {
                    m_selected_node = null;
                }
                OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.RemoveNode, node, -1));
            }
        }

        public int IndexOf(ITreeNode node)
        {
            return m_root_nodes.IndexOf(node);
        }

        public void Clear()
        {
            m_root_nodes.Clear();
            m_selected_node = null;
            OnLogicChanged(this, new TreeControlArgs(TreeControlArgs.EventType.Clear, null, -1));
        }

        public override void EventReceiver(object sender, EventArgs e)
        {
            TreeControlArgs args = e as TreeControlArgs;
            if (args == null)
            {
                base.EventReceiver(sender, e);
                return;
            }

            ITreeNode node = args.Value as ITreeNode;
            switch (args.Type)
            {
                case TreeControlArgs.EventType.BeforeExpand:
                    AskCancel(BeforeExpand, node, TreeControlArgs.EventType.CancelExpand);
                    break;
                case TreeControlArgs.EventType.AfterExpand:
                    Raise(NodeExpanded, node);
                    break;
                case TreeControlArgs.EventType.BeforeCollapse:
                    AskCancel(BeforeCollapse, node, TreeControlArgs.EventType.CancelCollapse);
                    break;
                case TreeControlArgs.EventType.AfterCollapse:
                    Raise(NodeCollapsed, node);
                    break;
                case TreeControlArgs.EventType.BeforeSelect:
                    AskCancel(BeforeSelect, node, TreeControlArgs.EventType.CancelSelect);
                    break;
                case TreeControlArgs.EventType.AfterSelect:
                    m_selected_node = node;
                    Raise(NodeSelected, node);
                    break;
                case TreeControlArgs.EventType.BeforeCheck:
                    AskCancel(BeforeCheck, node, TreeControlArgs.EventType.CancelCheck);
                    break;
                case TreeControlArgs.EventType.AfterCheck:
                    Raise(NodeChecked, node);
                    break;
                case TreeControlArgs.EventType.BeforeEdit:
                    AskCancel(BeforeEdit, node, TreeControlArgs.EventType.CancelEdit);
                    break;
                case TreeControlArgs.EventType.AfterEdit:
                    Raise(NodeEdited, node);
                    break;
                default:
                    base.EventReceiver(sender, e);
                    break;
            }
        }

        /// <summary>Asks the handlers; a cancel is passed to the physical tree, which is waiting for it.</summary>
        private void AskCancel(CancelEventHandler handler, ITreeNode node, TreeControlArgs.EventType cancelType)
        {
            if (handler == null)
            {
                return;
            }
            CancelEventArgs cancel = new CancelEventArgs();
            handler(node, cancel);
            if (cancel.Cancel)
            {
                OnLogicChanged(this, new TreeControlArgs(cancelType, true, -1));
            }
        }

        private static void Raise(EventHandler handler, ITreeNode node)
        {
            if (handler != null)
            {
                handler(node, new EventArgs());
            }
        }
    }
}
