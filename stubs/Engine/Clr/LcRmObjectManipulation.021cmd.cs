// Engine stand-in: the object manipulation the command handlers call (Autodesk.Pelvotor.Api.Interop.
// LcRmObjectManipulation, partial): setting the colour of the material last clicked (read back by
// GetCurrentDiffuse), and applying a change of transform to the selected items. No geometry is loaded
// here, so there are no item transforms to change.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcRmObjectManipulation
    {
        public static void SetCurrentDiffuse(Autodesk.Pelvotor.Api.Color color)
        {
            var values = GetCurrentDiffuse().Values;
            values.R = color.R;
            values.G = color.G;
            values.B = color.B;
        }

        public static void ApplyTransform(Autodesk.Pelvotor.Api.Transform3D delta)
        {
        }
    }
}
