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
    /// objects' transparency.
    /// </summary>
    public class TransparencyEditBar : AnimEditCheckBarT< Wrapper.TransparencyBar >
    {
        /// <summary>
        /// Gets the transparency of the selected object.
        /// </summary>
        /// <param name="state">The animation state.</param>
        /// <param name="transp">Receives the transparency of the selected object.</param>
        /// <returns>
        /// <c>true</c> if the selected object transparency could be ascertained,
        /// otherwise <c>false</c>.
        /// </returns>
        public static bool GetSelectedTransparency(SelectedAnimState state, out double transp)
        {
            // The out value is 0.0 whenever false is returned, so callers must check the result
            // before using it.
            transp = 0.0;

            // Unlike the colour lookup there is no null check on state here, so a null state is
            // not handled before it is used.
            LcOaFragPath fragPath = GetFirstFragPath(state);
            if(fragPath == null)
                return false;

            // An existing temporary override wins over the fragment's material transparency.
            if(!LcOpShadFragMaterialElement.GetTempOverrideTransparency(state.Document, fragPath, ref transp))
            {
                // When there is no override and no fragment, false is returned and transp is left
                // at 0.0.
                LcOaFragment frag = GetFirstFrag(fragPath);
                if(frag == null)
                    return false;

                // no transparency from the override - read it from the fragment
                transp = Bridge.GetTransparency(frag);
            }

            return true;
        }

        /// <summary>
        /// Sets the transparency for the selected object or objects.
        /// </summary>
        /// <param name="state">The animation state.</param>
        /// <param name="value">The new transparency.</param>
        public static void SetStateTransparency(SelectedAnimState state, double value)
        {
            List<LcOaFragPath> paths = GetPaths(state);
            // The value read from the first object is written to every selected path.
            LcOpShadFragMaterialElement.OverrideTempTransparency(state.Document, paths, value);
        }

        /// <summary>
        /// Implements the check update for the control.
        /// </summary>
        /// <param name="state">The animation state.</param>
        protected override void UpdateCheckI(SelectedAnimState state)
        {
            double transp;
            // If the transparency cannot be read, the bar keeps whatever value it showed before.
            if(!GetSelectedTransparency(state, out transp))
                return;

            // modify the control
            BarT.Value = transp;
        }
        
        /// <summary>
        /// Implements the check for the control changing.
        /// </summary>
        /// <param name="state">The animation state.</param>
        protected override void ControlChangedCheckI(SelectedAnimState state)
        {
            // get the transparency from the control
            double transp = BarT.Value;

            SetStateTransparency(state, transp);
        }

        /// <summary>
        /// The answer reflects only the first selected path, even when several objects are
        /// selected.
        /// </summary>
        protected override bool HasOverride(SelectedAnimState state)
        {
            double transp = 0.0;

            return LcOpShadFragMaterialElement.GetTempOverrideTransparency(state.Document, GetFirstFragPath(state), ref transp);
        }

        protected override void CaptureCleared(SelectedAnimState state)
        {
            List<LcOaFragPath> paths = GetPaths(state);

            // This clears the transparency override on every selected path, undoing
            // SetStateTransparency for the whole selection.
            LcOpShadFragMaterialElement.ResetTempTransparency(state.Document, paths);
        }
    }
}
