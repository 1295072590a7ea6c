// Engine stand-in: Autodesk.Pelvotor.Api.SavedViewpoint, a saved item holding a viewpoint.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SavedViewpoint : SavedItem
    {
        private SavedViewpoint(NativeHandleInit init)
            : base(ref init)
        {
        }

        public SavedViewpoint()
            : this(NewBlock())
        {
        }

        public override SavedItem CreateCopy()
        {
            SavedViewpoint copy = new SavedViewpoint();
            CopyTo(copy);
            return copy;
        }
    }
}
