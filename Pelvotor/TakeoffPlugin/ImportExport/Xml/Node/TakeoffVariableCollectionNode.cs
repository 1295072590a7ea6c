/*
 * Groups the takeoff variable nodes that one entity node carries through NodeBase.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    public class TakeoffVariableCollectionNode
    {
        public readonly List<TakeoffVariableNode> Variables = new List<TakeoffVariableNode>();
    }
}
