/*
 * Moves third-person camera settings between an LcNvViewer and bindable properties: Load reads the
 * correction flag, avatar, angle and distance from the viewer, and Save writes them back. The
 * avatar choices are fetched from the main document once, at construction.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;
  public class EditThirdPersonViewpointVM : BaseVM
  {
    public bool AutoZoom { get; set; }

    public NamedConstant Avatar { get; set; }
    public IEnumerable<NamedConstant> AvatarList { get; }

    public AngularUnitVm Angle { get; }
    public LinearUnitVm Distance { get; }

    public EditThirdPersonViewpointVM() : base(nameof(EditThirdPersonViewpointVM))
    {
      AvatarList = Roamer.Interop.Viewpoints.GetAvatars(Application.MainDocument);

      Angle = new AngularUnitVm(nameof(Angle));
      Distance = new LinearUnitVm(nameof(Distance));
    }

    public void Load(LcNvViewer viewer)
    {
      AutoZoom = viewer.IsFirstToThirdCorrection();
      var current_avatar = viewer.GetAvatar();
      // Picks the list entry whose BaseName equals the viewer's avatar, else the first entry; an
      // empty list leaves Avatar null, and Save then skips the avatar.
      Avatar = AvatarList.Where(n => n.BaseName == current_avatar).FirstOrDefault();
      if (Avatar == null)
        Avatar = AvatarList.FirstOrDefault();

      Angle.Value = viewer.GetFirstToThirdAngle();
      Distance.Value = viewer.GetFirstToThirdDistance();

      // AutoZoom and Avatar are plain auto-properties, so bindings learn of their new values only
      // through these notifications.
      OnPropertyChanged("AutoZoom");
      OnPropertyChanged("Avatar");
    }

    public void Save(LcNvViewer viewer)
    {
      viewer.SetFirstToThirdCorrection(AutoZoom);

      if (Avatar != null)
        viewer.SetAvatar(Avatar.BaseName);

      viewer.SetFirstToThirdAngle(Angle.Value);
      viewer.SetFirstToThirdDistance(Distance.Value);
    }
  }
}
