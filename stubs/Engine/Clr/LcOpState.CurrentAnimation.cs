// Engine stand-in: the state's current viewpoint animation (PelvoTor.clr.LcOpState, partial): the one its
// current saved view names (LcOpCurrentSavedView.GetAnim).
namespace PelvoTor.clr
{
    public partial class LcOpState
    {
        public Autodesk.Pelvotor.Api.SavedItem GetCurrentAnimation()
        {
            return new LcOpCurrentSavedView(this).GetAnim();
        }
    }
}
