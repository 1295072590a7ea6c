namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// All items in the tree are nodes - they can contain children and have a 
    /// parent.
    /// </summary>
    public interface ITreeNode
    {
        #region Properties

        /// <summary>
        /// The node's name in a tree control.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Whether this node is checked.
        /// </summary>
        NWCheckState CheckState { get; set; }

        /// <summary>
        /// Whether the node is selected in the tree control.
        /// </summary>
        bool Selected { get; set; }

        /// <summary>
        /// The type of this node (generic, composition, element or metadata).
        /// </summary>
        NWNodeType NodeType { get; set; }

        /// <summary>
        /// A link to the underlying data structure this node represents.
        /// </summary>
        object Data { get; set; }

        /// <summary>
        /// Whether this node and it's children are in an expanded state.
        /// </summary>
        bool Expanded { get; set; }

        /// <summary>
        /// The name of the node in the underlying data structure.
        /// </summary>
        string NodeName { get; set; }

        /// <summary>
        /// The node above this node.
        /// </summary>
        ITreeNode ParentNode { get; }

        /// <summary>
        /// The nodes below this node.
        /// </summary>
        ITreeNodeCollection ChildNodes { get; }

        #endregion Properties
    }
}
