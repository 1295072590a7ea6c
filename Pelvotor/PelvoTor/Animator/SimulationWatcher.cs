/*
 * Forwards simulation GUI notifications, highlight range changes and animation player switches and
 * restores, to an AnimatorPane; a null pane turns every notification into a no-op.
 */
using System.Windows.Forms;

using PelvoTor.clr;
using PelvoTor.OdViewDll;
using PelvoTor.CommonGUI;

namespace PelvoTor.Animator
{
	internal class SimulationWatcher : LcOpSimulationSourceGUINotify
	{
		public SimulationWatcher (AnimatorPane pass_to)
		{
			m_pass_notify_to = pass_to;

			// The pane is stored first, so a notification the interface sends right after
			// registration already reaches it.
			LcOpAnimatorInterface.GetAnimatorInterface()
				.SetGUINotify (this);
		}

		public override void HighlightChanged (double start, double end,
			LcOpElementItemPath animator_link,
			LcOpElementItemPath animator_item)
		{
			if (m_pass_notify_to != null)
				m_pass_notify_to.HighlightChanged (
					start, end, animator_link, animator_item);
		}
	
		public override void SwitchAnimPlayer (
			LcOpAnimationControllerBase player)
		{
			if (m_pass_notify_to != null)
				m_pass_notify_to.SwitchAnimPlayer (player);
		}

		public override void RestoreAnimPlayer ()
		{
			if (m_pass_notify_to != null)
				m_pass_notify_to.RestoreAnimPlayer ();
		}

		private AnimatorPane m_pass_notify_to;
	}
}
