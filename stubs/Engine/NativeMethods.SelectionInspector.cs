// Engine stand-in (NativeMethods, partial): the kernel a selection inspector was made for (see
// LcRmSelectionInspector_InitialiseForState), or zero.
using System;
using System.Collections.Generic;

internal static unsafe partial class NativeMethods
{
    internal static IntPtr LcRmSelectionInspector_KernelOf(LcRmSelectionInspector* inspector)
    {
        foreach (KeyValuePair<IntPtr, IntPtr> entry in s_inspectors)
        {
            if (entry.Value == (IntPtr)inspector) return entry.Key;
        }
        return IntPtr.Zero;
    }
}
