/*
 * Holds the values shown when editing the navigation speeds of one or more viewpoints and, for
 * saved viewpoints, their override flags. The constructor decides from the active sheet whether
 * the model is 3D and creates the unit wrappers. A Load overload then fills the speeds from the
 * viewpoint or from the navigator defaults, and a Save overload writes them back. Callers that
 * want the override flags filled must clear IsMultiple before calling Load, because Load reads it.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;
  public class EditMultipleViewpointsVM : BaseVM
  {
    public bool ModelIs3D { get; set; }

    public bool IsMultiple { get; set; }

    public string LinearSpeedLabel { get { return UIStrings.ViewpointLinearSpeed + " (" + LinearSpeed.DisplayUnitsAbbreviation + "/s)"; } }
    public LinearUnitVm LinearSpeed { get; set; }

    public string AngularSpeedLabel { get { return UIStrings.ViewpointAngularSpeed + " (" + AngularSpeed.DisplayUnitsAbbreviation + "/s)"; } }
    public AngularUnitVm AngularSpeed { get; set; }

    public bool SupportsSavedAttributes { get; set; }
    /// <summary>
    /// Null means unset: Save keeps old_vp's value for a null flag, and skips the attribute update
    /// entirely when both flags are null.
    /// </summary>
    public bool? VisibilityOverrides { get; set; }
    public bool? AppearanceOverrides { get; set; }

    public EditMultipleViewpointsVM() : base("EditMultipleViewpointsVM")
    {
      SheetInfo activeSheet = Application.MainDocument?.ActiveSheet;
      if ( activeSheet != null)
      {
        ModelIs3D = activeSheet.SheetType == SheetType.Model3D;
      }
      else
      {
        // With no active sheet the model is treated as 3D, so the speeds stay editable and are
        // saved.
        ModelIs3D = true;
      }

      LinearSpeed = new LinearUnitVm("LinearSpeed");
      AngularSpeed = new AngularUnitVm("AngularSpeed");

      // Starts as a multiple edit, so Load leaves both override flags null unless a caller clears
      // this first.
      IsMultiple = true;
    }

    public void Load( SavedViewpoint view)
    {
      SupportsSavedAttributes = true;
      if ( !IsMultiple)
      {
        AppearanceOverrides = view.ContainsAppearanceOverrides;
        VisibilityOverrides = view.ContainsVisibilityOverrides;
      }

      LoadInt(view.Viewpoint);
    }

    public void Load( Viewpoint view)
    {
      SupportsSavedAttributes = false;
      LoadInt(view);
    }

    void LoadInt( Viewpoint view)
    {
      if ( view.HasLinearSpeed)
      {
        LinearSpeed.Value = view.LinearSpeed;
      }
      else
      {
        // A viewpoint without its own speed shows the navigator's default, which Save later writes
        // to the viewpoint as an explicit value on a 3D sheet.
        LinearSpeed.Value = Application.MainDocument.State.GetViewer().GetNavigator().GetDefaultLinearSpeed();
      }

      if ( view.HasAngularSpeed)
      {
        AngularSpeed.Value = view.AngularSpeed;
      }
      else
      {
        AngularSpeed.Value = Application.MainDocument.State.GetViewer().GetNavigator().GetDefaultAngularSpeed();
      }
    }

    public void Save( SavedViewpoint view, SavedViewpoint old_vp)
    {
      Save(view.Viewpoint);

      if ( VisibilityOverrides != null || AppearanceOverrides != null)
      {
        // Example: VisibilityOverrides null and AppearanceOverrides true keeps old_vp's visibility
        // flag and turns appearance overrides on.
        bool show_overrides = VisibilityOverrides != null ? VisibilityOverrides.Value : old_vp.ContainsVisibilityOverrides;
        bool appearance_overrides = AppearanceOverrides != null ? AppearanceOverrides.Value : old_vp.ContainsAppearanceOverrides;

        Application.MainDocument.State.SetViewSavedAttributeStatus(view, show_overrides, appearance_overrides, SaveAttributeSource.UserEnabled);
      }
    }

    public void Save( Viewpoint view)
    {
      // On a 2D sheet the speeds are never written, even if they were edited.
      if ( ModelIs3D)
      {
        view.LinearSpeed = LinearSpeed.Value;
        view.AngularSpeed = AngularSpeed.Value;
      }
    }
  }
}
