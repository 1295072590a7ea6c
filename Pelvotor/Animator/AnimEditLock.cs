using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.Animator {
  /// <summary>
  /// Lock part of state for transform editing
  /// </summary>
  public class AnimEditLock : KernelLock {
    /// <summary>
    /// Constructor and start lock
    /// </summary>
    /// <param name="userDesc">user edit locking edit</param>
    public AnimEditLock(string userDesc)
      : base(Application.MainDocument.State) {
    }

    /// <summary>
    /// Constructor and start lock
    /// </summary>
    public AnimEditLock()
      : this(null) {
    }
  }
}
