// Engine stand-in: the native LcRmViewpoints. World roll and tilt are kept with the view's native
// block, an animation's duration with the animation's, the default viewer and the saved item
// current for comments with the kernel's.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct LcRmViewpoints
{
    private long value;

    internal class ViewState
    {
        public double WorldRoll;
        public double WorldTilt;
    }

    internal class KernelState
    {
        public LcNvViewer* DefaultViewer;
        public LcOpSavedItem* CurrentForComments;
    }

    internal class AnimationState
    {
        public double Duration;
    }

    // The saved view takes the kernel's current view.
    public static void Update(LcOpSavedItem* view, LcOpSavedItem* source, LcOpKernelEx* kernel)
    {
        if (view != null && kernel != null)
            Autodesk.Pelvotor.Api.SavedViewpoint.InternalCreator((System.IntPtr)view, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.NotOwned, null)
                .Viewpoint.CopyFrom(SideState<KernelSide>.Of(kernel).CurrentView);
    }

    public static void PrepareForEdit(LcOpSavedItem* view, LcOpKernelEx* kernel)
    {
    }

    // An animation's duration is the time of its last key frame; one made here has none, so 0.
    public static double GetAnimDuration(LcOpSavedItem* anim, LcOpKernelEx* kernel)
    {
        return anim == null ? 0.0 : SideState<AnimationState>.Of(anim).Duration;
    }

    // Every key frame time is divided by scale, so the duration is too.
    public static void SetAnimDuration(LcOpSavedItem* anim, LcOpKernelEx* kernel, double scale)
    {
        if (anim != null && scale != 0.0)
            SideState<AnimationState>.Of(anim).Duration /= scale;
    }

    public static void SetCurrentForComments(LcOpSavedItem* item, LcOpKernelEx* kernel)
    {
        if (kernel != null)
            SideState<KernelState>.Of(kernel).CurrentForComments = item;
    }

    public static void SetWorldRollAngle(double roll, LcOpAnonView* view, LcOpKernelEx* kernel)
    {
        if (view != null)
            SideState<ViewState>.Of(view).WorldRoll = roll;
    }

    public static void SetWorldTiltAngle(double tilt, LcOpAnonView* view, LcOpKernelEx* kernel)
    {
        if (view != null)
            SideState<ViewState>.Of(view).WorldTilt = tilt;
    }

    public static double GetWorldRollAngle(LcOpAnonView* view, LcOpKernelEx* kernel)
    {
        return view == null ? 0.0 : SideState<ViewState>.Of(view).WorldRoll;
    }

    public static double GetWorldTiltAngle(LcOpAnonView* view, LcOpKernelEx* kernel)
    {
        return view == null ? 0.0 : SideState<ViewState>.Of(view).WorldTilt;
    }

    public static void SetDefaultViewer(LcNvViewer* viewer, LcOpKernelEx* kernel)
    {
        if (kernel != null)
            SideState<KernelState>.Of(kernel).DefaultViewer = viewer;
    }

    public static LcNvViewer* GetDefaultViewer(LcOpKernelEx* kernel)
    {
        if (kernel == null)
            return null;
        KernelState state = SideState<KernelState>.Of(kernel);
        if (state.DefaultViewer == null)
            state.DefaultViewer = NativeObjects.New<LcNvViewer>();
        return state.DefaultViewer;
    }
}
