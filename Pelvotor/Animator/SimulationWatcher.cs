
namespace Autodesk.Pelvotor.Animator {
using PelvoTor.clr;
using Autodesk.Pelvotor.Api.Interop;
  /// <summary>
  ///   Underlying animator event handler
  /// </summary>
  class SimulationWatcher : LcOpSimulationSourceGUINotify {
    private AnimatorPane m_pass_notify_to;

    /// <summary>
    ///   Constructor
    /// </summary>
    /// <param name="pass_to">thing to notify in GUI</param>
    public SimulationWatcher(AnimatorPane pass_to) {
      // The pane may be null; every callback below checks for that before forwarding.
      m_pass_notify_to = pass_to;

      // Registering in the constructor means animator notifications can arrive before the caller
      // has kept the returned object.
      LcOpAnimatorInterface.GetAnimatorInterface().SetGUINotify(this);
    }

    /// <summary>
    ///   Update active fragments
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="animator_link"></param>
    /// <param name="animator_item"></param>
    public override void HighlightChanged(double start, double end, Api.SavedItemReference animator_link, Api.SavedItemReference animator_item) {
      // Null pane means notifications are silently dropped rather than failing inside the
      // animator.
      if (m_pass_notify_to != null)
        m_pass_notify_to.HighlightChanged(start, end, animator_link, animator_item);
    }

    /// <summary>
    ///   Change display player
    /// </summary>
    /// <param name="player"></param>
    public override void SwitchAnimPlayer(LcOpAnimationControllerBase player) {
      if (m_pass_notify_to != null)
        m_pass_notify_to.SwitchAnimPlayer(player);
    }

    /// <summary>
    ///   Reset player
    /// </summary>
    public override void RestoreAnimPlayer() {
      if (m_pass_notify_to != null)
        m_pass_notify_to.RestoreAnimPlayer();
    }
  }
}
