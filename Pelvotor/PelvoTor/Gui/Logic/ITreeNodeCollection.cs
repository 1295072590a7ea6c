using System;

namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// A collection store for the tree nodes.
    /// </summary>
    public interface ITreeNodeCollection
    {
        #region Properties

        /// <summary>
        /// The number of nodes in this collection.
        /// </summary>
        Int32 Count { get; }

        /// <summary>
        /// Get a certain node from this collection.
        /// </summary>
        /// <param name="index">
        /// Zero-based index of node to get.
        /// </param>
        /// <returns>
        /// Node at index(th) col.
        /// </returns>
        ITreeNode this[Int32 index] { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Get the index of a node in this collection.
        /// </summary>
        /// <param name="childNode">
        /// The node to get index of.
        /// </param>
        /// <returns>
        /// -1 if not found, otherwise the encapsulated zero-based index..
        /// </returns>
        Int32 IndexOf(ITreeNode childNode);

        /// <summary>
        /// Create a node in this collection complete with the parameters 
        /// defined in the constructed node.
        /// </summary>
        /// <param name="newNode">
        /// A fully defined, constructed Node.
        /// </param>
        void AddNode(ITreeNode newNode);

        /// <summary>
        /// Create and insert a node at a certain position in this collection.
        /// </summary>
        /// <param name="newNode">
        /// The node to add.
        /// </param>
        /// <param name="index">
        /// The zero-based index into the collection to place the new node at.
        /// </param>
        void InsertNode(ITreeNode newNode, Int32 index);

        /// <summary>
        /// Remove a node from our tree collection store.
        /// </summary>
        /// <param name="redundantNode">
        /// The node we want removed from this collection.
        /// </param>
        void RemoveNode(ITreeNode redundantNode);

        /// <summary>
        /// Clear all nodes from the tree collection store and do some clean-up.
        /// </summary>
        void Clear();

        #endregion Methods
    }
}
