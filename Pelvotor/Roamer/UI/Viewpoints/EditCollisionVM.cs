/*
 * View model for a viewer's collision, gravity, crouch, body-size and camera-mode settings. Load
 * copies values into its properties and nested view models from an LcNvViewer, from a viewpoint's
 * viewer or from the active document's default viewer. Save writes the same values back, including
 * the third-person settings held by ThirdPersonVM.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Editor for default 3d viewpoint settings
    /// </summary>
    public class EditCollisionVM : BaseVM
    {
        private bool m_third_person;

        /// <summary>
        /// These three plain properties do not notify when set, so Load raises their change
        /// notifications itself after copying.
        /// </summary>
        public bool Collision
        {
            get;
            set;
        }
        public bool Gravity
        {
            get;
            set;
        }
        public bool Crouch
        {
            get;
            set;
        }

        public LinearUnitVm Radius
        {
            get;
        }

        public LinearUnitVm Height
        {
            get;
        }

        public LinearUnitVm EyeOffset
        {
            get;
        }

        public bool ThirdPerson
        {
            get { return m_third_person; }
            set { m_third_person = value; OnPropertyChanged("ThirdPerson"); }
        }

        public EditThirdPersonViewpointVM ThirdPersonVM
        {
            get;
        }

        /// <summary>
        /// Radius, height and eye offset are linear-unit view models whose Value is passed straight
        /// to and from the viewer.
        /// </summary>
        public EditCollisionVM()
            : base("EditCollisionVM")
        {
            Radius = new LinearUnitVm("Radius");
            Height = new LinearUnitVm("Height");
            EyeOffset = new LinearUnitVm("EyeOffset");
            ThirdPersonVM = new EditThirdPersonViewpointVM();
        }

        /// <summary>
        /// Reads through GetViewer, while Save(Viewpoint) writes through EditViewer.
        /// </summary>
        public void Load(Viewpoint view)
        {
            Load(view.InternalViewpoint.GetViewer());
        }

        public void Load(LcNvViewer viewer)
        {
            Collision = viewer.IsCollisionDetection();
            Gravity = viewer.IsGravity();
            Crouch = viewer.IsAutoCrouch();
            Radius.Value = viewer.GetRadius();
            Height.Value = viewer.GetHeight();
            EyeOffset.Value = viewer.GetEyeHeightOffset();

            // Any camera mode other than ThirdPerson loads as false.
            ThirdPerson = viewer.GetCameraMode() == CameraMode.ThirdPerson;
            ThirdPersonVM.Load(viewer);

            OnPropertyChanged("Collision");
            OnPropertyChanged("Gravity");
            OnPropertyChanged("Crouch");
        }

        public void LoadDefaults()
        {
            Load(Roamer.Interop.Viewpoints.GetDefaultViewer(Application.ActiveDocument));
        }

        public void Save(Viewpoint view)
        {
            Save(view.InternalViewpoint.EditViewer());
        }

        public void Save(LcNvViewer viewer)
        {
            viewer.SetCollisionDetection(Collision);
            viewer.SetGravity(Gravity);
            viewer.SetAutoCrouch(Crouch);
            viewer.SetRadius(Radius.Value);
            viewer.SetHeight(Height.Value);
            viewer.SetEyeHeightOffset(EyeOffset.Value);

            // Only two modes are written, so a viewer loaded in any mode other than ThirdPerson is
            // saved back as FirstPerson.
            if (ThirdPerson)
            {
                viewer.SetCameraMode(CameraMode.ThirdPerson);
            }
            else
            {
                viewer.SetCameraMode(CameraMode.FirstPerson);
            }

            ThirdPersonVM.Save(viewer);
        }
    }
}
