// Engine stand-in: the native LcOaUnit (unit conversion) type, opaque to the wrappers, with the
// linear unit enumeration they cast to and from the host API's Units.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaUnit
{
    private long value;

    public enum Linear
    {
        eMETRES, eCENTIMETRES, eMILLIMETRES, eFEET, eINCHES, eYARDS, eKILOMETRES, eMILES,
        eMICROMETRES, eMILS, eMICROINCHES, eNUM_LINEAR_UNITS
    }
}
