/*
 * Draws a backout polygon inside the polygon that was selected when the command started, and saves
 * it as a child of that polygon. Each added point and each cursor move hands the unfinished
 * backout to the owner through SetTempBackout, so it is drawn with the owner. EndCommand clears it
 * by passing null. A click near the first point, once more than two points exist, finishes the
 * backout. A completed backout with fewer than three points is not saved. Undo is disabled from
 * the constructor until EndCommand.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class PolygonBackoutCommand : Takeoff2DCommand
  {
    private TakeoffPolygonBackoutMarkup m_markup;

    private TakeoffPolygonMarkup m_owner;

    public PolygonBackoutCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = new TakeoffPolygonBackoutMarkup(-1);
      // The owner is captured once, at construction. AddPoint, SetCursorPos and EndCommand all
      // call it, so it must not be null.
      m_owner = m_manager.SelectedPolygonMarkup;
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    public void AddPoint(Point2D pt)
    {
      // The closing click is not appended; the backout keeps the points it already has.
      if (m_markup.PointList.Count > 2 &&
        AlmostEqualRelative(pt.X, m_markup.PointList[0].X, TAKEOFF_TWO_DIMENSION_TOL) &&
        AlmostEqualRelative(pt.Y, m_markup.PointList[0].Y, TAKEOFF_TWO_DIMENSION_TOL))
      {
        EndCommand(true);
        return;
      }

      m_markup.AddPoint(pt);
      m_owner.SetTempBackout(m_markup);
    }

    public void SetCursorPos(Point2D point)
    {
      m_markup.CursorPos = point;
      m_owner.SetTempBackout(m_markup);
    }

    public override bool EndCommand(bool complete)
    {
      m_markup.CursorPos = null;
      // Passing null removes the preview from the owner whether or not the backout is saved.
      m_owner.SetTempBackout(null);

      //unlock command bar
      m_handle.RemoveCommand();
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      // for multiple screens, the event will not be able to sent to flow region since the focus is out of our appliction
      if (complete)
      {
        // invalid polygon for less than 3 points
        if (m_markup.PointListSize <= 2)
          return false;

        if (m_markup != null)
        {
          // Saved against the owner polygon, not under a takeoff item.
          Takeoff2DMarkup.Save(m_markup, m_owner, true);
        }
      }

      var result = Application.Resources.TryGetString("TakeoffPlugin_Backout_Status");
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
