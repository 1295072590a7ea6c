// Engine stand-in: PelvoTor.clr.LcOpGizmoTool, the kernel's gizmo tool (no file holds it): one gizmo per
// gizmo type, made when first asked for; the active gizmo is the one of the kernel's current gizmo type.
using System.Collections.Generic;

namespace PelvoTor.clr
{
    public class LcOpGizmoTool
    {
        private readonly Dictionary<LcOpKernelTool.GizmoType, LcOpGizmo> m_gizmos = new Dictionary<LcOpKernelTool.GizmoType, LcOpGizmo>();

        internal LcOpKernelTool Kernel { get; set; }

        public LcOpGizmo GetGizmo(LcOpKernelTool.GizmoType type)
        {
            if (type == LcOpKernelTool.GizmoType.eGIZMO_NONE)
                return null;
            LcOpGizmo gizmo;
            if (!m_gizmos.TryGetValue(type, out gizmo))
            {
                gizmo = new LcOpGizmo();
                m_gizmos[type] = gizmo;
            }
            return gizmo;
        }

        public LcOpGizmo GetActiveGizmo()
        {
            return Kernel == null ? null : GetGizmo(Kernel.GetGizmoType());
        }

        /// <summary>Puts the active gizmo back where its target handler says it starts.</summary>
        public void ResetActiveGizmo()
        {
            LcOpGizmo gizmo = GetActiveGizmo();
            if (gizmo != null)
                gizmo.Reset();
        }
    }
}
