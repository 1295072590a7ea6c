/*
 * Holds the top-level nodes from which a takeoff node tree branches.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    public class TakeoffNode
    {
        public readonly List<NodeBase> RootNodes = new List<NodeBase>();
    }
}
