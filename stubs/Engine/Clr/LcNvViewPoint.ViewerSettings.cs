// Engine stand-in: the view point's viewer (navigation settings: collision, gravity, third person), its
// tilt limits and tool up direction (PelvoTor.clr.LcNvViewPoint, partial); the parts it holds are the
// bits of the int at the start of its block, which HasPart reads.
namespace PelvoTor.clr
{
    public partial class LcNvViewPoint
    {
        private sealed unsafe class ViewerSide
        {
            public global::LcNvViewer* Viewer = NativeObjects.New<global::LcNvViewer>();
            public double TiltMin = -System.Math.PI / 2;
            public double TiltMax = System.Math.PI / 2;
        }

        private unsafe ViewerSide Viewer { get { return SideState<ViewerSide>.Of(Handle.ToPointer()); } }

        public unsafe Autodesk.Pelvotor.Api.Interop.LcNvViewer GetViewer()
        {
            return Autodesk.Pelvotor.Api.Interop.LcNvViewer.InternalCreator((System.IntPtr)Viewer.Viewer, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.NotOwned, null);
        }

        public Autodesk.Pelvotor.Api.Interop.LcNvViewer EditViewer()
        {
            AddParts(Parts.eVIEWER);
            return GetViewer();
        }

        public void GetTiltLimits(ref double min, ref double max)
        {
            min = Viewer.TiltMin;
            max = Viewer.TiltMax;
        }

        // The tools here turn about the model's up direction only when the view point has a world up vector.
        public bool IsToolWorldUpBased()
        {
            return HasPart(Parts.eWORLD_UP_VECTOR);
        }

        internal unsafe void AddParts(Parts parts)
        {
            nwiRuntimeChecks(false);
            *(int*)Handle.ToPointer() |= (int)parts;
        }
    }
}
