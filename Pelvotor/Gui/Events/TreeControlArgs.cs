using System;

namespace Autodesk.Pelvotor.Gui.Events {
    /// <summary>
    /// Event arguments for any event to do with a TreeControl.
    /// </summary>
    public class TreeControlArgs: EventArgs
    {
        #region Types

        /// <summary>
        /// Type of TreeControl event.
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// Text on a node was changed.
            /// </summary>
            Edit,
            /// <summary>
            /// A node was added.
            /// </summary>
            AddNode,
            /// <summary>
            /// A node was removed.
            /// </summary>
            RemoveNode,
            /// <summary>
            /// A node was selected.
            /// </summary>
            SelectNode,
            /// <summary>
            /// All nodes in the tree were removed.
            /// </summary>
            Clear,
            /// <summary>
            /// A specific node type was added.
            /// </summary>
            AddNodeType,
            /// <summary>
            /// The default node has been set.
            /// </summary>
            DefaultNodeType,
            /// <summary>
            /// TreeControl will or will not show + and - signs on nodes.
            /// </summary>
            ShowPlusSigns,
            /// <summary>
            /// TreeControl will or will not show checkboxes on nodes.
            /// </summary>
            CheckBoxes,
            /// <summary>
            /// Nodes in the Tree are either sorted or sorting turned off.
            /// </summary>
            Sorted,
            /// <summary>
            /// A node is about to be expanded.
            /// </summary>
            BeforeExpand,
            /// <summary>
            /// Expansion of a node was cancelled.
            /// </summary>
            CancelExpand,
            /// <summary>
            /// A node has been expanded.
            /// </summary>
            AfterExpand,
            /// <summary>
            /// A node is about to be collapsed.
            /// </summary>
            BeforeCollapse,
            /// <summary>
            /// Collapse of a node was cancelled.
            /// </summary>
            CancelCollapse,
            /// <summary>
            /// A node has been collapsed.
            /// </summary>
            AfterCollapse,
            /// <summary>
            /// A node is about to be selected.
            /// </summary>
            BeforeSelect,
            /// <summary>
            /// Selection of a node was cancelled.
            /// </summary>
            CancelSelect,
            /// <summary>
            /// A node has been selected.
            /// </summary>
            AfterSelect,
            /// <summary>
            /// A node is about to be checked.
            /// </summary>
            BeforeCheck,
            /// <summary>
            /// Checking of a node was cancelled.
            /// </summary>
            CancelCheck,
            /// <summary>
            /// A node has been checked.
            /// </summary>
            AfterCheck,
            /// <summary>
            /// A node is about to be in-place edited.
            /// </summary>
            BeforeEdit,
            /// <summary>
            /// In-place editing of a node was cancelled.
            /// </summary>
            CancelEdit,
            /// <summary>
            /// A node has been in-place edited.
            /// </summary>
            AfterEdit,
            /// <summary>
            /// Use this to get a node (if one exists) from a tree at a point passed in.
            /// </summary>
            NodeAtPoint,
            /// <summary>
            /// Use this to get a point on a node, if that node exists in the tree.
            /// </summary>
            LocationOnNode,
            /// <summary>
            /// Use this to find all the nodes that 'contain' a text string passed, starting at a node passed.
            /// </summary>
            FindNodes
        };
        #endregion

        #region Fields

        /// <summary>
        /// What triggered the event.
        /// </summary>
        private EventType m_type;
        /// <summary>
        /// The value of the event.
        /// </summary>
        private object m_value;
        /// <summary>
        /// The index of the value that triggered the event.
        /// </summary>
        private int m_index;
        #endregion

        #region Constructors
        
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// 
        /// <param name="type">Event type.</param>
        /// <param name="value">Item affected.</param>
        /// <param name="index">Index in the list.</param>
        public TreeControlArgs(EventType type, object value, int index)
        {
            // Events come in Before/Cancel/After triples, and the query types NodeAtPoint,
            // LocationOnNode and FindNodes use Value to carry input and possibly results, so
            // Value's type depends on Type.
            Type = type;
            // Value is untyped; sender and handler must agree on the concrete type for each event
            // type.
            Value = value;
            // No range check is done on the index.
            Index = index;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Event type.
        /// </summary>
        public EventType Type
        {
            get { return m_type; }
            // Writable, so a handler could change the event type, for example from a Before type
            // to its Cancel counterpart.
            set { m_type = value; }
        }

        /// <summary>
        /// Value referenced by event.
        /// </summary>
        public object Value
        {
            get { return m_value; }
            // Writable so query events can return their result through Value to the sender.
            set { m_value = value; }
        }

        /// <summary>
        /// Position in list.
        /// </summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }
        #endregion
    };
}
