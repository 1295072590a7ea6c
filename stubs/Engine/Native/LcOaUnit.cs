// Engine stand-in: the native unit facility LcOaUnit; callers name its linear unit enum.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaUnit
{
    private long value;

    public enum Linear
    {
        eMETRES,
        eCENTIMETRES,
        eMILLIMETRES,
        eFEET,
        eINCHES,
        eYARDS,
        eKILOMETRES,
        eMILES,
        eMICROMETRES,
        eMILS,
        eMICROINCHES,
        eNUM_LINEAR_UNITS
    }
}
