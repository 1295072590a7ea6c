// Stand-in for the engine's trackback send (LcRmTrackBackSender.TrackBack): it hands the item's link back to the
// authoring tool the model came from. No authoring tool runs here: the send does nothing.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcRmTrackBackSender
    {
        public static void TrackBack(PelvoTor.clr.LcOpState state, Api.ModelItem path, LcUCIPExecutionContext context)
        {
            if (null == path) {
                throw new System.ArgumentNullException("path", @"Argument 'path' is null");
            }
        }
    }
}
