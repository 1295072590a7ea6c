/*
 * Removes the segment picked on a markup. RemoveSegmentOnMarkup stores the markup, the start index
 * and the hit type, and EndCommand acts on them. A backout is deleted and its parent's takeoff
 * value recomputed. Polylines, polygons, lines and rectangle faces are deleted whole, and a
 * rectangle polyline hit elsewhere is reopened at that segment as a plain polyline. Cancelling
 * reloads the markup from the manager.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class RemoveSegmentCommand : Takeoff2DCommand
  {
    private Takeoff2DMarkup m_markup;
    private int m_index;
    private HitType m_hit_type;

    public RemoveSegmentCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      :base(handle, manager)
    {}

    public void RemoveSegmentOnMarkup(Takeoff2DMarkup markup, int start_index, HitType hitType = HitType.None)
    {
      m_markup = markup;
      m_index = start_index;
      m_hit_type = hitType;
    }

    public override bool EndCommand(bool complete)
    {
      m_handle.RemoveCommand();

      if (complete)
      {
        string Action = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Markup_Remove_Segment");
        if (m_markup.Type == MarkupType.eBackout)
        {
          // The parent polygon id is read before the backout is deleted, and both database steps
          // run inside one document transaction.
          long markupId = (m_markup as TakeoffPolygonBackoutMarkup).Markup.Id;
          using (Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(Action))
          {
              DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
                {
                  Takeoff2DMarkup.DeleteMarkup(m_markup);
                  return EndTransactionType.Commit;
                }, Action);
              DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
              {
                Takeoff2DMarkup parent = this.m_manager.GetMarkup(markupId);
                if (parent != null)
                {
                  Takeoff2DMarkup.UpdateTakeoffValue(parent);
                }
                return EndTransactionType.Commit;
              }, Action);
            trans.Commit();
          }
        }
        else
        {
          DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
          {
            switch (m_markup.Type)
            {
              case MarkupType.ePolyline:
              case MarkupType.ePolygon:
              case MarkupType.eLine:
                {
                  Takeoff2DMarkup.DeleteMarkup(m_markup);
                  break;
                }
              case MarkupType.eRectPolyline:
                {
                  if (m_hit_type == Takeoff2D.HitType.Face)
                  {
                    Takeoff2DMarkup.DeleteMarkup(m_markup);
                  }
                  else
                  {
                    // Remove segment.
                    int s1 = m_index;
                    // An index equal to the point count names the closing segment, so the rotation
                    // starts at 0.
                    if (s1 == m_markup.PointList.Count)
                    {
                      s1 = 0;
                    }
                    // The points are rotated to begin at s1, so one rectangle edge becomes the
                    // gap. Example: points A, B, C, D with index 2 give C, D, A, B, which as an
                    // open polyline drops the edge from B to C; index 4 wraps to 0 and gives A, B,
                    // C, D, which drops the edge from D to A.
                    List<Point2D> retains = new List<Point2D>();
                    // copy vertex from start_index to (end of polyline)
                    for (int i = s1; i < m_markup.PointList.Count; i++)
                    {
                      retains.Add(m_markup.PointList[i]);
                    }
                    // copy vertex from beginning to start_index
                    for (int i = 0; i < s1; i++)
                    {
                      retains.Add(m_markup.PointList[i]);
                    }
                    // switch to an open polyline
                    TakeoffPolylineMarkup polyline = m_markup as TakeoffPolylineMarkup;
                    polyline.ReplacePoints(retains);
                    polyline.SetType(MarkupType.ePolyline);
                    Takeoff2DMarkup.Update(polyline);
            
                  }
                  break;
                }
              // Other types reach the commit unchanged.
              default:
                break;
            }
            return EndTransactionType.Commit;
          }, Action);
        }
      }
      else
      {
        m_manager.Reload(m_markup);
      }
      string item = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status");
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(item));
      // Returns false whether the command completed or was cancelled.
      return false;
    }
  }
}
