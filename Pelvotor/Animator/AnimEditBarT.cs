
/*
 * Adapts a concrete EntryControlBar to IAnimEditBar. The constructor creates the bar and routes
 * its ControlChanged event, and the host then supplies the shared EditState through SetState.
 * UpdateBar and control changes both build a SelectedAnimState from the current animation geometry
 * selection, and call UpdateI or ControlChangedI only when such a selection exists. Subclasses
 * read the selected animation and its key frame at the edit time.
 */
namespace Autodesk.Pelvotor.Animator {
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Logic;
  // edit bar that deals with an animator edit that also creates state needed here
  abstract public class AnimEditBarT<BarType> : IAnimEditBar where BarType : EntryControlBar, new() {
    private BarType m_bar;
    private EditState m_state;

    protected abstract void UpdateI(SelectedAnimState state);
    protected abstract void ControlChangedI(SelectedAnimState state);
    protected virtual void IdleUpdateI() {
    }

    EntryControlBar IAnimEditBar.Bar {
      get {
        return m_bar;
      }
    }

    void IAnimEditBar.UpdateBar() {
      SelectedAnimState state = MakeState();
      if (state != null)
        UpdateI(state);
    }

    void IAnimEditBar.IdleUpdate() {
      IdleUpdateI();
    }

    /// <summary>
    /// m_state stays null until this is called, and MakeState, Animation and CurrentKeyFrame all
    /// dereference it, so the host must set it before updates or control changes reach the bar.
    /// </summary>
    void IAnimEditBar.SetState(EditState state) {
      m_state = state;
    }

    protected AnimEditBarT() {
      m_bar = new BarType();
      m_bar.ControlChanged += new System.EventHandler(m_bar_ControlChanged);
    }

    protected BarType BarT {
      get {
        return m_bar;
      }
    }

    protected EditState EditState {
      get {
        return m_state;
      }
    }

    protected LcAnSelectionAnim Animation {
      get {
        return m_state.Selection as LcAnSelectionAnim;
      }
    }

    protected LcAnSelectionKeyFrame CurrentKeyFrame {
      get {
        LcAnSelectionAnim an = Animation;
        if (an == null) // no animation
          return null;

        LcAnAnimation an_anim = an;
        // Yields null both when there is no key frame at the edit time and when the one found is
        // not an LcAnSelectionKeyFrame.
        return an_anim.KeyFrameAt(m_state.Time) as LcAnSelectionKeyFrame;
      }
    }

    protected SelectedAnimState MakeState() {
      Api.Selection s = m_state.CurrentAnimGeomSelection();
      if (s == null)
        return null;

      return new SelectedAnimState(s, Application.MainDocument);
    }

    protected static LcOaPathLinkVector GetPaths(SelectedAnimState state) {
      return FragUtils.GetPaths(state.Selection, state.Document);
    }

    protected static ModelGeometry GetFirstFragPath(SelectedAnimState state) {
      return FragUtils.GetFirstFragPath(state.Selection, state.Document);
    }

    private void m_bar_ControlChanged(object sender, System.EventArgs e) {
      SelectedAnimState state = MakeState();
      if (state != null)
        ControlChangedI(state);
    }
  }
}
