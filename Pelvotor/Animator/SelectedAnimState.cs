
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
	/// <summary>
	/// Describes the current selection as it applies to animation
	/// </summary>
	public class SelectedAnimState
	{
		public SelectedAnimState(Selection selection, Document doc)
		{
			m_selection = selection;
			m_doc = doc;
		}

		/// <summary>
		/// Create a new state object for the current selection
		/// in Animator terms
		/// </summary>
		public static SelectedAnimState Make(EditState state)
		{
			Selection selection = state.CurrentAnimGeomSelection();
			// Returns null when there is no animatable selection; callers must check for it.
			if (selection == null) return null;
			// The document is always the main document, whatever state was passed in.
			return new SelectedAnimState(selection, Autodesk.Pelvotor.Api.Application.MainDocument);
		}

		public Selection Selection
		{
			get {return m_selection;}
		}

		public Document Document
		{
			get {return m_doc;}
		}

		Selection	m_selection;
		Document	m_doc;
	}
}
