// Host API stand-in: Autodesk.Pelvotor.Api.SavedViewpoint (partial): a copy holds the viewpoint and the
// saved overrides of the original; the overrides, and whether the viewpoint saves them (as the document's
// SetViewSavedAttributeStatus sets it), are kept with the native item so that every wrapper of it reads
// the same.
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpoint
    {
        internal sealed class OverrideSide
        {
            public readonly VisibilityOverrides Visibility = new VisibilityOverrides();
            public readonly AppearanceOverrides Appearance = new AppearanceOverrides();
            // Whether the viewpoint saves the hidden items / the appearance overrides; unset, it
            // saves them when it holds some.
            public bool? SavesVisibility;
            public bool? SavesAppearance;
        }

        internal unsafe OverrideSide Overrides { get { return SideState<OverrideSide>.Of(m_handle.ToPointer()); } }

        public override SavedItem CreateCopy()
        {
            var copy = (SavedViewpoint)base.CreateCopy();
            copy.Viewpoint.CopyFrom(Viewpoint);
            OverrideSide from = Overrides, to = copy.Overrides;
            to.Visibility.Hidden.CopyFrom(from.Visibility.Hidden);
            to.Appearance.MaterialOverrides.AddRange(from.Appearance.MaterialOverrides);
            to.SavesVisibility = from.SavesVisibility;
            to.SavesAppearance = from.SavesAppearance;
            return copy;
        }
    }
}
