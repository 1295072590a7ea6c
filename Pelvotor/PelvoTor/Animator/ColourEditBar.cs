using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor.OdViewDll;
using PelvoTor.clr;
using Wrapper = PelvoTor.CommonGUI;
using LOC = PelvoTor;
using AOC = PelvoTor.Animator;

namespace PelvoTor.Animator
{
    /// <summary>
    /// A control to provide an interface to animation activity for overriding selected
    /// objects' colour.
    /// </summary>
    public class ColourEditBar : AnimEditCheckBarT<Wrapper.ColorBar>
    {
        /// <summary>
        /// Gets the colour of the selected object.
        /// </summary>
        /// <param name="state">The animation state.</param>
        /// <returns>
        /// The colour of the selected object, or <c>null</c> if the selected object
        /// colour couldn't be ascertained.
        /// </returns>
        public static LcLVec3f GetSelectedColor(SelectedAnimState state)
        {
            // A null state yields null, which UpdateCheckI treats as "leave the control
            // unchanged".
            if(state == null)
                return null;

            // Only the first selected path is read, so with several objects selected the control
            // shows the first one's colour.
            LcOaFragPath fragPath = GetFirstFragPath(state);
            if(fragPath == null)
                return null;

            // The override lookup fills this vector in place, so it must exist before the call.
            LcLVec3f col = new LcLVec3f();
            // A temporary override takes precedence over the fragment's own material colour.
            if(!LcOpShadFragMaterialElement.GetTempOverrideColour(state.Document, fragPath, col))
            {
                LcOaFragment frag = GetFirstFrag(fragPath);
                if(frag == null)
                    return null;

                // no override - read it from the fragment
                col = Bridge.GetDiffuse(frag);
            }

            return col;
        }

        /// <summary>
        /// Sets the colour for the selected object or objects.
        /// </summary>
        /// <param name="state">The animation state.</param>
        /// <param name="col">The new colour.</param>
        public static void SetStateColor(SelectedAnimState state, LcLVec3f col)
        {
            List<LcOaFragPath> paths = GetPaths(state);
            // The override is applied to every selected path, not just the first one that was
            // read.
            LcOpShadFragMaterialElement.OverrideTempColour(state.Document, paths, col);
        }

        /// <summary>
        /// Implements the check update for the control.
        /// </summary>
        /// <param name="state">The animation state.</param>
        protected override void UpdateCheckI(SelectedAnimState state)
        {
            LcLVec3f col = GetSelectedColor(state);
            // Without a readable colour the bar keeps its previous value rather than being reset.
            if (col == null)
                return;

            // modify the control
            BarT.Value = Wrapper.VecUtils.FromColorVec_0to1(col);
        }
        
        /// <summary>
        /// Implements the check for the control changing.
        /// </summary>
        /// <param name="state">The animation state.</param>
        protected override void ControlChangedCheckI(SelectedAnimState state)
        {
            // get the colour from the control
            LcLVec3f col = Wrapper.VecUtils.FromColor(BarT.Value);

            SetStateColor(state, col);
        }

        /// <summary>
        /// Only the first selected path is checked, so an override on other selected objects alone
        /// is not reported.
        /// </summary>
        protected override bool HasOverride(SelectedAnimState state)
        {
            LcLVec3f col = new LcLVec3f();
            return LcOpShadFragMaterialElement.GetTempOverrideColour(state.Document, GetFirstFragPath(state), col);
        }

        protected override void CaptureCleared(SelectedAnimState state)
        {
            List<LcOaFragPath> paths = GetPaths(state);

            // This clears the colour override on all selected paths, matching the set applied in
            // SetStateColor.
            LcOpShadFragMaterialElement.ResetTempColour(state.Document, paths);
        }
    }
}
