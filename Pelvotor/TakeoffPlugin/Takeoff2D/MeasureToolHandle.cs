/*
 * Implements the 2D measure tool on top of a MeasureCommand, which is created on the first left
 * click and cleared by RemoveCommand. Each left click adds a point, and each mouse move updates
 * the command's cursor position for the preview. Holding Shift alone constrains the point with
 * SnapAxis; otherwise the snap tool may move it to a snap point. Render draws the in-progress
 * measure and the snap marker; with no command active, it draws the selected measures obtained by
 * raising an event. Escape cancels an active command, and EndToolHandle ends it with the caller's
 * completion flag.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
  public class MeasureToolHandle : Takeoff2DToolHandle
  {
    /// <summary>
    /// The axis point and orientation last produced by SnapAxis under Shift; Render uses them to
    /// draw the guide axis.
    /// </summary>
    private bool m_current_is_x_axis;
    /// <summary>
    /// Set on every MouseMove and read by Render, so the axis guide disappears on the first move
    /// without Shift.
    /// </summary>
    private bool m_shift_pressed;
    private Point2D m_current_pos = Point2D.Origin;
    private MeasureCommand m_meausre_command;

    public MeasureToolHandle(MarkupToolMode mode)
      : base(mode)
    {
    }

    public override Cursor GetCursor(View xView, KeyModifiers modifier) => (Cursor) 13;

    public override bool MouseDown(
      View xView,
      KeyModifiers modifiers,
      ushort button,
      int x,
      int y,
      double timeOffset)
    {
      // Clearing first keeps a snap marker from an earlier move from surviving a press that does
      // not snap.
      this.SnapResult = null;
      if (button != (ushort)MouseButtons.Left)
        return false;
      if (modifiers.HasFlag(KeyModifiers.AltKeyIsDown))
        return true;
      if (this.m_meausre_command == null)
        this.m_meausre_command = new MeasureCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
      Point2D p = this.WindowToCameraSpace(xView, x, y);
      // Equality means Shift alone; Shift combined with another modifier skips axis snapping and
      // goes to the snap tool.
      if (modifiers == KeyModifiers.ShiftKeyIsDown)
      {
        Takeoff2DMarkup renderMarkup = this.m_meausre_command.GetRenderMarkup();
        this.SnapAxis(renderMarkup, p, out this.m_current_pos, out this.m_current_is_x_axis);
        p = this.m_current_pos;
      }
      else if (this.SnapTool.Snap(xView, modifiers, x, y, timeOffset))
      {
        this.SnapResult = this.SnapTool.GetSnapResult();
        p = this.SnapResult.SnapPoint;
      }
      this.m_meausre_command.AddPoint(p);
      return true;
    }

    public override bool MouseMove(
      View xView,
      KeyModifiers modifiers,
      int x,
      int y,
      double timeOffset)
    {
      this.m_shift_pressed = false;
      this.SnapResult = null;
      if (this.m_meausre_command != null)
        this.AutoPanOnMouseReachViewBoundary(xView, modifiers, ref x, ref y);
      Point2D point = this.WindowToCameraSpace(xView, x, y);
      if (modifiers == KeyModifiers.ShiftKeyIsDown)
      {
        this.m_shift_pressed = true;
        if (this.m_meausre_command != null)
        {
          Takeoff2DMarkup renderMarkup = this.m_meausre_command.GetRenderMarkup();
          this.SnapAxis(renderMarkup, point, out this.m_current_pos, out this.m_current_is_x_axis);
          point = this.m_current_pos;
        }
      }
      else if (this.SnapTool.Snap(xView, modifiers, x, y, timeOffset))
      {
        this.SnapResult = this.SnapTool.GetSnapResult();
        point = this.SnapResult.SnapPoint;
      }
      // Without a command, the move still updates SnapResult, so Render can show the snap marker
      // before the first click.
      if (this.m_meausre_command == null)
        return false;
      this.m_meausre_command.SetCursorPos(point);
      return true;
    }

    public override bool KeyDown(
      View xView,
      KeyModifiers modifier,
      ushort key,
      double timeOffset)
    {
      if (this.m_meausre_command != null)
      {
        if (key != (ushort)System.Windows.Forms.Keys.Escape)
          return base.KeyDown(xView, modifier, key, timeOffset);
        // Escape cancels the active command with complete set to false instead of passing the key
        // on.
        this.m_meausre_command.EndCommand(false);
        this.OverlayDirty = true;
        return true;
      }
      // With no command, Escape is consumed as false without reaching the base handler.
      return key != (ushort)System.Windows.Forms.Keys.Escape && base.KeyDown(xView, modifier, key, timeOffset);
    }

    public override void Render(ITakeoffGraphics graphics)
    {
      if (this.m_meausre_command != null)
      {
        Takeoff2DMarkup renderMarkup = this.m_meausre_command.GetRenderMarkup();
        if (renderMarkup != null && graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
          renderMarkup.Draw(graphics, true, false);
        if (this.m_shift_pressed)
          this.DrawAxis(graphics, this.m_current_pos, this.m_current_is_x_axis);
      }
      else
      {
        RequestSelectedMeasureListEventArgs e = new RequestSelectedMeasureListEventArgs();
        TakeoffEvents.Instance.RaiseRequestSelectedMeasureListEvent(null, e);
        // Selected measures come from whichever listener fills the event args; if none responds,
        // the list stays null and nothing is drawn.
        if (e.SelectedMarkups != null)
        {
          foreach (MeasureMarkup selectedMarkup in e.SelectedMarkups)
          {
            if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
              selectedMarkup.Draw(graphics, false, false);
          }
        }
      }
      // The snap marker and zoom rectangle are drawn whether or not a command is active.
      if (this.SnapResult != null)
      {
        graphics.Color(Takeoff2DDrawOptions.instance.SnappingHighLightColor, 1.0);
        graphics.LineStipple(0, (ushort) 65535);
        graphics.LineWidth(1.0);
        this.DrawSnapPoint(graphics, this.SnapResult.SnapModelResult);
      }
      this.DrawZoomRectangle(graphics);
    }

    public override bool IsEnabled => true;

    public override void SwitchToPanZoomTool()
    {
      if (this.m_meausre_command == null)
        return;
      Takeoff2DMarkup renderMarkup = this.m_meausre_command.GetRenderMarkup();
      if (renderMarkup == null)
        return;
      // Clears the preview's cursor position so the in-progress measure no longer follows the
      // pointer while panning or zooming.
      renderMarkup.CursorPos = null;
    }

    public override void EndToolHandle(bool complete)
    {
      this.ClearSnapRelated();
      if (this.m_meausre_command == null)
        return;
      this.m_meausre_command.EndCommand(complete);
      Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Custom);
    }

    public override void RemoveCommand()
    {
      this.m_meausre_command = null;
      this.ClearSnapRelated();
    }

    private void DrawSnapPoint(
      ITakeoffGraphics graphics,
      Autodesk.Pelvotor.Api.Interop.TakeoffSnapModelResult pick_model_result)
    {
      Point3D point = pick_model_result.Point;
      UnitVector3D normalVector = pick_model_result.Normal;
      Point2D center = new Point2D(point.X, point.Y);
      // Marker sizes are multiplied by the camera-space size of one pixel so they keep a fixed
      // screen size at any zoom; for example, the point circle has a 6-pixel radius.
      double pixelSize = TakeoffGraphics.GetPixelSize(Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView);
      switch (pick_model_result.SnapModelType)
      {
        case Autodesk.Pelvotor.Api.Interop.SnapModelType.PointFromVertexOrLine:
        case Autodesk.Pelvotor.Api.Interop.SnapModelType.PointFromPoint:
          graphics.Circle(center, 6.0 * pixelSize, false);
          break;
        case Autodesk.Pelvotor.Api.Interop.SnapModelType.LineFromLine:
        case Autodesk.Pelvotor.Api.Interop.SnapModelType.LineFromSecondPoint:
          // A line snap is marked by a segment along the snap normal, extending LINE_IN_CIRCLE
          // pixels to each side of the snap point.
          Vector3D normalOffset = normalVector * (double) Takeoff2DToolHandle.LINE_IN_CIRCLE * pixelSize;
          Point3D from = point - normalOffset;
          Point3D to = point + normalOffset;
          graphics.Line(new Point2D(from.X, from.Y), new Point2D(to.X, to.Y));
          break;
        case Autodesk.Pelvotor.Api.Interop.SnapModelType.TriangleMark:
          Autodesk.Pelvotor.Api.Interop.TakeoffVectorPair offsetResult = new Autodesk.Pelvotor.Api.Interop.TakeoffVectorPair();
          Autodesk.Pelvotor.Api.Interop.Takeoff2DMarkupUtility.GetTwoOffsetForSnappingTriangle((LcOaViewer) Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.Viewer, pick_model_result, offsetResult);
          Vector3D offset1 = offsetResult.Offset1;
          Vector3D offset2 = offsetResult.Offset2;
          Point3D[] corners = new Point3D[5]
          {
            point + offset1,
            point + offset2,
            point - offset1,
            point - offset2,
            null
          };
          // Repeating the first corner closes the loop, so the four lines form a closed four-sided
          // outline around the point.
          corners[4] = corners[0];
          for (int index = 0; index < 4; ++index)
          {
            Point2D begin = new Point2D(corners[index].X, corners[index].Y);
            Point2D end = new Point2D(corners[index + 1].X, corners[index + 1].Y);
            graphics.Line(begin, end);
          }
          break;
        case Autodesk.Pelvotor.Api.Interop.SnapModelType.PointFromFace:
          // A face snap is drawn as four lines from the centre along the diagonals, each offset by
          // radius on both axes; other snap types draw nothing.
          double radius = Takeoff2DToolHandle.LINE_IN_CIRCLE * pixelSize;
          graphics.Line(center, new Point2D(center.X + radius, center.Y + radius));
          graphics.Line(center, new Point2D(center.X - radius, center.Y - radius));
          graphics.Line(center, new Point2D(center.X - radius, center.Y + radius));
          graphics.Line(center, new Point2D(center.X + radius, center.Y - radius));
          break;
        default:
          break;
      }
    }
  }
}
