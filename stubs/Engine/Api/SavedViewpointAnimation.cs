// Engine stand-in: Autodesk.Pelvotor.Api.SavedViewpointAnimation, a saved item holding key
// frames (saved viewpoints).
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SavedViewpointAnimation : SavedItem
    {
        private SavedViewpointAnimation(NativeHandleInit init)
            : base(ref init)
        {
        }

        public SavedViewpointAnimation()
            : this(NewBlock())
        {
        }

        public override SavedItem CreateCopy()
        {
            SavedViewpointAnimation copy = new SavedViewpointAnimation();
            CopyTo(copy);
            return copy;
        }
    }
}
