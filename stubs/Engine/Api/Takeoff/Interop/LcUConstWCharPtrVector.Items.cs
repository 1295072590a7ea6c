// Engine stand-in: LcUConstWCharPtrVector (partial), its size and the name at an index.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUConstWCharPtrVector
    {
        public int Size() { return Count; }
        public string ItemAt(int index) { return this[index]; }
    }
}
