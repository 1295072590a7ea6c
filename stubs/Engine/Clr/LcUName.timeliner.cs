// Engine stand-in: PelvoTor.clr.LcUName, a name with its number: made from a host NamedConstant and given
// back as one (GetPtr).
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

        /// <summary>The name as the host's NamedConstant (its number, internal name and user's name).</summary>
        public Autodesk.Pelvotor.Api.NamedConstant GetPtr()
        {
            return new Autodesk.Pelvotor.Api.NamedConstant(GetInt(), GetName(), GetUserNameW());
        }
    }
}
