// Engine stand-in: the roamer utilities the command handlers call (Autodesk.Pelvotor.Api.Interop.LcRmUtils,
// partial): the viewer's camera (position, look-at point, focal distance, roll), the view frustum and
// section picks. The camera values a caller sets are read back; nothing is drawn, so there is no
// frustum (every point counts as in view) and a pick finds nothing.
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
    using PelvoTor.clr;

    public unsafe partial class LcRmUtils
    {
        private static CameraSide Camera(LcOaViewer viewer)
        {
            void* nav = ViewerSide.Of(viewer.Handle.ToPointer()).Navigator;
            void* view = NavigatorSide.Of(nav).ViewPoint;
            return CameraSide.Of(ViewPointSide.Of(view).Camera);
        }

        public static double GetFocalDistance(LcOaViewer viewer) { return Camera(viewer).FocalDistance; }

        public static void SetFocalDistance(LcOaViewer viewer, double distance) { Camera(viewer).FocalDistance = distance; }

        public static Point3D GetCameraPosition(LcOaViewer viewer) { return Camera(viewer).Position; }

        public static void SetCameraPosition(LcOaViewer viewer, Point3D position) { Camera(viewer).Position = position; }

        /// <summary>The point the camera looks at: focal distance along the view direction.</summary>
        public static Point3D GetLookAtPoint(LcOaViewer viewer)
        {
            CameraSide camera = Camera(viewer);
            return camera.Position + camera.ViewDir * camera.FocalDistance;
        }

        public static void SetLookAtPoint(LcOaViewer viewer, Point3D lookAt)
        {
            CameraSide camera = Camera(viewer);
            Vector3D toward = lookAt - camera.Position;
            if (toward.Length == 0)
                return;
            camera.ViewDir = toward.Normalize();
            camera.FocalDistance = toward.Length;
        }

        public static double GetRollWorld(LcOaViewer viewer) { return Camera(viewer).Roll; }

        public static void SetRollWorld(LcOaViewer viewer, double roll) { Camera(viewer).Roll = roll; }

        /// <summary>Whether the current navigation tool keeps the world up direction (no tool here does).</summary>
        public static bool IsToolWorldUpBased(LcOaViewer viewer) { return false; }

        public static void GetFrustumParameters(LcOaViewer viewer, ref double front, ref double back) { }

        public static bool IsPointInViewFrustum(LcOaViewer viewer, Point3D point) { return true; }

        public static Point3D GetFetchPlaneCentre(LcOaViewer viewer, LcLPlane3f plane) { return null; }

        public static LcRmSectionPickReturn GetSectionLinePick(LcOpKernel kernel) { return LcRmSectionPickReturn.Nothing(); }

        public static LcRmSectionPickReturn GetSectionPlanePick(LcOpKernel kernel) { return LcRmSectionPickReturn.Nothing(); }

        public static void RequestRedraw(LcOaViewer viewer) { }
    }
}
