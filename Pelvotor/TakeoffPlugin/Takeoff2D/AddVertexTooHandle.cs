/*
 * Inserts a vertex into a selected markup's segment where the user left-clicks, and previews that
 * spot while the mouse hovers. MouseMove hit-tests the selected markups and stores the segment
 * position under the cursor; Render draws it as a highlighted vertex. MouseDown runs the same hit
 * test and commits an AddVertexCommand, while leaving the view or ending the handle clears the
 * preview. Delete removes the selection and asks for a switch to the Select tool. After a database
 * change, the handle clears its preview and replays a mouse move at the current cursor.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Linq;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Keys = System.Windows.Forms.Keys;


namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
public class AddVertexTooHandle : Takeoff2DToolHandle {

    public AddVertexTooHandle( MarkupToolMode mode )
      : base( mode ) {
    }

    /// <summary>
    /// Position on a selected segment under the cursor, or null when there is none; Render draws a
    /// preview only while it is set.
    /// </summary>
    Point2D m_last_vertex_pos;

    public override Cursor GetCursor( View view, KeyModifiers modifier ) {
      return Cursor.Cross;
    }

    public override bool MouseDown( View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset ) {
      if ( button == 1 ) {
        // A Ctrl+left click is reported as handled but adds no vertex.
        if ( modifiers.HasFlag( KeyModifiers.ControlKeyIsDown ) )
          return true;
        Point2D screen_pnt = this.WindowToCameraSpace( view, x, y );
        TakeoffMarkupManager mm = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
        HitTestResult hittest_result = mm.HitTestSelected( screen_pnt, HitType.None );
        // Cleared before the edit so the preview is not drawn at the old spot; the next MouseMove
        // sets it again.
        m_last_vertex_pos = null;
        if ( hittest_result != null && hittest_result.Type == HitType.Segment ) {
          AddVertexCommand cmd = new AddVertexCommand( this, mm );
          cmd.AddVertexOnMarkup( hittest_result.Markup, hittest_result.Index, hittest_result.Position );
          cmd.EndCommand(true);
          OverlayDirty = true;
        }
        return true;
      }
      // Button 3 is reported as handled with no action, and any other button reports false.
      if ( button == 3 ) {
        return true;
      } else {
        return false;
      }
    }

    public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset) {
      Point2D screen_pnt = this.WindowToCameraSpace(view, x, y);

      TakeoffMarkupManager mm = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;
      HitTestResult hittest_result = mm.HitTestSelected(screen_pnt, HitType.None);
      if (hittest_result != null && hittest_result.Type == HitType.Segment) {
        m_last_vertex_pos = hittest_result.Position;
      } else {
        m_last_vertex_pos = null;
      }
      OverlayDirty = true;
      // Reports false even after updating the preview, so the move is not claimed as handled.
      return false;
    }

    public override bool MouseLeave(View view, double timeOffset) {
      m_last_vertex_pos = null;
      OverlayDirty = true;
      return base.MouseLeave(view, timeOffset);
    }

    public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset) {
      switch ((Keys)key) {
        case Keys.Delete:
          DeleteSelectCommand dsc = new DeleteSelectCommand(this, TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
          dsc.EndCommand(true);
          // After a delete, the handle requests the Select tool with the AutomaticLogic reason.
          TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
          OverlayDirty = true;
          return true;

        default:
          break;
      }

      return base.KeyDown(view, modifier, key, timeOffset);
    }

    public override void Render( ITakeoffGraphics graphics ) {

      if ( m_last_vertex_pos != null ) {
        graphics.Color( Takeoff2DDrawOptions.instance.SnappingHighLightColor, 1 );
        // 0xFFFF turns on every bit of the stipple pattern, giving a solid line for the preview.
        graphics.LineStipple( 0, 0xFFFF );
        DrawVertices( graphics, m_last_vertex_pos, true );
      }

      base.Render( graphics );
    }

    public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent( Takeoff2DMarkupRecieveDatabaseChangeEventArgs args ) {
      // Here this only clears the stale preview.
      EndToolHandle(false);

      int x = 0;
      int y = 0;
      View cur_view = Application.MainDocument.ActiveView;
      // Reads the live cursor position so the hit test is redone against the changed markups
      // without waiting for real mouse movement.
      cur_view.Viewer.GetCursorPos(ref x, ref y);
      MouseMove(cur_view, KeyModifiers.None, x, y, 0);
    }

    /// <summary>
    /// Clears the preview and nothing else, whatever the value of complete.
    /// </summary>
    public override void EndToolHandle(bool complete)
    {
      m_last_vertex_pos = null;
    }
}
}
