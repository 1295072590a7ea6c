/*
 * Static facade over LcRmViewpoints: each viewpoint method forwards its arguments together with
 * the given document's State, so the call acts on that document's viewpoint state. Viewpoint
 * creation builds new SavedViewpoint objects and lets LcRmViewpoints fill them from the document.
 * Initialise passes the given command straight to Module1.afx.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using System;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class Viewpoints
    {
        public static void Initialise(IExecuteCommand edit_default_vp_cmd)
        {
            Module1.afx(edit_default_vp_cmd);
        }

        public static SavedViewpoint CreateView(Document doc)
        {
            // A new viewpoint gets a fresh Guid before Update fills it from the document; null is
            // passed as the previous view because there is none.
            SavedViewpoint view = new SavedViewpoint();
            view.Guid = Guid.NewGuid();
            LcRmViewpoints.Update(view, null, doc.State);
            return view;
        }

        public static SavedViewpoint CreateUpdated(SavedViewpoint view_to_update, Document doc)
        {
            // The copy, not view_to_update, is what gets updated and returned, with view_to_update
            // passed as the previous view. If CreateCopy does not yield a SavedViewpoint, the as
            // cast gives null.
            SavedViewpoint view = view_to_update.CreateCopy() as SavedViewpoint;
            LcRmViewpoints.Update(view, view_to_update, doc.State);
            return view;
        }

        public static void PrepareForEdit(SavedViewpoint view_to_update, Document doc)
        {
            LcRmViewpoints.PrepareForEdit(view_to_update, doc.State);
        }

        public static double GetWorldRollAngle(Viewpoint viewpoint, Document doc)
        {
            return LcRmViewpoints.GetWorldRollAngle(viewpoint, doc.State);
        }

        public static void SetWorldRollAngle(double rollAngle, Viewpoint viewpoint, Document doc)
        {
            LcRmViewpoints.SetWorldRollAngle(rollAngle, viewpoint, doc.State);
        }

        public static double GetWorldTiltAngle(Viewpoint viewpoint, Document doc)
        {
            return LcRmViewpoints.GetWorldTiltAngle(viewpoint, doc.State);
        }

        public static void SetWorldTiltAngle(double rollAngle, Viewpoint viewpoint, Document doc)
        {
            LcRmViewpoints.SetWorldTiltAngle(rollAngle, viewpoint, doc.State);
        }

        public static double GetAnimationDuration(SavedViewpointAnimation anim, Document doc)
        {
            return LcRmViewpoints.GetAnimDuration(anim, doc.State);
        }

        public static void SetAnimationDuration(SavedViewpointAnimation anim, Document doc, double durationScale)
        {
            // durationScale is passed through unchanged; no range is checked here.
            LcRmViewpoints.SetAnimDuration(anim, doc.State, durationScale);
        }

        public static Autodesk.Pelvotor.Api.Interop.LcNvViewer GetDefaultViewer(Document doc)
        {
            return LcRmViewpoints.GetDefaultViewer(doc.State);
        }

        public static void SetDefaultViewer(Autodesk.Pelvotor.Api.Interop.LcNvViewer viewer, Document doc)
        {
            LcRmViewpoints.SetDefaultViewer(viewer, doc.State);
        }

        public static void SetCurrentForComments(SavedItem item, Document doc)
        {
            LcRmViewpoints.SetCurrentForComments(item, doc.State);
        }
    }
}
