using System;
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.OdViewDll;
using PelvoTor.RoamerGUI;

namespace PelvoTor.Animator
{
	// A transform bar editing the affine components of the selection about a centre
	public abstract class TransCompositeBar<BarType> : TransformBar<BarType> where BarType : EntryControlBar, new()
	{
		// Construct default
		public TransCompositeBar()
		{
			// CenterBar may be null, and in that case no centre handler is attached.
			VecEntryControl centre_bar = CenterBar;
			if ( centre_bar != null )
				centre_bar.ControlChanged += new EventHandler( CenterBar_ControlChanged );
		}

		// Update the bar from the given components
		protected abstract void UpdateFromComponents( SelectedAnimState state, LcLComponentAffine3f components );

		// Change the components from the bar values
		protected abstract void ChangeComponents( SelectedAnimState state, ref LcLComponentAffine3f components );

		// Get the centre entry control
		protected abstract VecEntryControl CenterBar
		{
			get;
		}

		// Update the bar from the state
		protected sealed override void UpdateI( SelectedAnimState state )
		{
			// The handler is attached lazily because BarT is only used once an update has run. The
			// flag stops it being attached twice.
			if ( !m_attached_changed_watcher )
			{
				BarT.ControlChanged += new EventHandler( Bar_ControlChanged );
				m_attached_changed_watcher = true;
			}
			UpdateComponents( state );
			UpdateFromComponents( state, m_components );
		}

		// Apply a change of the bar to the state
		protected sealed override void ControlChangedI( SelectedAnimState state )
		{
			// The edit is applied as a delta from the current transform, so only the part the bar
			// changed is applied.
			ChangeComponents( state, ref m_components );
			VecUtils.ComposeTransform( m_components );
			LcLTransform3f current = CurrentTransform( state );
			LcLTransform3f delta = ObjManipToolbar.CalcComponentDelta( m_components, current );
			ApplyTempTransform( delta, state );
			// The components are factored again after the change, so the next edit starts from the
			// transform that was actually applied.
			UpdateComponents( state );
		}

		// Update from the tool on idle
		protected override void IdleUpdateI()
		{
			LcLTransform3f tool_transform = ObjManipUpdate.GetToolTransform();
			if ( tool_transform != null )
			{
				LcLComponentAffine3f parts = VecUtils.FactorComponents( tool_transform );
				ToolUpdate( parts );
				// The centre field is not overwritten while the user is typing in it.
				if ( CenterBar != null && !CenterHasFocus )
					CenterBar.Value = parts.GetTranslation();
			}
		}

		// Get whether the centre control has the focus
		protected bool CenterHasFocus
		{
			get
			{
				return CenterBar != null && CenterBar.HasFocus();
			}
		}

		// Update from the tool components
		protected virtual void ToolUpdate( LcLComponentAffine3f parts )
		{
		}

		// Receive a bar changed event
		private void Bar_ControlChanged( object sender, EventArgs e )
		{
		}

		// Receive a centre changed event
		private void CenterBar_ControlChanged( object sender, EventArgs e )
		{
			LcLVec3f centre = CenterBar.Value;
			// Typing a centre moves the tool centre, and that centre is what later factorings are
			// taken about.
			ObjManipUpdate.SetToolCenter( centre );
		}

		// Factor the current transform about the tool centre
		private void UpdateComponents( SelectedAnimState state )
		{
			LcLTransform3f current = CurrentTransform( state );
			LcLVec3f centre = ObjManipUpdate.GetToolCentre();
			// When there is no tool centre, the components from the last factoring are kept.
			if ( centre != null )
				current.Factor( centre, m_components );
		}

		private bool					m_attached_changed_watcher;
		private LcLComponentAffine3f	m_components = new LcLComponentAffine3f();
	}

	// A bar for rotating the selection
	public class AnimRotateBar : TransCompositeBar<RotateBar>
	{
		// Update the bar from the given components
		protected override void UpdateFromComponents( SelectedAnimState state, LcLComponentAffine3f components )
		{
			BarT.SetUnitsAngular( LcOaUnitProps.GetAngularUnitPref() );
			LcLVec3f rotation = VecUtils.RotationXYZ( components.GetRotation() );
			BarT.Rotate = rotation;
		}

		// Change the components from the bar values
		protected override void ChangeComponents( SelectedAnimState state, ref LcLComponentAffine3f components )
		{
			LcLRotation3f rotation = VecUtils.RotationFromXYZ( BarT.Rotate );
			components.SetRotation( rotation );
		}

		// Update from the tool components
		protected override void ToolUpdate( LcLComponentAffine3f parts )
		{
			if ( parts != null )
			{
				// Only the centre takes the linear units (the caller writes the tool's centre
				// into it); the axis keeps the angular units of the rotation.
				BarT.SetUnitsLinear( LcOaUnitProps.GetLinearUnitPref() );
				BarT.Axis = VecUtils.RotationXYZ( parts.GetRotation() );
			}
		}

		// Get the centre entry control
		protected override VecEntryControl CenterBar
		{
			get
			{
				return BarT.CentreControl;
			}
		}
	}

	// A bar for scaling the selection
	public class AnimScaleBar : TransCompositeBar<ScaleCenterBar>
	{
		// Update the bar from the given components
		protected override void UpdateFromComponents( SelectedAnimState state, LcLComponentAffine3f components )
		{
			LcLVec3f scale = components.GetScale();
			BarT.Value = scale;
		}

		// Change the components from the bar values (no zero scale)
		protected override void ChangeComponents( SelectedAnimState state, ref LcLComponentAffine3f components )
		{
			LcLVec3f scale = BarT.Value;
			// A scale in which any axis is close to zero is ignored and the previous scale is
			// kept, because a transform with zero scale cannot be factored again.
			if ( !FloatUtils.Equals( scale.GetValue( 0 ), 0.0 ) && !FloatUtils.Equals( scale.GetValue( 1 ), 0.0 ) && !FloatUtils.Equals( scale.GetValue( 2 ), 0.0 ) )
				components.SetScale( scale );
		}

		// Get the centre entry control
		protected override VecEntryControl CenterBar
		{
			get
			{
				return BarT.CenterControl;
			}
		}
	}
}
