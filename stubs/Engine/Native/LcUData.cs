// Engine stand-in: the native LcUData struct (a tagged value: a 32-bit type tag at offset 0 and the
// value at offset 8) with the nested type the 036 wrappers name; public because they name it in
// protected members. Pelvotor/std/Module1.cs adds its members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public partial struct LcUData
{
    public enum Type
    {
        eTYPE_NONE = 0,
        eTYPE_FLOAT = 1,
        eTYPE_INT32 = 2,
        eTYPE_BOOLEAN = 3,
        eTYPE_WIDESTRING = 4,
        eTYPE_TIME = 5,
        eTYPE_LINEAR_FLOAT = 6,
        eTYPE_ANGULAR_FLOAT = 7,
        eTYPE_NAME = 8,
        eTYPE_STRING = 9,
    }
}
