/*
 * Fills the shared units-and-transform dialog state from the current file selection and writes the
 * user's edits back through the file manipulation interop. The constructor reads the current units
 * and transform, along with flags saying whether the selected files disagree, and passes them to
 * the base initialisers. Apply then picks one of three interop calls depending on which parts were
 * edited.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcRmFileManipulation = Autodesk.Pelvotor.Roamer.Interop.LcRmFileManipulation;
    public class FileUnitsAndTransformDialogVM : UnitsAndTransformDialogVM
    {

        public FileUnitsAndTransformDialogVM()
            : base(UIStrings.UnitsAndTransform)
        {
            bool multiple_different_units = false;
            int number_of_files = 0;

            var current_unit = LcRmFileManipulation.GetCurrentUnits(ref multiple_different_units, ref number_of_files);
            // This must be set before InitTransform runs, because the base class formats the
            // multi-file warning message from it there.
            NumberOfFileSelected = number_of_files;

            InitUnits(current_unit, multiple_different_units);


            bool multiple_different_transforms = false;
            var current_transform = LcRmFileManipulation.GetCurrentTransform(ref multiple_different_transforms);

            InitTransform(current_transform, multiple_different_transforms);
        }

        public override void Apply()
        {
            Transform3D tm = MakeTransform();

            if (UnitsChanged)
            {
                // When both parts changed they go in one combined call; if neither changed,
                // nothing is sent.
                if (TransformChanged)
                    LcRmFileManipulation.ApplyUnitsAndTransform(ModelUnits.Value, tm);
                else
                    LcRmFileManipulation.ApplyUnits(ModelUnits.Value);
            }
            else if (TransformChanged)
                LcRmFileManipulation.ApplyTransform(tm);
        }
    }
}
