/*
 * Holds one takeoff variable's name and string properties; Properties starts null until assigned.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node
{
    public class TakeoffVariableNode
    {
        public string VariableName { get; set; }

        public Dictionary<string, string> Properties { get; set; }
    }
}
