using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Value type, so assigning or passing it copies all five fields; changes made to a copy are
    /// not seen by the holder of the original.
    /// </summary>
    public struct GridDataControlDragDropInfo
    {
        public int RowIndex;
        public int ColumnIndex;
        public object Item;
        public IDataObject DataObject;
        public DragDropEffects Effects;

        /// <summary>
        /// Stores every argument as given, with no range or null checks, so callers must supply
        /// valid indices and may pass a null item or data object.
        /// </summary>
        public GridDataControlDragDropInfo(
            int row_index, int column_index, object item, IDataObject dataObject, DragDropEffects dragDropEffects)
        {
            this.RowIndex = row_index;
            this.ColumnIndex = column_index;
            this.Item = item;
            this.DataObject = dataObject;
            this.Effects = dragDropEffects;
        }
    }

    /// <summary>
    /// Defines a set of parameters which uses to expand/collapse for a tree node.
    /// </summary>
    public class TreeExpandItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TreeExpandItem()
        {
            // With no row set, the caller decides what a null target means; nothing here guards
            // against it.
            RowToOperate = null;
            // Defaults describe an expand of the row itself that scrolls it into view and
            // activates it, without selecting or editing.
            IsExpand = true;
            OperateOnRowItself = true;
            SelectRow = false;
            MakeRowVisible = true;
            ActivateRow = true;
            BeginEditRow = false;
            // Column zero receives focus unless the caller picks another.
            ColumnIndexForCell = 0;
        }

        /// <summary>
        /// Gets or sets the DataRow which will be expanded/collapse
        /// </summary>
        public DataRow RowToOperate { get; set; }

        /// <summary>
        /// Gets or sets whether the row is expanded or collapsed.
        /// </summary>
        public bool IsExpand { get; set; }

        /// <summary>
        /// Gets or sets whether the sub tree node should be performed.
        /// </summary>
        public bool OperateOnRowItself { get; set; }

        /// <summary>
        /// Gets or sets whether the row should be selected.
        /// </summary>
        public bool SelectRow { get; set; }

        /// <summary>
        /// Gets or sets whether the row should be made visible.
        /// </summary>
        public bool MakeRowVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the row should be activated.
        /// </summary>
        public bool ActivateRow { get; set; }

        /// <summary>
        /// Gets or sets whether the row should be edited after making it visible.
        /// </summary>
        public bool BeginEditRow { get; set; }

        /// <summary>
        /// Gets or sets the column index which should be activated
        /// </summary>
        public int ColumnIndexForCell { get; set; }
    }
}
