
namespace Autodesk.Pelvotor.Animator {
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;
using System;
using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
  /// <summary>
  /// External tool target
  /// </summary>
  public class AnimTargetHandler : LcOpSwigTargetHandler, IDisposable {
    private EditState m_state;
    private LcOpKernelEx m_kernel;
    private LcOpShadFragTransformSnapshot m_snapshot = new LcOpShadFragTransformSnapshot();
    private StateWatcher m_trans_watcher;

    // stash the current tool transform, so it shows persistently during animation editing
    private Transform3D m_cached_transform;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="state">fixer</param>
    /// <param name="kernel">kernel</param>
    public AnimTargetHandler(EditState state, LcOpKernelEx kernel) {
      m_kernel = kernel;
      m_state = state;
      m_trans_watcher = new StateWatcher();
      // Watches fragment transform changes globally; any change outside an edit mode resets the
      // active gizmo.
      m_trans_watcher.BeginWatch(StateWatcher.GlobalState, 0);
      m_trans_watcher.AddWatch(LcOpShadFragTransformElement.GetClass());
      m_trans_watcher.OnNotifyElem += delegate(LcOpElementClass a, LcOpStatePart b, LcOpStateAccess e) {
        if (m_state.EditMode == EditState.eEditMode.eNONE)
          GizmoUtils.ResetActiveGizmo();
      };
    }

    /// <summary>
    ///   Whether to allow snap to fragment
    /// </summary>
    /// <param name="fragment"></param>
    /// <returns></returns>
    public override bool CanSnapToFragment(LcOaFragment fragment) {
      ModelItemCollection selection = ValidSelection;
      // don't snap to selection!
      if (selection != null && selection.IsContained(fragment.GetFragPath().Item))
        return false;

      // Only fragments outside the animated selection may be snap targets.
      return true;
    }

    /// <summary>
    /// commit a temporary transform
    /// </summary>
    /// <param name="transform">transform to set</param>
    public override void CommitTransform(Api.Transform3D transform) {
      ModelItemCollection col = ValidSelection;
      if (col != null)
        LcOpShadFragTransformElement.ApplyTempOverride(m_kernel, col.InternalGetPaths(), transform);
    }

    /// <summary>
    /// End interactive phase
    /// </summary>
    public override void EndDrag() {
      // might or might not be called if there was no change
      ModelItemCollection col = ValidSelection;
      if (col != null)
        LcOpShadFragTransformElement.ApplySnapshot(m_kernel, col.InternalGetPaths(), m_snapshot, true);

      // Keeps the final gizmo placement so it stays visible after the drag ends.
      SetCachedTransform(GizmoUtils.GetActiveGizmoTransform());

      // The drag's working transform is cleared only after the final state is applied.
      m_state.ClearWorkingTempTransform();
    }

    /// <summary>
    /// Get the initial tool transform.
    /// Typically, you should take this from the interactor.
    /// </summary>
    /// <returns>initial transform</returns>
    public override Transform3D SwigGetInitialTransform() {
      // Cleared first so a failed lookup with no valid selection leaves no stale transform.
      m_cached_transform = null;

      // attempt to interpolate the view
      Transform3D ret_val = new Transform3D();
      if (CalcInterpolatedToolTransform(ret_val))
        SetCachedTransform(ret_val);
      else {
        // fall back to the bounding box
        var col = ValidSelection;
        if (col != null) {
          // Fallback places the tool at the selection's bounding box centre, for example (0,0,0)
          // to (4,2,6) gives a translation of (2,1,3).
          BoundingBox3D bb = col.BoundingBox(true);
          Point3D c = bb.Center;
          Vector3D cc = c.ToVector3D();
          ret_val = Transform3D.CreateTranslation(cc);
          SetCachedTransform(ret_val);
        }
      }
      // With neither an animation nor a selection this returns an identity transform that is not
      // cached.
      return ret_val;
    }

    private bool CalcInterpolatedToolTransform(Api.Transform3D tool_transform) {
      LcAnSelectionAnim anim = m_state.Selection as LcAnSelectionAnim;
      if (anim == null)
        return false;

      SavedItemPathInt path = new SavedItemPathInt();
      // The saved item path locates the same animation inside the playback engine.
      LcOpSavedItem.MakePath(anim, path);

      LcOpAnimationEngine engine = m_state.Player.GetEngine();
      LcOpAnimation playing_anim = engine.FindAnimation(path);

      // The animation may not be loaded in the engine yet, in which case the bounding box fallback
      // is used.
      if (playing_anim == null)
        return false;

      return engine.CalcInterpolatedToolTransform(playing_anim, tool_transform);
    }

    /// <summary>
    /// Interactive transform
    /// </summary>
    /// <param name="transform">transform in effect</param>
    public override void InDrag(Api.Transform3D transform) {
      // have to do in drag also, as picks may invoke
      ModelItemCollection col = ValidSelection;
      if (col != null) {
        // Applied during the drag as well, because picks made mid drag read the current geometry.
        LcOpShadFragTransformElement.ApplySnapshot(m_kernel, col.InternalGetPaths(), m_snapshot, false, null, transform);
        m_state.WorkingTempTransform = transform;
      }

      // Flags the gizmo edit even when no selection exists.
      m_state.SetFlag(EditState.eFlag.eGIZMO_EDIT);
    }

    /// <summary>
    /// Determine if the target is valid
    /// </summary>
    /// <returns>valid</returns>
    public override bool IsTargetValid() {
      LcOpAnimatorInterface an_iface = LcOpAnimatorInterface.GetAnimatorInterface();
      // Editing needs an animated selection, no playback, and either no animator or one showing
      // the fragment view.
      return ValidSelection != null && !m_state.IsPlaying && (an_iface == null || ((int)an_iface.GetDisplay() & (int)LcOpSimulationSource.LiveViewType.eFRAGS) != 0); // ensure not animator, or using frag rep
    }

    /// <summary>
    /// Begin interactive phase
    /// </summary>
    public override void StartDrag() {
      ModelItemCollection col = ValidSelection;
      if (col != null)
        LcOpShadFragTransformElement.CaptureSnapshot(m_kernel, col.InternalGetPaths(), m_snapshot, true);
    }

    /// <summary>
    /// Should we just reset after transform?
    /// </summary>
    /// <returns>reset</returns>
    public override bool ShouldResetOnTransform() {
      // Tool transform resets after each commit rather than accumulating.
      return true;
    }

    /// <summary>
    /// Get cached tool transform
    /// </summary>
    public Transform3D CachedTransform {
      get {
        return m_cached_transform;
      }
    }

    private void SetCachedTransform(Transform3D transform) {
      if (m_cached_transform == null)
        m_cached_transform = new Transform3D();

      // Stores the reference passed in, replacing any instance made just above.
      m_cached_transform = transform;
    }

    private ModelItemCollection ValidSelection {
      get {
        LcAnSelectionAnim anim = m_state.Selection as LcAnSelectionAnim;
        if (anim == null)
          return null;

        Document doc = Application.MainDocument;
        var selection = anim.GetSelection().GetSelectedItems(doc);

        // Empty selections count as invalid, so every caller checks for null only.
        if (selection == null || selection.IsEmpty)
          return null;

        return selection;
      }
    }

    void IDisposable.Dispose() {
      base.Dispose();

      // Stops the transform watcher so its reset callback no longer fires after disposal.
      m_trans_watcher.Dispose();
    }
  }
}
