// Host API stand-in: Autodesk.Pelvotor.Api.ClipPlaneAlignment, how a section plane is aligned. The
// callers spell the members two ways (Top and ClipPlaneAlignmentTop); both name the same value.
namespace Autodesk.Pelvotor.Api
{
    public enum ClipPlaneAlignment
    {
        None,
        Top,
        Bottom,
        Front,
        Back,
        Left,
        Right,
        View,
        /// <summary>Aligned to a picked surface (its plane's normal).</summary>
        Surface,
        /// <summary>Aligned to a picked line (normal to it).</summary>
        Line,
        /// <summary>Cuts away what is above a level.</summary>
        Above,
        /// <summary>Cuts away what is below a level.</summary>
        Below,
        /// <summary>The first cut along a civil alignment.</summary>
        Firstcut,

        NONE = None,
        ClipPlaneAlignmentNone = None,
        ClipPlaneAlignmentTop = Top,
        ClipPlaneAlignmentBottom = Bottom,
        ClipPlaneAlignmentFront = Front,
        ClipPlaneAlignmentBack = Back,
        ClipPlaneAlignmentLeft = Left,
        ClipPlaneAlignmentRight = Right,
        ClipPlaneAlignmentView = View,
        ClipPlaneAlignmentFromPlaneNormal = Surface,
        ClipPlaneAlignmentFromFaceNormal = Line,
    }
}
