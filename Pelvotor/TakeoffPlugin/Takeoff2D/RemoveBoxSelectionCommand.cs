/*
 * Erases the parts of a markup that lie inside a selection box. RemoveBoxSelectionOnMarkup records
 * the markup and the box and decides whether the whole markup goes. A line goes when its bounding
 * box is within the box, and a polyline, rectangle polyline or polygon goes when too few vertices
 * would remain. EndCommand then deletes the markup, or drops only the boxed vertices from it and,
 * for polygons, from its backouts. On cancel it reloads the markup from the manager. VerticesInBox
 * and isMarkupStillExist are static helpers shared by both steps.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class RemoveBoxSelectionCommand : Takeoff2DCommand
  {
    private Takeoff2DMarkup m_markup = null;
    private BoundingBox2D m_box = null;

    public RemoveBoxSelectionCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      :base(handle, manager)
    {
      this.MarkupDeleted = false;
    }

    public void RemoveBoxSelectionOnMarkup(Takeoff2DMarkup markup, BoundingBox2D box)
    {
      // The flag is reset on every call, so it reflects only the latest markup.
      this.MarkupDeleted = false;
      this.m_markup = markup;
      this.m_box = box;
      // Markup types outside line, polyline, rectangle polyline and polygon leave MarkupDeleted
      // false, and EndCommand has no branch that edits them.
      if (markup.Type == MarkupType.eLine)
      {
        var bbox_markup = markup.GetBoundingBox();
        if (markup.GetBoundingBox().Within(box))
        {
          this.MarkupDeleted = true;
        }
      }
      else if (markup.Type == MarkupType.ePolyline || markup.Type == MarkupType.eRectPolyline || markup.Type == MarkupType.ePolygon)
      {
        var vertices_index = VerticesInBox(m_markup, box);
        // Example: a polygon with 4 vertices, 2 of them inside the box, would keep 2, which is
        // below its minimum of 3, so the whole markup is marked for deletion.
        if (isMarkupStillExist(m_markup, vertices_index.Count) == false)
        {
          MarkupDeleted = true;
        }
      }
    }

    public bool MarkupDeleted
    {
      private set;
      get;
    }

    public override bool EndCommand(bool complete)
    {
      m_handle.RemoveCommand();

      if (complete)
      {
        string Action = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Markup_Remove_Segment");
        if (this.MarkupDeleted)
        {
          DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
            {
              Takeoff2DMarkup.DeleteMarkup(m_markup);
              return EndTransactionType.Commit;
            }, Action);
        }
        else
        {
          // Polylines and rectangle polylines keep the vertices outside the box in their original
          // order, and nothing is written when no vertex is inside.
          if (m_markup.Type == MarkupType.ePolyline || MarkupType.eRectPolyline == m_markup.Type)
          {
            var vertices_index = VerticesInBox(m_markup, m_box);
            if (vertices_index.Count > 0)
            {
              var retains = new List<Point2D>();
              for (int i = 0; i < m_markup.PointListSize; i++)
              {
                if (!vertices_index.Contains(i))
                {
                  retains.Add(m_markup.GetPoint(i));
                }
              }
              DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
              {
                m_markup.ReplacePoints(retains);
                Takeoff2DMarkup.Update(m_markup);
                return EndTransactionType.Commit;
              }, Action);
            }
          }
          else if (MarkupType.ePolygon == m_markup.Type)
          {
            // A polygon is edited when its own vertices or any backout's vertices fall in the box.
            // The backout scan stops at the first hit because the later loop rechecks every
            // backout.
            var markup_contains = false;
            var backout_contains = false;
            var vertices_index = VerticesInBox(m_markup, m_box);
            if (vertices_index.Count > 0)
            {
              markup_contains = true;
            }
            TakeoffPolygonMarkup poly_markup = m_markup as TakeoffPolygonMarkup;
            foreach (var backout in poly_markup.Backouts)
            {
              vertices_index = VerticesInBox(backout, m_box);
              if (vertices_index.Count > 0)
              {
                backout_contains = true;
                break;
              }
            }
            if (markup_contains || backout_contains)
            {
              // The document transaction groups the backout edits and the outer polygon edit under
              // one action name and is committed after both database executions.
              using (Transaction trans = Application.MainDocument.BeginTransaction(Action))
              {
                if (backout_contains)
                {
                  DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
                  {
                    foreach (var backout in poly_markup.Backouts)
                    {
                      vertices_index = VerticesInBox(backout, m_box);
                      if (vertices_index.Count > 0)
                      {
                        // A backout left with fewer than 3 vertices is deleted, and otherwise only
                        // its boxed vertices are dropped.
                        if (isMarkupStillExist(backout, vertices_index.Count) == false)
                        {
                          Takeoff2DMarkup.DeleteMarkup(backout);
                        }
                        else
                        {
                          var retains = new List<Point2D>();
                          for (int i = 0; i < backout.PointListSize; i++)
                          {
                            if (!vertices_index.Contains(i))
                            {
                              retains.Add(backout.GetPoint(i));
                            }
                          }

                          backout.ReplacePoints(retains);
                          Takeoff2DMarkup.Update(backout);
                        }
                      }
                    }
                    return EndTransactionType.Commit;
                  }, Action);
                }

                DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
                {
                  if (markup_contains)
                  {
                    vertices_index = VerticesInBox(m_markup, m_box);
                    var retains = new List<Point2D>();
                    for (int i = 0; i < m_markup.PointListSize; i++)
                    {
                      if (!vertices_index.Contains(i))
                      {
                        retains.Add(m_markup.GetPoint(i));
                      }
                    }

                    m_markup.ReplacePoints(retains);
                    Takeoff2DMarkup.Update(m_markup);
                  }
                  else
                  {
                    // When only backouts changed, the polygon's takeoff value is recomputed from
                    // the manager's copy, and this is skipped if the manager no longer holds it.
                    Takeoff2DMarkup markup = this.m_manager.GetMarkup(m_markup.Id);
                    if (markup != null)
                    {
                      Takeoff2DMarkup.UpdateTakeoffValue(markup);
                    }
                  }
                  return EndTransactionType.Commit;
                }, Action);
                trans.Commit();
              }
            }
          }
        }

      }
      else
      {
        // On cancel nothing is written, and the manager reloads the markup.
        m_manager.Reload(m_markup);
      }
      string action = Application.Resources.TryGetString("TakeoffPlugin_Erase_Status");
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(action));
      // Returns false on every path, whether the command completed or was cancelled.
      return false;
    }

    internal static List<int> VerticesInBox(Takeoff2DMarkup markup, BoundingBox2D box)
    {
      var index = new List<int>();
      for (int i = 0; i < markup.PointListSize; i++)
      {
        // Indices are collected in ascending order, with 1e-6 passed to Contains as the tolerance.
        if (box.Contains(markup.GetPoint(i), 1e-6))
        {
          index.Add(i);
        }
      }
      return index;
    }

    internal static bool isMarkupStillExist(Takeoff2DMarkup markup, int removedVertexCount)
    {
      // Returns true when enough vertices remain: at least 1 for a line, 2 for a polyline, and 3
      // for rectangle polylines, polygons and backouts, while other types always count as
      // remaining. Example: a polyline with 3 points and 2 removed keeps 1, so the result is
      // false.
      var ret = false;
      var currentVertexCount = markup.PointListSize;
      switch (markup.Type)
      {
        case MarkupType.eLine:
          ret = (currentVertexCount - removedVertexCount < 1);
          break;
        case MarkupType.ePolyline:
          ret = (currentVertexCount - removedVertexCount < 2);
          break;
        case MarkupType.eRectPolyline:
        case MarkupType.ePolygon:
        case MarkupType.eBackout:
          ret = (currentVertexCount - removedVertexCount < 3);
          break;
        default:
          break;
      }
      return ret == false;
    }
  }

}
