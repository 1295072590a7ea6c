using System;
using PelvoTor.OdViewDll;
using PelvoTor.clr;

namespace PelvoTor.Animator
{
    // When edits are made to selection animations or their keyframes, the
    // implicit central points need to be recalculated whenever the curve
    // is changed.
    public class CenterFixer : IDisposable
    {
        private LcOpSavedItem m_item = null;
        /// <summary>
        /// BeginEdit is only called for selection animations and their keyframes; every other item
        /// leaves m_item null, so Dispose does nothing and no edit is left half-open.
        /// </summary>
        public CenterFixer(LcOpSavedItem item)
        {
            // We only work with particular items
            if (item is LcAnSelectionAnim || item is LcAnSelectionKeyFrame)
            {
                this.m_item = item;
                OdViewDll.Bridge.GetRoamerState().BeginEdit();
            }
        }

        // Call this on the end of selection changes to the
        // selection anim or anim keyframe within it.
        public void Dispose()
        {
            // Matches the constructor: no BeginEdit happened, so EndEdit must not be called.
            if (m_item == null)
                return;

            // Find root item
            LcAnSelectionAnim selAnim = m_item as LcAnSelectionAnim;
            // A keyframe passes its centre recalculation up to its parent selection animation.
            if (selAnim == null)
                selAnim = m_item.GetParent() as LcAnSelectionAnim;

            LcOpState state = Bridge.GetRoamerState();
            if (selAnim != null)
                selAnim.PropogateImplicitCenter(state);
            // EndEdit runs even when no parent animation was found, keeping it balanced with the
            // BeginEdit in the constructor.
            state.EndEdit();
        }
    }
}
