

/*
 * Links a transparency bar with a capture checkbox to temporary transparency overrides on the
 * selection. Reading shows the active transparency of the geometry from GetFirstFragPath. Edits
 * write an override to every path from GetPaths. Clearing the checkbox resets those overrides.
 * AnimEditCheckBarT chooses which hook runs.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;
	/// <summary>
	/// Animated edit bar for setting transparency of selected objects
	/// </summary>
	public class TransparencyEditBar : AnimEditCheckBarT<TransparencyBar>
	{
		/// <summary>
		/// Returns false with transp set to 0 when there is no geometry, and UpdateCheckI then
		/// leaves the bar unchanged.
		/// </summary>
		public static bool GetSelectedTransparency(SelectedAnimState state, out double transp)
		{
			transp = 0;
			ModelGeometry frag = GetFirstFragPath(state);
			if (frag == null) return false;
			transp = frag.ActiveTransparency;
			return true;
		}

		public static void SetStateTransparency(SelectedAnimState state, double value)
		{
			Selection sel = state.Selection;

			LcOpShadFragMaterialElement.OverrideTempTransparency(state.Document.State, GetPaths(state), value);
		}

		protected override void UpdateCheckI(SelectedAnimState state)
		{
			double trans;
			if (!GetSelectedTransparency(state, out trans)) return;

			BarT.Value = trans;
		}

		protected override void ControlChangedCheckI(SelectedAnimState state)
		{	// commit the control change
			// The bar's value is passed through without conversion, unlike the colour bar.
			double value = BarT.Value;
			SetStateTransparency(state, value);
		}

		/// <summary>
		/// On update the base sets the checkbox from this result; with no geometry the box stays
		/// clear.
		/// </summary>
		protected override bool HasOverride(SelectedAnimState state)
		{
			double trans = 0;
			ModelGeometry frag = GetFirstFragPath(state);
			if (frag == null) return false;

			return LcOpShadFragMaterialElement.GetTempOverrideTransparency(state.Document.State, frag, ref trans);
		}

		/// <summary>
		/// The base runs this when the checkbox is cleared, then UpdateCheckI re-reads the
		/// transparency without the override.
		/// </summary>
		protected override void CaptureCleared(SelectedAnimState state)
		{
			LcOpShadFragMaterialElement.ResetTempTransparency(state.Document.State, GetPaths(state));
		}
	}
}
