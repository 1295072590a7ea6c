namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using System;

    /// <summary>
    /// When editing a selection, the center of rotation is implied by the selection center.
    /// If a user chooses to edit a selection item we can create an implicit center.
    /// This small utility class can create an implicit center and perform an edit to generate the key.
    /// </summary>
    public class CenterFixer : IDisposable
    {
        /// <summary>
        /// Create a custom implicit center, if the item is a selection anim or selection key frame
        /// </summary>
        /// <param name="item"></param>
        public CenterFixer(SavedItem item)
        {
            // Only selection animations and their keyframes open an edit; for anything else
            // Dispose does nothing.
            if (item is LcAnSelectionAnim || item is LcAnSelectionKeyFrame)
            {
                m_item = item;
                // This edit stays open until Dispose, so the instance should be used in a using
                // block to keep BeginEdit and EndEdit paired.
                Application.MainDocument.State.BeginEdit(string.Empty);
            }
        }

        /// <summary>
        /// End the edit
        /// </summary>
        public void Dispose()
        {
            if (m_item == null)
                return;

            LcAnSelectionAnim selection = m_item as LcAnSelectionAnim;
            // A keyframe takes its parent selection animation; when the parent is some other type,
            // the edit is still ended without propagation.
            if (selection == null)
                selection = m_item.Parent as LcAnSelectionAnim;
            LcOpState edit = Application.MainDocument.State;
            if (selection != null)
                selection.PropogateImplicitCenter(edit);
            edit.EndEdit();
        }

        private SavedItem m_item;
    }
}
