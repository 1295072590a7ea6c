namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node for an item; its parent, when set, is an item group.
    /// </summary>
    public class ItemNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the parent node, which is build up by backward linking.
        /// </summary>
        /// <remarks>
        ///   Null if no parent.
        /// </remarks>
        public ItemGroupNode Parent { get; set; }
    }
}
