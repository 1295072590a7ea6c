// Engine stand-in: the flattened name LcOpSelectionKeyFrameParts of the parts a key frame capture takes
// (LcOpSelectionKeyFrame::Parts), as the Animator names them: the camera and the section plane (the two
// bits PelvoTor.clr.LcOpSelectionKeyFrame.Parts leaves unnamed), and the elements (all the element parts).
internal static class LcOpSelectionKeyFrameParts
{
    public const PelvoTor.clr.LcOpSelectionKeyFrame.Parts eCAMERA = (PelvoTor.clr.LcOpSelectionKeyFrame.Parts)2;
    public const PelvoTor.clr.LcOpSelectionKeyFrame.Parts eSECTION_PLANE = (PelvoTor.clr.LcOpSelectionKeyFrame.Parts)4;
    public const PelvoTor.clr.LcOpSelectionKeyFrame.Parts eELEMENTS = PelvoTor.clr.LcOpSelectionKeyFrame.Parts.ePART_ALL;
}
