/*
 * Dialog view-model for transforming viewpoints, starting from the identity transform. Apply
 * stores the dialog's transform in Transform only when the user changed it.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
    public class ViewpointTransformVM : UnitsAndTransformDialogVM
    {
        public Transform3D Transform { get; private set; }
        public ViewpointTransformVM(bool multiple_items)
          : base(UIStrings.Transform)
        {
            // multiple_items is passed to the base initialisation together with the identity
            // starting point.
            InitTransform(Transform3D.CreateIdentity(), multiple_items);
        }
        public override void Apply()
        {
            if (TransformChanged)
            {
                Transform = MakeTransform();
            }
        }
    }
}
