/*
 * Relays saved-view animation player notifications to the owning AnimatorPane, mapping each of the
 * three notifications to one pane method.
 */
using PelvoTor.clr;
using PelvoTor.OdViewDll;

namespace PelvoTor.Animator
{
	internal class SavedViewAnimWatcher : LcAnSavedViewPlayerNotify
	{
		public SavedViewAnimWatcher (AnimatorPane parent)
		{
			m_parent = parent;
		}

		public override void DoCurrentAnimChanged ()
		{
			m_parent.SavedViewAnimChanged ();
		}
		public override void DoUpdateAnimPosition ()
		{
			m_parent.SavedViewAnimPositionChanged ();
		}
		public override void DoUpdateAnimStatus ()
		{
			m_parent.AnimationStateChanged ();
		}

		/// <summary>
		/// This is never null-checked, so a null parent makes each notification throw.
		/// </summary>
		private AnimatorPane m_parent;
	}
}
