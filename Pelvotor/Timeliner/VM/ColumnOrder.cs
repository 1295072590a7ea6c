using System.Collections.Generic;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Stores a combination of name and column layout for use with the Column view in the Editor tab
    /// </summary>
    internal class ColumnOrder
    {
        public ColumnOrder(string name, string cip_id, List<ColumnSets.Column> order)
        {
            Name = name;
            CIP_ID = cip_id;
            // The list is stored as given, so later changes by the caller show through Order.
            Order = order;
        }

        public string Name { get; private set; }
        public string CIP_ID { get; private set; }
        public List<ColumnSets.Column> Order { get; private set; }
    }
}
