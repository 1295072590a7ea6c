/*
 * Implements the 2D takeoff erase tool. A left click hit-tests the selected markup, then runs a
 * vertex or segment removal command. A click on empty space starts a box selection that MouseDrag
 * grows and MouseUp turns into a box removal. MouseMove refreshes the hover highlight and the
 * status-bar text without changing anything. The handlers share two pieces of state that Render
 * draws and that EndToolHandle and EndBoxSelection reset: m_highlight_points and m_box_selection.
 * After a measure removal, after Delete, after removing a segment of any markup type other than
 * rectangle or polyline, or when a box removal deletes the markup, the tool asks to switch to
 * Select.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
  public class EraseTooHandle : Takeoff2DToolHandle
  {
    /// <summary>
    /// Camera-space points drawn as highlighted vertices by Render; each mouse handler clears and
    /// refills it.
    /// </summary>
    private List<Point2D> m_highlight_points = new List<Point2D>();
    /// <summary>
    /// Box selection in progress, or null when none. It is created on a left press that misses the
    /// selected markup and dropped on mouse-up, Escape, EndToolHandle or a database change.
    /// </summary>
    private SelectToolHandle.BoxSelection m_box_selection;

    public EraseTooHandle(MarkupToolMode mode)
      : base(mode)
    {
    }

    public override Cursor GetCursor(View xView, KeyModifiers modifier) => (Cursor) 25;

    public override bool MouseDown(
      View xView,
      KeyModifiers modifiers,
      ushort button,
      int x,
      int y,
      double timeOffset)
    {
      switch (button)
      {
        case (ushort)MouseButtons.Left:
          if (modifiers.HasFlag(KeyModifiers.AltKeyIsDown))
            return true;
          Point2D point = WindowToCameraSpace(xView, x, y);
          // Hit-testing only looks at the markup manager's selected markup; with nothing hit, the
          // code falls through to start a box selection.
          TakeoffMarkupManager markupManager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
          HitTestResult hitTestResult = markupManager.HitTestSelected(point, HitType.None);
          m_highlight_points.Clear();
          if (hitTestResult != null)
          {
            // A hit on a measure markup goes to the segment command with HitType.None, whatever
            // part was hit, and then switches to Select.
            if (hitTestResult.Markup.Type == MarkupType.Measure)
            {
              RemoveSegmentCommand removeSegmentCommand = new RemoveSegmentCommand(this, markupManager);
              removeSegmentCommand.RemoveSegmentOnMarkup(hitTestResult.Markup, hitTestResult.Index, HitType.None);
              removeSegmentCommand.EndCommand(true);
              TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
              break;
            }
            if (hitTestResult.Type == HitType.Vertex)
            {
              // A vertex can be removed on its own only when the markup has points to spare: more
              // than 3 for polygons, polylines and rectangles, and more than 2 for lines. For
              // example, a 3-point polygon fails this test and takes the else branch.
              if (hitTestResult.Markup.Type == MarkupType.Polygon && hitTestResult.Markup.PointListSize > 3 || hitTestResult.Markup.Type == MarkupType.PolyLine && hitTestResult.Markup.PointListSize > 3 || hitTestResult.Markup.Type == MarkupType.Rectangle && hitTestResult.Markup.PointListSize > 3 || hitTestResult.Markup.Type == MarkupType.Line && hitTestResult.Markup.PointListSize > 2)
              {
                RemoveVertexCommand removeVertexCommand = new RemoveVertexCommand(this, markupManager);
                removeVertexCommand.RemoveVertexOnMarkup(hitTestResult.Markup, hitTestResult.Index, hitTestResult.Position);
                removeVertexCommand.EndCommand(true);
              }
              else
              {
                MarkupType type = hitTestResult.Markup.Type;
                RemoveSegmentCommand removeSegmentCommand = new RemoveSegmentCommand(this, markupManager);
                // Rectangles are removed as a face and the other types by the hit segment. This
                // matches the highlight MouseMove shows for the same hover.
                removeSegmentCommand.RemoveSegmentOnMarkup(hitTestResult.Markup, hitTestResult.Index, type == MarkupType.Rectangle ? HitType.Face : HitType.Segment);
                removeSegmentCommand.EndCommand(true);
                // A polyline stays in the erase tool after this removal; the other types switch to
                // Select.
                if (type != MarkupType.PolyLine)
                  TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
              }
              break;
            }
            if (hitTestResult.Type == HitType.Segment || hitTestResult.Type == HitType.Face)
            {
              MarkupType type = hitTestResult.Markup.Type;
              RemoveSegmentCommand removeSegmentCommand = new RemoveSegmentCommand(this, markupManager);
              removeSegmentCommand.RemoveSegmentOnMarkup(hitTestResult.Markup, hitTestResult.Index, HitType.None);
              removeSegmentCommand.EndCommand(true);
              // Rectangles and polylines keep the erase tool active after a segment or face
              // removal; the other types fall through to the Select switch.
              if (type == MarkupType.Rectangle || type == MarkupType.PolyLine)
                break;
              TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
              break;
            }
            // Hits of any other type remove nothing, but the overlay is still marked dirty below.
            break;
          }
          // The box is anchored at the press point in camera space; MouseDrag sets its second
          // corner and MouseUp commits it.
          m_box_selection = new SelectToolHandle.BoxSelection(point);
          break;
        // A right-button press is consumed and does nothing.
        case (ushort)MouseButtons.Right:
          return true;
        default:
          return false;
      }
      this.OverlayDirty = true;
      return true;
    }

    public override bool MouseUp(
      View xView,
      KeyModifiers modifiers,
      ushort button,
      int x,
      int y,
      double timeOffset)
    {
      if (button != (ushort)MouseButtons.Left)
        return false;
      // This runs on every left release. If the press hit a markup, m_box_selection is null and
      // EndBoxSelection only clears the state.
      this.EndBoxSelection(true);
      this.OverlayDirty = true;
      return true;
    }

    public override bool MouseMove(
      View xView,
      KeyModifiers modifiers,
      int x,
      int y,
      double timeOffset)
    {
      Point2D point = this.WindowToCameraSpace(xView, x, y);
      TakeoffMarkupManager markupManager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
      HitTestResult hitTestResult = markupManager.HitTestSelected(point, HitType.None);
      m_highlight_points.Clear();
      // This is the default status text, kept when the hit test finds nothing.
      string status = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status");
      if (hitTestResult != null)
      {
        if (hitTestResult.Type == HitType.Vertex)
        {
          if (hitTestResult.Markup.Type == MarkupType.Polygon && hitTestResult.Markup.PointListSize > 3 || hitTestResult.Markup.Type == MarkupType.PolyLine && hitTestResult.Markup.PointListSize > 3 || hitTestResult.Markup.Type == MarkupType.Rectangle && hitTestResult.Markup.PointListSize > 3 || hitTestResult.Markup.Type == MarkupType.Line && hitTestResult.Markup.PointListSize > 2)
          {
            m_highlight_points.Add(hitTestResult.Position);
          }
          else
          {
            // Rewrites the hit type so HighlightSegment takes the same branch MouseDown would
            // remove. A rectangle becomes Face and highlights all its points; the other types
            // become Segment.
            hitTestResult.Type = hitTestResult.Markup.Type != MarkupType.Rectangle ? HitType.Segment : HitType.Face;
            this.HighlightSegment(hitTestResult);
          }
          status = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status_Hover_Vertex");
        }
        else if (hitTestResult.Type == HitType.Segment || hitTestResult.Type == HitType.Face)
        {
          this.HighlightSegment(hitTestResult);
          // Rectangles get the edge status key, and every other markup type gets the geometry key.
          status = hitTestResult.Markup.Type != MarkupType.Rectangle ? Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status_Hover_Geometry") : Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status_Hover_Edge");
        }
      }
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(status));
      this.OverlayDirty = true;
      return true;
    }

    public override bool MouseDrag(
      View xView,
      KeyModifiers modifiers,
      int x,
      int y,
      double timeOffset)
    {
      m_highlight_points.Clear();
      // Without an active box, a drag only clears the highlight.
      if (m_box_selection != null)
      {
        Point2D end = this.WindowToCameraSpace(xView, x, y);
        this.m_box_selection.SetSecondPoint(end);
        if (this.m_box_selection.Available)
        {
          BoundingBox2D selectionBoundingBox = this.m_box_selection.GetSelectionBoundingBox();
          TakeoffMarkupManager markupManager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
          Takeoff2DMarkup selectedMarkup = markupManager.SelectedMarkup;
          // Box highlighting is limited to a selected rectangle, polygon or line; other selected
          // types show no preview while dragging.
          if (selectedMarkup != null && selectedMarkup.Type != MarkupType.Measure && (selectedMarkup.Type == MarkupType.Rectangle || selectedMarkup.Type == MarkupType.Polygon || selectedMarkup.Type == MarkupType.Line))
            this.HighlightBoxSelection(selectedMarkup, selectionBoundingBox);
        }
      }
      this.OverlayDirty = true;
      return true;
    }

    public override bool MouseLeave(View xView, double timeOffset)
    {
      this.m_highlight_points.Clear();
      this.OverlayDirty = true;
      return base.MouseLeave(xView, timeOffset);
    }

    public override bool KeyDown(
      View xView,
      KeyModifiers modifier,
      ushort key,
      double timeOffset)
    {
      // Delete removes the selection and returns to the Select tool.
      if ((ushort)System.Windows.Forms.Keys.Delete == key)
      {
        new DeleteSelectCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager).EndCommand(true);
        TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
        this.OverlayDirty = true;
        return true;
      }
      // Escape cancels only a box that exists and is Available; every other key, or Escape with no
      // usable box, goes to the base handler.
      if (m_box_selection == null || !m_box_selection.Available || key != (ushort)System.Windows.Forms.Keys.Escape)
        return base.KeyDown(xView, modifier, key, timeOffset);
      this.m_box_selection = null;
      m_highlight_points.Clear();
      this.OverlayDirty = true;
      return true;
    }

    public override void Render(ITakeoffGraphics graphics)
    {
      // The highlight points and the box are drawn on opposite render levels: the points on every
      // level except HighlightVertex, and the box only on HighlightVertex.
      if (m_highlight_points.Count > 0 && graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
      {
        graphics.Color(Takeoff2DDrawOptions.instance.HighlightColor, 1.0);
        graphics.LineStipple(0, (ushort) 65535);
        this.DrawVertices(graphics, m_highlight_points, true);
      }
      if (this.m_box_selection != null && graphics.RenderLevel == OverlayRenderLevel.HighlightVertex)
        this.m_box_selection.Render(graphics);
      base.Render(graphics);
    }

    public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(
      Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
    {
      // The database changed under the tool, so the box and highlight are dropped. A MouseMove is
      // then replayed at the current cursor so the highlight and status match the new geometry.
      this.EndToolHandle(false);
      int x = 0;
      int y = 0;
      View activeView = Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView;
      ((Autodesk.Pelvotor.Api.Interop.LcOpKernelViewer) activeView.Viewer).GetCursorPos(ref x, ref y);
      this.MouseMove(activeView, KeyModifiers.None, x, y, 0.0);
    }

    public override void EndToolHandle(bool complete)
    {
      m_highlight_points.Clear();
      this.m_box_selection = null;
    }

    protected override bool ForceRefreshMouseStatus(View xView)
    {
      int x = 0;
      int y = 0;
      ((Autodesk.Pelvotor.Api.Interop.LcOpKernelViewer) xView.Viewer).GetCursorPos(ref x, ref y);
      // Replays whichever handler matches the current state: a drag while a box exists, otherwise
      // a plain move.
      if (m_box_selection != null)
        this.MouseDrag(xView, KeyModifiers.None, x, y, 0.0);
      else
        this.MouseMove(xView, KeyModifiers.None, x, y, 0.0);
      xView.RequestDelayedRedraw(ViewRedrawRequests.Custom);
      return true;
    }

    private void EndBoxSelection(bool complete)
    {
      if (complete)
      {
        TakeoffMarkupManager markupManager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
        // Nothing is removed unless the box is Available and a markup is selected; the state is
        // still reset below either way.
        if (this.m_box_selection != null && this.m_box_selection.Available && markupManager.SelectedMarkup != null)
        {
          BoundingBox2D selectionBoundingBox = this.m_box_selection.GetSelectionBoundingBox();
          Takeoff2DMarkup selectedMarkup = markupManager.SelectedMarkup;
          RemoveBoxSelectionCommand removeBoxSelectionCommand = new RemoveBoxSelectionCommand(this, markupManager);
          removeBoxSelectionCommand.RemoveBoxSelectionOnMarkup(selectedMarkup, selectionBoundingBox);
          // The deleted flag is read before EndCommand, and the Select switch is raised only after
          // the command has ended.
          bool markupDeleted = removeBoxSelectionCommand.MarkupDeleted;
          removeBoxSelectionCommand.EndCommand(true);
          if (markupDeleted)
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
        }
      }
      this.m_box_selection = null;
      m_highlight_points.Clear();
    }

    private void HighlightSegment(HitTestResult res)
    {
      Takeoff2DMarkup markup = res.Markup;
      switch (res.Markup.Type)
      {
        case MarkupType.Line:
        case MarkupType.PolyLine:
          this.m_highlight_points.AddRange(markup.PointList);
          break;
        case MarkupType.Rectangle:
          if (res.Type == HitType.Segment)
          {
            // For a rectangle segment, Index is read as the edge's end, one past its start, with
            // wraparound. For example, on a 4-point rectangle, Index 4 gives index1 = 3 and index2
            // = 4, which wraps to 0, so the closing edge from point 3 to point 0 is highlighted.
            int index1 = res.Index - 1;
            int index2 = index1 + 1;
            if (index2 == markup.PointList.Count)
              index2 = 0;
            this.m_highlight_points.Add(markup.PointList[index1]);
            this.m_highlight_points.Add(markup.PointList[index2]);
            break;
          }
          // A rectangle hit of neither Segment nor Face adds no points.
          if (res.Type != HitType.Face)
            break;
          this.m_highlight_points.AddRange(markup.PointList);
          break;
        case MarkupType.Polygon:
          this.m_highlight_points.AddRange(markup.PointList);
          // A polygon's highlight also includes the outlines of all its backouts.
          TakeoffPolygonMarkup polygonMarkup = markup as TakeoffPolygonMarkup;
          foreach (TakeoffPolygonBackoutMarkup backout in polygonMarkup.Backouts)
            this.m_highlight_points.AddRange(backout.PointList);
          break;
      }
    }

    private void HighlightBoxSelection(Takeoff2DMarkup markup, BoundingBox2D box)
    {
      // Shows what a box removal would do. If enough vertices remain for the markup to survive,
      // only the vertices inside the box are lit; otherwise the whole markup is lit, with a
      // polygon's backouts.
      List<int> verticesInBox = RemoveBoxSelectionCommand.VerticesInBox(markup, box);
      bool backoutsShown = false;
      if (RemoveBoxSelectionCommand.isMarkupStillExist(markup, verticesInBox.Count))
      {
        foreach (int vertex_index in verticesInBox)
          this.m_highlight_points.Add(markup.GetPoint(vertex_index));
      }
      else
      {
        this.m_highlight_points.AddRange(markup.PointList);
        if (markup.Type == MarkupType.Polygon)
        {
          TakeoffPolygonMarkup polygonMarkup = markup as TakeoffPolygonMarkup;
          foreach (TakeoffPolygonBackoutMarkup backout in polygonMarkup.Backouts)
            this.m_highlight_points.AddRange(backout.PointList);
          backoutsShown = true;
        }
      }
      // A polygon whose backouts were not already lit as part of a full deletion has each backout
      // checked against the box recursively, through this same method.
      if (markup.Type != MarkupType.Polygon || backoutsShown)
        return;
      TakeoffPolygonMarkup polygon = markup as TakeoffPolygonMarkup;
      foreach (TakeoffPolygonBackoutMarkup backout in polygon.Backouts)
        this.HighlightBoxSelection(backout, box);
    }
  }
}
