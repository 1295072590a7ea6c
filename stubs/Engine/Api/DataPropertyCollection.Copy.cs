// Host API stand-in: Autodesk.Pelvotor.Api.DataPropertyCollection (partial): a copy of other properties.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class DataPropertyCollection
    {
        public DataPropertyCollection() { }
        public DataPropertyCollection(IEnumerable<DataProperty> properties)
        {
            foreach (var p in properties) Add(p);
        }
    }
}
