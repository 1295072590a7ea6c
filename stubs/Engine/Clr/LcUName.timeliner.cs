// Engine stand-in: PelvoTor.clr.LcUName, a name with its number made from a host NamedConstant (GetPtr,
// in LcUName.NamedConstant.cs, gives it back as one).
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public partial class LcUName
    {
        internal LcUName(Autodesk.Pelvotor.Api.NamedConstant constant) : base(null)
        {
            unsafe
            {
                sbyte* name = (sbyte*)Marshal.StringToHGlobalAnsi(constant.Name).ToPointer();
                global::LcUName* ptr = LcUNameWrapper.CreateLcUName(constant.Value, name);
                Marshal.FreeHGlobal((IntPtr)name);
                nwiInit(ptr, NWInit.EPtrType.eOWN, null);
            }
        }
    }
}
