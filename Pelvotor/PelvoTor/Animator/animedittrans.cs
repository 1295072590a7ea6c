/*
 * Base class for animation edit bars that work on a fragment transform, plus a translation bar
 * built on it. CurrentTransform reads the transform of the first selected fragment path, trying
 * its temporary override first, then its override, then identity, and composes the edit state's
 * working temporary transform onto it. ApplyTempTransform writes a transform as a temporary
 * override on every selected path.
 */
using PelvoTor.clr;
using PelvoTor.CommonGUI;

namespace PelvoTor.Animator
{
    public abstract class TransformBar<BarType> : AnimEditBarT<BarType>
        where BarType : EntryControlBar, new()
    {
        protected LcLTransform3f CurrentTransform(SelectedAnimState state)
        {
            LcLTransform3f transform = new LcLTransform3f();
            LcOaFragPath path = GetFirstFragPath(state);
            // With no selected path, an identity-constructed transform is returned and the working
            // transform is not applied.
            if (path == null)
                return transform;
            if (!LcOpShadFragTransformElement.GetTempOverride(state.Document, path, transform) &&
                !LcOpShadFragTransformElement.GetOverride(state.Document, path, transform))
                transform.MakeIdentity();
            LcLTransform3f working = EditState.WorkingTempTransform;
            if (working != null)
                transform.MultRight(working);
            return transform;
        }

        protected void ApplyTempTransform(LcLTransform3f trans, SelectedAnimState state)
        {
            LcOpShadFragTransformElement.ApplyTempOverride(state.Document, GetPaths(state), trans);
        }
    }

    public class AnimTranslateBar : TransformBar<TranslateBar>
    {
        protected override void UpdateI(SelectedAnimState state)
        {
            LcLTransform3f transform = CurrentTransform(state);
            LcLVec3f offset = transform.GetTranslation();
            BarT.Value = offset;
        }

        /// <summary>
        /// Applies only the difference between the bar value and the current translation. For
        /// example, current (1,2,3) and bar (4,2,3) give a temporary translation of (3,0,0).
        /// </summary>
        protected override void ControlChangedI(SelectedAnimState state)
        {
            LcLVec3f value = BarT.Value;
            LcLTransform3f this_transform = CurrentTransform(state);
            value.Sub(this_transform.GetTranslation());

            LcLTransform3f transform = new LcLTransform3f();
            transform.MakeTranslation(value);

            ApplyTempTransform(transform, state);
        }
    }
}
