namespace Autodesk.Pelvotor.Gui.Logic 
{
    /// <summary>
    /// 	<para>Defines an interface for a collection of tree nodes.</para>
    /// </summary>
    ///
    /// <remarks>
    /// 	<para>The node collection has a reference to its parent node, if any.</para>
    /// </remarks>

    public interface ITreeNodeCollection
    {
        /// <summary>
        /// Sets the new node at the end of the node collection.
        /// </summary>
        ///
        /// <param name="newNode">
        /// The new node to position at the end of the collection.
        /// </param>

        void AddNode(ITreeNode newNode);

        /// <summary>
        /// Inserts the node at the collection position indicated.
        /// </summary>
        ///
        /// <param name="newNode">      The new node to insert. </param>
        /// <param name="index">   The Zero-based index. </param>

        void InsertNode(ITreeNode newNode, int index);

        /// <summary>
        /// Removes the node described in the parameter.
        /// </summary>
        ///
        /// <param name="redundantNode"> The node to remove from the collection. </param>

        void RemoveNode(ITreeNode redundantNode);

        /// <summary>
        /// Position of the node in the collection.
        /// </summary>
        ///
        /// <param name="childNode"> The node to find in the collection. </param>
        ///
        /// <returns>
        /// The zero-based index of the node.
        /// </returns>

        int IndexOf(ITreeNode childNode);

        /// <summary>
        /// Gets the count.
        /// </summary>
        ///
        /// <value>  The count. </value>
        ///
        ///
        int Count
        {
            // Read-only; valid indexes run from 0 to Count minus 1.
            get;
        }

        /// <summary>
        /// Gets the node at the position in the collection.
        /// </summary>
        ///
        /// <param name="index"> The index. </param>
        ///
        /// <returns>   The node at the position in the collection. </returns>

        ITreeNode this[int index]
        {
            // Zero-based; behaviour for an index outside 0 to Count minus 1 is up to the
            // implementation.
            get;
        }

        /// <summary>
        /// Removes all the nodes from the collection.
        /// </summary>

        void Clear();
    }
}
