// Engine stand-in: host API PrimitiveTypes (Api.Clash), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Clash
{
    [System.Flags] public enum PrimitiveTypes { None = 0, Triangles = 1, Lines = 2, Points = 4, Snaps = 8, Text = 16 }
}
