/*
 * Draws a rectangle from two corners and saves it as a new polygon markup under the current
 * takeoff item, creating an item when none is current. The first AddPoint sets the anchor corner;
 * every later AddPoint and every cursor move resets the opposite corner, so the rectangle follows
 * the cursor until the command ends. BeginDragCursor and IsMouseDragging let the caller tell a
 * drag from a click by comparing integer positions. EndCommand detaches the command and re-enables
 * undo. With at least four points it saves in one transaction, selects the new markup and raises a
 * created event, then updates the status bar.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class RectPolygonCommand : Takeoff2DCommand
  {
    Point2D m_begin_cursor_point;

    private TakeoffPolygonMarkup m_markup;

    public RectPolygonCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = new TakeoffPolygonMarkup(-1);
      m_manager.ClearSelection();
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    public void BeginDragCursor(int x, int y)
    {
      m_begin_cursor_point = new Point2D(x, y);
    }

    public bool IsMouseDragging(int x, int y)
    {
      // Fractional parts are dropped before the comparison, so (10.7, 5) matches a position of
      // (10, 5).
      return ((int)m_begin_cursor_point.X != x) || ((int)m_begin_cursor_point.Y != y);
    }

    public void AddPoint(Point2D pt)
    {
      if (m_markup.PointListSize == 0)
      {
        m_markup.SetRectInitialPoint(pt);
      }
      else
      {
        // Unlike the backout rectangle, there is no tolerance check here, so a click on the anchor
        // corner still resets the end corner.
        m_markup.SetRectEndPoint(pt);
      }
    }

    public void SetCursorPos(Point2D point)
    {
      m_markup.SetRectEndPoint(point);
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
      if (complete)
      {
        // invalid rectangle for less than 4 points
        if (m_markup.PointListSize < 4)
          return false;

        createItem = false;
        itemId = -1;
        // The -1 markers stay in place if Save assigns nothing, and then the selection and the
        // created event are skipped.
        markupId = -1;
        DatabaseUtilities.DBExecute((connection) =>
        {
          // A null result leads to a new empty-named item in the current group, created inside the
          // same transaction as the markup.
          itemId = Takeoff2DMarkup.GetCurrentItem();
          if (!itemId.HasValue)
          {
            createItem = true;
            itemId = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, Takeoff2DMarkup.GetCurrentGroup());
          }

          // keep name/color/transparency by the current style
          markupId = Takeoff2DMarkup.Save(m_markup, itemId.Value, -1, null);
          return EndTransactionType.Commit;
        }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Rect_Polygon"), DatabaseChangedAction.Modified);

        if (markupId != -1)
        {
          if (createItem)
            SelectItem(itemId.Value);

          // The new rectangle becomes the only selected markup.
          m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { m_manager.GetMarkup(markupId) });

          var m = m_manager.GetMarkup(markupId);
          var args = new Takeoff2DMarkupCreatedEventArgs();
          args.AddMarkup(m);
          TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, args);
        }
      }

      var result = Application.Resources.TryGetString("TakeoffPlugin_Area_Rectangle_Status");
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
