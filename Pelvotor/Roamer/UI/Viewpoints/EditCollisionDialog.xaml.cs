/*
 * Dialog for editing the collision settings of the active document's default viewer.
 */
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;
    public partial class EditCollisionDialog : OKCancelDialog
    {
        public EditCollisionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the default viewer into a new EditCollisionVM bound to u_ui. Only on OK does the
        /// view model write into that viewer, which is then stored back as the default; Cancel
        /// leaves the default untouched.
        /// </summary>
        public static void EditDefault()
        {
            LcNvViewer viewer = Roamer.Interop.Viewpoints.GetDefaultViewer(Application.ActiveDocument);

            EditCollisionVM vm = new EditCollisionVM();
            vm.Load(viewer);

            EditCollisionDialog dlg = new EditCollisionDialog();
            dlg.u_ui.DataContext = vm;
            if (Gui.Common.DialogHelper.ShowModal(dlg) == true)
            {
                vm.Save(viewer);

                Roamer.Interop.Viewpoints.SetDefaultViewer(viewer, Application.ActiveDocument);
            }
        }
    }
}
