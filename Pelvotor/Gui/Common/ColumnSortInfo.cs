using System.ComponentModel;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Caches the tree's current sort; column and direction.
    /// </summary>
    public class ColumnSortInfo
    {
        /// <summary>
        /// Mapping name of the grid column.
        /// </summary>
        public string MappingName { get; set; }

        /// <summary>
        /// Sort direction applied during the last sort, Nullable in case reset occurs.
        /// </summary>
        public ListSortDirection? Direction { get; set; }
    }
}
