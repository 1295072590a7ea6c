// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReMaterialManager (partial): the clipboard format of a
// material dragged from the material browser, and the last material data dropped (kept, read back).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcReMaterialManager
    {
        public string LastDropData { get; private set; }

        public string GetDragFormat()
        {
            return "Pelvotor.Material";
        }

        public void DropReceiveData(string data)
        {
            LastDropData = data;
        }
    }
}
