namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node for a resource group; groups may nest under other groups.
    /// </summary>
    public class ResourceGroupNode : NodeBase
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
