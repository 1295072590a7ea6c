/*
 * Backs the roamer fields that show and edit the current viewpoint: linear and angular speed,
 * field of view, camera position, look-at point and roll. Each control has a CanExecute handler,
 * which refreshes the command's units, range, step, value and enabled state from the main
 * document's navigator or viewer, and an OnExecute handler, which writes the user's new value
 * back. Speed and FOV writes go through a navigator BeginEditing/EndEditing pair. Position,
 * look-at and roll writes go through the LcRmUtils helpers, aliased as NwRmUtils. Two flags track
 * an FOV drag so that the viewer enters interactive mode once per drag and leaves it when the drag
 * ends.
 */
using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;

using NwRmUtils = Autodesk.Pelvotor.Api.Interop.LcRmUtils;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
  /// <summary>
  /// Groups the handler pairs for the roamer controls. Its only state is the two FOV drag flags
  /// declared at the end of the class.
  /// </summary>
  internal class ViewpointCommands : NWCommandHandler
  {
    #region Linear/Angular Speed
    /// <summary>
    /// Refreshes the label with the current linear unit abbreviation through UpdateSpeedLabel, then
    /// disables the label while the active sheet type is Sheets.
    /// </summary>
    public void RoamerGUI_LinearSpeedLabel_CanExecute(ToggleCommand cmd)
    {
      if (cmd == null)
        return;
      this.UpdateSpeedLabel(cmd, UnitType.Linear);
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        cmd.Enabled = false;
      else
        cmd.Enabled = true;
    }

    public void RoamerGUI_LinearSpeed_CanExecute(FloatCommand float_command)
    {
      if (float_command == null)
        return;
      float_command.UnitMode = UnitType.Linear;
      
      // MaxValue leaves speed effectively unbounded above, while the zero minimum below rules out
      // negative speeds.
      float_command.HasMaxRange = true;
      float_command.MaxRange = double.MaxValue;

      float_command.HasMinRange = true;
      float_command.MinRange = 0.0;

      // One display unit expressed in file units, so each step moves the shown value by exactly
      // one display unit; for example, feet displayed over a metre file give a step of about
      // 0.3048.
      float_command.Step = LcOaUnit.Convert(1, UnitWatcher.LinearDisplayUnits, UnitWatcher.LinearFileUnits);

      LcOwDocument state = Application.MainDocument.State;
      if (state != null)
      {
        LcNvNavigator lcNvNavigator = state.GetViewer().GetNavigator();
        if (lcNvNavigator != null)
        {
          LcNvViewPoint lcNvViewPoint = lcNvNavigator.GetViewPoint();
          // A viewpoint without its own linear speed part shows the navigator's default speed
          // instead of a stored one.
          if (!lcNvViewPoint.HasPart(LcNvViewPointParts.eLINEAR_SPEED))
            float_command.Value = lcNvNavigator.GetDefaultLinearSpeed();
          else
            float_command.Value = lcNvViewPoint.GetLinearSpeed();
        }
      }
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_LinearSpeed_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      if (float_command == null)
        return;
      LcOwDocument state = Application.MainDocument.State;
      if (state == null)
        return;
      LcNvNavigator lcNvNavigator = state.GetViewer().GetNavigator();
      if (lcNvNavigator == null)
        return;
      // EndEditing below runs even when no viewpoint comes back or e is null, so each BeginEditing
      // is always paired with an EndEditing.
      LcNvViewPoint lcNvViewPoint = lcNvNavigator.BeginEditing();
      if (lcNvViewPoint != null && e != null)
        lcNvViewPoint.SetLinearSpeed(e.NewValue);
      lcNvNavigator.EndEditing();
    }

    public void RoamerGUI_AngularSpeedLabel_CanExecute(ToggleCommand cmd)
    {
      if (cmd == null)
        return;
      this.UpdateSpeedLabel(cmd, UnitType.Angular);
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        cmd.Enabled = false;
      else
        cmd.Enabled = true;
    }

    public void RoamerGUI_AngularSpeed_CanExecute(FloatCommand float_command)
    {
      if (float_command == null)
        return;
      float_command.UnitMode = UnitType.Angular;

      float_command.HasMaxRange = true;
      // The range is 0 to 1000 degrees, stored in file units; with radian file units the maximum
      // is about 17.45.
      float_command.MaxRange = LcOaUnit.Convert(1000, LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);

      float_command.HasMinRange = true;
      float_command.MinRange = LcOaUnit.Convert(0, LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);

      // The step is 1 degree when degrees are displayed and 0.1 radian when radians are displayed.
      // Any other display unit leaves Step at whatever value it already held.
      if (UnitWatcher.AngularDisplayUnits == LcOaUnitAngular.eDEGREES)
        float_command.Step = LcOaUnit.Convert(1, UnitWatcher.AngularDisplayUnits, UnitWatcher.AngularFileUnits);
      else if (UnitWatcher.AngularDisplayUnits == LcOaUnitAngular.eRADIANS)
        float_command.Step = LcOaUnit.Convert(0.1, UnitWatcher.AngularDisplayUnits, UnitWatcher.AngularFileUnits);

      LcOwDocument state = Application.MainDocument.State;
      if (state != null)
      {
        LcNvNavigator lcNvNavigator = state.GetViewer().GetNavigator();
        if (lcNvNavigator != null)
        {
          LcNvViewPoint lcNvViewPoint = lcNvNavigator.GetViewPoint();
          // Falls back to the navigator's default angular speed when the viewpoint carries no
          // angular speed part, as the linear case does.
          if (!lcNvViewPoint.HasPart(LcNvViewPointParts.eANGULAR_SPEED))
            float_command.Value = lcNvNavigator.GetDefaultAngularSpeed();
          else
            float_command.Value = lcNvViewPoint.GetAngularSpeed();
        }
      }
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_AngularSpeed_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      if (float_command == null)
        return;
      LcOwDocument state = Application.MainDocument.State;
      if (state == null)
        return;
      LcNvNavigator lcNvNavigator = state.GetViewer().GetNavigator();
      if (lcNvNavigator == null)
        return;
      LcNvViewPoint lcNvViewPoint = lcNvNavigator.BeginEditing();
      if (lcNvViewPoint != null && e != null)
        lcNvViewPoint.SetAngularSpeed(e.NewValue);
      lcNvNavigator.EndEditing();
    }
    #endregion

    #region FOV
    /// <summary>
    /// Sets viewpoint unit string as toggle button text
    /// </summary>
    /// <param name="cmd"></param>
    public void RoamerGUI_FOV_Units_CanExecute(ToggleCommand cmd)
    {
      if (cmd == null)
        return;
      // Sets the FOV unit label to the current angular unit abbreviation, with no sheet-type
      // check.
      cmd.DisplayText = UnitWatcher.AngularUnitAbbreviation;
    }

    /// <summary>
    /// Show Current FOV
    /// </summary>
    /// <param name="float_command"></param>
    public void RoamerGUI_FOV_CanExecute(FloatCommand float_command)
    {
      if (float_command == null)
        return;
      float_command.UnitMode = UnitType.Angular;

      // The FOV range is 0.1 to 179 degrees in file units, which keeps the tangent of the
      // half-angle in the conversion helpers finite and positive.
      float_command.HasMaxRange = true;
      float_command.HasMinRange = true;
      float_command.MaxRange    = LcOaUnit.Convert(179.0, LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);
      float_command.MinRange    = LcOaUnit.Convert(0.1  , LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);

      LcOwDocument owDocument = Application.MainDocument.State;
      // Any missing link in the document, navigator, viewpoint and camera chain returns early,
      // leaving the command's value and enabled state as they were.
      if (null == owDocument)
        return;
      LcNvNavigator navigator = owDocument.GetViewer().GetNavigator();
      if (null == navigator)
        return;
      LcNvViewPoint viewPoint = navigator.GetViewPoint();
      if (null == viewPoint)
        return;
      LcNvCamera camera = viewPoint.GetCamera();
      if (null == camera)
        return;

      // A non-perspective camera has no field-of-view angle to edit, so the field is disabled and
      // its value left untouched.
      if (camera.GetProjection() != ViewpointProjection.ePERSPECTIVE)
      {
        float_command.Enabled = false;
        return;
      }

      float_command.Enabled = true;

      // The camera's height field is a vertical angle in radians. It is converted to file units
      // here, and the field then shows it as a horizontal angle.
      double heightInDegrees = LcOaUnit.Convert(camera.GetHeightField(), LcOaUnitAngular.eRADIANS, UnitWatcher.AngularFileUnits);
      float_command.Value = VerticalFOVtoHorizontal(heightInDegrees);

      // The text is formatted in display units and assigned only when it differs, which avoids
      // needless GUI updates.
      double displayValue = LcOaUnit.Convert(float_command.Value, UnitWatcher.AngularFileUnits, UnitWatcher.AngularDisplayUnits);
      string text = UnitWatcher.AngularDisplayValueToString(displayValue);
      if (float_command.DisplayText != text)
        float_command.DisplayText = text;
    }

    /// <summary>
    /// Change FOV using field.
    /// </summary>
    /// <param name="float_command"></param>
    /// <param name="e"></param>
    public void RoamerGUI_FOV_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      if (float_command == null)
        return;
      LcOwDocument owDocument = Application.MainDocument.State;
      if (null == owDocument)
        return;
      LcOaViewer viewer = owDocument.GetViewer();
      if (null == viewer)
        return;
      LcNvNavigator navigator = viewer.GetNavigator();
      if (null == navigator)
        return;

      // A drag arrives as BeginChange, then a run of Change events, then EndChange; a single typed
      // value can arrive as a lone Change.
      switch (e.EventType)
      {
      case NumericCommandEventType.BeginChange:
        m_fov_changing = true;
        break;
      case NumericCommandEventType.Change:
        // Only the first Change after BeginChange starts interactive mode, because the flag then
        // stays set. A Change with no preceding BeginChange applies the value without entering
        // interactive mode.
        if (m_fov_changing && !m_viewer_is_interactive)
        {
          m_viewer_is_interactive = true;
          viewer.StartInteractive();
        }
        ChangeFOVByCurrent(e.NewValue, navigator);
        break;
      case NumericCommandEventType.EndChange:
        m_fov_changing = false;
        // EndInteractive is called only when this handler started interactive mode, so the two
        // calls stay balanced.
        if (m_viewer_is_interactive)
        {
          m_viewer_is_interactive = false;
          viewer.EndInteractive();
        }
        break;
      }      
    }

    /// <summary>
    /// Helper method to change field of view.
    /// </summary>
    /// <param name="newVal"></param>
    /// <param name="navigator"></param>
    private void ChangeFOVByCurrent(double newVal, LcNvNavigator navigator)
    {
      // Every call opens and closes its own edit, so each Change event during a drag commits one
      // camera update.
      LcNvViewPoint viewPoint = navigator.BeginEditing();
      if (null != viewPoint)
      {
        LcNvCamera camera = viewPoint.GetCamera();
        if (null != camera)
        {
          // The command holds a horizontal angle in file units. It is turned into a vertical
          // angle, then into radians, because SetHeightField takes a vertical angle in radians.
          double vertical = HorizontalFOVtoVertical(newVal);
          vertical = LcOaUnit.Convert(vertical, UnitWatcher.AngularFileUnits, LcOaUnitAngular.eRADIANS);
          camera.SetHeightField(vertical);
        }
      }
      navigator.EndEditing();
    }
    #endregion

    #region Camera Position
    public void RoamerGUI_CameraLinearUnits_CanExecute(ToggleCommand cmd)
    {
      if (cmd == null)
        return;
      // Labels the position fields with the linear unit abbreviation, with no sheet-type check.
      cmd.DisplayText = UnitWatcher.LinearUnitAbbreviation;
    }

    public void RoamerGUI_CameraRollUnits_CanExecute(ToggleCommand cmd)
    {
      if (cmd == null)
        return;
      cmd.DisplayText = UnitWatcher.AngularUnitAbbreviation;
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        cmd.Enabled = false;
      else
        cmd.Enabled = true;
    }

    public void RoamerGUI_CameraPosX_CanExecute(FloatCommand float_command)
    {
      // The index 0, 1 or 2 selects the X, Y or Z coordinate in the shared position helpers.
      CameraPos_CanExecute(float_command, 0);
    }

    public void RoamerGUI_CameraPosX_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      CameraPos_OnExecute(e.NewValue, 0);
    }

    public void RoamerGUI_CameraPosY_CanExecute(FloatCommand float_command)
    {
      CameraPos_CanExecute(float_command, 1);
    }

    public void RoamerGUI_CameraPosY_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      CameraPos_OnExecute(e.NewValue, 1);
    }

    public void RoamerGUI_CameraPosZ_CanExecute(FloatCommand float_command)
    {
      // Only the Z position field is also disabled for the Sheets sheet type; the X and Y handlers
      // leave Enabled unchanged.
      CameraPos_CanExecute(float_command, 2);
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_CameraPosZ_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      CameraPos_OnExecute(e.NewValue, 2);
    }
    #endregion

    #region Camera Look At
    public void RoamerGUI_CameraLookAtX_CanExecute(FloatCommand float_command)
    {
      // Every look-at axis is disabled for the Sheets sheet type after the shared helper has set
      // its range and value.
      CameraLookAt_CanExecute(float_command, 0);
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_CameraLookAtX_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      CameraLookAt_OnExecute(e.NewValue, 0);
    }

    public void RoamerGUI_CameraLookAtY_CanExecute(FloatCommand float_command)
    {
      CameraLookAt_CanExecute(float_command, 1);
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_CameraLookAtY_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      CameraLookAt_OnExecute(e.NewValue, 1);
    }

    public void RoamerGUI_CameraLookAtZ_CanExecute(FloatCommand float_command)
    {
      CameraLookAt_CanExecute(float_command, 2);
      if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_CameraLookAtZ_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      CameraLookAt_OnExecute(e.NewValue, 2);
    }
    #endregion

    #region Camera Roll
    public void RoamerGUI_CameraRoll_CanExecute(FloatCommand float_command)
    {
      if (float_command == null)
        return;
      // Roll is limited to plus or minus 180 degrees with a 1 degree step, all converted into file
      // angular units.
      float_command.UnitMode = UnitType.Angular;
      
      float_command.HasMaxRange = true;
      float_command.HasMinRange = true;
      float_command.MaxRange = LcOaUnit.Convert(180, LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);
      float_command.MinRange = LcOaUnit.Convert(-180, LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);
      float_command.Step = LcOaUnit.Convert(1, LcOaUnitAngular.eDEGREES, UnitWatcher.AngularFileUnits);

      LcOwDocument owDocument = Application.MainDocument.State;
      LcOaViewer viewer = owDocument.GetViewer();
      // The world roll comes back in radians and is converted to file units for display.
      double roll = NwRmUtils.GetRollWorld(viewer);
      float_command.Value = LcOaUnit.Convert(roll, LcOaUnitAngular.eRADIANS, UnitWatcher.AngularFileUnits);
      // A world-up based tool disables roll editing, and this check comes before the sheet-type
      // check.
      if (NwRmUtils.IsToolWorldUpBased(viewer))
        float_command.Enabled = false;
      else if (Application.MainDocument.ActiveSheetType == SheetType.Sheets)
        float_command.Enabled = false;
      else
        float_command.Enabled = true;
    }

    public void RoamerGUI_CameraRoll_OnExecute(FloatCommand float_command, FloatCommandEventArgs e)
    {
      if (float_command == null)
        return;
      LcOwDocument owDocument = Application.MainDocument.State;
      LcOaViewer viewer = owDocument.GetViewer();
      // The entered roll is converted from file units to radians, which SetRollWorld expects.
      double roll = LcOaUnit.Convert(e.NewValue, UnitWatcher.AngularFileUnits, LcOaUnitAngular.eRADIANS);
      NwRmUtils.SetRollWorld(viewer, roll);
    }
    #endregion

    /// <summary>
    /// Updates a label displaying the speed format.
    /// Typically, this is a toggle command as it can switch between different speeds as needed.
    /// </summary>
    /// <param name="cmd">A toggle command, for the measure type.</param>
    /// <param name="mode">The unit type that the toggle command will be updated with.</param>

    private void UpdateSpeedLabel(ToggleCommand cmd, UnitType mode)
    {
      // Builds a label from a resource format string and a unit abbreviation; string.Format
      // substitutes the abbreviation as argument 0.
      string strFmt     = string.Empty;
      string strParam   = string.Empty;
      string strUpdated = string.Empty;

      // Any mode other than Linear or Angular leaves both strings empty, so the method returns
      // before touching the label.
      switch (mode)
      {
        case UnitType.Linear:
          strParam = UnitWatcher.LinearUnitAbbreviation;
          strFmt   = Application.Resources.GetStringSafe("RoamerGUI_LinearSpeedLabel");
          break;
        case UnitType.Angular:
          strParam = UnitWatcher.AngularUnitAbbreviation;
          strFmt = Application.Resources.GetStringSafe("RoamerGUI_AngularSpeedLabel");
          break;
      }

      //Check if either of the strings are empty or null; if so we can't continue safely
      if (string.IsNullOrEmpty(strFmt) || string.IsNullOrEmpty(strParam))
        return;

      //Get the formatted string output
      strUpdated = string.Format(strFmt, strParam);
      if (string.IsNullOrEmpty(strUpdated))
        return;

      //Only update the toggle command if the label has changed; saves updating the GUI unnecessarily if it hasn't
      if (cmd.DisplayText != strUpdated)
      {
        cmd.DisplayText = strUpdated;
      }
    }

    private void CameraPos_CanExecute(FloatCommand float_command, int id)
    {
      if (float_command == null)
        return;
      float_command.UnitMode = UnitType.Linear;

      float_command.HasMaxRange = true;
      // Coordinates use the full double range, because position and look-at values may be
      // negative.
      float_command.MaxRange = double.MaxValue;

      float_command.HasMinRange = true;
      float_command.MinRange = double.MinValue;

      LcOwDocument owDocument = Application.MainDocument.State;
      LcOaViewer viewer = owDocument.GetViewer();
      Point3D position = NwRmUtils.GetCameraPosition(viewer);
      // When no position is returned, the command keeps its previous value.
      if (null != position)
        float_command.Value = position[id];
    }

    private void CameraPos_OnExecute(double NewVal, int id)
    {
      LcOwDocument owDocument = Application.MainDocument.State;
      LcOaViewer viewer = owDocument.GetViewer();
      Point3D position = NwRmUtils.GetCameraPosition(viewer);
      // Rebuilds the point, replacing only the indexed coordinate. For example, id 1, NewVal 5 and
      // position (1,2,3) give (1,5,3).
      position = new Point3D(id == 0 ? NewVal : position[0], id == 1 ? NewVal : position[1], id == 2 ? NewVal : position[2]);
      // The current look-at point is passed unchanged, so only the camera position moves.
      UpdateCamera(viewer, position, NwRmUtils.GetLookAtPoint(viewer));
    }

    private void CameraLookAt_CanExecute(FloatCommand float_command, int id)
    {
      if (float_command == null)
        return;
      float_command.UnitMode = UnitType.Linear;

      float_command.HasMaxRange = true;
      float_command.MaxRange = double.MaxValue;

      float_command.HasMinRange = true;
      float_command.MinRange = double.MinValue;

      LcOwDocument owDocument = Application.MainDocument.State;
      LcOaViewer viewer = owDocument.GetViewer();
      Point3D lookat = NwRmUtils.GetLookAtPoint(viewer);
      if (null != lookat)
        float_command.Value = lookat[id];
    }

    private void CameraLookAt_OnExecute(double NewVal, int id)
    {
      LcOwDocument owDocument = Application.MainDocument.State;
      LcOaViewer viewer = owDocument.GetViewer();
      Point3D lookat = NwRmUtils.GetLookAtPoint(viewer);
      // The same single-coordinate replacement as for position, with the camera position kept
      // fixed.
      lookat = new Point3D(id == 0 ? NewVal : lookat[0], id == 1 ? NewVal : lookat[1], id == 2 ? NewVal : lookat[2]);
      UpdateCamera(viewer, NwRmUtils.GetCameraPosition(viewer), lookat);
    }

    /// <summary>
    /// Applies a new position and look-at pair through the helpers. The roll is captured first and
    /// restored last, after the other setters have run.
    /// </summary>
    private void UpdateCamera(LcOaViewer viewer, Point3D pos, Point3D lookat)
    {
      //Moving the ViewPosition seems to effect roll, so we cache the roll, and set it again 
      double roll = NwRmUtils.GetRollWorld(viewer);

      // The focal distance becomes the distance between position and look-at; for example, a
      // position of (0,0,0) and a look-at of (3,4,0) give 5.
      NwRmUtils.SetFocalDistance(viewer, lookat.DistanceTo(pos));
      NwRmUtils.SetCameraPosition(viewer, pos);
      NwRmUtils.SetLookAtPoint(viewer, lookat);

      NwRmUtils.SetRollWorld(viewer, roll);
    }
    /// <summary>
    /// Converts a vertical FOV to a horizontal one by scaling the tangent of the half-angle by the
    /// aspect ratio. For example, 90 degrees at aspect 2 gives tan 45 = 1, doubled to 2, and 2 ×
    /// atan(2) ≈ 126.87 degrees.
    /// </summary>
    private double VerticalFOVtoHorizontal(double vertical)
    {
      LcOwDocument owDocument = Application.MainDocument.State;
      double aspect = owDocument.GetViewer().GetAspectMappedCamera().GetAspectRatio();
      double height = LcOaUnit.Convert(vertical, UnitWatcher.AngularFileUnits, LcOaUnitAngular.eRADIANS);
      double how_height = (double)Math.Tan(height / 2.0);
      how_height *= aspect;
      double how_angle = (double)(Math.Atan(how_height) * 2.0);
      return LcOaUnit.Convert(how_angle, LcOaUnitAngular.eRADIANS, UnitWatcher.AngularFileUnits);
    }
    /// <summary>
    /// Inverts VerticalFOVtoHorizontal by dividing the half-angle tangent by the aspect ratio
    /// instead. For example, 126.87 degrees at aspect 2 gives 2 / 2 = 1, which maps back to 90
    /// degrees. The aspect ratio is read fresh on each call.
    /// </summary>
    private double HorizontalFOVtoVertical(double horizontal)
    {
      LcOwDocument owDocument = Application.MainDocument.State;
      double aspect = owDocument.GetViewer().GetAspectMappedCamera().GetAspectRatio();
      double length = LcOaUnit.Convert(horizontal, UnitWatcher.AngularFileUnits, LcOaUnitAngular.eRADIANS);
      double how_length = (double)Math.Tan(length / 2.0);
      how_length /= aspect;
      double how_angle = (double)(Math.Atan(how_length) * 2.0);
      return LcOaUnit.Convert(how_angle, LcOaUnitAngular.eRADIANS, UnitWatcher.AngularFileUnits);
    }
    /// <summary>
    /// True between an FOV BeginChange and its EndChange.
    /// </summary>
    private bool m_fov_changing = false;
    /// <summary>
    /// Records whether this handler started viewer interactive mode, so EndChange ends it only in
    /// that case.
    /// </summary>
    private bool m_viewer_is_interactive = false;
  }
}
