/*
 * Collects two points into a temporary measurement markup and, once the second point is accepted,
 * publishes it through a measurement-created event instead of saving it to the database. When a
 * model is available, the markup gets sheet info and viewports so that it can find the viewport
 * under its points. AddPoint ignores a second click within tolerance of the first. It ends the
 * command without the event when no target viewport is found and the points cross viewports.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class MeasureCommand : Takeoff2DCommand
  {
    private MeasureMarkup m_markup;

    public MeasureCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = new MeasureMarkup(-1);

      var model = Takeoff2DSheetInfo.GetModel();
      if (model != null)
      {
        m_markup.SheetInfo = new Takeoff2DSheetInfo(model);
        m_markup.SheetInfo.SetViewports(model);
      }
    }

    public void AddPoint(Point2D pt)
    {
      // A second click on nearly the same spot as the first would give a zero-length measurement,
      // so it is dropped.
      if (m_markup.PointList.Count == 1 &&
          AlmostEqualRelative(pt.X, m_markup.PointList[0].X, TAKEOFF_TWO_DIMENSION_TOL) &&
          AlmostEqualRelative(pt.Y, m_markup.PointList[0].Y, TAKEOFF_TWO_DIMENSION_TOL))
        return;

      m_markup.AddPoint(pt);
      if (m_markup.PointList.Count == 2)
      {
        var view_port = m_markup.GetTargetViewport(m_markup.PointList);
        // Only checked when no target viewport was found; a null viewport that does not cross
        // viewports still completes.
        if (view_port == null)
          if (m_markup.IsCrossViewport(m_markup.PointList))
          {
            // the measurement is invalid in this case
            EndCommand(false);
            return;
          }

        EndCommand(true);
      }
    }

    public void SetCursorPos(Point2D point)
    {
      m_markup.CursorPos = point;
    }

    public override bool EndCommand(bool complete)
    {
      m_markup.CursorPos = null;

      if (complete && (m_markup != null))
      {
        // This early return happens before RemoveCommand, so the command stays attached to the
        // handle.
        if (m_markup.PointListSize <= 1)
          return false;

        m_handle.ForceEndSpaceZoomInMode();

        var e = new MeasurementCreatedEventArgs(m_markup);
        TakeoffEvents.Instance.RaiseMeasurementCreatedEvent(null, e);
      }

      m_handle.RemoveCommand();
      return true;
    }

    public override Takeoff2DMarkup GetRenderMarkup()
    {
      return m_markup;
    }
  }
}
