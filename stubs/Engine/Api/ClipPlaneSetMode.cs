// Host API stand-in: Autodesk.Pelvotor.Api.ClipPlaneSetMode, whether a clip plane set cuts with its
// planes or with its box. The callers spell the members several ways; equal names share a value.
namespace Autodesk.Pelvotor.Api
{
    public enum ClipPlaneSetMode
    {
        /// <summary>Up to six planes, each cutting away what lies in front of it.</summary>
        Planes,
        /// <summary>A box that keeps what lies inside it.</summary>
        Box,

        Plane = Planes,
        ClipPlaneSetModeUnlimited = Planes,
        ClipPlaneSetModeBox = Box,
        /// <summary>The planes exclude the geometry on their far side (plane mode).</summary>
        eExcludes = Planes,
    }
}
