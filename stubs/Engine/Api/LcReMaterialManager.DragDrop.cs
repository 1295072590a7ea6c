// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReMaterialManager (partial): the clipboard format of a
// material dragged from the material browser, and material data dropped (the stand-in has no materials: taken and dropped).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcReMaterialManager
    {
        public string GetDragFormat()
        {
            return "Pelvotor.Material";
        }

        public void DropReceiveData(string data)
        {
        }
    }
}
