/*
 * Builds a rectangle polyline interactively and saves it when the command completes. The
 * constructor creates an unsaved markup with id -1, clears the selection and asks for undo to be
 * disabled. AddPoint and SetCursorPos place the corners. EndCommand re-enables undo, and with at
 * least four points it saves the markup under the current item or a new one, selects the markup
 * and raises the created event.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class RectPolylineCommand : Takeoff2DCommand
  {
    private Point2D m_begin_cursor_point = null;
    private TakeoffPolylineMarkup m_markup = null;

    public RectPolylineCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      : base(handle, manager)
    {
      m_markup = Takeoff2DMarkup.CreateMarkup(-1, MarkupType.eRectPolyline) as TakeoffPolylineMarkup;
      m_manager.ClearSelection();
      TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
    }

    public void BeginDragCursor(int x, int y)
    {
      // IsMouseDragging reads this point, so BeginDragCursor must run first.
      this.m_begin_cursor_point = new Point2D(x, y);
    }

    public bool IsMouseDragging(int x, int y)
    {
      return this.m_begin_cursor_point.X != x || this.m_begin_cursor_point.Y != y ;
    }

    public void AddPoint(Point2D pt)
    {
      // The first point anchors the rectangle, and every later point, like SetCursorPos, moves the
      // opposite corner.
      if (m_markup.PointListSize == 0)
      {
        m_markup.SetRectInitialPoint(pt);
      }
      else
      {
        m_markup.SetRectEndPoint(pt);
      }
    }

    public void SetCursorPos(Point2D point)
    {
      m_markup.SetRectEndPoint(point);
    }

    public override bool EndCommand(bool complete)
    {
      m_markup.CursorPos = null;

      m_handle.RemoveCommand();

      // This is raised before the point-count check, so the disable-undo request from the
      // constructor is always paired, even when nothing is saved.
      TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

      if (complete)
      {
        // With fewer than four points no rectangle was formed, so the command returns false
        // without saving or posting the status text.
        if (m_markup.PointListSize < 4)
        {
          return false;
        }

        bool createItem = false;
        long? itemId = -1;
        long markupId = -1;
        DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
        {
          // With no current item, a takeoff item with empty strings is created in the current
          // group, and createItem records this so that the new item is selected afterwards.
          itemId = Takeoff2DMarkup.GetCurrentItem();

          if (!itemId.HasValue)
          {
            createItem = true;
            itemId = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, Takeoff2DMarkup.GetCurrentGroup());
          }
          markupId = Takeoff2DMarkup.Save(m_markup, itemId.Value, -1, null);

          return EndTransactionType.Commit;
        }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Rect_Polyline"));

        // markupId keeps its initial -1 unless Save changed it, so selection and the created event
        // follow only a save result other than -1.
        if (markupId != -1)
        {
          if (createItem)
          {
            this.SelectItem(itemId.Value);
          }
          this.m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { this.m_manager.GetMarkup(markupId) });
          var test = this.m_manager.GetMarkup(markupId);
          var args = new Takeoff2DMarkupCreatedEventArgs();
          args.AddMarkup(test);

          TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, args);
        }
      }
      
      string action = Application.Resources.TryGetString("TakeoffPlugin_Linear_Rectangle_Status");
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(action));
      return true;
    }

    public override Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D.Takeoff2DMarkup GetRenderMarkup()
    {
      return m_markup;
    }

    public override List<Takeoff2DMarkup> GetRenderMarkups()
    {
      var markups = new List<Takeoff2DMarkup>();
      if (m_markup != null)
      {
        markups.Add(m_markup);
      }
      return markups;
    }
  }
}
