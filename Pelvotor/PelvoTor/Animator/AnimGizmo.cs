/*
 * Runs an on-screen transform gizmo over the selection of an animation, acting as the target for
 * its drag callbacks. A drag calls StartDrag, which begins a dynamic transform, boosts priority
 * and captures a snapshot into m_snapshot. InDrag then reapplies that snapshot with each drag
 * transform, and EndDrag restores it, lowers priority and ends the dynamic transform.
 * CommitTransform writes the final transform as a temporary override. Each of these acts only when
 * ValidSelection finds a non-empty selection. A state watcher on transform elements recentres the
 * tool while the edit mode is transform-model.
 */
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.OdViewDll;

namespace PelvoTor.Animator
{
	// A gizmo provided by the translation tools
	public class AnimGizmo : LcOpSwigTargetHandler, IEditWatcher, System.IDisposable
	{
		// Construct the manipulation tools
		public AnimGizmo( EditState state, LcOpKernelEx kernel )
		{
			m_kernel = kernel;
			m_state = state;
			state.Watchers.Add( this, EditState.eFlag.eSELECTION | EditState.eFlag.eDOCUMENT_MODIFY );

			m_trans_watcher = new StateWatcher();
			m_trans_watcher.BeginWatch( StateWatcher.GlobalState, LcOpPluginEnum.Part.kPART_3D_VIEWER );
			m_trans_watcher.AddWatch( LcOpShadFragTransformElement.GetClass() );
			// Fires on any access to the watched transform element class in the 3D viewer part;
			// the tool centre is recalculated only in transform-model mode.
			m_trans_watcher.OnNotify += delegate( LcOpElementClass a, LcOpPluginEnum.Part b, LcOpState.Access e, StateWatcher x )
			{
				if ( m_state.EditMode == EditState.eMode.eTRANSFORM_MODEL )
					ObjManipUpdate.UpdateToolCentre();
			};
		}

		// Reaction to a change of the edit state
		void IEditWatcher.Update( EditState.eFlag changed )
		{
			// Nothing
		}

		// Can snap to fragment
		public override bool CanSnapToFragment( LcOaFragment fragment )
		{
			LcOpSelection selection = ValidSelection;
			// Fragments inside the moving selection are refused as snap targets; with no valid
			// selection every fragment is allowed.
			if ( selection != null && selection.IsContained( fragment.GetFragPath() ) )
				return false;
			return true;
		}

		// Commit transform
		public override void CommitTransform( LcLTransform3f transform )
		{
			LcOpSelection selection = ValidSelection;
			if ( selection != null )
				LcOpShadFragTransformElement.ApplyTempOverride( m_kernel, selection.GetPaths(), transform );
		}

		// End the edit drag operation
		public override void EndDrag()
		{
			LcOpSelection selection = ValidSelection;
			if ( selection != null )
			{
				// Puts back the transforms captured in StartDrag before priority is lowered and
				// the dynamic transform ends.
				LcOpShadFragTransformElement.ApplySnapshot( m_kernel, m_snapshot );
				LcOpShadFragTransformElement.LowerPriority( m_kernel, selection.GetPaths() );
				LcOpShadFragTransformElement.EndDynamicTransform( m_kernel, selection.GetPaths() );
			}

			// Runs even with no valid selection, so the working temp transform never outlives a
			// drag.
			m_state.ClearWorkingTempTransform();
		}

		// Get the initial transform for the gizmo
		public override void GetInitialTransform( LcLTransform3f transform )
		{
			// With no interpolated animation transform, the gizmo falls back to a pure translation
			// to the selection's bounding-box centre. With no selection either, the transform is
			// left as passed in.
			if ( !CalcInterpolatedToolTransform( transform ) )
			{
				LcOpSelection selection = this.ValidSelection;
				if ( selection != null )
				{
					LcLBox3f box = selection.BoundingBox( true );
					LcLPos3f lcl_centre = box.GetCenter();
					LcLVec3f lcl_centre_vec = lcl_centre.Vec();
					transform.MakeTranslation( lcl_centre_vec );
				}
			}
		}

		// Calculate the interpolated transform on the selection which is the tool transform
		private bool CalcInterpolatedToolTransform( LcLTransform3f tool_transform )
		{
			LcAnSelectionAnim anim = m_state.Selection as LcAnSelectionAnim;
			if ( anim == null )
				return false;

			SavedItemPathInt long_path = new SavedItemPathInt();
			anim.MakePath( long_path );

			LcOpAnimationEngine engine = m_state.Player.GetEngine();
			LcOpAnimation found = engine.FindAnimation( long_path );
			if ( found == null )
				return false;
			return engine.CalcInterpolatedToolTransform( found, tool_transform );
		}

		// In drag
		public override void InDrag( LcLTransform3f transform )
		{
			LcOpSelection selection = ValidSelection;
			if ( selection != null )
			{
				// Depends on the snapshot captured in StartDrag, so StartDrag must run before
				// InDrag.
				LcOpShadFragTransformElement.ApplySnapshot( m_kernel, m_snapshot, null, transform );
				m_state.WorkingTempTransform = transform;
			}

			m_state.SetFlag( EditState.eFlag.eGIZMO_EDIT );
		}

		// Get whether the target is valid
		public override bool IsTargetValid()
		{
			LcOpAnimatorInterface ifc = LcOpAnimatorInterface.GetAnimatorInterface();
			// For example, a valid selection with playback stopped but a display lacking the model
			// flag gives false.
			return ValidSelection != null && !m_state.IsPlaying && ( ifc == null || ( ifc.GetDisplay() & LcOpSimulationSource.eDisplayType.kDISPLAY_MODEL ) != 0 );
		}

		// Start the edit drag operation
		public override void StartDrag()
		{
			LcOpSelection selection = ValidSelection;
			if ( selection != null )
			{
				LcOpShadFragTransformElement.StartDynamicTransform( m_kernel, selection.GetPaths() );
				LcOpShadFragTransformElement.BoostPriority( m_kernel, selection.GetPaths() );
				// The snapshot is captured after the dynamic transform has started and priority
				// has been boosted.
				LcOpShadFragTransformElement.CaptureSnapshot( m_kernel, selection.GetPaths(), m_snapshot );
			}
		}

		// Should this reset on transform changes
		public override bool ShouldResetOnTransform()
		{
			return true;
		}

		// Get the valid current selection or null
		private LcOpSelection ValidSelection
		{
			get 
			{
				LcAnSelectionAnim anim = m_state.Selection as LcAnSelectionAnim;
				if ( anim == null )
					return null;
				// The animation selection is resolved against the roamer state, and an empty set
				// counts as no selection.
				LcOpSelection selection = anim.GetSelection().GetSelection( OdViewDll.Bridge.GetRoamerState() );
				if ( selection == null || selection.IsEmptySet() )
					return null;
				return selection;
			}
		}

		// Delete the object
		void System.IDisposable.Dispose()
		{
			base.Dispose();
			m_trans_watcher.Dispose();
		}

		private EditState				m_state;
		private LcOpKernelEx			m_kernel;
		private StateWatcher			m_trans_watcher;
		private LcOpShadFragTransformSnapshot m_snapshot = new LcOpShadFragTransformSnapshot();
	}
}
