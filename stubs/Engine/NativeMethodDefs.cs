// Engine stand-in: the native run-time type query of the older wrappers (NativeMethodDefs), used
// by 012 LcAnSelectionRotate to pick the most derived wrapper. The stand-in has no native
// subclasses, so an object's type is the declared one it is asked about.
internal static unsafe class NativeMethodDefs
{
    public static sbyte* NWCObject_nwiGetNWType(void* obj, sbyte* declared)
    {
        return declared;
    }
}
