// Engine stand-in: the native LcRmFileManipulation. With no model files loaded there is nothing
// to edit, so CanEdit is false and applying units or a transform changes nothing.
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct LcRmFileManipulation
{
    private long value;

    public static bool CanEdit()
    {
        return false;
    }

    public static void ApplyUnits(Units units)
    {
    }

    public static void ApplyUnitsAndTransform(Units units, LcLTransform3f* transform)
    {
    }
}
