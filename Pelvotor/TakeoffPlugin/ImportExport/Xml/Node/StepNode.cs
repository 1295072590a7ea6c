namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node for a step that belongs to an item.
    /// </summary>
    public class StepNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the item node, which is build up by backward linking.
        /// </summary>
        public ItemNode Item { get; set; }
    }
}
