namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Node that links an object step to a step resource. Both links are filled in by backward
    /// linking once the tree is built.
    /// </summary>
    public class ObjectResourceNode : NodeBase
    {
        /// <summary>
        ///   Gets or sets the object step node, which is build up by backward linking.
        /// </summary>
        public ObjectStepNode ObjectStep { get; set; }

        /// <summary>
        ///   Gets or sets the step resource node, which is build up by backward linking.
        /// </summary>
        public StepResourceNode StepResource { get; set; }
    }
}
