/*
 * Drives the object-manipulation toolbar for the current selection. It covers the translate,
 * rotate and scale mode toggles, the per-axis entry boxes, the manipulation-centre boxes, rotate
 * snapping, and transparency and colour overrides. CanExecute handlers copy this class's fields
 * into their controls, and OnExecute handlers write the user's value back into those fields and
 * apply it. Selection and fragment-transform events mark the bar stale, and the Idle handler later
 * re-reads the current transform into the fields. Bar edits turn the typed values into a delta
 * against the current transform and apply it while m_our_update is set, so the change event caused
 * by that edit does not refresh the bar.
 */
using System;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;


using System.Xaml;

// Pelvotor
using Autodesk.Pelvotor.Api;
using ADA = Autodesk.Pelvotor.Api;
using Gui = Autodesk.Pelvotor.Gui;
using NwGui = Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api.Interop;

using LOI = Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
  /// <summary>
  /// Wiring to the main window happens once, on its Load event, through SetUpBar and
  /// SetupGizmoHandler. Each is removed from Load as soon as it runs.
  /// </summary>
  public class ObjManipCommands : Autodesk.Pelvotor.Gui.Command.NWCommandHandler
  {
    /// <summary>
    /// Converts between the 0–100 transparency control and the fraction sent to the document. A
    /// slider value of 35 becomes 35 / 100 = 0.35.
    /// </summary>
    private const float TRANSP_SCALE = 100;

    /// <summary>
    /// Set on every UpdateSelectionTrans and true whenever a current transform exists, whatever the
    /// mode. It gates the transparency and colour controls.
    /// </summary>
    private bool m_has_selection;
    /// <summary>
    /// Current selection transform split into its parts, or null when nothing is selected. Rotate
    /// and scale edits replace one part and recombine the parts in ApplyComponentTransform.
    /// </summary>
    private Transform3DComponents m_components;

    // Deal with async updates of UI controls..
    private bool m_needs_update;
    /// <summary>
    /// True only when there is a selection and a translate, rotate or scale gizmo is active. All
    /// axis boxes, centre boxes and their labels follow it.
    /// </summary>
    private bool m_objbar_enable = false;               // OMbar has data in it
    /// <summary>
    /// Stays true only while this class is calling ApplyTransform, so UpdateChangedTransform
    /// ignores transform events raised by that call.
    /// </summary>
    private bool m_our_update = false;
    private bool m_snap_rotate = false;                 // Do we snap for rotation tool?
    /// <summary>
    /// Shared by all three modes: it holds translation in translate mode, Euler angles in rotate
    /// mode and per-axis scale in scale mode. UpdateSelectionTrans refills it for the active mode.
    /// </summary>
    private Vector3D m_bar_vec = new Vector3D();        // Value of our vec entry box
    private Vector3D m_centre_bar_vec = new Vector3D(); // Value of the vector entry box for the manip centre
    /// <summary>
    /// Created on main-window Load and released on Closed. It is null before Load and after
    /// shutdown.
    /// </summary>
    private OMBarGizmoHandler m_handler = null;
    /// <summary>
    /// True between the BeginChange and EndChange events of a transparency drag.
    /// </summary>
    private bool m_transparency_changing;
    /// <summary>
    /// Records that StartInteractive was called, so that EndInteractive is called exactly once to
    /// match it.
    /// </summary>
    private bool m_transparency_viewer_is_interactive;


    // ========================================================================
    public ObjManipCommands()
    {
      // Both handlers wait for Load, because they subscribe to the main window's later events and
      // read the document's selection and gizmos.
      NWForm.ApplicationMainWnd.Load += SetUpBar;
      NWForm.ApplicationMainWnd.Load += SetupGizmoHandler;
    }

    private void SetupGizmoHandler(object sender, EventArgs e)
    {
      // Registers the bar's gizmos with this instance as owner, arranges their removal on window
      // close, and unhooks itself so a second Load does nothing.
      m_handler = new OMBarGizmoHandler();
      m_handler.Owner = this;
      m_handler.RegisterGizmos();
      NWForm.ApplicationMainWnd.Closed += ShutdownGizmoHandler;
      NWForm.ApplicationMainWnd.Load -= SetupGizmoHandler;
    }
      
    public void ShutdownGizmoHandler(object sender, EventArgs e)
    {
      // The null check makes a repeated Closed call harmless once the handler has already been
      // released.
      if (m_handler != null)
      {
        m_handler.DeregisterGizmos();
        m_handler.Owner = null;
        m_handler = null;
        NWForm.ApplicationMainWnd.Closed -= ShutdownGizmoHandler;
      }
    }

    // ========================================================================
    // Translate button handling
    // ========================================================================
    public void RoamerGUI_ObjTranslate_OnExecute(ToggleCommand command)
    {
      // Toolbar_SwitchMode toggles: clicking the active mode's button again turns the gizmo off.
      Toolbar_SwitchMode(EditMode.eTRANSLATE);
    }

    public void RoamerGUI_ObjTranslate_CanExecute(ToggleCommand command)
    {
      // The button shows as pressed only while the document's gizmo type, read through Mode,
      // matches this button's mode.
      command.On = (Mode == EditMode.eTRANSLATE);
    }

    // ========================================================================
    // Rotate button handling
    // ========================================================================
    public void RoamerGUI_ObjRotate_OnExecute(ToggleCommand command)
    {
      Toolbar_SwitchMode(EditMode.eROTATE);
    }

    public void RoamerGUI_ObjRotate_CanExecute(ToggleCommand command)
    {
      command.On = (Mode == EditMode.eROTATE);
    }
    // ========================================================================
    // Scale button handling
    // ========================================================================
    public void RoamerGUI_ObjScale_OnExecute(ToggleCommand command)
    {
      Toolbar_SwitchMode(EditMode.eSCALE);
    }

    public void RoamerGUI_ObjScale_CanExecute(ToggleCommand command)
    {
      command.On = (Mode == EditMode.eSCALE);
    }

    // ========================================================================
    // Transparency Float Control 
    // ========================================================================
    public void RoamerGUI_ObjTransparency_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      // Any missing piece (arguments, document, viewer or navigator) ends the handler before the
      // drag flags are touched.
      if (command == null || e == null)
        return;

      LcOwDocument doc = Application.MainDocument.State;
      if (doc == null)
        return;

      LcOaViewer viewer = doc.GetViewer();
      if (viewer == null)
        return;

      LcNvNavigator navigator = viewer.GetNavigator();
      if (navigator == null)
        return;

      // A drag arrives as BeginChange, then several Change events, then EndChange. A value typed
      // without a drag arrives as a bare Change: it is applied but never puts the viewer into
      // interactive mode.
      switch (e.EventType)
      {
        case NumericCommandEventType.BeginChange:
          m_transparency_changing = true;
          break;

        case NumericCommandEventType.Change:
          // The viewer enters interactive mode on the first Change of a drag, not on BeginChange,
          // so a press that never moves the slider does not start it.
          if (m_transparency_changing &&
              !m_transparency_viewer_is_interactive)
          {
            m_transparency_viewer_is_interactive = true;
            viewer.StartInteractive(); //Prepare the viewer for interactive.
          }
          // Applies only a real change, and divides by TRANSP_SCALE to turn the percent into a
          // fraction.
          if (command.Value != e.NewValue)
          {
            Application.MainDocument.State.OverrideTransparencyWithTempTransparencyReset
              (
                Application.MainDocument.CurrentSelection.SelectedItems,
                e.NewValue / ObjManipCommands.TRANSP_SCALE
              );
          }
          break;

        case NumericCommandEventType.EndChange:
          m_transparency_changing = false;
          // Interactive mode is ended only if this drag started it, which keeps StartInteractive
          // and EndInteractive paired.
          if (m_transparency_viewer_is_interactive)
          {
            m_transparency_viewer_is_interactive = false;
            viewer.EndInteractive(); //Finish interactive.
          }
          break;
      }

    }

    public void RoamerGUI_ObjTransparency_CanExecute(FloatCommand command)
    {

      // Writing only on a difference avoids resetting the command on each poll. The same
      // compare-then-set pattern appears throughout.
      if (command.Enabled != m_has_selection)
        command.Enabled = m_has_selection;

      command.HasMaxRange = true;
      command.HasMinRange = true;
      command.MinRange = 0;
      command.MaxRange = 100;
      command.Step = 1;

      // The document reports transparency as a fraction, scaled here to the 0–100 range set above.
      // For example, 0.35 becomes 35.
      double v = Application.MainDocument.State.GetCurrentTransparency (Application.MainDocument.CurrentSelection.SelectedItems) * 100;
      if (command.Value != v)
        command.Value = v;

      // protect the rounding slightly to ensure FLTTODBL and other conversions yield exactly
      // the result we are expecting and not to .999996 or -.99999997
      double epsilon = .001;         // not e-15, as we need way more than double precision for that.
      // The cast truncates toward zero, so the epsilon lifts values that fall just short of a
      // whole number. For example, 34.9999997 + 0.001 gives 35.0009997, which truncates to 35
      // instead of 34. A true 35.7 still shows as 35.
      int wholeValue = (int)(v + epsilon); // round down to get whole numbers
      string new_disp_txt = wholeValue.ToString();

      if (command.DisplayText != new_disp_txt)
        command.DisplayText = new_disp_txt;
    }

    // ========================================================================
    // Snap button handling
    // ========================================================================

    public void RoamerGUI_ObjSnap_OnExecute(ToggleCommand command)
    {
      // Snapping belongs to the rotate gizmo. If that gizmo cannot be found, the flag is left
      // unchanged so it stays in step with the gizmo's snapping state.
      LcOpGizmo gizmo = GizmoUtils.GetGizmo(LcOpKernelToolGizmoType.eGIZMO_ROTATE);
      if (gizmo != null)
      {
        // toggle state
        m_snap_rotate = !m_snap_rotate;
        gizmo.EnableSnapping(m_snap_rotate);
      }
    }

    /// <summary>
    /// With no rotate gizmo, command.On is left as it was rather than being cleared.
    /// </summary>
    public void RoamerGUI_ObjSnap_CanExecute(ToggleCommand command)
    {
      LcOpGizmo gizmo = GizmoUtils.GetGizmo(LcOpKernelToolGizmoType.eGIZMO_ROTATE);
      if (gizmo != null)
      {
        command.On = m_snap_rotate;
      }
    }
    // ========================================================================
    // Colour Picker
    // ========================================================================
    public void RoamerGUI_ObjColor_OnExecute(ColorCommand command, ColorCommandEventArgs e)
    {
      // Only a different colour is applied, as a temporary override on every selected item.
      if (e.NewValue != command.Value)
      {
        Application.MainDocument.State.OverrideColorWithTempColorReset
          (
            Application.MainDocument.CurrentSelection.SelectedItems,
            VecUtils.FromColor(e.NewValue)
          );
      }
    }

    public void RoamerGUI_ObjColor_CanExecute(ColorCommand command)
    {
      if (command.Enabled != m_has_selection)
        command.Enabled = m_has_selection;

      // update color based on selection
      ADA.Color color = new ADA.Color(0, 0, 0);
      // GetCurrentColor fills the colour object and returns whether it could report a colour for
      // the selection. When it returns false, the picker keeps its previous value.
      if (Application.MainDocument.State.GetCurrentColor(Application.MainDocument.CurrentSelection.SelectedItems, color))
      {
        System.Drawing.Color col = VecUtils.FromColorVec_0to1(color);
        if (col != command.Value)
        {
          command.Value = col;
        }
      }
    }

    // ========================================================================
    // Labels for the OM bar stuff.
    // ========================================================================

    public void RoamerGUI_ObjManipToolsLabelX_CanExecute(ToggleCommand command)
    {
      // Axis labels are enabled together with the entry boxes, so the labels grey out whenever the
      // bar has no data.
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;
      command.DisplayText = VecEntryControl.XYZLabels[0];
    }

    public void RoamerGUI_ObjManipToolsLabelY_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;
      command.DisplayText = VecEntryControl.XYZLabels[1];
    }

    public void RoamerGUI_ObjManipToolsLabelZ_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;
      command.DisplayText = VecEntryControl.XYZLabels[2];
    }


    public void RoamerGUI_ObjManipToolsLabelUnits_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;

      string unit_abbr;
      // Translate shows the linear unit and rotate the angular unit, both abbreviated from the
      // user's unit and format preferences. Scale and every other mode show a single space, since
      // scale factors have no unit.
      switch (Mode)
      {
        case EditMode.eTRANSLATE:
          LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(),
                                       LcOaUnitProps.GetLinearFormatPref(),
                                       out unit_abbr);
          command.DisplayText = unit_abbr;
          break;

        case EditMode.eROTATE:
          LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetAngularUnitPref(),
                                       LcOaUnitProps.GetAngularFormatPref(),
                                       out unit_abbr);
          command.DisplayText = unit_abbr;
          break;

        case EditMode.eSCALE:
          command.DisplayText = " ";
          break;

        default:
          command.DisplayText = " ";
          break;
      }
    }

    // ========================================================================
    // OM Bar Centre control handlers
    // ========================================================================
    // X
    // ========================================================================
    public void RoamerGUI_ObjManipCenterX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        // Only the X component is replaced; Y and Z keep their current bar values. The gizmo
        // origin then moves to the new centre.
        m_centre_bar_vec = new Vector3D(e.NewValue, m_centre_bar_vec[1], m_centre_bar_vec[2]);
        GizmoUtils.SetActiveGizmoOrigin(m_centre_bar_vec.ToPoint3D());
        // The gizmo origin has already moved at this point. A missing document or viewer only
        // skips the redraw.
        LcOwDocument doc = Application.MainDocument.State;
        if (doc == null)
          return;

        LcOaViewer viewer = doc.GetViewer();
        if (viewer == null)
          return;

        LcRmUtils.RequestRedraw(viewer);
      }
    }

    /// <summary>
    /// Enabled follows m_objbar_enable, and the value always mirrors m_centre_bar_vec, which
    /// UpdateCentre keeps in step with the gizmo.
    /// </summary>
    public void RoamerGUI_ObjManipCenterX_CanExecute(FloatCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;

      if (command.UnitMode != UnitType.Linear)
        command.UnitMode = UnitType.Linear;

      UpdateFloatCommandValue(command, m_centre_bar_vec, 0);
    }
    // ========================================================================
    // Y
    // ========================================================================
    public void RoamerGUI_ObjManipCenterY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        // Same as the X handler, but only the Y component is replaced.
        m_centre_bar_vec = new Vector3D(m_centre_bar_vec[0], e.NewValue, m_centre_bar_vec[2]);
        GizmoUtils.SetActiveGizmoOrigin(m_centre_bar_vec.ToPoint3D());
        LcOwDocument doc = Application.MainDocument.State;
        if (doc == null) 
          return;

        LcOaViewer viewer = doc.GetViewer();
        if (viewer == null) 
          return;

        LcRmUtils.RequestRedraw(viewer);

      }
    }

    public void RoamerGUI_ObjManipCenterY_CanExecute(FloatCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;

      if (command.UnitMode != UnitType.Linear)
        command.UnitMode = UnitType.Linear;

      UpdateFloatCommandValue(command, m_centre_bar_vec, 1);
    }
    // ========================================================================
    // Z
    // ========================================================================
    public void RoamerGUI_ObjManipCenterZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        // Same as the X handler, but only the Z component is replaced.
        m_centre_bar_vec = new Vector3D(m_centre_bar_vec[0], m_centre_bar_vec[1], e.NewValue);
        GizmoUtils.SetActiveGizmoOrigin(m_centre_bar_vec.ToPoint3D());
        LcOwDocument doc = Application.MainDocument.State;
        if (doc == null)
          return;
        
        LcOaViewer viewer = doc.GetViewer();
        if (viewer == null)
          return;
        
        LcRmUtils.RequestRedraw(viewer);

      }
    }

    public void RoamerGUI_ObjManipCenterZ_CanExecute(FloatCommand command)
    {
      // On a 2D sheet the Z box is always disabled. Otherwise it follows m_objbar_enable like the
      // X and Y boxes.
      if (Application.MainDocument.ActiveSheetType == SheetType.eSheetType2d)
      {
        command.Enabled = false; // Can't manip in Z for 2d
      }
      else if (command.Enabled != m_objbar_enable)
      {
        command.Enabled = m_objbar_enable;
      }

      if (command.UnitMode != UnitType.Linear)
        command.UnitMode = UnitType.Linear;
      
      UpdateFloatCommandValue(command, m_centre_bar_vec, 2);
    }

    // ========================================================================
    // OM Bar Centre "label" controls - just so we can enable and disable  
    // ========================================================================
    // X
    // ========================================================================
    public void RoamerGUI_ObjManipCenterLabelX_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;
      // The centre labels use cXYZLabels, a separate set from the XYZLabels used by the transform
      // boxes.
      command.DisplayText = VecEntryControl.cXYZLabels[0];
    }
    // ========================================================================
    // Y
    // ========================================================================
    public void RoamerGUI_ObjManipCenterLabelY_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;
      command.DisplayText = VecEntryControl.cXYZLabels[1];
    }
    // ========================================================================
    // Z
    // ========================================================================
    public void RoamerGUI_ObjManipCenterLabelZ_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;
      command.DisplayText = VecEntryControl.cXYZLabels[2];
    }
    // ========================================================================

    public void RoamerGUI_ObjManipCenterLabelUnits_CanExecute(ToggleCommand command)
    {
      if (command.Enabled != m_objbar_enable)
        command.Enabled = m_objbar_enable;

      string unit_abbr;
      // The centre is always a position, so its unit label is linear in every mode.
      LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(),
                                   LcOaUnitProps.GetLinearFormatPref(),
                                   out unit_abbr);
      command.DisplayText = unit_abbr;
    }
    
    // ========================================================================
    // Toolbar for Move Tool. Controls will read and write values based on the
    // tool mode.
    // ========================================================================
    #region Toolbar for Move Tool. Controls will read and write values based on the tool mode

    // ========================================================================
    // X
    // ========================================================================
    public void RoamerGUI_ObjManipMoveX_CanExecute(FloatCommand command)
    {
      // The move boxes are active only in translate mode. In the other modes they are disabled and
      // their value is not refreshed, because m_bar_vec holds angles or scale factors there.
      if (Mode == EditMode.eTRANSLATE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.Linear;
        // In translate mode, m_bar_vec holds the selection's absolute translation.
        UpdateFloatCommandValue(command, m_bar_vec, 0);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipMoveX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        // The new X joins the current Y and Z as the target position. TranslateBarChanged turns
        // that target into a relative move.
        m_bar_vec = new Vector3D(e.NewValue, m_bar_vec[1], m_bar_vec[2]);
        TranslateBarChanged();
      }
    }

    // ========================================================================
    // Y
    // ========================================================================
    public void RoamerGUI_ObjManipMoveY_CanExecute(FloatCommand command)
    {
      if (Mode == EditMode.eTRANSLATE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.Linear;
        UpdateFloatCommandValue(command, m_bar_vec, 1);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipMoveY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        m_bar_vec = new Vector3D(m_bar_vec[0], e.NewValue, m_bar_vec[2]);
        TranslateBarChanged();
      }
    }

    // ========================================================================
    // Z
    // ========================================================================
    public void RoamerGUI_ObjManipMoveZ_CanExecute(FloatCommand command)
    {
      if (Mode == EditMode.eTRANSLATE)
      {
        // Z is also disabled on a 2D sheet, matching the centre Z box.
        if (m_objbar_enable == true && Application.MainDocument.ActiveSheetType != SheetType.eSheetType2d)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.Linear;
        UpdateFloatCommandValue(command, m_bar_vec, 2);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipMoveZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        m_bar_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], e.NewValue);
        TranslateBarChanged();
      }
    }
    #endregion
    // ========================================================================

    #region Toolbar for Rotate Tool. Controls will read and write values based on the tool mode

    // ========================================================================
    // X
    // ========================================================================
    public void RoamerGUI_ObjManipRotateX_CanExecute(FloatCommand command)
    {
      // The rotate boxes show m_bar_vec as Euler angles, so they are read only in rotate mode and
      // use the angular unit.
      if (Mode == EditMode.eROTATE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.Angular;
        UpdateFloatCommandValue(command, m_bar_vec, 0);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipRotateX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        // Replaces one Euler angle. RotateBarChanged rebuilds the whole rotation from all three
        // angles.
        m_bar_vec = new Vector3D(e.NewValue, m_bar_vec[1], m_bar_vec[2]);
        RotateBarChanged();
      }
    }

    // ========================================================================
    // Y
    // ========================================================================
    public void RoamerGUI_ObjManipRotateY_CanExecute(FloatCommand command)
    {
      if (Mode == EditMode.eROTATE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.Angular;
        UpdateFloatCommandValue(command, m_bar_vec, 1);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipRotateY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        m_bar_vec = new Vector3D(m_bar_vec[0], e.NewValue, m_bar_vec[2]);
        RotateBarChanged();
      }
    }

    // ========================================================================
    // Z
    // ========================================================================
    public void RoamerGUI_ObjManipRotateZ_CanExecute(FloatCommand command)
    {
      if (Mode == EditMode.eROTATE)
      {
        // Z rotation is disabled on a 2D sheet, like the other Z boxes.
        if (m_objbar_enable == true && Application.MainDocument.ActiveSheetType != SheetType.eSheetType2d)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.Angular;
        UpdateFloatCommandValue(command, m_bar_vec, 2);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipRotateZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        m_bar_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], e.NewValue);
        RotateBarChanged();
      }
    }
    #endregion
    // ========================================================================

    #region Toolbar for Scale Tool. Controls will read and write values based on the tool mode

    // ========================================================================
    // X
    // ========================================================================
    public void RoamerGUI_ObjManipScaleX_CanExecute(FloatCommand command)
    {
      // Scale factors have no unit, hence UnitType.None. The boxes show the scale component that
      // UpdateScale stored in m_bar_vec.
      if (Mode == EditMode.eSCALE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.None;
        UpdateFloatCommandValue(command, m_bar_vec, 0);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipScaleX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        // Replaces one scale factor. ScaleBarChanged ignores the edit if any factor is zero.
        m_bar_vec = new Vector3D(e.NewValue, m_bar_vec[1], m_bar_vec[2]);
        ScaleBarChanged();
      }
    }

    // ========================================================================
    // Y
    // ========================================================================
    public void RoamerGUI_ObjManipScaleY_CanExecute(FloatCommand command)
    {
      if (Mode == EditMode.eSCALE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.None;
        UpdateFloatCommandValue(command, m_bar_vec, 1);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipScaleY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        m_bar_vec = new Vector3D(m_bar_vec[0], e.NewValue, m_bar_vec[2]);
        ScaleBarChanged();
      }
    }

    // ========================================================================
    // Z
    // ========================================================================
    public void RoamerGUI_ObjManipScaleZ_CanExecute(FloatCommand command)
    {
      if (Mode == EditMode.eSCALE)
      {
        if (m_objbar_enable == true && Application.MainDocument.ActiveSheetType != SheetType.eSheetType2d)
          command.Enabled = true;
        else
          command.Enabled = false;

        command.UnitMode = UnitType.None;
        UpdateFloatCommandValue(command, m_bar_vec, 2);
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_ObjManipScaleZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
    {
      if (e.NewValue != command.Value)
      {
        m_bar_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], e.NewValue);
        ScaleBarChanged();
      }
    }
    #endregion

    // ========================================================================
    // Toolbar for Moveable Labels.
    // ========================================================================

    #region Toolbar for Moveable Labels.
    #region Toolbar Label to change based on the Tool Mode
    public void RoamerGUI_ObjManipMoveLabelUnits_CanExecute(ToggleCommand command)
    {
      // Enabled only in translate mode with bar data. The text is refreshed in every mode, so it
      // is already right when the box becomes active.
      if (Mode == EditMode.eTRANSLATE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;
      }
      else
      {
        command.Enabled = false;
      }

      Units unit = (Units)LcOaUnitProps.GetLinearUnitPref();
      string unit_abbr;
      LcOaUnit.GetUnitAbbreviation(unit,
                                   LcOaUnitProps.GetLinearFormatPref(),
                                   out unit_abbr);
      if (command.DisplayText != unit_abbr)
        command.DisplayText = unit_abbr;
    }


    public void RoamerGUI_ObjManipRotateLabelUnits_CanExecute(ToggleCommand command)
    {
      // Same rule as the move unit label, but for rotate mode and the angular unit preference.
      if (Mode == EditMode.eROTATE)
      {
        if (m_objbar_enable == true)
          command.Enabled = true;
        else
          command.Enabled = false;
      }
      else
      {
        command.Enabled = false;
      }

      // calculate abbreviations
      LcOaUnitAngular unit = LcOaUnitProps.GetAngularUnitPref();
      string unit_abbr;
      LcOaUnit.GetUnitAbbreviation(unit,
                                   LcOaUnitProps.GetAngularFormatPref(),
                                   out unit_abbr);
      if (command.DisplayText != unit_abbr)
        command.DisplayText = unit_abbr;

    }
    #endregion
    #endregion
    /// <summary>
    /// Returns the change needed to go from current to the transform described by components, not
    /// an absolute transform. The combined target is multiplied by the inverse of current.
    /// ApplyComponentTransform passes this delta to ApplyTransform.
    /// </summary>
    public static Transform3D CalcComponentDelta(Autodesk.Pelvotor.Api.Transform3DComponents components,
                                                 Transform3D current)
    {
      Transform3D new_trans = components.Combine(); // we want to take the translation as  - the diff between new and old position
      Transform3D current_inv = current.Inverse();
      new_trans = Transform3D.Multiply(current_inv, new_trans);

      return new_trans;
    }

    /// <summary>
    /// Copies one component (0 = X, 1 = Y, 2 = Z) of barVec into the command, writing only when the
    /// value differs.
    /// </summary>
    private void UpdateFloatCommandValue(FloatCommand command, Vector3D barVec, int index)
    {
      double val = barVec[index];
      if (command.Value != val)
        command.Value = val;
    }

    /// <summary>
    /// Maps a bar's mode to the command unit type. Any mode not listed falls back to UnitType.None.
    /// </summary>
    private UnitType GetUnitType(VecEntryControl bar)
    {
      UnitType unitType = UnitType.None;
      switch (bar.BarMode)
      {
        case VecEntryControl.eBarMode.Linear:
          unitType = UnitType.Linear;
          break;
        case VecEntryControl.eBarMode.Angular:
          unitType = UnitType.Angular;
          break;
        case VecEntryControl.eBarMode.NoScale:
          unitType = UnitType.None;
          break;
        default:
          break;
      }
      return unitType;
    }




    private void SetUpBar(object sender, EventArgs e)
    {
      // Runs once: it unhooks itself first, then subscribes to selection and transform events and
      // fills the bar from the current state.
      NWForm.ApplicationMainWnd.Load -= SetUpBar;

      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed += new EventHandler<EventArgs>(OnSelectionChanged);
      MainDocumentInteropExtensions.FragTransformChanged += OnFragTransformChanged;

      UpdateSelection();

      // Idle is where deferred refreshes run, so the bar is rebuilt at most once per idle pass
      // however many events arrived.
      System.Windows.Forms.Application.Idle += new EventHandler(ObjBar_Idle);
      NWForm.ApplicationMainWnd.Closed += new EventHandler(ActiveForm_Closed);
    }



    private void OnFragTransformChanged(object sender, EventArgs e)
    {
      UpdateChangedTransform();
    }

    /// <summary>
    /// Removes the selection and transform subscriptions when the main window closes.
    /// </summary>
    private void ActiveForm_Closed(object sender, EventArgs e)
    {
      MainDocumentInteropExtensions.FragTransformChanged -= OnFragTransformChanged;
      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed -= OnSelectionChanged;
    }

    private void ObjBar_Idle(object sender, EventArgs e)
    {
      // Rebuilds the bar only when an event has marked it stale. The flag is cleared after the
      // rebuild, so an event raised during UpdateSelection is lost.
      if (m_needs_update == true)
      {
        UpdateSelection();
        m_needs_update = false;
      }
      // The centre is polled on every idle pass, because the gizmo can move its centre without
      // raising any of the events this class listens to.
      UpdateCentre();
    }

    // ========================================================================
    // General handling for modes
    // ========================================================================
    private void Toolbar_SwitchMode(EditMode mode)
    {
      // The cast to LcOpKernelToolGizmoType below assumes EditMode's numeric values match the
      // gizmo type values; Mode relies on the same match in reverse.
      LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
      if (this.Mode == mode)
      {
        // Turn the mode off if it's pressed again
        doc.SetGizmoType(LcOpKernelToolGizmoType.eGIZMO_NONE);
      }
      else
      {
        // If the mode has changed set the new mode, and reset the gizmo to the selection 
        doc.SetGizmoType((LcOpKernelToolGizmoType)mode);
        // A new mode puts the gizmo back on the selection and re-factors the transform around its
        // centre before the bar is refilled.
        GizmoUtils.ResetActiveGizmo();
        RefreshTransformComponents();
      }

      // Refresh toolbar settings.
      UpdateSelection();
    }

    // ========================================================================
    private void RefreshTransformComponents()
    {
      // When nothing is selected, the components become null, and rotate and scale edits then do
      // nothing.
      Transform3D trans = GetTransform();
      if (trans != null)
      {
        // We only use the centre for the purpose of rotation matrix calculation
        // so the test here is for that
        Vector3D centre = GizmoUtils.GetActiveGizmoCentre();
        // Factoring around the gizmo centre makes later rotation edits turn about that point.
        // Without a centre, the plain factorisation is used.
        if (centre == null)
          m_components = trans.Factor();
        else
          m_components = trans.Factor(centre);
      }
      else
        m_components = null;
    }

    // ========================================================================
    private EditMode Mode
    {
      get 
      { 
        // Reads the document's live gizmo type each time instead of caching it, so a gizmo change
        // made elsewhere is seen at once.
        return (EditMode)Application.MainDocument.State.GetGizmoType();
      }
    }

    // ========================================================================
    // Statics for the toolbar...
    // ========================================================================
    public enum EditMode
    {
      eTRANSLATE = 0,
      eROTATE    = 1,
      eSCALE     = 2,
      /// <summary>
      /// eNONE is not handled by any switch in this class and falls to the default branches, which
      /// disable the bar.
      /// </summary>
      eNONE      = -1,
    }
    // ========================================================================
    private void OnSelectionChanged(object sender, EventArgs args)
    {
      // Sets the stale flag so the Idle handler refills the bar later instead of doing it inside
      // the event.
      m_needs_update = true;      // for async UI updates

      // change the gizmo to point to the centre of the new selecion in case it has changed
      LcOpKernelToolGizmoType gizmo = Application.MainDocument.State.GetGizmoType();
      // The gizmo is reset only in the three manipulation modes. This moves it onto the new
      // selection without disturbing other gizmo types, and the components are refreshed for
      // the new selection.
      if (IsObjManipMode(gizmo))
      {
        GizmoUtils.ResetActiveGizmo();
        RefreshTransformComponents();
      }

    }

    /// <summary>
    /// Skipped while m_our_update is set, so a transform change made by this class does not rebuild
    /// the components or mark the bar stale mid-edit. Changes from elsewhere refresh both.
    /// </summary>
    private void UpdateChangedTransform()
    {
      if (m_our_update != true)
      {
        RefreshTransformComponents();
        m_needs_update = true;
      }
    }

    // ========================================================================
    private void UpdateSelection()
    {
      // A null transform means there is no selection. UpdateSelectionTrans then disables the bar
      // and zeroes its vectors.
      Transform3D trans = LcRmObjectManipulation.GetCurrentTransform();
      UpdateSelectionTrans(trans);
    }

    private void UpdateSelectionTrans(Transform3D trans)
    {
      // m_has_selection is set before the mode check, so transparency and colour stay enabled even
      // when no manipulation gizmo is active.
      bool has_selection = (trans != null);
      m_has_selection = has_selection;
      if (has_selection == true)
      {
        switch (Mode)
        {
          case EditMode.eTRANSLATE:
            UpdateTranslate(trans);
            break;
          case EditMode.eROTATE:
            UpdateRotate(trans);
            break;
          case EditMode.eSCALE:
            UpdateScale(trans);
            break;
          default:
            // With a selection but no translate, rotate or scale mode, the bar is treated as empty
            // and disabled.
            has_selection = false;
            break;
        }
      }
      m_objbar_enable = has_selection;
      if (has_selection == false)
      {
        m_bar_vec = Vector3D.Zero;
        m_centre_bar_vec = Vector3D.Zero;
      }
      // The centre is refreshed after m_objbar_enable is set, because UpdateCentre zeroes the
      // centre whenever the bar is disabled.
      UpdateCentre();
    }

    // ========================================================================
    private void UpdateCentre()
    {
      // The centre is copied from the gizmo only when it exists, the bar is enabled and a
      // manipulation gizmo is active. In every other case it is zeroed.
      Vector3D V = GizmoUtils.GetActiveGizmoCentre();
      LcOwDocument doc = Application.MainDocument.State;
      
      if ((V != null) && (m_objbar_enable == true) && (IsObjManipMode(doc.GetGizmoType())))
      {
        // update only if necessary to avoid unnecessary redreaws via 'ChangeCentre'
        if (VecUtils.Equals(m_centre_bar_vec, V, FloatUtils.UserDecimalPlacesEpsilon) == false)
        {
          // The compare uses the user's decimal-place epsilon, so differences too small to display
          // do not replace the vector.
          m_centre_bar_vec = V;
        }
      }
      else
        m_centre_bar_vec = Vector3D.Zero;

      // need to modify this during update to keep the new centre which is currently
      // created by the gizmo component behind our back
      if ((V != null) && (m_components != null))
      {
        // Get the current transform
        Transform3D trans = m_components.Combine();
        // and factor against the new centre
        m_components = trans.Factor(V);
      }
    }  
    // ========================================================================
    private void TranslateBarChanged()
    {
      Units linUnit = (Units)LcOaUnitProps.GetLinearUnitPref();
      Vector3D control_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], m_bar_vec[2]);

      // Returns early with no selection, without applying anything.
      Transform3D current_trans = LcRmObjectManipulation.GetCurrentTransform();

      if (current_trans == null)
        return;
      
      Vector3D current_trans_vec = (Vector3D) current_trans.Translation;

      // calculate the delta vector between the current manipulator translation and the control

      control_vec = control_vec - current_trans_vec; 
      current_trans = Transform3D.CreateTranslation(control_vec);

      // The flag stays set only during the call, so any transform event it raises is ignored by
      // UpdateChangedTransform.
      m_our_update = true;
      LcRmObjectManipulation.ApplyTransform(current_trans);
      m_our_update = false;

    }

    // ========================================================================
    private void UpdateTranslate(Transform3D trans)
    {
      Vector3D t = trans.Translation;
      m_bar_vec = t;
    }

    // ========================================================================
    private void RotateBarChanged()
    {
      // Needs components from RefreshTransformComponents. Only the rotation part is replaced; the
      // scale and translation parts are kept.
      if (m_components != null)
      {
        Vector3D ean = m_bar_vec;
        // All three bar angles are turned into one rotation, so editing one axis can change how
        // the others combine.
        Rotation3D newrot = VecUtils.RotationFromXYZ(ean);
        m_components.Rotation = newrot;
        ApplyComponentTransform();
      }
    }

    // ========================================================================
    private void UpdateRotate(Transform3D trans)
    {
        // Uses the plain factorisation without a centre, and stores the rotation as X, Y, Z Euler
        // angles for the rotate boxes.
        Rotation3D r = trans.Factor().Rotation;
        EulerAngleResult e = r.ToEulerAngles();
        Vector3D ean = new Vector3D(e.X, e.Y, e.Z);
        m_bar_vec = ean;
    }

    // ========================================================================
    private void ScaleBarChanged()
    {
      // Like RotateBarChanged, this needs m_components; only the scale part is replaced.
      if (m_components != null)
      {
        Vector3D m_vec = m_bar_vec;

        // confimed since attempts to manipulate 0 scale in to a blank transform lead to problems.
        if (m_vec[0] != 0 && m_vec[1] != 0 && m_vec[2] != 0)
        {
            ApplyScale(m_vec);
        }
      }
    }

    // ========================================================================
    private void UpdateScale(Transform3D trans)
    {
      // Only the scale part of the factorisation is shown in the bar.
      Transform3DComponents comps = trans.Factor();

      Rotation3D r = comps.Rotation;
      Vector3D s = comps.Scale;

      m_bar_vec = s;
    }

    /// <summary>
    /// The argument only decides whether to refresh. UpdateSelection then re-reads the current
    /// transform itself.
    /// </summary>
    public void Update(Transform3D transform)
    {
      if (transform != null)
        UpdateSelection();

    }

    // ========================================================================
    private static bool IsObjManipMode(LcOpKernelToolGizmoType gizmo)
    {
      // True for the three gizmo types that this toolbar edits.
      return gizmo == LcOpKernelToolGizmoType.eGIZMO_TRANSLATE ||
             gizmo == LcOpKernelToolGizmoType.eGIZMO_ROTATE ||
             gizmo == LcOpKernelToolGizmoType.eGIZMO_SCALE     ;
    }

    // ========================================================================
    private VecEntryControl MakeVecBarFromLayout(string prefix)
    {
      // Builds a vector control from a new three-slot box array and two null arguments. The prefix
      // parameter is not used here.
      LogNumericBox[] numBoxes = new LogNumericBox[3];
      return VecEntryControl.CreateFromExisting(numBoxes, null, null);
    }



    // ========================================================================
    #region operations
    private void ApplyScale(Vector3D scale)
    {
      // The new scale replaces the scale part, and the other parts are recombined unchanged.
      Vector3D vscale = scale;
      m_components.Scale = vscale;
      ApplyComponentTransform();
    }


    public static Transform3D MakeTransAroundCentre(Transform3D trans, Vector3D centre)
    {
      // Places trans between the inverse of the translation to centre and that translation itself,
      // so that trans is expressed relative to centre instead of the origin.
      Transform3D zcentre = Transform3D.CreateTranslation(centre);
      Transform3D zcentre_rev = zcentre.Inverse();

      Transform3D ret_trans = new Transform3D();

      ret_trans = zcentre_rev;
      ret_trans = Transform3D.Multiply(ret_trans,trans);
      ret_trans = Transform3D.Multiply(ret_trans,zcentre);

      return ret_trans;
    }

    private void ApplyComponentTransform()
    {
      // Works out the delta from the current selection transform to the edited components, and
      // applies it with m_our_update set so the resulting transform event is ignored.
      Transform3D delta = CalcComponentDelta(m_components, GetTransform());
      m_our_update = true;      
      LcRmObjectManipulation.ApplyTransform(delta);
      m_our_update = false;
    }

    private Transform3D GetTransform()
    {
      // Returns null when nothing is selected. Callers test for this before using the result.
      return LcRmObjectManipulation.GetCurrentTransform();
    }
    #endregion
    // ========================================================================
  }
}
