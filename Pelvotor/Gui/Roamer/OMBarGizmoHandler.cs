/*
 * Connects the translate, rotate and scale gizmos to the current selection of the main document.
 * RegisterGizmos and DeregisterGizmos attach this object to those three gizmo types, and detach
 * it, through GizmoUtils. The gizmo starts at the centre of the selection's bounding box. During a
 * drag, StartDrag captures the selection's fragment transforms into m_snapshot. InDrag then
 * applies each live transform to that snapshot, and EndDrag applies the snapshot once more.
 * CommitTransform applies a transform through LcRmObjectManipulation and passes it to the owning
 * ObjManipCommands, which must be set through Owner before a drag.
 */
#region Import directives

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;

#endregion

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
    #region OMBarGizmoHandler
    class OMBarGizmoHandler : LcOpSwigTargetHandler
    {
        #region Constructors
        public OMBarGizmoHandler()
        {
        }
        #endregion

        #region Public methods

        public void RegisterGizmos()
        {
            GizmoUtils.InitTargetHandlers(this, LcOpKernelToolGizmoType.eGIZMO_TRANSLATE, LcOpKernelToolGizmoType.eGIZMO_ROTATE, LcOpKernelToolGizmoType.eGIZMO_SCALE);
        }

        public void DeregisterGizmos()
        {
            GizmoUtils.TermTargetHandlers(this, LcOpKernelToolGizmoType.eGIZMO_TRANSLATE, LcOpKernelToolGizmoType.eGIZMO_ROTATE, LcOpKernelToolGizmoType.eGIZMO_SCALE);
        }
        #endregion

        #region Overrides
        public override bool IsTargetValid()
        {
            var selection = Autodesk.Pelvotor.Api.Application.MainDocument.State.GetSelection();
            // A target exists only when something is selected; a null selection counts as no
            // target.
            return selection != null && !selection.IsEmpty;
        }

        public override Transform3D SwigGetInitialTransform()
        {
            var selection = Autodesk.Pelvotor.Api.Application.MainDocument.State.GetSelection();
            if (!selection.IsEmpty)
            {
                // The gizmo origin is the centre of the selection's bounding box. For example, a
                // box from (0,0,0) to (2,4,6) gives a translation of (1,2,3).
                var bbox = selection.BoundingBox(true);
                return Transform3D.CreateTranslation(bbox.Center.ToVector3D());
            }
            else
            {
                // With nothing selected, the gizmo starts from a default-constructed Transform3D.
                return new Transform3D();
            }
        }

        public override bool CanSnapToFragment(LcOaFragment fragment)
        {
            var selection = Application.MainDocument.State.GetSelection();
            // Refuses to snap to any fragment whose item is part of the selection, so the objects
            // being moved cannot snap onto themselves.
            return !selection.IsContained(fragment.GetFragPath().Item);
        }
        #endregion

        #region Rubber-band editing
        public override void StartDrag()
        {
            var selection = Autodesk.Pelvotor.Api.Application.MainDocument.State.GetSelection();
            if (selection != null && !selection.IsEmpty)
            {
                // Fills m_snapshot with the selection's current fragment transforms. InDrag and
                // EndDrag both apply this same snapshot, so StartDrag has to run first in each
                // drag.
                LcOpShadFragTransformElement.CaptureSnapshot(Autodesk.Pelvotor.Api.Application.MainDocument.State, selection.InternalGetPaths(), m_snapshot, true);
            }
        }

        public override void InDrag(Transform3D transform)
        {
            var selection = Application.MainDocument.State.GetSelection();
            if (selection != null && !selection.IsEmpty)
            {
                // On each move, applies the full drag transform to the captured snapshot, passing
                // false where EndDrag passes true.
                LcOpShadFragTransformElement.ApplySnapshot(Autodesk.Pelvotor.Api.Application.MainDocument.State, selection.InternalGetPaths(), m_snapshot, false, transform);
            }

            // Update user interface during drag.
            m_owner.Update(transform);
        }

        public override void EndDrag()
        {
            var selection = Application.MainDocument.State.GetSelection();
            if (selection != null && !selection.IsEmpty)
            {
                // Applies the snapshot with no drag transform and the flag set to true, unlike the
                // per-move call in InDrag.
                LcOpShadFragTransformElement.ApplySnapshot(Autodesk.Pelvotor.Api.Application.MainDocument.State, selection.InternalGetPaths(), m_snapshot, true);
            }
        }

        public override void CommitTransform(Transform3D transform)
        {
            var selection = Application.MainDocument.State.GetSelection();

            if (selection != null && !selection.IsEmpty)
            {
                // The transform is applied only when a selection exists, but the owner is updated
                // in either case.
                LcRmObjectManipulation.ApplyTransform(transform);
            }

            // Update user interface post-transform.
            m_owner.Update(transform);
        }

        public override bool ShouldResetOnTransform()
        {
            return true;
        }
        #endregion

        #region Properties
        public ObjManipCommands Owner
        {
            set { m_owner = value; }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Set through Owner. InDrag and CommitTransform call Update on it.
        /// </summary>
        private ObjManipCommands m_owner;
        /// <summary>
        /// Created once per handler and reused for every drag; StartDrag refills it at the start of
        /// each one.
        /// </summary>
        private LcOpShadFragTransformSnapshot m_snapshot = new LcOpShadFragTransformSnapshot();
        #endregion
    }
    #endregion
}
