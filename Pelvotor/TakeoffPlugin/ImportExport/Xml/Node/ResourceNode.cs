namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node for a resource; its parent, when set, is a resource group.
    /// </summary>
    public class ResourceNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the parent node, which is build up by backward linking.
        /// </summary>
        /// <remarks>
        ///   Null if no parent.
        /// </remarks>
        public ResourceGroupNode Parent;
    }
}
