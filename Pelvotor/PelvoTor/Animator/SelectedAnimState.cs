using PelvoTor.clr;

namespace PelvoTor.Animator
{
	// A structure defining a singular state in the animation world
	public class SelectedAnimState
	{
		// Construct from two answers which provides a state
		public SelectedAnimState( LcOpFindSelection selection, LcOwDocument doc )
		{
			m_selection = selection;
			m_doc = doc;
		}

		// Current geom selection or null
		public static SelectedAnimState Make( EditState state )
		{
			// This is null when there is no current animated geometry selection, and callers must
			// check for that.
			LcOpFindSelection selection = state.CurrentAnimGeomSelection();
			if ( selection == null )
				return null;
			// The state pairs the selection with the roamer document that is current when Make is
			// called.
			return new SelectedAnimState( selection, OdViewDll.Bridge.GetRoamerState() );
		}


		// Get the selection
		public LcOpFindSelection Selection
		{
			get
			{
				return m_selection;
			}
		}

		// Get the document
		public LcOwDocument Document
		{
			get
			{
				return m_doc;
			}
		}

		// The selection
		private LcOpFindSelection m_selection;
		// The document
		private LcOwDocument m_doc;
	}
}
