/*
 * Backs a viewpoint edit dialog: Load copies a viewpoint into m_helper_vp and fills the position,
 * look-at, field-of-view, roll, tilt, offset and lens-squeeze properties from it, and Save writes
 * those properties into a target viewpoint. While editing, changes to Position, LookAt or Tilt are
 * pushed into the helper copy and the derived camera values are read back, so LookAt, Roll and
 * Tilt stay consistent. The horizontal and vertical fields of view are linked through the aspect
 * ratio captured at load. CollisionVM and MultiVM load and save alongside.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using System;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;
  using PelvoTor.clr;
  public class EditViewpointVM : BaseVM
  {
    /// <summary>
    /// Set while values are being loaded or recomputed, so the change handlers ignore the resulting
    /// Value notifications instead of re-entering.
    /// </summary>
    private bool m_suppress_update;
    /// <summary>
    /// Working copy of the edited viewpoint; live edits modify it, and the viewpoint passed to Save
    /// is written separately.
    /// </summary>
    private Viewpoint m_helper_vp;
    private double m_aspect_ratio;
    /// <summary>
    /// Read from IsToolWorldUpBased in LoadCameraValues; when true, CanRoll is false.
    /// </summary>
    private bool m_tool_is_up;

    public string Title => string.Format(UIStrings.EditViewpoint, ViewName);

    public string ViewName { get; set; }
    public bool ModelIs3D { get; set; }
    public ViewpointProjection Projection { get; private set; }

    public Point3DUnitVm Position { get; }
    public Point3DUnitVm LookAt { get; }
    public bool IsPerspective => ModelIs3D && Projection == ViewpointProjection.Perspective;

    public bool CanRoll => ModelIs3D && !m_tool_is_up;

    public AngularUnitVm VerticalFoV { get; }
    public AngularUnitVm HorizontalFoV { get; }
    public AngularUnitVm Roll { get; }
    public double RollMin { get; }
    public double RollMax { get; }
    public AngularUnitVm Tilt { get; }
    public double TiltMin { get; private set; }
    public double TiltMax { get; private set; }

    public double VerticalOffset { get; set; }
    public double HorizontalOffset { get; set; }

    public double LensSqueezeRatio { get; set; }

    public EditCollisionVM CollisionVM { get; }
    public EditMultipleViewpointsVM MultiVM { get; }

    public EditViewpointVM()
      : base(nameof(EditViewpointVM))
    {
      SheetInfo active_sheet = Application.MainDocument?.ActiveSheet;
      if (active_sheet != null)
        ModelIs3D = active_sheet.SheetType == SheetType.Model3D;
      else
      {
        // With no active sheet the model is treated as 3D.
        ModelIs3D = true;
      }

      Position = new Point3DUnitVm(false);
      LookAt = new Point3DUnitVm(false);
      Position.PropertyChanged += CameraDirectionChanged;
      LookAt.PropertyChanged += CameraDirectionChanged;

      VerticalFoV = new AngularUnitVm(nameof(VerticalFoV));
      HorizontalFoV = new AngularUnitVm(nameof(HorizontalFoV));
      VerticalFoV.PropertyChanged += VerticalFoV_PropertyChanged;
      HorizontalFoV.PropertyChanged += HorizontalFoV_PropertyChanged;

      Roll = new AngularUnitVm(nameof(Roll));
      // Roll may range over one full turn either way, -2π to 2π radians, expressed in the user's
      // preferred angular unit.
      RollMin = LcOaUnit.Convert(-Math.PI * 2, LcOaUnitAngular.eRADIANS, LcOaUnitProps.GetAngularUnitPref());
      RollMax = LcOaUnit.Convert(Math.PI * 2, LcOaUnitAngular.eRADIANS, LcOaUnitProps.GetAngularUnitPref());

      Tilt = new AngularUnitVm(nameof(Tilt));
      // Default tilt limits stop 0.001 radians short of straight down and straight up;
      // LoadCameraValues replaces them when the viewpoint carries its own limits.
      TiltMin = LcOaUnit.Convert(-Math.PI / 2 + 0.001, LcOaUnitAngular.eRADIANS, LcOaUnitProps.GetAngularUnitPref());
      TiltMax = LcOaUnit.Convert(Math.PI / 2 - 0.001, LcOaUnitAngular.eRADIANS, LcOaUnitProps.GetAngularUnitPref());
      Tilt.PropertyChanged += TiltChanged;

      CollisionVM = new EditCollisionVM();

      MultiVM = new EditMultipleViewpointsVM();
      MultiVM.IsMultiple = false;
    }

    private void CameraDirectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!m_suppress_update && e.PropertyName == nameof(UnitVm.Value))
      {
        // LoadCameraValues sets LookAt.Value, which would fire this handler again without the
        // flag.
        m_suppress_update = true;

        // Writes the new position and look-at into the helper copy, then reads LookAt, Roll, Tilt
        // and the tilt limits back from it.
        SaveCameraValues(m_helper_vp);
        LoadCameraValues();

        m_suppress_update = false;
      }
    }

    private void TiltChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!m_suppress_update && e.PropertyName == nameof(UnitVm.Value))
      {
        m_suppress_update = true;

        // The tilt goes through the helper copy so LookAt and Roll can be recomputed from the
        // tilted camera.
        Roamer.Interop.Viewpoints.SetWorldTiltAngle(Tilt.Value, m_helper_vp, Application.ActiveDocument);

        LoadCameraValues();

        m_suppress_update = false;
      }
    }

    private void HorizontalFoV_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      VerticalFromHorizontal();
    }

    private void VerticalFoV_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      HorizontalFromVertical();
    }

    public void Load(SavedViewpoint view)
    {
      ViewName = view.DisplayName;

      // Runs before LoadInt, so the copy is taken from the prepared viewpoint.
      Roamer.Interop.Viewpoints.PrepareForEdit(view, Application.ActiveDocument);

      LoadInt(view.Viewpoint);

      MultiVM.Load(view);
    }

    public void Load(Viewpoint vp)
    {
      LoadInt(vp);

      MultiVM.Load(vp);
    }

    private void LoadInt(Viewpoint vp)
    {
      m_suppress_update = true;

      m_helper_vp = vp.CreateCopy();

      // Captured once per load; both field-of-view conversions use it.
      m_aspect_ratio = Roamer.Interop.Viewpoints.GetViewerAspectRatio(Application.ActiveDocument);

      Projection = vp.Projection;
      Position.Value = vp.Position;

      // This handler is not guarded by m_suppress_update, so HorizontalFoV is derived here from
      // the ratio just read.
      VerticalFoV.Value = vp.HeightField;

      // Offset factors are shown as percentages, e.g. 0.25 becomes 25.
      HorizontalOffset = vp.RightOffsetFactor * 100;
      VerticalOffset = vp.UpOffsetFactor * 100;

      var sq = vp.HorizontalScale;
      // The ratio is the reciprocal of HorizontalScale, e.g. 0.5 gives 2; a zero or negative scale
      // falls back to 1.
      if (sq > 0)
        LensSqueezeRatio = 1 / sq;
      else
        LensSqueezeRatio = 1;

      CollisionVM.Load(vp);

      LoadCameraValues();

      m_suppress_update = false;
    }

    private void LoadCameraValues()
    {
      LcNvViewPoint ivp = m_helper_vp.InternalViewpoint;
      LcNvCamera cam = ivp.GetCamera();

      Vector3D view_dir = cam.ViewDir();

      double focal_length;
      // Without a stored focal distance, the midpoint of the near and far planes is used, e.g.
      // near 1 and far 99 give 50.
      if (m_helper_vp.HasFocalDistance)
        focal_length = m_helper_vp.FocalDistance;
      else
        focal_length = (cam.GetFar() + cam.GetNear()) * 0.5;

      // LookAt is placed along the view direction at the focal distance from Position, e.g.
      // Position (0,0,0), direction (1,0,0) and distance 10 give (10,0,0).
      LookAt.Value = (Position.Value + view_dir * focal_length);

      Roll.Value = Roamer.Interop.Viewpoints.GetWorldRollAngle(m_helper_vp, Application.ActiveDocument);
      Tilt.Value = Roamer.Interop.Viewpoints.GetWorldTiltAngle(m_helper_vp, Application.ActiveDocument);

      // get the limits
      if (ivp.HasPart(LcNvViewPointParts.eTILT_LIMITS))
      {
        double min = 0, max = 0;
        ivp.GetTiltLimits(ref min, ref max);

        TiltMin = LcOaUnit.Convert(min, LcOaUnitAngular.eRADIANS, LcOaUnitProps.GetAngularUnitPref());
        TiltMax = LcOaUnit.Convert(max, LcOaUnitAngular.eRADIANS, LcOaUnitProps.GetAngularUnitPref());
      }

      m_tool_is_up = ivp.IsToolWorldUpBased();
    }

    public void Save(SavedViewpoint view, SavedViewpoint old_vp)
    {
      // Collision and multiple-viewpoint settings are written before the camera values.
      CollisionVM.Save(view.Viewpoint);
      MultiVM.Save(view, old_vp);

      SaveInt(view.Viewpoint);
    }

    public void Save(Viewpoint view)
    {
      CollisionVM.Save(view);
      MultiVM.Save(view);

      SaveInt(view);
    }

    private void SaveInt(Viewpoint vp)
    {
      SaveCameraValues(vp);

      vp.HeightField = VerticalFoV.Value;

      // Roll and tilt are applied after SaveCameraValues has aligned the camera direction.
      Roamer.Interop.Viewpoints.SetWorldRollAngle(Roll.Value, vp, Application.ActiveDocument);
      Roamer.Interop.Viewpoints.SetWorldTiltAngle(Tilt.Value, vp, Application.ActiveDocument);

      vp.RightOffsetFactor = HorizontalOffset / 100.0;
      vp.UpOffsetFactor = VerticalOffset / 100.0;

      vp.HorizontalScale = 1 / LensSqueezeRatio;
    }

    private void SaveCameraValues(Viewpoint vp)
    {
      vp.Position = Position.Value;

      LcNvCamera cam = vp.InternalViewpoint.GetCamera();
      double focal_length;
      if (vp.HasFocalDistance)
        focal_length = vp.FocalDistance;
      else
        focal_length = (cam.GetFar() + cam.GetNear()) * 0.5;

      // The look-at offset gives both the focal distance and the direction, e.g. Position (0,0,0)
      // and LookAt (3,4,0) give distance 5 and direction (0.6,0.8,0).
      Vector3D view_dir = LookAt.Value - Position.Value;
      focal_length = view_dir.Length;
      view_dir = view_dir.Normalize();

      vp.FocalDistance = focal_length;
      cam.AlignDirection(view_dir);
    }

    private void HorizontalFromVertical()
    {
      // Keeps the tangents of the half-angles in the aspect ratio, e.g. a vertical field of π/2
      // with aspect 2 gives 2·atan(2), about 126.9 degrees.
      var hor_fov = Math.Atan(Math.Tan(VerticalFoV.Value / 2) * m_aspect_ratio) * 2;
      HorizontalFoV.Value = hor_fov;
    }

    private void VerticalFromHorizontal()
    {
      // Inverse of HorizontalFromVertical: the half-angle tangent is divided by the aspect ratio.
      var vert_fov = Math.Atan(Math.Tan(HorizontalFoV.Value / 2) / m_aspect_ratio) * 2;
      VerticalFoV.Value = vert_fov;
    }
  }
}
