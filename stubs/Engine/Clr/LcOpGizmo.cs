// Engine stand-in: the gizmo's target handler, transform and parts (PelvoTor.clr.LcOpGizmo, partial).
// A gizmo starts where its target handler says (SwigGetInitialTransform) when the handler is set or the
// gizmo reset.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOpGizmo
    {
        private sealed class GizmoSide
        {
            public LcOpTargetHandler Handler;
            public Transform3D Transform = new Transform3D();
            public readonly Dictionary<string, bool> Parts = new Dictionary<string, bool>();
        }

        private unsafe GizmoSide Side { get { return SideState<GizmoSide>.Of(Handle.ToPointer()); } }

        public void SetTargetHandler(LcOpTargetHandler handler)
        {
            Side.Handler = handler;
            Reset();
        }

        internal void Reset()
        {
            var handler = Side.Handler as LcOpSwigTargetHandler;
            if (handler != null && handler.IsTargetValid())
                Side.Transform = handler.SwigGetInitialTransform();
        }

        public void EnablePart(string part, bool enable) { Side.Parts[part] = enable; }

        public Transform3D GetTransform() { return Side.Transform; }

        public void SetTransform(Transform3D transform) { Side.Transform = transform; }

        /// <summary>Moves the gizmo so that its origin is at the point.</summary>
        public void SetOrigin(Point3D origin)
        {
            Vector3D move = origin.ToVector3D() - Side.Transform.Translation;
            Side.Transform = Transform3D.TranslateRight(move, Side.Transform);
        }
    }
}
