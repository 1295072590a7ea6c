/*
 * Declares optional capabilities a Gantt table or tree column can take on: keyboard and mouse
 * callbacks that receive the tree table's hit-test info, invalidation hooks for mouse state, and
 * sort flags, which PaintTableColumn and PaintTreeColumn implement.
 */
using System.Windows.Forms;
using ILOG.Views.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    // some optional extras for tables and columns
    internal interface IGanttTableColumnKeyDown
    {
        void KeyDown(KeyEventArgs e);
    }

    internal interface IGanttTableColumnMouseMove
    {
        void MouseMove(MouseEventArgs event_args, TreeTable.HitTestInfo info);

        void InvalidateMouseMove();
    }

    internal interface IGanttTableColumnMouseClick
    {
        void MouseClick(MouseEventArgs event_args, TreeTable.HitTestInfo info);
    }

    internal interface IGanttTableColumnMouseUpDown
    {
        void MouseUp(MouseEventArgs event_args, TreeTable.HitTestInfo info);

        void MouseDown(MouseEventArgs event_args, TreeTable.HitTestInfo info);

        void InvalidateMouseDown();
    }

    internal interface ISortedColumn
    {
        bool IsSorted { get; set; }

        bool IsAscending { get; set; }
    }
}
