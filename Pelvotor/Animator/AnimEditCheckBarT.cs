using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;

using System;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
	/// <summary>
	/// Base class for an animated edit bar with checkbox
	/// </summary>
	public abstract class AnimEditCheckBarT<BarType> : AnimEditBarT<BarType> where BarType : EntryControlBar, new()
	{
		/// <summary>
		/// SendChangeAlways makes the bar report changes even when the value is unchanged, so
		/// ticking and unticking always reaches the handler.
		/// </summary>
		protected AnimEditCheckBarT()
		{
			BarT.CaptureChanged += new EventHandler(BarT_CaptureChanged);
			BarT.SendChangeAlways = true;
		}
		void BarT_CaptureChanged(object sender, EventArgs e)
		{
			// UpdateI and ControlChangedI set Capture themselves; this flag stops those
			// programmatic changes from being treated as a user tick.
			if (m_changing_check) return;

			// get the state
			SelectedAnimState state = MakeState();
			// No animatable selection means there is nothing to override or reset.
			if (state == null) return;

			if (BarT.Capture)
			{
				// commit the temporary override
				UpdateI(state);

				ControlChangedI(state);
			}
			else
			{	// revert to the override value
				// Unticking removes the temporary override first, so UpdateCheckI then reads back
				// the underlying value.
				CaptureCleared(state);

				UpdateCheckI(state);
			}
		}

		protected abstract void UpdateCheckI(SelectedAnimState state);
		protected abstract void ControlChangedCheckI(SelectedAnimState state);
		protected abstract void CaptureCleared(SelectedAnimState state);

		/// <summary>
		/// Updates the bar with the interface
		/// </summary>
		/// <param name="state">selected animation state</param>
		override protected sealed void UpdateI(SelectedAnimState state)
		{
			// Capture mirrors whether the first selected item already has an override.
			m_changing_check = true;
			BarT.Capture = HasOverride(state);
			UpdateCheckI(state);
			m_changing_check = false;
		}

		abstract protected bool HasOverride(SelectedAnimState state);

		override protected sealed void ControlChangedI(SelectedAnimState state)
		{
			// Any edit to the value ticks the checkbox, because the edit creates an override.
			m_changing_check = true;
			BarT.Capture = true;
			ControlChangedCheckI(state);
			m_changing_check = false;
		}

		bool m_changing_check = false;
	}
}
