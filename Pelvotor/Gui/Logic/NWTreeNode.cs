// The program's own missing classes NWTreeNode and NWTreeNodeData<T> (no file held them), written
// from their callers (PhysTreeControl, LogTreeControl, the saved items and options trees): a tree
// node that is both the logical node (ITreeNode) and the WinForms node the tree view shows.
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// A node of a LogTreeControl. Its children are changed through ChildNodes (or Nodes), and
    /// its image comes from its node type.
    /// </summary>
    public class NWTreeNode : TreeNode, ITreeNode
    {
        private NWNodeType m_node_type;
        private NWCheckState m_check_state = NWCheckState.Unchecked;

        public NWTreeNode(string text)
            : base(text)
        {
            ChildNodes = new NWTreeNodeCollection(Nodes);
        }

        public NWTreeNode(string text, NWNodeType nodeType)
            : this(text)
        {
            NodeType = nodeType;
        }

        public NWCheckState CheckState
        {
            get { return m_check_state; }
            set
            {
                m_check_state = value;
                Checked = value == NWCheckState.Checked;
            }
        }

        /// <summary>Setting true selects the node in its tree view, once it is in one.</summary>
        public bool Selected
        {
            get { return IsSelected; }
            set
            {
                if (value && TreeView != null)
                {
                    TreeView.SelectedNode = this;
                }
                else if (!value && IsSelected)
                {
                    TreeView.SelectedNode = null;
                }
            }
        }

        public NWNodeType NodeType
        {
            get { return m_node_type; }
            set
            {
                m_node_type = value;
                if (value != null)
                {
                    ImageKey = value.ImageKey;
                    SelectedImageKey = value.SelectedImageKey;
                }
            }
        }

        public object Data
        {
            get { return Tag; }
            set { Tag = value; }
        }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value)
                {
                    Expand();
                }
                else
                {
                    Collapse();
                }
            }
        }

        public string NodeName
        {
            get { return Name; }
            set { Name = value; }
        }

        public ITreeNode ParentNode
        {
            get { return Parent as ITreeNode; }
        }

        public ITreeNodeCollection ChildNodes { get; private set; }
    }

    /// <summary>A tree node whose data is of a known type.</summary>
    public class NWTreeNodeData<T> : NWTreeNode
    {
        public NWTreeNodeData(string text)
            : base(text)
        {
        }

        public NWTreeNodeData(string text, NWNodeType nodeType)
            : base(text, nodeType)
        {
        }

        public new T Data
        {
            get { return Tag is T ? (T)Tag : default(T); }
            set { Tag = value; }
        }
    }

    /// <summary>The children of a node, seen as logical nodes.</summary>
    internal class NWTreeNodeCollection : ITreeNodeCollection
    {
        private readonly TreeNodeCollection m_nodes;

        public NWTreeNodeCollection(TreeNodeCollection nodes)
        {
            m_nodes = nodes;
        }

        public void AddNode(ITreeNode newNode)
        {
            m_nodes.Add((TreeNode)newNode);
        }

        public void InsertNode(ITreeNode newNode, int index)
        {
            m_nodes.Insert(index, (TreeNode)newNode);
        }

        public void RemoveNode(ITreeNode redundantNode)
        {
            m_nodes.Remove((TreeNode)redundantNode);
        }

        public int IndexOf(ITreeNode childNode)
        {
            return m_nodes.IndexOf(childNode as TreeNode);
        }

        public int Count
        {
            get { return m_nodes.Count; }
        }

        public ITreeNode this[int index]
        {
            get { return m_nodes[index] as ITreeNode; }
        }

        public void Clear()
        {
            m_nodes.Clear();
        }
    }
}
