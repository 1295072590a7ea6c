
namespace Autodesk.Pelvotor.Animator {
using PelvoTor.clr;
using Autodesk.Pelvotor.Api.Interop;
  /// <summary>
  ///   Saved view animator event handler
  /// </summary>
  class SavedViewAnimWatcher : LcAnSavedViewPlayerNotify {
    private AnimatorPane m_parent;

    /// <summary>
    ///   Constructor
    /// </summary>
    /// <param name="parent">GUI thing to call</param>
    public SavedViewAnimWatcher(AnimatorPane parent) {
      // Callbacks below dereference this without a null check, so a null parent fails on the first
      // notification.
      m_parent = parent;
    }

    /// <summary>
    ///   Callback
    /// </summary>
    public override void DoCurrentAnimChanged() {
      m_parent.SavedViewAnimChanged();
    }

    /// <summary>
    ///   Callback
    /// </summary>
    public override void DoUpdateAnimPosition() {
      m_parent.SavedViewAnimPositionChanged();
    }

    /// <summary>
    ///   Callback
    /// </summary>
    public override void DoUpdateAnimStatus() {
      m_parent.AnimationStateChanged();
    }
  }
}
