/*
 * Drags one vertex of a markup so that it follows the cursor, and saves the markup when the drag
 * ends. SetMarkupAndVertexIndex must run before SetCurrentDragVertexPoint, because it sets the
 * markup and records the vertex's starting position. The vertex is set to the absolute cursor
 * point rather than shifted by a delta. Undo is disabled from construction until EndCommand; a
 * completed drag commits the markup in a transaction, and a cancelled one reloads it from the
 * manager.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class DragVertexCommand : Takeoff2DCommand
  {
    private bool m_edit;
    private Point2D m_begin_cursor_point;
    private int m_vertex_index;

    private Takeoff2DMarkup m_markup;
    private Point2D m_begin_markup_vertex;

    public bool Available
    {
      set; get;
    }

    public DragVertexCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    #region Drag
    public void BeginDragCursor(Point2D point)
    {
      m_begin_cursor_point = point;
    }

    public void SetMarkupAndVertexIndex(Takeoff2DMarkup markup, int index)
    {
      m_markup = markup;
      m_vertex_index = index;
      // The markup must not be null and the index must be valid for it, because its point is read
      // right away.
      m_begin_markup_vertex = m_markup.GetPoint(m_vertex_index);
    }

    public void SetCurrentDragVertexPoint(Point2D point)
    {
      var curr = m_markup.GetPoint(m_vertex_index);
      // The comparison is exact; m_edit becomes true only when the vertex really changes.
      if (point.X != curr.X || point.Y != curr.Y)
      {
        m_edit = true;
        m_markup.ReplacePoint(m_vertex_index, point);
      }
    }

    public Point2D InitialDragCursor
    {
      get
      { return m_begin_cursor_point; }
    }

    public Point2D InitialDragVertex
    {
      get
      { return m_begin_markup_vertex; }
    }
    #endregion

    public override bool EndCommand(bool complete)
    {
      m_handle.RemoveCommand();
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      if (m_edit)
      {
        if (complete)
        {
          DatabaseUtilities.DBExecute((connection) =>
          {
            Takeoff2DMarkup.Update(m_markup);

            return EndTransactionType.Commit;
          }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Drag_Vertex"), DatabaseChangedAction.Modified);
        }
        else
          m_manager.Reload(m_markup);
      }
      // False is returned on every path, including after a committed save.
      return false;
    }
  }
}
