// Engine stand-in: the selected files' units and transform (Autodesk.Pelvotor.Roamer.Interop.
// LcRmFileManipulation, partial), as the units and transform dialog reads and applies them. Like the
// native side (stubs/Engine/Native/LcRmFileManipulation.cs) the stand-in document has no files to edit:
// none is selected, the document's units and the identity transform are reported, and applying a
// transform changes nothing.
namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmFileManipulation
    {
        public static Autodesk.Pelvotor.Api.Units GetCurrentUnits(ref bool multiple_different_units, ref int number_of_files)
        {
            multiple_different_units = false;
            number_of_files = 0;
            return Autodesk.Pelvotor.Api.Application.MainDocument.Units;
        }

        public static Autodesk.Pelvotor.Api.Transform3D GetCurrentTransform(ref bool multiple_different_transforms)
        {
            multiple_different_transforms = false;
            return Autodesk.Pelvotor.Api.Transform3D.CreateIdentity();
        }

        public static void ApplyTransform(Autodesk.Pelvotor.Api.Transform3D transform)
        {
        }
    }
}
