

/*
 * Links a transparency-style colour bar with a capture checkbox to temporary colour overrides on
 * the selection. Reading shows the active colour of the geometry from GetFirstFragPath. Editing
 * writes an override to every path from GetPaths. Clearing the checkbox resets those overrides.
 * AnimEditCheckBarT decides which hook runs and when.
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
	/// Animated edit bar for setting colour of selected objects
	/// </summary>
	public class ColourEditBar : AnimEditCheckBarT<ColorBar>
	{
		/// <summary>
		/// Returns null when the state yields no geometry, and UpdateCheckI then leaves the bar's
		/// value as it was.
		/// </summary>
		public static Color GetSelectedColor(SelectedAnimState state)
		{
			ModelGeometry frag = GetFirstFragPath(state);
			if (frag == null) return null;
			return frag.ActiveColor;
		}

		public static void SetStateColor(SelectedAnimState state, Color col)
		{
			Selection sel = state.Selection;
			LcOpShadFragMaterialElement.OverrideTempColor(state.Document.State, GetPaths(state), col);
		}

		protected override void UpdateCheckI(SelectedAnimState state)
		{
			Color color = GetSelectedColor(state);
			if (color == null) return;
			// The bar is filled with FromColorVec_0to1 here, while ControlChangedCheckI converts
			// back with FromColor.
			BarT.Value = VecUtils.FromColorVec_0to1(color);
		}

		protected override void ControlChangedCheckI(SelectedAnimState state)
		{	// commit the control change
			Color color = VecUtils.FromColor(BarT.Value);
			SetStateColor(state, color);
		}

		/// <summary>
		/// On update the base sets the checkbox from this result, so the box stays clear when there
		/// is no geometry.
		/// </summary>
		protected override bool HasOverride(SelectedAnimState state)
		{
			Color color = new Color(0,0,0);
			ModelGeometry frag = GetFirstFragPath(state);
			if (frag == null) return false;

			return LcOpShadFragMaterialElement.GetTempOverrideColor(state.Document.State, frag, color);
		}

		/// <summary>
		/// The base calls this when the checkbox is cleared, before UpdateCheckI re-reads the
		/// colour, so the bar then shows the colour without the override.
		/// </summary>
		protected override void CaptureCleared(SelectedAnimState state)
		{
			LcOpShadFragMaterialElement.ResetTempColor(state.Document.State, GetPaths(state));
		}
	}
}
