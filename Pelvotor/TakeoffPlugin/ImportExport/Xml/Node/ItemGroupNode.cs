namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node for an item group in the imported tree; groups may nest under other groups.
    /// </summary>
    public class ItemGroupNode : NodeBase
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
