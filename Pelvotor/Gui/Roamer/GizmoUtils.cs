using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;

    public abstract class GizmoUtils
    {

        /// <summary>
        /// Resets the transform of the active gizmo
        /// </summary>
        public static void ResetActiveGizmo()
        {
            // Uses EditGizmoTool rather than GetGizmoTool because the reset modifies the gizmo; a
            // null tool makes the call do nothing.
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).EditGizmoTool();
            if (tool != null)
                tool.ResetActiveGizmo();
        }

        /// <summary>
        /// Gets the specified gizmo from the gizmo tool.
        /// </summary>
        /// <param name="type">Type of gizmo to get</param>
        /// <returns>The gizmo</returns>
        public static LcOpGizmo GetGizmo(LcOpKernelToolGizmoType type)
        {
            // Returns null when the document has no gizmo tool.
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).GetGizmoTool();
            if (tool == null)
                return null;
            return tool.GetGizmo(type);
        }

        /// <summary>
        /// Gets the centre of the active gizmo
        /// </summary>
        /// <returns>Centre of the active gizmo</returns>
        public static Vector3D GetActiveGizmoCentre()
        {
            Transform3D gizmoTransform = GetActiveGizmoTransform();
            if (gizmoTransform == null)
                return null;
            // The centre is taken as the translation part of the gizmo transform.
            return gizmoTransform.Translation;
        }

        /// <summary>
        /// Gets the transformation for the active gizmo
        /// </summary>
        /// <returns>Transformation for the active gizmo</returns>
        public static Transform3D GetActiveGizmoTransform()
        {
            // Read-only access uses GetGizmoTool, and null is returned when there is no tool or no
            // active gizmo.
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).GetGizmoTool();
            if (tool == null)
                return null;
            LcOpGizmo gizmo = tool.GetActiveGizmo();
            if (gizmo == null)
                return null;
            return gizmo.GetTransform();
        }

        /// <summary>
        /// Sets a target handler on all gizmos
        /// </summary>
        /// <param name="handler">Target handler</param>
        /// <param name="trans">Translate gizmo</param>
        /// <param name="rot">Rotational gizmo</param>
        /// <param name="scale">Scaling gizmo</param>
        public static void InitTargetHandlers(LcOpTargetHandler handler, LcOpKernelToolGizmoType trans, LcOpKernelToolGizmoType rot,
            LcOpKernelToolGizmoType scale)
        {
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).GetGizmoTool();
            if (tool == null)
                return;
            // Unlike TermTargetHandlers, the gizmos returned here are not checked for null, so all
            // three types must exist on the tool before a handler is attached.
            LcOpGizmo gizmo = tool.GetGizmo(trans);
            gizmo.SetTargetHandler(handler);

            gizmo = tool.GetGizmo(rot);
            gizmo.SetTargetHandler(handler);

            gizmo = tool.GetGizmo(scale);
            gizmo.SetTargetHandler(handler);
        }

        /// <summary>
        /// Resets any target handlers for all gizmos
        /// </summary>
        /// <param name="handler">Target handler</param>
        /// <param name="trans">Translate gizmo</param>
        /// <param name="rot">Rotational gizmo</param>
        /// <param name="scale">Scaling gizmo</param>
        public static void TermTargetHandlers(LcOpTargetHandler handler, LcOpKernelToolGizmoType trans, LcOpKernelToolGizmoType rot,
            LcOpKernelToolGizmoType scale)
        {
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).GetGizmoTool();
            if (tool == null)
                return;
            // Each gizmo is checked separately, so a missing type is skipped without stopping the
            // others from being cleared.
            LcOpGizmo gizmo = tool.GetGizmo(trans);
            if (gizmo != null)
                gizmo.SetTargetHandler(null);

            gizmo = tool.GetGizmo(rot);
            if (gizmo != null)
                gizmo.SetTargetHandler(null);

            gizmo = tool.GetGizmo(scale);
            if (gizmo != null)
                gizmo.SetTargetHandler(null);
        }

        /// <summary>
        /// Set the transform of the active gizmo
        /// </summary>
        /// <param name="trans">Transformation to set</param>
        public static void SetActiveGizmoTransform(Transform3D trans)
        {
            // Uses EditGizmoTool because the transform is being changed; without a tool or an
            // active gizmo the call silently does nothing.
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).EditGizmoTool();
            if (tool == null)
                return;
            LcOpGizmo gizmo = tool.GetActiveGizmo();
            if (gizmo == null)
                return;
            gizmo.SetTransform(trans);
        }

        /// <summary>
        /// Set the origin of the active gizmo
        /// </summary>
        /// <param name="trans">Origin to set</param>
        public static void SetActiveGizmoOrigin(Point3D trans)
        {
            // Same route as SetActiveGizmoTransform, but only the origin of the active gizmo is
            // set.
            LcOpGizmoTool tool = (Autodesk.Pelvotor.Api.Application.MainDocument.State as LcOpKernelEx).EditGizmoTool();
            if (tool == null)
                return;
            LcOpGizmo gizmo = tool.GetActiveGizmo();
            if (gizmo == null)
                return;
            gizmo.SetOrigin(trans);
        }

        /// <summary>
        /// Enables a gizmo, or disables it if it is already the active gizmo type
        /// </summary>
        /// <param name="type">Type of gizmo to enable</param>
        public static void ToggleGizmo(LcOpKernelToolGizmoType type)
        {
            // The document state is cast twice, to LcOpKernelEx and LcOpKernelTool, so it must
            // support both for this method to work.
            LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            LcOpGizmoTool tool = (doc as LcOpKernelEx).EditGizmoTool();
            // The requested type is activated unless it is already the document's current gizmo
            // type, in which case the gizmo type is set to none, so calling twice with the same
            // type switches it on and then off.
            SetGizmoActive(type, (doc as LcOpKernelTool).GetGizmoType() != type);
        }

        /// <summary>
        /// Activates or deactivates the specified gizmo
        /// </summary>
        /// <param name="type">Type of gizmo</param>
        /// <param name="active">Whether to set it as active</param>
        public static void SetGizmoActive(LcOpKernelToolGizmoType type, bool active)
        {
            LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            LcOpGizmoTool tool = (doc as LcOpKernelEx).EditGizmoTool();
            // Deactivating ignores the given type and always selects GIZTYPE_NONE, so any active
            // gizmo is switched off, not only the one passed in.
            if (!active)
            {
                (doc as LcOpKernelTool).SetGizmoType(LcOpKernelToolGizmoType.eGIZMO_NONE);
            }
            else
            {
                (doc as LcOpKernelTool).SetGizmoType(type);
            }
        }
    }
}
