
namespace Autodesk.Pelvotor.Animator
{
using Autodesk.Pelvotor.Api.Interop;
	/// <summary>
	/// Animation scenes combo box with selection and renaming of animation scenes
	/// </summary>
	public class ScenesCombo : Autodesk.Pelvotor.Gui.Common.SavedItemsCombo<LcAnAnimationGroup>
	{
		/// <summary>
		/// All behaviour comes from SavedItemsCombo; this type fixes the item type to animation
		/// groups.
		/// </summary>
		public ScenesCombo()
		{
		}
	}
}
