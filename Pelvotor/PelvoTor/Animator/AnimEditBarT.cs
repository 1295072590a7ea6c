/*
 * Generic base for animation edit bars: it creates a BarType bar and sends both its ControlChanged
 * event and IAnimEditBar.UpdateBar through MakeState, calling the subclass hooks only when a
 * selection exists. SetState must run before either path, because MakeState, Animation and
 * CurrentKeyFrame read m_state. The check variant adds a capture toggle: a refresh sets Capture
 * from HasOverride, an edit forces Capture on, and m_changing_check mutes the CaptureChanged
 * handler while those hooks write Capture.
 */
using System;
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.OdViewDll;

namespace PelvoTor.Animator
{
	public abstract class AnimEditBarT<BarType> : IAnimEditBar where BarType : EntryControlBar, new()
	{
		private BarType m_bar;
		protected BarType BarT { get { return m_bar; } }
		EntryControlBar IAnimEditBar.Bar { get { return m_bar; } }
		void IAnimEditBar.UpdateBar()
		{
			SelectedAnimState state = MakeState();
			if (state != null)
				UpdateI(state);
		}

		protected abstract void UpdateI(SelectedAnimState state);
		void IAnimEditBar.IdleUpdate()
		{
			IdleUpdateI();
		}
		protected virtual void IdleUpdateI()
		{
		}
		private EditState m_state;
		protected EditState EditState { get { return m_state; } }
		/// <summary>
		/// Null whenever the edit state's selection is not an LcAnSelectionAnim, because of the
		/// `as` cast.
		/// </summary>
		protected LcAnSelectionAnim Animation { get { return m_state.Selection as LcAnSelectionAnim; } }
		protected LcAnSelectionKeyFrame CurrentKeyFrame
		{
			get
			{
				LcAnSelectionAnim anim = Animation;
				if (anim == null)
					return null;
				// Looks up the key frame at the edit state's current time; the result is null with
				// no animation or when that frame is not an LcAnSelectionKeyFrame.
				return anim.KeyFrameAt(m_state.Time) as LcAnSelectionKeyFrame;
			}
		}

		void IAnimEditBar.SetState(EditState state) { m_state = state; }
		protected static LcOaPathLinkVector GetPaths(SelectedAnimState state)
		{
			LcOpSavedItem savedItem = state.Selection;
			LcOpState rState = state.Document;
			return CommonGUI.FragUtils.GetPaths(savedItem, rState);
		}
		protected static LcOaFragPath GetFirstFragPath(SelectedAnimState state)
		{
			LcOaFragtreePath selection = state.Selection.GetSelection(state.Document);
			return CommonGUI.FragUtils.GetFirstFragPath(selection);
		}
		protected static LcOaFragment GetFirstFrag(LcOaFragPath fragpath)
		{
			return CommonGUI.FragUtils.GetFirstFrag(fragpath);
		}
		// This function can return null if nothing is particularly selected
		protected SelectedAnimState MakeState()
		{
			LcOpFindSelection animgeom = m_state.CurrentAnimGeomSelection();
			if (animgeom == null)
				return null;
			// A null return makes UpdateBar and the change handlers skip their subclass hooks.
			return new SelectedAnimState(animgeom, Bridge.GetRoamerState());
		}

		protected AnimEditBarT()
		{
			m_bar = new BarType();
			m_bar.ControlChanged += m_bar_ControlChanged;
		}
		
		private void m_bar_ControlChanged(object sender, EventArgs e)
		{
			SelectedAnimState state = MakeState();
			if (state != null)
				ControlChangedI(state);
		}

		protected abstract void ControlChangedI(SelectedAnimState state);
	}

	public abstract class AnimEditCheckBarT<BarType> : AnimEditBarT<BarType>
	   where BarType : EntryControlBar, new()
	{
		/// <summary>
		/// Set while UpdateI and ControlChangedI assign Capture, so any CaptureChanged raised by
		/// those writes is ignored instead of re-entering the hooks.
		/// </summary>
		bool m_changing_check = false;
		protected AnimEditCheckBarT()
		{
			BarT.CaptureChanged += BarT_CaptureChanged;
			BarType bar = BarT;
			bar.SendChangeAlways = true;
		}

		private void BarT_CaptureChanged(object sender, EventArgs e)
		{
			if (m_changing_check)
				return;
			SelectedAnimState state = MakeState();
			if (state == null)
				return;
			BarType bar = BarT;
			// When the user turns capture on, the bar is refreshed and then the current control
			// value is applied. Turning it off clears the override and refreshes the check
			// display.
			if (bar.Capture)
			{
				UpdateI(state);
				ControlChangedI(state);
			}
			else
			{
				CaptureCleared(state);
				UpdateCheckI(state);
			}
		}
		protected abstract void UpdateCheckI(SelectedAnimState state);
		protected abstract void ControlChangedCheckI(SelectedAnimState state);

		sealed protected override void UpdateI(SelectedAnimState state)
		{
			m_changing_check = true;
			BarType bar = BarT;
			// The checked state mirrors whether the selection already has an override.
			bar.Capture = HasOverride(state);
			UpdateCheckI(state);
			m_changing_check = false;
		}

		sealed protected override void ControlChangedI(SelectedAnimState state)
		{
			m_changing_check = true;
			BarType bar = BarT;
			// Editing the control implies an override, so Capture is forced on before the subclass
			// applies the change.
			bar.Capture = true;
			ControlChangedCheckI(state);
			m_changing_check = false;
		}
		protected abstract void CaptureCleared(SelectedAnimState state);
		protected abstract bool HasOverride(SelectedAnimState state);
	}
}
