using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    /// <summary>
    /// An interface encapsulating primitive graphic operations in 2D.
    /// </summary>
    public interface ITakeoffGraphics
    {
        /// <summary>
        /// View of graphic is drawing on.
        /// </summary>
        Autodesk.Pelvotor.Api.View View { get; }

        /// <summary>
        /// Make sure Begin graphics operation, such as Autodesk::Pelvotor::Api::Interop::LcOvGraphicsInterface::beginTransparent, Autodesk::Pelvotor::Api::Interop::LcOvGraphicsInterface::beginLegacy, Autodesk::Pelvotor::Api::Interop::LcOvGraphicsInterface::beginDynamic.
        /// </summary>
        void BeginGL();

        /// <summary>
        /// Make sure End graphics operation, such as Autodesk::Pelvotor::Api::Interop::LcOvGraphicsInterface::end.
        /// </summary>
        void EndGL();

        /// <summary>
        /// View window height.
        /// </summary>
        int WindowHeight { get; }

        /// <summary>
        /// View window width.
        /// </summary>
        int WindowWidth { get; }

        /// <summary>
        /// Convert from window space to camera space with specified point.
        /// </summary>
        /// <param name="p">One point in window space</param>
        /// <returns>Transferred point from view.Resolution based coordinate to single unit based coordinate, where origin of coordinate is bottom left.</returns>
        Autodesk.Pelvotor.Api.Point2D WindowToCameraSpace(Autodesk.Pelvotor.Api.Point2D p);

        /// <summary>
        /// Represent the pixel size pelvotor used compared to screen, can be used for line width size and other circle or sphere radius or other size related situation.
        /// </summary>
        double PixelSize { get; }
        
        /// <summary>
        /// RenderLevel.
        /// </summary>
        OverlayRenderLevel RenderLevel { get; }

        /// <summary>
        /// Indicates whether current render level is highlight, avoid manual level match.
        /// </summary>
        bool IsHighlightLevel { get; }

        /// <summary>
        /// Draws a two-dimensional point (vertex).
        /// </summary>
        /// <param name="centre_point">The centre point of the vertex in 2D camera space coordinates.</param>
        /// <param name="filled">Whether the vertex should be drawn as a filled circle or not.</param>
        void DrawVertex(Autodesk.Pelvotor.Api.Point2D centre_point, bool filled);

        /// <summary>
        /// Establishes a polygon that may have cut-outs and complex boundaries.
        /// </summary>
        /// <param name="vertex_properties">Specifies the vertex properties to be applied.</param>
        void BeginComplexPolygon(Autodesk.Pelvotor.Api.VertexProperties vertex_properties);

        /// <summary>
        /// Begins a new contour for a complex polygon.
        /// </summary>
        /// <remarks>
        /// This function must be called after beginComplexPolygon.
        /// </remarks>
        void BeginComplexPolygonContour();

        /// <summary>
        /// Apply model transform matrix to OpenGL matrix stack.
        /// </summary>
        void BeginModelContext();

        /// <summary>
        /// Begins the drawing of a polygon.
        /// </summary>
        /// <param name="vertex_properties">Specifies the vertex properties to be applied.</param>
        void BeginPolygon(Autodesk.Pelvotor.Api.VertexProperties vertex_properties);

        /// <summary>
        /// Apply User 2D transform matrix to OpenGL matrix.
        /// </summary>
        void BeginUserContext();

        /// <summary>
        /// Apply Resolution transform matrix to OpenGL matrix, thus the following 2D coordinate used is single unit based, and left bottom is coordinate origin.
        /// </summary>
        void BeginWindowContext();

        /// <summary>
        /// Loads and displays the image already defined by the HPS::ControlAPI::DefineBitmap method.
        /// </summary>
        /// <param name="index">Unique identifier of the bitmap.</param>
        /// <param name="origin">Specifies the position in image space where the bitmap origin should be drawn.</param>
        /// <param name="alpha">Determines the transparency of the bitmap. This value can be between 0 (fully transparent) and 1 (fully opaque). </param>
        void Bitmap(int index, Api.Point2D origin, double alpha);

        /// <summary>
        /// Loads and displays the image already defined by the HPS::ControlAPI::DefineBitmap method.
        /// </summary>
        /// <param name="index">Unique identifier of the bitmap.</param>
        /// <param name="origin">Specifies the position in image space where the bitmap origin should be drawn.</param>
        /// <param name="width">The width of the bitmap, may be different from bitmap image data.</param>
        /// <param name="height">The height of the bitmap, may be different from bitmap image data.</param>
        /// <param name="alpha">Determines the transparency of the bitmap. This value can be between 0 (fully transparent) and 1 (fully opaque). </param>
        void Bitmap(int index, Api.Point2D origin, uint width, uint height, double alpha);

        /// <summary>
        /// Draws a circle or point around a model coordinate.
        /// </summary>
        /// <param name="radius">Defines the circle radius. This value must be zero or positive.</param>
        /// <param name="filled">Determines whether the centre point of a filled circle should be drawn.</param>
        void Circle(Api.Point2D centre, double radius, bool filled);

        /// <summary>
        /// Specifies the color to be used subsequent to this method call.
        /// </summary>
        /// <param name="colorValue">Specifies the color to use.</param>
        /// <param name="alphaValue">Specifies the transparency level, in the range of 0.0 (fully transparency) to 1.0 (selected color applied directly).</param>
        void Color(Api.Color colorValue, double alphaValue = 1.0);

        /// <summary>
        /// Draw the complex polygon.
        /// </summary>
        /// <remarks>
        /// Pairs with beginComplexPolygon.
        /// </remarks>
        void EndComplexPolygon();

        /// <param name="rule">One of four kinds of rule.</param>
        void SetPolygonTessWindingRule(Api.TessellationWindingRule rule);

        /// <summary>
        /// Returns polygon tessellate winding rule.
        /// </summary>
        /// <returns>Current winding rule.</returns>
        Api.TessellationWindingRule GetPolygonTessWindingRule();

        /// <summary>
        /// Endes the definition of the current complex polygon contour.
        /// </summary>
        /// <remarks>
        /// This method is invoked to complete a contour definition. After this method is called, the HPS::GLGraphicsInterface::BeginComplexPolygonContour method can be used to define a new contour for the same polygon or another polygon can be started by using the HPS::GLGraphicsInterface::BeginComplexPolygon method. 
        /// </remarks>
        void EndComplexPolygonContour();

        /// <summary>
        /// Revert the OpenGL matrix used by user.
        /// </summary>
        void EndModelContext();

        /// <summary>
        /// Completes the polygon drawing.
        /// </summary>	
        void EndPolygon();

        /// <summary>
        /// Revert OpenGL matrix used by user.
        /// </summary>
        void EndUserContext();

        /// <summary>
        /// Revert OpenGL matrix used by user.
        /// </summary>
        void EndWindowContext();

        /// <summary>
        /// Draws a straight line between the two specified points.
        /// </summary>
        /// <param name="point1">Specifies the first point.</param>
        /// <param name="point2">Specifies the second point.</param>
        void Line(Api.Point2D point1, Api.Point2D point2);

        /// <summary>
        /// Draws a set of dashed lines where pairs of adjacent points represent line segments.
        /// </summary>
        /// <param name="factor">
        /// specifies a multiplier that determines how many pixels are used to represent a single dot of the dashed line pattern.
        /// The magnitude of the factor must be between 1 and 256.
        /// A positive value specifies the factor for the subsequent lines.
        /// A negative value specifies the absolute value as the factor for all the subsequent lines.
        /// </param>
        /// <param name="pattern">Specifies a 16 bit stipple.</param>
        void LineStipple(int factor, ushort pattern);

        /// <summary>
        /// Specifies line width for subsequent lines, arc, polyline, polygon, points etc..
        /// </summary>
        /// <param name="width">the width consider current transform. Param width must be positive.</param>
        void LineWidth(double width);

        /// <summary>
        /// Specifies line width for subsequent lines, arc, polyline, polygon, points etc., the line width can be used as lines in our JT MarkupView.
        /// </summary>
        /// <param name="width">the width in camera space.</param>
        void WorldLineWidth(double width);

        /// <summary>
        /// Specifies line width for subsequent lines, arc, polyline, polygon, points etc., the line width can be used as lines in our JT MarkupView.
        /// </summary>
        /// <param name="width">the width in camera space.</param>
        /// <param name="window_width">what the <paramref name="width"/> scaled in window space.</param>
        void WorldLineWidth(double width, ref double window_width);

        /// <summary>
        /// Draws a Multi-sided polygon.
        /// </summary>
        /// <remarks>Concave polygons are drawn wrong.</remarks>
        /// <param name="closed">
        /// Indicates whether the first HPS::Point of the data set should be repeated as the last HPS::Point to produce a closed polygon.
        /// Set to true to automatically repeat the first point as the last to close the form of the shape of the polyline.
        /// </param>
        void Polyline(IReadOnlyList<Api.Point2D> points, bool closed = false);

        /// <summary>
        /// Draws a Multi-sided polygon.
        /// </summary>
        /// <remarks>Concave polygons are drawn wrong.</remarks>
        /// <param name="closed">
        /// Indicates whether the first HPS::Point of the data set should be repeated as the last HPS::Point to produce a closed polygon.
        /// Set to true to automatically repeat the first point as the last to close the form of the shape of the polyline.
        /// </param>
        void PolylineWithRound(IReadOnlyList<Api.Point2D> points, bool closed);

        /// <summary>
        /// Draws a filled wire polygon.
        /// </summary>
        void Polygon(IReadOnlyList<Api.Point2D> points);

        /// <summary>
        /// Draws a pixel at the specified model coordinate.
        /// </summary>
        /// <param name="point">model coordinate.</param>
        void Point(Api.Point2D point);

        /// <summary>
        /// Draws a rectangle using the specified height and width (defined in camera space coordinates) from the bottom-left coordinate.
        /// </summary>
        /// <param name="bottomLeft">the bottom left corner of a specified rectangle.</param>
        /// <param name="topRight">the upper right corner of a specified rectangle.</param>
        /// <param name="filled">rendering filled rectangle or not.</param>
        void Rectangle(Api.Point2D bottomLeft, Api.Point2D topRight, bool filled = false);

        /// <summary>
        /// Draws a rectangle using the specified height and width (defined in camera space coordinates) from the bottom-left coordinate.
        /// </summary>
        /// <param name="bottomLeft">the bottom left corner of a specified rectangle.</param>
        /// <param name="topRight">the upper right corner of a specified rectangle.</param>
        /// <param name="filled">rendering filled rectangle or not.</param>
        /// <param name="corner_radius">Rounded corner size, if param is zero, rectangle has 90 degree angle.</param>
        void Rectangle(Api.Point2D bottomLeft, Api.Point2D topRight, bool filled, double corner_radius);

        /// <summary>
        /// Assigns a texture coordinate to a subsequently specified vertex.
        /// </summary>
        /// <param name="tex_coord">the texture coordinate range between [0,1].</param>
        void TextureCoord(Api.Point2D tex_coord);

        /// <summary>
        /// Draws a triangle using the three given points (defined in camera space coordinates).
        /// </summary>
        /// <param name="filled">Determines whether the triangle is drawn as a filled or an unfilled triangle.</param>
        void Triangle(Api.Point2D point1, Api.Point2D point2, Api.Point2D point3, bool filled);

        /// <summary>
        /// Specifies a vertex in model space coordinates.
        /// </summary>
        /// <param name="coord">the position of point.</param>
        void Vertex(Api.Point2D coord);

        /// <summary>
        /// Specifies a vertex in camera space coordinates.
        /// </summary>
        /// <param name="coord">the position of point.</param>
        void Vertex(Api.Point3D coord);

        /// <summary>
        /// Call it before BeginPolygon().
        /// </summary>
        void SetTexture(int image_id);
    }

    /// <summary>
    /// Indicates what kind of shape on the layer being manipulated.
    /// </summary>
    [Flags]
    public enum HitType
    {
        /// <summary>
        /// No shape was selected.
        /// </summary>
        None = 0x00000000,
        /// <summary>
        /// The control point of shape was picked, To achieved elastic static by specifying matrix transform.
        /// locator_matrix  * new_control_point_position = customized matrix * control_point_position
        /// </summary>
        Vertex = 0x00000001,
        /// <summary>
        /// A segment following shape born was seleced.
        /// </summary>
        Segment = 0x00000002,
        /// <summary>
        /// A connected surface on top of shape was picked.
        /// </summary>
        Face = 0x00000004,
        /// <summary>
        /// The union of options above.
        /// </summary>
        eAll = Vertex | Segment | Face,
    }

    /// <summary>
    /// Indicates what state the layer is waiting for when mouse is moving.
    /// </summary>
    public enum MarkupToolMode
    {
        /// <summary>
        /// No mode was set.
        /// </summary>
        None,

        /// <summary>
        /// Select mode is activated and selection logic is executing.
        /// </summary>
        Select,

        /// <summary>
        /// Pelvotor render backend rubber band mouse move from start and draw a line segment.
        /// </summary>
        PolyLine,

        /// <summary>
        /// Pelvotor render backend rubber band mouse move from start, change its aspect ratio and center position to always adapt to mouse move, every time click replace first point. Finally draw a rectangle.
        /// </summary>
        RectPolyLine,

        /// <summary>
        /// Pelvotor render backend rubber band mouse move from start and draw a line segment.
        /// </summary>
        Polygon,

        /// <summary>
        /// Pelvotor render backend rubber band mouse move from start, change its aspect ratio and center position to always adapt to mouse move, every time click replace first point. Finally draw an ellipse.
        /// </summary>
        RectPolygon,

        /// <summary>
        /// Pelvotor render backend rubber band mouse move from end and draw a line segment.
        /// </summary>
        PolygonBackout,

        /// <summary>
        /// Pelvotor render backend rubber band mouse move from start, change its aspect ratio and center position to always adapt to mouse move, every time click replace first point. Finally draw an ellipse.
        /// </summary>
        RectPolygonBackout,

        /// <summary>
        /// Count is 8, the number of members above it. Members below continue from 9, so adding a
        /// member above Count shifts every later value and makes Count cover only the upper block.
        /// </summary>
        Count,

        /// <summary>
        /// pick the segment of tessellation, then add dragging red circle around the picked circle, draggin circle changes with clicking, finnally clear the added part while entering a new part.
        /// </summary>
        AddVertex,

        /// <summary>
        /// Erase is 10. Like the members after it, it lies above Count.
        /// </summary>
        Erase,

        Measure,

        QuickPick,

        Bucket,

        /// <summary>
        /// AutoPoly is 14, the highest value.
        /// </summary>
        AutoPoly,
    }

    /// <summary>
    /// When users drawing polygon, snap will use this as a reference about where to snap. 
    /// </summary>
    public enum ModelAndVertexSnapType
    {
        /// <summary>
        /// None is 0, the default for an unset snap type.
        /// </summary>
        None,

        /// <summary>
        /// Snap to model face.
        /// </summary>
        Model,

        /// <summary>
        /// Snap to model vertices.
        /// </summary>
        Vertex,
    }

    /// <summary>
    /// Indicates which button mouse triggered.
    /// </summary>
    public enum MouseButtons
    {
        /// <summary>
        /// Not any button triggered.
        /// </summary>
        None = 0,

        /// <summary>
        /// Left button of mouse triggered.
        /// </summary>
        Left,

        /// <summary>
        /// Middle button of mouse triggered.
        /// </summary>
        Middle,

        /// <summary>
        /// Right button of mouse triggered.
        /// </summary>
        Right,
    }

    /// <summary>
    /// Indicates where pan direction is.
    /// </summary>
    public enum PanDirection
    {
        /// <summary>
        /// Overlay objects in middle tool, pan to up.
        /// </summary>
        Up,

        /// <summary>
        /// Overlay objects in middle tool, pan to down.
        /// </summary>
        Down,

        /// <summary>
        /// Overlay objects in middle tool, pan to left.
        /// </summary>
        Left,

        /// <summary>
        /// Overlay objects in middle tool, pan to right.
        /// </summary>
        Right,
    };

    /// <summary>
    /// The render level of transparent plugin.
    /// </summary>
    [Flags]
    public enum OverlayRenderLevel
    {
        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eNormal, which draw objects as it is seen in Pelvotor without highlight in any way.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eHighlight|eHighlightFace, which draw highlighted face as it is done in Studio.
        /// </summary>
        HighlightFace = 0x00000001,

        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eHighlight|eHighlightSegment, which draw highlighted segment as it is done in Studio.
        /// </summary>
        HighlightSegment = 0x00000002,

        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eHighlight|eHighlightVertex, which draw highlighted vertex as it is done in Studio.
        /// </summary>
        HighlightVertex = 0x00000004,

        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eTemporary, which draw objects which is time consuming when interaction is activating.
        /// </summary>
        Temporary = 0x00000008,

        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eHighlight which contains eHighlightFace, eHighlightSegment, eHighlightVertex, which draw all highlight related types.
        /// </summary>
        Highlight = HighlightFace | HighlightSegment | HighlightVertex,

        /// <summary>
        /// The render level added to Autodesk.Pelvotor.Api.Interop.LcOvTransparentPlugin by addConnection is eAll
        /// </summary>
        All = Normal | HighlightFace | HighlightSegment | HighlightVertex | Temporary,
    }

    /// <summary>
    /// What a tool is reponsible for
    /// </summary>
    [Flags]
    public enum PointMask
    {
        /// <summary>
        /// None is 0. Enum.HasFlag(None) is true for every value, so test for no bits by comparing
        /// with None.
        /// </summary>
        None = 0,

        /// <summary>
        /// This tool controls operation of area.
        /// </summary>
        BOPointList = 0x00000001,

        /// <summary>
        /// Value 2, a separate bit from BOPointList, so both can be set together: 1 | 2 = 3.
        /// </summary>
        BOPointListClockWise = 0x00000002,

        /// <summary>
        /// This tool is fliping and flopping tool.
        /// </summary>
        TessellationTriangle = 0x00000004,

        /// <summary>
        /// Value 8. With all four bits set, the mask is 15.
        /// </summary>
        TessellationEdge = 0x00000008,
    }

    /// <summary>
    /// Indicates why switch to a tool.
    /// </summary>
    public enum SwitchToolReason
    {
        /// <summary>
        /// Others is 0, so an unset reason reads as Others.
        /// </summary>
        Others,

        /// <summary>
        /// Plain values 1 to 3 follow. This is not a flags enum, so reasons cannot be combined.
        /// </summary>
        UIExplicit,

        ShortcutKey,

        AutomaticLogic,
    }
}
