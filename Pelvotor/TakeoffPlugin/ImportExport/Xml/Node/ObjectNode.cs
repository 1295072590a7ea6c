namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node for an object; its parent, when set, is an item node.
    /// </summary>
    public class ObjectNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the parent node, which is build up by backward linking.
        /// </summary>
        /// <remarks>
        ///   Null if no parent.
        /// </remarks>
        public ItemNode Parent { get; set; }
    }
}
