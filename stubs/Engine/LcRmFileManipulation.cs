// Engine stand-in: the selected files' units and transform (Autodesk.Pelvotor.Roamer.Interop.
// LcRmFileManipulation, partial), as the units and transform dialog reads and applies them: the
// models of the selected items (stubs/Engine/Native/LcRmFileManipulation.cs), their count, the first
// one's units and transform (the document's units when none is selected) and whether the others
// differ from it.
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmFileManipulation
    {
        public static Autodesk.Pelvotor.Api.Units GetCurrentUnits(ref bool multiple_different_units, ref int number_of_files)
        {
            var models = global::LcRmFileManipulation.SelectedModels();
            number_of_files = models.Count;
            multiple_different_units = models.Any(m => m.Units != models[0].Units);
            return models.Count > 0 ? models[0].Units : Autodesk.Pelvotor.Api.Application.MainDocument.Units;
        }

        public static Autodesk.Pelvotor.Api.Transform3D GetCurrentTransform(ref bool multiple_different_transforms)
        {
            var models = global::LcRmFileManipulation.SelectedModels();
            multiple_different_transforms = models.Any(m => !m.Transform.TolerantEquals(models[0].Transform));
            return models.Count > 0 ? models[0].Transform : Autodesk.Pelvotor.Api.Transform3D.CreateIdentity();
        }

        public static void ApplyTransform(Autodesk.Pelvotor.Api.Transform3D transform)
        {
            global::LcRmFileManipulation.ApplyTransform(transform);
        }
    }
}
