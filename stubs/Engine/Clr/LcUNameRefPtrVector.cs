// Engine stand-in: an element of a native vector of engine names (PelvoTor.clr.LcUNameRefPtrVector,
// partial) as the host API's NamedConstant. The vector holds 32-bit pointers from begin (byte 0) to
// end (byte 4), as Size reads it.
namespace PelvoTor.clr
{
    public partial class LcUNameRefPtrVector
    {
        public unsafe Autodesk.Pelvotor.Api.NamedConstant ItemAt(int index)
        {
            nwiRuntimeChecks(false);
            int begin = *(int*)NativePtr;
            void* name = (void*)*(int*)(begin + 4 * index);
            return new LcUName(new NWInit(name, NWInit.EPtrType.eDOES_NOT_OWN, null)).GetPtr();
        }
    }
}
