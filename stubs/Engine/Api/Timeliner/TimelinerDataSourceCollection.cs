// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceCollection, the document's data
// sources (read-only: DocumentTimeliner changes them).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerDataSourceCollection : ReadOnlyCollection<TimelinerDataSource>
    {
        internal TimelinerDataSourceCollection(IList<TimelinerDataSource> list) : base(list)
        {
        }

        /// <summary>The index of the first data source called displayName; -1 when there is none.</summary>
        public int IndexOfDisplayName(string displayName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].DisplayName == displayName)
                    return i;
            }
            return -1;
        }
    }
}
