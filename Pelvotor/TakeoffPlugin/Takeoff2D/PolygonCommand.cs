/*
 * Builds a polygon from clicked points and saves it as a new markup under the current takeoff
 * item, creating an item when none is current. AddPoint appends points until a click near the
 * first point, once more than two points exist, ends the command. The closing click is not stored.
 * EndCommand clears the cursor preview, detaches the command and re-enables undo. On completion
 * with at least three points it saves in one transaction, selects any newly created item, makes
 * the new markup the only selection and raises a created event. The status bar text is updated on
 * every path except the early return.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class PolygonCommand : Takeoff2DCommand
  {
    private TakeoffPolygonMarkup m_markup;

    public PolygonCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = new TakeoffPolygonMarkup(-1);
      m_manager.ClearSelection();
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    public void AddPoint(Point2D pt)
    {
      // Example: with points A, B and C, a click within tolerance of A completes the triangle ABC.
      if (m_markup.PointList.Count > 2 &&
        AlmostEqualRelative(pt.X, m_markup.PointList[0].X, TAKEOFF_TWO_DIMENSION_TOL) &&
        AlmostEqualRelative(pt.Y, m_markup.PointList[0].Y, TAKEOFF_TWO_DIMENSION_TOL))
      {
        EndCommand(true);
        return;
      }

      m_markup.AddPoint(pt);
    }

    public void SetCursorPos(Point2D point)
    {
      m_markup.CursorPos = point;
    }

    public override bool EndCommand(bool complete)
    {
      long? itemId;
      bool createItem;
      long markupId;

      m_markup.CursorPos = null;

      //unlock command bar
      m_handle.RemoveCommand();
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      // for multiple screens, the event will not be able to sent to flow region since the focus is out of our appliction
      if ((complete) && (m_markup != null))
      {
        // invalid polygon for less than 3 points
        if (m_markup.PointListSize <= 2)
          return false;

        createItem = false;
        itemId = -1;
        // The -1 values are markers; a markupId still at -1 after the transaction skips the
        // selection and the event.
        markupId = -1;
        DatabaseUtilities.DBExecute((connection) =>
        {
          // A null result means no current item, so an empty-named item is created in the current
          // group inside the same transaction.
          itemId = Takeoff2DMarkup.GetCurrentItem();
          if (!itemId.HasValue)
          {
            createItem = true;
            itemId = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, Takeoff2DMarkup.GetCurrentGroup());
          }

          // keep name/color/transparency by the current style
          markupId = Takeoff2DMarkup.Save(m_markup, itemId.Value, -1, null);

          return EndTransactionType.Commit;
        }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polygon"), DatabaseChangedAction.Modified);

        if (markupId != -1)
        {
          if (createItem)
            SelectItem(itemId.Value);

          // The new markup replaces any existing selection.
          m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { m_manager.GetMarkup(markupId) });

          var m = m_manager.GetMarkup(markupId);
          var args = new Takeoff2DMarkupCreatedEventArgs();
          args.AddMarkup(m);
          TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, args);
        }
      }

      var result = Application.Resources.TryGetString("TakeoffPlugin_Area_Status");
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this,
        new Takeoff2DMarkupAddTextToStatusBarEventArgs(result));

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
