/*
 * Lets a dialog edit the translation of the current object transform. The constructor shows the
 * current translation, and Apply sends only the difference between the entered and current values
 * as a translation. For example, a current (1, 2, 3) and an entered (4, 2, 3) apply (3, 0, 0).
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class OverrideTransformDialogVM : BaseVM
    {
        public OverrideTransformDialogVM() 
            : base("OverrideTransformDialogVM")
        {
            Translation = new Point3DUnitVm(false);
            var t = LcRmObjectManipulation.GetCurrentTransform();
            Translation.Value = t.Translation.ToPoint3D();
        }

        public void Apply()
        {
            Vector3D trans = LcRmObjectManipulation.GetCurrentTransform().Translation;

            LcRmObjectManipulation.ApplyTransform(
                    (Transform3D.CreateTranslation(
                        Translation.Value.ToVector3D() - trans)));
        }

        public Point3DUnitVm Translation { get; private set; }
    }
}
