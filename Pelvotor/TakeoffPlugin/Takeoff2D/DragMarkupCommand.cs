/*
 * Moves markups by the cursor's displacement while the user drags, then stores the moved geometry
 * in the database when the drag ends. BeginDragPoint records the start point and, optionally, one
 * markup to move. Each SetCurrentDragPoint call shifts points by the distance from the last
 * recorded point and then advances that point, so movement builds up step by step. Polygon
 * backouts move with their owners. On completion the changes are saved in one transaction with
 * progress and cancel support; on cancel, failure or rollback the markups are reloaded from the
 * manager.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System.Collections.Generic;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class DragMarkupCommand : Takeoff2DCommand
  {
    /// <summary>
    /// Set the first time a drag step really changes a position; while it stays false, EndCommand
    /// neither saves nor reloads anything.
    /// </summary>
    private bool m_edit;
    /// <summary>
    /// Holds the cursor position of the previous drag step, not the origin of the drag, because
    /// SetCurrentDragPoint overwrites it after every move.
    /// </summary>
    private Point2D m_begin_point;
    private Point2D m_end_point;

    /// <summary>
    /// When null, a drag moves every markup in the manager's selection instead of a single markup.
    /// </summary>
    private Takeoff2DMarkup m_markup;

    private DelayAction m_delay_action;


    public DragMarkupCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      // Undo stays disabled for the whole drag; EndCommand raises the matching end event.
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    /// <summary>
    /// Call this before any SetCurrentDragPoint, because deltas are measured from the point
    /// recorded here.
    /// </summary>
    public void BeginDragPoint(Point2D point, Takeoff2DMarkup markup = null)
    {
      m_begin_point = point;
      m_markup = markup;
    }

    public void EndDragPoint(Point2D point)
    {
      m_end_point = point;
    }

    public Takeoff2DMarkup DragMarkup => m_markup;

    /// <summary>
    /// Example: with the last point at (10,10) and a new point at (13,8), every vertex moves by
    /// (3,-2), and (13,8) becomes the reference for the next call.
    /// </summary>
    public void SetCurrentDragPoint(Point2D point)
    {
      // The comparison is exact, so a repeated identical position leaves m_edit unchanged and
      // rewrites no points.
      if (point.X != m_begin_point.X || point.Y != m_begin_point.Y)
      {
        m_edit = true;

        var x = point.X - m_begin_point.X;
        var y = point.Y - m_begin_point.Y;
        if (m_markup != null)
        {
          List<Point2D> pts = new List<Point2D>();
          foreach (var p in m_markup.PointList)
            pts.Add(new Point2D(p.X + x, p.Y + y));

          m_markup.ReplacePoints(pts);

          // Backouts have their own point lists, so they are shifted by the same delta to stay at
          // the same place inside the moved polygon.
          if (m_markup.Type == MarkupType.Polygon)
          {
            foreach (var backout_markup in (m_markup as TakeoffPolygonMarkup).Backouts)
            {
              pts = new List<Point2D>();
              foreach (var p in backout_markup.PointList)
                pts.Add(new Point2D(p.X + x, p.Y + y));

              backout_markup.ReplacePoints(pts);
            }
          }
        }
        else
        {
          // With no single markup given, each selected markup and its backouts gets the same
          // offset.
          foreach (var id in m_manager.SelectedMarkupCollection)
          {
            var markup = m_manager.GetMarkup(id);
            // update point list
            List<Point2D> pts = new List<Point2D>();
            foreach (var p in markup.PointList)
              pts.Add(new Point2D(p.X + x, p.Y + y));

            markup.ReplacePoints(pts);

            //update backouts
            if (markup.Type == MarkupType.Polygon)
            {
              var polygon_markup = markup as TakeoffPolygonMarkup;
              if (polygon_markup.Backouts.Count > 0)
              {
                foreach (var backout_markup in polygon_markup.Backouts)
                {
                  pts = new List<Point2D>();
                  foreach (var p in backout_markup.PointList)
                    pts.Add(new Point2D(p.X + x, p.Y + y));

                  backout_markup.ReplacePoints(pts);
                }
              }
            }
          }
        }

        // Without this step, each call would apply the full offset from the drag origin again, and
        // the markups would run ahead of the cursor.
        m_begin_point = point;
      }
    }

    public override bool EndCommand(bool complete)
    {
      // The command is detached and undo re-enabled before any save, on both the complete and the
      // cancel path.
      m_handle.RemoveCommand();
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      if (m_edit)
      {
        if (complete)
        {
          DatabaseExecuteResult result = null;
          // The same resource string serves as the progress caption and as the label of the
          // transaction.
          var tooltip = Application.Resources.TryGetString("TakeoffPlugin_Markup_Drag_Move");
          using (ProgressHelper.BeginProgress(tooltip, tooltip))
          {
            // The lambda's return value decides whether everything updated inside it is committed
            // or rolled back.
            result = DatabaseUtilities.DBExecute((connection) =>
            {
              bool cancel = false;
              if (m_markup != null)
              {
                Takeoff2DMarkup.Update(m_markup);

                if (m_markup.Type == MarkupType.Polygon)
                {
                  foreach (var backout_markup in (m_markup as TakeoffPolygonMarkup).Backouts)
                    Takeoff2DMarkup.Update(backout_markup);
                }
              }
              else
              {
                using (var progress = ProgressHelper.BeginProgress(tooltip, tooltip))
                {
                  using (var sub_progress = ProgressHelper.BeginSubProgress(progress.Progress, 1.0))
                  {
                    // The fraction shown is count divided by the manager's MarkupCount; for
                    // example, 40 updated with a MarkupCount of 200 shows 0.2.
                    var total = (double)m_manager.MarkupCount;
                    var count = 0;
                    foreach (var id in m_manager.SelectedMarkupCollection)
                    {
                      count++;
                      var markup = m_manager.GetMarkup(id);
                      Takeoff2DMarkup.Update(markup);

                      //update backouts
                      if (markup.Type == MarkupType.Polygon)
                      {
                        var polygon_markup = markup as TakeoffPolygonMarkup;
                        if (polygon_markup.Backouts.Count > 0)
                        {
                          foreach (var backout_markup in polygon_markup.Backouts)
                            Takeoff2DMarkup.Update(backout_markup);
                        }
                      }

                      // Progress and cancellation are checked only every 20 markups (counts 20, 40
                      // and so on). A cancel stops the loop, and the transaction rolls back.
                      if (count % 20 == 0)
                      {
                        sub_progress.SubProgress.Update(count / total);

                        if (sub_progress.SubProgress.IsCanceled)
                        {
                          cancel = true;
                          break;
                        }
                      }
                    }
                  }
                }
              }

              if (cancel)
                return EndTransactionType.Rollback;
              else
                return EndTransactionType.Commit;
            }, tooltip, DatabaseChangedAction.Modified);
          }

          // Schedules a call that gives focus back to the viewer window; the action object is kept
          // in a field.
          m_delay_action = new DelayAction(() =>
          {
            Autodesk.Pelvotor.Api.Interop.Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
          }, 1);

          // The in-memory points have already moved, so a rollback or a failed write is followed
          // by reloading the stored geometry.
          if (result.Type != EndTransactionType.Commit || !result.Succeed)
            Reload();

          // True is returned only on the completed path. No movement, or a cancelled drag, returns
          // false.
          return true;
        }
        else
          Reload();
      }
      return false;
    }

    /// <summary>
    /// Discards in-memory edits by having the manager reload each selected markup and, for
    /// polygons, each of its backouts.
    /// </summary>
    private void Reload()
    {
      foreach (var id in m_manager.SelectedMarkupCollection)
      {
        var markup = m_manager.GetMarkup(id);
        m_manager.Reload(markup);

        if (markup.Type == MarkupType.Polygon)
        {
          var polygon_markup = markup as TakeoffPolygonMarkup;
          foreach (var backout_markup in polygon_markup.Backouts)
            m_manager.Reload(backout_markup);
        }
      }
    }
  }
}
