// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUConstWCharPtrVector, read as the engine's vector (size, item).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUConstWCharPtrVector
    {
        public int Size()
        {
            return Count;
        }

        public string ItemAt(int index)
        {
            return this[index];
        }
    }
}
