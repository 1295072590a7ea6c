// Engine stand-in: PelvoTor.OdViewDll.Bridge, the bridge from the managed GUI to the native viewer
// application (commands, picking, view state). No part holds it; called members only.
namespace PelvoTor.OdViewDll
{
    public static partial class Bridge
    {
        /// <summary>
        /// Lets the user pick a point in the model view. The stand-in has no 3D view to pick in, so no
        /// point is picked (null).
        /// </summary>
        public static Autodesk.Pelvotor.Api.Point3D PickPoint()
        {
            return null;
        }
    }
}
