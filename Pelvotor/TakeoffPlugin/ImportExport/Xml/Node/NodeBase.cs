using System.Collections.Generic;

using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    /// <summary>
    /// Common base of the imported tree nodes. Children is created once and never replaced, so
    /// callers add to it rather than assign it.
    /// </summary>
    public class NodeBase
    {
        public readonly List<NodeBase> Children = new List<NodeBase>();

        /// <summary>
        ///   Gets or sets the entity.
        /// </summary>
        /// <remarks>
        ///   Null if not an entity node.
        /// </remarks>
        public Entity Entity { get; set; }

        /// <summary>
        ///   Gets or sets the takeoff variable collection node.
        /// </summary>
        /// <remarks>
        ///   Null if not entity has no takeoff variable collection.
        /// </remarks>
        public TakeoffVariableCollectionNode TakeoffVariableCollection { get; set; }
    }
}
