using System.Windows;
using Syncfusion.Windows.Controls.Grid;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Gives information about the dragged row in the grid.
    /// </summary>
    public class GridTreeDragDropInfo
    {
        /// <summary>
        /// Column and row indices are stored as given; the header test in IndexIsEmptyOrHeaders
        /// treats anything below 1 as a header cell.
        /// </summary>
        public GridTreeDragDropInfo(int row, int column, object item, IDataObject dataObject, bool isInBlankRowSpace, HitType hitType = HitType.Over)
        {
            RowIndex = row;
            ColumnIndex = column;
            Item = item;
            DataObject = dataObject;
            IsInBlankRowSpace = isInBlankRowSpace;
            // Captured at construction so a drop target can tell whether the data came from this
            // process or from another instance.
            OriginProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
            HitLocationType = hitType;
        }


        /// <summary>
        /// Id of the process that built this info, read once when the drag starts.
        /// </summary>
        public int OriginProcessId { get; private set; }

        /// <summary>
        /// Index of the row that was last focused after rows in the grid were checked, headers not included.
        /// </summary>
        public int RowIndex { get; private set; }

        /// <summary>
        /// Where on the row the drag ended.
        /// </summary>
        public HitType HitLocationType { get; private set; }

        /// <summary>
        /// Index of the column that was last focused after rows in the grid were checked, headers not included.
        /// </summary>
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// The data object of the item the drag dropped onto if within a valid location, null otherwise.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// The Data Object the drag was initiated with.
        /// </summary>
        public IDataObject DataObject { get; private set; }

        /// <summary>
        /// Returns false if the drop was in the blank space below the item rows, otherwise whether it was dropped on the headers.
        /// </summary>
        public bool IndexIsEmptyOrHeaders()
        {
            // A drop in the blank space below the rows has no meaningful row or column, so it is
            // never reported as a header hit.
            if (IsInBlankRowSpace)
            {
                return false;
            }

            // Index 0 is the header row or column; for example row 0 with column 3 returns true,
            // and row 2 with column 1 returns false.
            return RowIndex < 1 || ColumnIndex < 1;
        }

        /// <summary>
        /// Whether the drop occured below the bottom of the grid rows.
        /// </summary>
        public bool IsInBlankRowSpace { get; private set; }

        /// <summary>
        /// Over means the drop landed on the row itself, and Top and Bottom mean it landed at the
        /// row's upper or lower edge.
        /// </summary>
        public enum HitType
        {
            Over,
            Top,
            Bottom
        }
    }

    /// <summary>
    /// Pairs an action performed on a grid tree node with the node's item.
    /// </summary>
    public struct GridTreeNodeActioned
    {
        public GridTreeNodeActions Action;
        public object Item;

        public GridTreeNodeActioned(GridTreeNodeActions actions, object item)
        {
            Action = actions;
            Item = item;
        }
    }
}
