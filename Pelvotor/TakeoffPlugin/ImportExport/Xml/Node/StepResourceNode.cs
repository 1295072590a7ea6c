namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node that joins a step to a resource. Both links are set by backward linking.
    /// </summary>
    public class StepResourceNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the step node, which is build up by backward linking.
        /// </summary>
        public StepNode Step { get; set; }

        /// <summary>
        ///   Gets or sets the resource node, which is build up by backward linking.
        /// </summary>
        public ResourceNode Resource { get; set; }
    }
}
