/*
 * Keeps a factored copy of the selection's transform for bars that edit one component, such as
 * rotation. UpdateI refactors it about the active gizmo centre and lets the subclass display it.
 * ControlChangedI lets the subclass write its fields into the components. It then computes the
 * delta from the current transform, applies it as a temporary transform and refactors. Idle
 * updates copy the gizmo's translation into the centre control unless that control has focus.
 * Editing the centre control moves the gizmo origin.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;

using System;

namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
	/// <summary>
	/// Base class for a transform bar which composes transform components.
	/// </summary>
	public abstract class TransCompositeBar<BarType> : TransformBar<BarType> where BarType : EntryControlBar, new()
	{
		/// <summary>
		/// Starts as factors of a new Transform3D, so the components are never null before the
		/// first update.
		/// </summary>
		Transform3DComponents m_components = new Transform3D().Factor();

		public TransCompositeBar() : base()
		{
			// The abstract CenterBar runs here before the subclass constructor body. Overrides
			// must therefore rely only on base-class state, as AnimRotateBar does with BarT.
			if (CenterBar != null)
				CenterBar.ControlChanged += new EventHandler(CenterBar_ControlChanged);
		}

		override protected sealed void UpdateI(SelectedAnimState state)
		{
			// make sure we get notified of changes
			if (!m_attached_changed_watcher)
			{
				// The flag keeps this handler from being added again on every update.
				BarT.ControlChanged += new EventHandler(Bar_ControlChanged);
				m_attached_changed_watcher = true;
			}

			UpdateComponents(state);
			UpdateFromComponents(state, m_components);
		}

		bool m_attached_changed_watcher;

		protected  sealed override void ControlChangedI(SelectedAnimState state)
		{
			ChangeComponents(state, ref m_components);
			Transform3D transform = m_components.Combine();
			Transform3D cur = CurrentTransform(state);

			// The delta is derived from the edited components against the current transform.
			// UpdateComponents then refactors from the transform that results.
			Transform3D delta_trans = ObjManipCommands.CalcComponentDelta(m_components, cur);

			ApplyTempTransform(delta_trans, state);
			UpdateComponents(state);		// propagate consequences
		}

		protected abstract void UpdateFromComponents(SelectedAnimState state,
													 Transform3DComponents components);

		protected abstract void ChangeComponents(SelectedAnimState state,
												 ref Transform3DComponents components);
		/// <summary>
		/// The centre control to use when in the Roaming pane - can be null
		/// </summary>
		protected abstract VecEntryControl CenterBar { get; }

		override protected void IdleUpdateI()
		{
			Transform3D active_gizmo_transform = GizmoUtils.GetActiveGizmoTransform();
			if (active_gizmo_transform != null)
			{
				Transform3DComponents parts = active_gizmo_transform.Factor();
				ToolUpdate(parts);
				// Leaves the centre value alone while the user is typing in it, so idle updates do
				// not overwrite the entry.
				if (!CenterHasFocus && CenterBar != null)
				{
					CenterBar.Value = parts.Translation;
				}
			}
		}

		protected bool CenterHasFocus
		{
			get {return CenterBar != null && CenterBar.HasFocus();}
		}

		/// <summary>
		/// Used to update components in interactive roaming mode
		/// </summary>
		protected virtual void ToolUpdate(Transform3DComponents parts)
		{
		}

		void Bar_ControlChanged(object sender, EventArgs e)
		{
		}

		void CenterBar_ControlChanged(object sender, EventArgs e)
		{
			Vector3D centre = CenterBar.Value;
			GizmoUtils.SetActiveGizmoOrigin(centre.ToPoint3D());
		}

		void UpdateComponents(SelectedAnimState state)
		{
			Transform3D trans = CurrentTransform(state);
			Vector3D centre = GizmoUtils.GetActiveGizmoCentre();

			// With no gizmo centre, m_components keeps the values from the previous factoring.
			if (centre != null)
				m_components = trans.Factor(centre);
		}
	}
}
