/*
 * Builds a polyline from clicked points and saves it as a new markup under the current takeoff
 * item, creating an item first when none is current. AddPoint appends points until a click near
 * the first point, once more than two points exist, switches the type to Line and finishes.
 * AutoComplete, for the Enter key, closes the shape by repeating the first point when there are
 * more than three points, then finishes. EndCommand clears the cursor preview, detaches the
 * command and re-enables undo. On completion it saves the markup, selects it and raises a created
 * event, then updates the status bar.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class PolyLineCommand : Takeoff2DCommand
  {
    private TakeoffPolylineMarkup m_markup;

    public PolyLineCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = new TakeoffPolylineMarkup(-1);
      m_manager.ClearSelection();
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    public void AddPoint(Point2D pt)
    {
      // Example: after three points, a click within tolerance of point 0 is not appended. Instead
      // the type becomes Line and the command ends.
      if (m_markup.PointList.Count > 2 &&
        AlmostEqualRelative(pt.X, m_markup.PointList[0].X, TAKEOFF_TWO_DIMENSION_TOL) &&
        AlmostEqualRelative(pt.Y, m_markup.PointList[0].Y, TAKEOFF_TWO_DIMENSION_TOL))
      {
        m_markup.SetType(MarkupType.Line);
        EndCommand(true);
        return;
      }

      m_markup.AddPoint(pt);
    }

    public void SetCursorPos(Point2D point)
    {
      m_markup.CursorPos = point;
    }

    public void AutoComplete()
    {
      // if press enter key
      if (m_markup.PointListSize > 3)
      {
        var pt = m_markup.GetPoint(0);
        m_markup.AddPoint(new Point2D(pt.X, pt.Y));
      }

      EndCommand(true);
    }

    public override bool EndCommand(bool complete)
    {
      long? itemId;
      bool createItem;
      long markupId;

      // Clears the rubber-band cursor point before the markup is saved or rendered again.
      m_markup.CursorPos = null;

      //unlock command bar
      m_handle.RemoveCommand();
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      // for multiple screens, the event will not be able to sent to flow region since the focus is out of our appliction
      if ((complete) && (m_markup != null))
      {
        // invalid polyline for less than 2 points
        if (m_markup.PointListSize <= 1)
          return false;

        createItem = false;
        // These -1 values act as markers; markupId stays -1 unless Save assigns it, and then the
        // selection and the event are skipped.
        itemId = -1;
        markupId = -1;
        var label = Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polyline");
        DatabaseUtilities.DBExecute((connection) =>
        {
          // A null result means no item is current, so a new item is created in the current group
          // within the same transaction.
          itemId = Takeoff2DMarkup.GetCurrentItem();
          if (!itemId.HasValue)
          {
            createItem = true;
            itemId = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, Takeoff2DMarkup.GetCurrentGroup());
          }

          // keep name/color/transparency by the current style
          markupId = Takeoff2DMarkup.Save(m_markup, itemId.Value, -1, null);

          return EndTransactionType.Commit;
        }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Polyline"), DatabaseChangedAction.Modified);

        if (markupId != -1)
        {
          // Only an item created here is selected, so an existing current item keeps its state.
          if (createItem)
            SelectItem(itemId.Value);

          // The new markup becomes the only selected markup.
          m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { m_manager.GetMarkup(markupId) });

          var m = m_manager.GetMarkup(markupId);
          var args = new Takeoff2DMarkupCreatedEventArgs();
          args.AddMarkup(m);
          TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, args);
        }
      }

      var result = Application.Resources.TryGetString("TakeoffPlugin_Linear_Status");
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
