/*
 * Represents a backout polygon that can be tied to an owning polygon markup through Markup. While
 * attached, its selection and visibility follow the owner, and it draws only its perimeter and
 * vertices while the owner is selected. It never reports a hit while attached. While unattached,
 * it counts as visible and selected, and HitTest checks the point against its closed outline.
 */
using System ;
using System.Collections.Generic ;
using System.Linq ;

using Autodesk.Pelvotor.Api ;
using Autodesk.Pelvotor.Api.DocumentParts ;
using Autodesk.Pelvotor.Api.Interop ;
using Autodesk.Pelvotor.Api.Takeoff ;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
  public class TakeoffPolygonBackoutMarkup : TakeoffPolygonMarkup {
    public TakeoffPolygonBackoutMarkup( long id )
      : base( id ) {
      this.Type = MarkupType.PolygonBackout ;
      Markup = null ;
    }

    /// <summary>
    /// Owning polygon for this backout. A null value changes the results of Selected, Visible and
    /// HitTest.
    /// </summary>
    public TakeoffPolygonMarkup Markup {
      get ;
      set ;
    }

    /// <summary>
    /// Besides its own point mask, also clears the owner's tessellation mask whenever one is
    /// attached.
    /// </summary>
    protected override void OnPointChanged() {
      ClearPointMask() ;
      if ( Markup != null ) {
        Markup.ClearTessellationMask() ;
      }
    }

    public override bool Selected {
      get {
        // With no owner the backout counts as selected; otherwise it copies the owner. The empty
        // setter discards assignments, so selection changes only through the owner.
        if ( Markup == null ) {
          return true ;
        } else {
          if ( Markup.Selected ) {
            return true ;
          } else {
            return false ;
          }
        }
      }
      set {
      }
    }

    public override bool Visible {
      get {
        // Visibility follows the same rule: true with no owner, otherwise the owner's value, and
        // assignments are ignored.
        if ( Markup == null ) {
          return true ;
        } else {
          return Markup.Visible ;
        }
      }
      set {
      }
    }

    public override bool DotedLine {
      get {
        return true ;
      }
    }

    public override void Draw( ITakeoffGraphics graphics, bool editing, bool previewing ) {
      if ( !Visible ) {
        return ;
      }

      int size = PointListSize ;
      // Draws only the perimeter and vertices, and only while selected, which means the owner is
      // selected or there is no owner.
      if ( Selected ) {
        DrawPerimeter( graphics, editing, previewing ) ;
        DrawVertices( graphics, editing, previewing ) ;
      }
    }

    /// <summary>
    /// DrawLine, DrawArea and DrawVertex all return false for this type.
    /// </summary>
    protected override bool DrawLine( ITakeoffGraphics graphics, bool previewing ) {
      return false ;
    }

    protected override bool DrawArea( ITakeoffGraphics graphics, bool previewing ) {
      return false ;
    }

    protected override bool DrawVertex( ITakeoffGraphics graphics, bool previewing ) {
      return false ;
    }

    /// <summary>
    /// Only an unattached, visible backout is tested. It needs at least one point, because
    /// GetPoint(0) and PointList[0] are read.
    /// </summary>
    public override HitTestResult HitTest( Point2D point, HitType type ) {
      if ( Markup != null ) {
        return null ;
      }

      if ( !Visible ) {
        return null ;
      }

      BoundingBox2D bound = new BoundingBox2D( GetPoint( 0 ) ) ;
      foreach ( Point2D pt in PointList ) {
        bound.Add( pt ) ;
      }

      // A point outside the bounding box grown by the tolerance cannot touch the outline, so it is
      // rejected before the polyline test.
      if ( !bound.Contains( point, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize ) ) {
        return null ;
      }
      List<Point2D> ptlist = new List<Point2D>() ;
      ptlist.AddRange( PointList ) ;
      // Repeating the first point closes the outline, so the edge back to the start is tested too.
      ptlist.Add( PointList[0] ) ;

      HitTestResult res = Takeoff2DAlg.PointOnPolyline( point, ptlist, Takeoff2DDrawOptions.instance.MaxTolerancePixelSize ) ;

      if ( res != null ) {
        res.Markup = this ;
        // The appended copy of point 0 can be reported as a vertex of its own. With four points,
        // ptlist has five entries, and index 4 is mapped back to 0.
        if ( res.Type == HitType.Vertex && res.Index == ptlist.Count - 1 ) {
          res.Index = 0 ;
        }
        return res ;
      }
      return null ;
    }
  }
}
