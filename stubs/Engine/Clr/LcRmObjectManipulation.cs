// Engine stand-in: the object manipulation the command handlers call (Autodesk.Pelvotor.Api.Interop.
// LcRmObjectManipulation, partial): setting the colour of the material last clicked (read back by
// GetCurrentDiffuse), and applying a change of transform to the selected items that have one (each
// item's transform, then the change).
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
            foreach (Autodesk.Pelvotor.Api.ModelItem item in Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems)
                if (item.HasTransform)
                    item.Transform.Value = Autodesk.Pelvotor.Api.Transform3D.Multiply(item.Transform.Value, delta);
        }
    }
}
