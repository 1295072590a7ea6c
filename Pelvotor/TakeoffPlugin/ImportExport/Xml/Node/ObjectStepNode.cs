namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node that joins an object to a step. Both links are set by backward linking after the tree
    /// is built.
    /// </summary>
    public class ObjectStepNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the object node, which is build up by backward linking.
        /// </summary>
        public ObjectNode Object { get; set; }

        /// <summary>
        ///   Gets or sets the step node, which is build up by backward linking.
        /// </summary>
        public StepNode Step { get; set; }
    }
}
