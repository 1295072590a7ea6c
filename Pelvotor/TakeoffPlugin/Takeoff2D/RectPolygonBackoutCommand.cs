/*
 * Draws a rectangular backout from two corners inside the polygon that was selected when the
 * command started, and saves it as a child of that polygon. The first AddPoint sets the starting
 * corner. Later points and cursor moves set the opposite corner, but only when they differ from
 * the starting corner by more than the tolerance, so a double-click cannot collapse the rectangle.
 * Every change is handed to the owner as a temporary backout for drawing. A completed rectangle
 * needs at least four points to be saved.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class RectPolygonBackoutCommand : Takeoff2DCommand
  {
    private Point2D m_begin_cursor_point;

    private TakeoffPolygonBackoutMarkup m_markup;

    private TakeoffPolygonMarkup m_owner;

    public RectPolygonBackoutCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = new TakeoffPolygonBackoutMarkup(-1);
      m_owner = m_manager.SelectedPolygonMarkup;
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    public void BeginDragCursor(int x, int y)
    {
      m_begin_cursor_point = new Point2D(x, y);
    }

    public bool IsMouseDragging(int x, int y)
    {
      // Positions are compared as truncated integers; for example, a start at (100,50) and a
      // position of (100,51) counts as dragging.
      return ((int)m_begin_cursor_point.X != x) || ((int)m_begin_cursor_point.Y != y);
    }

    Point2D m_initial_point;
    public void AddPoint(Point2D pt)
    {
      // The empty point list marks the first click, which fixes the anchor corner and also keeps
      // it for the tolerance checks.
      if (m_markup.PointListSize == 0)
      {
        m_markup.SetRectInitialPoint(pt);

        m_initial_point = pt;
      }
      else if (!AlmostEqualRelative(pt.X, m_initial_point.X, TAKEOFF_TWO_DIMENSION_TOL) ||
        !AlmostEqualRelative(pt.Y, m_initial_point.Y, TAKEOFF_TWO_DIMENSION_TOL))// avoid double-click
      {
        m_markup.SetRectEndPoint(pt);
      }

      m_owner.SetTempBackout(m_markup);
    }

    public void SetCursorPos(Point2D pt)
    {
      // A cursor still on the anchor corner leaves the last end corner in place instead of
      // shrinking the rectangle to a point.
      if (!AlmostEqualRelative(pt.X, m_initial_point.X, TAKEOFF_TWO_DIMENSION_TOL) ||
        !AlmostEqualRelative(pt.Y, m_initial_point.Y, TAKEOFF_TWO_DIMENSION_TOL))// avoid double-click
        m_markup.SetRectEndPoint(pt);

      m_owner.SetTempBackout(m_markup);
    }

    public override bool EndCommand(bool complete)
    {
      // The preview is removed from the owner before any save or early return.
      m_owner.SetTempBackout(null);
      m_markup.CursorPos = null;

      //unlock command bar
      m_handle.RemoveCommand();
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      // for multiple screens, the event will not be able to sent to flow region since the focus is out of our appliction
      if (complete)
      {
        // invalid rectangle for less than 4 points
        if (m_markup.PointListSize < 4)
          return false;

        if (m_markup != null)
        {
          Takeoff2DMarkup.Save(m_markup, m_owner, true);
        }
      }

      var result = Application.Resources.TryGetString("TakeoffPlugin_Backout_Rectangle_Status");
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(result));

      return true;
    }

    public override Takeoff2DMarkup GetRenderMarkup()
    {
      return m_markup;
    }

    public override List<Takeoff2DMarkup> GetRenderMarkups()
    {
      var list = new List<Takeoff2DMarkup>();
      if (m_markup != null)
        list.Add(m_markup);

      return list;
    }
  }
}
