/*
 * Keeps a toolbar of translate, rotate and scale fields, a pivot-centre entry, and transparency,
 * colour and rotate-snap controls in step with the current selection's transform and the active
 * gizmo. Each toolbar command has a CanExecute poll that pushes cached state into the control and
 * an OnExecute handler that writes the user's value back to the scene. Selection and transform
 * change events only raise m_needs_update. The application idle handler then refreshes m_bar_vec,
 * m_centre_bar_vec and the enable flags from the scene. m_our_update suppresses that refresh while
 * this class is applying its own edit. m_bar_vec has one meaning per mode: translation, Euler
 * angles or scale factors.
 */
using System;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using static PelvoTor.clr.LcOpKernel;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;


namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    public class ObjManipToolbar : NWCommandHandler
    {
        /// <summary>
        /// Both set-up handlers wait for the main window's Load event because they need the
        /// document, gizmos and window to exist. SetupGizmoHandler removes itself after its first
        /// run. SetUpBar stays subscribed but does nothing while its watcher already exists.
        /// </summary>
        public ObjManipToolbar()
        {
            // Hook in to set up once the main window has loaded
            NWForm.ApplicationMainWnd.Load += new EventHandler(SetUpBar);
            NWForm.ApplicationMainWnd.Load += new EventHandler(SetupGizmoHandler);
        }

        /// <summary>
        /// Creates the gizmo handler, points it back at this toolbar and registers its gizmos. It
        /// then arranges for them to be deregistered when the main window closes. Removing a newly
        /// made delegate works because delegate removal matches on target and method.
        /// </summary>
        private void SetupGizmoHandler(object sender, EventArgs e)
        {
            m_handler = new OMBarGizmoHandler();
            m_handler.Owner = this;
            m_handler.RegisterGizmos();

            NWForm.ApplicationMainWnd.Closed += new EventHandler(ShutdownGizmoHandler);

            NWForm.ApplicationMainWnd.Load -= new EventHandler(SetupGizmoHandler);
        }

        /// <summary>
        /// The null check makes a second call a no-op. The owner link is cleared before the handler
        /// is dropped so the handler keeps no reference back to this toolbar.
        /// </summary>
        public void ShutdownGizmoHandler(object sender, EventArgs e)
        {
            if (m_handler != null)
            {
                m_handler.DeregisterGizmos();
                m_handler.Owner = null;
                m_handler = null;

                NWForm.ApplicationMainWnd.Closed -= new EventHandler(ShutdownGizmoHandler);
            }
        }

        /// <summary>
        /// Toolbar_SwitchMode toggles: pressing the button of the mode already active turns the
        /// gizmo off rather than reselecting it.
        /// </summary>
        public void RoamerGUI_ObjTranslate_OnExecute(ToggleCommand command)
        {
            Toolbar_SwitchMode(EditMode.eTRANSLATE);
        }

        /// <summary>
        /// The button shows as pressed only while the active gizmo type maps to translate.
        /// </summary>
        public void RoamerGUI_ObjTranslate_CanExecute(ToggleCommand command)
        {
            command.On = (Mode == EditMode.eTRANSLATE);
        }

        public void RoamerGUI_ObjRotate_OnExecute(ToggleCommand command)
        {
            Toolbar_SwitchMode(EditMode.eROTATE);
        }

        public void RoamerGUI_ObjRotate_CanExecute(ToggleCommand command)
        {
            command.On = (Mode == EditMode.eROTATE);
        }

        public void RoamerGUI_ObjScale_OnExecute(ToggleCommand command)
        {
            Toolbar_SwitchMode(EditMode.eSCALE);
        }

        public void RoamerGUI_ObjScale_CanExecute(ToggleCommand command)
        {
            command.On = (Mode == EditMode.eSCALE);
        }

        /// <summary>
        /// The UI works in percent and the manipulation API in a 0 to 1 fraction, so values are
        /// divided by this on the way in and multiplied on the way out; for example 45 on the
        /// slider is stored as 0.45.
        /// </summary>
        private const float TRANSP_SCALE = 100.0f;

        /// <summary>
        /// Returns early if the command, the event, the document state, the viewer or the navigator
        /// is missing, before any flag is touched. The viewer is switched to interactive mode only
        /// between a BeginChange and its EndChange, so a Change with no BeginChange still applies
        /// the value but does not start interactive mode.
        /// </summary>
        public void RoamerGUI_ObjTransparency_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (command == null || e == null)
            {
                return;
            }

            LcOwDocument state = Application.MainDocument.State;
            if (state == null)
            {
                return;
            }

            LcOaViewer viewer = state.GetViewer();
            if (viewer == null)
            {
                return;
            }

            LcNvNavigator nav = viewer.GetNavigator();
            if (nav == null)
            {
                return;
            }

            // The two flags work as a pair: m_transparency_changing marks a drag in progress, and
            // m_transparency_viewer_is_interactive records that StartInteractive was called, so
            // EndInteractive is called exactly once per drag.
            switch (e.EventType)
            {
                case NumericCommandEventType.BeginChange:
                    // Indicate that user is manually changing the transparency in the right panel
                    m_transparency_changing = true;
                    break;
                case NumericCommandEventType.Change:
                    // To get a smooth performance, we need to set the viewer in interactivemode
                    if (m_transparency_changing && !m_transparency_viewer_is_interactive)
                    {
                        // Check if we are already in interactive mode
                        m_transparency_viewer_is_interactive = true;
                        viewer.StartInteractive();
                    }

                    // Apply the new transparency value
                    if (command.Value != e.NewValue)
                    {
                        LcRmObjectManipulation.SetCurrentTransparency(e.NewValue / TRANSP_SCALE);
                    }
                    break;
                case NumericCommandEventType.EndChange:
                    // Indicate that user is no longer changing the transparency
                    m_transparency_changing = false;
                    // To get a smooth performance, we needed to set the viewer in interactive mode
                    // so then need to put it back...
                    if (m_transparency_viewer_is_interactive)
                    {
                        m_transparency_viewer_is_interactive = false;
                        viewer.EndInteractive();
                    }
                    break;
            }
        }

        /// <summary>
        /// Enabled follows m_has_selection, not m_objbar_enable, so transparency stays editable on
        /// a selection even when no manipulation gizmo is active.
        /// </summary>
        public void RoamerGUI_ObjTransparency_CanExecute(FloatCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_has_selection)
            {
                command.Enabled = m_has_selection;
            }

            command.HasMaxRange = true;
            command.HasMinRange = true;
            command.MinRange = 0;
            command.MaxRange = 100;
            command.Step = 1;

            // Reads the fraction from the scene and scales it to percent; for example 0.45 becomes
            // 45.
            double val = LcRmObjectManipulation.GetCurrentTransparency();

            val *= TRANSP_SCALE;
            if (command.Value != val)
            {
                command.Value = val;
            }

            // Round to a whole number for display
            double epsilon = 0.001;
            // Adding a small epsilon before truncating to int stops a float result such as 44.9999
            // from showing as 44; 44.9999 + 0.001 truncates to 45.
            int roundVal = (int)(val + epsilon);

            string textVal = roundVal.ToString();

            if (command.DisplayText != textVal)
            {
                command.DisplayText = textVal;
            }
        }

        /// <summary>
        /// Snapping applies only to the rotate gizmo. If that gizmo cannot be found, the stored
        /// flag is left unchanged, so the toggle and the gizmo cannot drift apart.
        /// </summary>
        public void RoamerGUI_ObjSnap_OnExecute(ToggleCommand command)
        {
            LcOpGizmo gizmo = GizmoUtils.GetGizmo(LcOpKernelToolGizmoType.eGIZMO_ROTATE);
            if (gizmo == null)
                return;

            m_snap_rotate = !m_snap_rotate;
            gizmo.EnableSnapping(m_snap_rotate);
        }

        /// <summary>
        /// When the rotate gizmo is missing, command.On is left as it was instead of being forced
        /// off.
        /// </summary>
        public void RoamerGUI_ObjSnap_CanExecute(ToggleCommand command)
        {
            LcOpGizmo gizmo = GizmoUtils.GetGizmo(LcOpKernelToolGizmoType.eGIZMO_ROTATE);
            if (gizmo == null)
                return;

            command.On = m_snap_rotate;
        }

        /// <summary>
        /// Only a changed colour is converted and sent to the selection's diffuse.
        /// </summary>
        public void RoamerGUI_ObjColor_OnExecute(ColorCommand command, ColorCommandEventArgs e)
        {
            // Set the new value
            if (e.NewValue != command.Value)
            {
                LcRmObjectManipulation.SetCurrentDiffuse(VecUtils.FromColor(e.NewValue));
            }
        }

        /// <summary>
        /// A null diffuse from the scene leaves the control's colour untouched while Enabled still
        /// tracks the selection.
        /// </summary>
        public void RoamerGUI_ObjColor_CanExecute(ColorCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_has_selection)
            {
                command.Enabled = m_has_selection;
            }

            // Update value
            Autodesk.Pelvotor.Api.Color col = LcRmObjectManipulation.GetCurrentDiffuse();

            if (col != null)
            {
                // Convert to 0-1 type color
                System.Drawing.Color val = VecUtils.FromColorVec_0to1(col);
                if (val != command.Value)
                {
                    command.Value = val;
                }
            }
        }

        /// <summary>
        /// The axis captions come from VecEntryControl.XYZLabels; Y and Z use indexes 1 and 2, so
        /// that array needs at least three entries.
        /// </summary>
        public void RoamerGUI_ObjManipToolsLabelX_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }
            command.DisplayText = VecEntryControl.XYZLabels[0];
        }

        public void RoamerGUI_ObjManipToolsLabelY_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }

            command.DisplayText = VecEntryControl.XYZLabels[1];
        }

        public void RoamerGUI_ObjManipToolsLabelZ_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }

            command.DisplayText = VecEntryControl.XYZLabels[2];
        }

        /// <summary>
        /// The caption follows the active mode: linear units for translate, angular units for
        /// rotate, and a blank for scale and for any other mode because scale factors have no unit.
        /// </summary>
        public void RoamerGUI_ObjManipToolsLabelUnits_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }

            string unitAbbrev;

            switch (Mode)
            {
                case EditMode.eTRANSLATE:
                    LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out unitAbbrev);
                    command.DisplayText = unitAbbrev;
                    break;
                case EditMode.eROTATE:
                    LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetAngularUnitPref(), LcOaUnitProps.GetAngularFormatPref(), out unitAbbrev);
                    command.DisplayText = unitAbbrev;
                    break;
                case EditMode.eSCALE:
                    command.DisplayText = " ";
                    break;
                default:
                    command.DisplayText = " ";
                    break;
            }
        }

        /// <summary>
        /// Editing X moves only the active gizmo's origin, keeping Y and Z from m_centre_bar_vec.
        /// The selected objects are not transformed. If there is no document state or viewer, the
        /// origin still moves but no redraw is requested.
        /// </summary>
        public void RoamerGUI_ObjManipCenterX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_centre_bar_vec = new Vector3D(e.NewValue, m_centre_bar_vec[1], m_centre_bar_vec[2]);
                GizmoUtils.SetActiveGizmoOrigin(m_centre_bar_vec.ToPoint3D());

                LcOwDocument state = Application.MainDocument.State;
                if (state == null)
                {
                    return;
                }

                LcOaViewer viewer = state.GetViewer();
                if (viewer == null)
                {
                    return;
                }

                LcRmUtils.RequestRedraw(viewer);
            }
        }

        /// <summary>
        /// Setting UnitMode to Linear before the value is written lets the command convert the
        /// stored value into the user's display units.
        /// </summary>
        public void RoamerGUI_ObjManipCenterX_CanExecute(FloatCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }

            // Update unit mode - will apply conversion on Value
            if (command.UnitMode != UnitType.Linear)
            {
                command.UnitMode = UnitType.Linear;
            }

            this.UpdateFloatCommandValue(command, m_centre_bar_vec, 0);
        }

        public void RoamerGUI_ObjManipCenterY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_centre_bar_vec = new Vector3D(m_centre_bar_vec[0], e.NewValue, m_centre_bar_vec[2]);
                GizmoUtils.SetActiveGizmoOrigin(m_centre_bar_vec.ToPoint3D());

                LcOwDocument state = Application.MainDocument.State;
                if (state == null)
                {
                    return;
                }

                LcOaViewer viewer = state.GetViewer();
                if (viewer == null)
                {
                    return;
                }

                LcRmUtils.RequestRedraw(viewer);
            }
        }

        public void RoamerGUI_ObjManipCenterY_CanExecute(FloatCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }

            // Update unit mode - will apply conversion on Value
            if (command.UnitMode != UnitType.Linear)
            {
                command.UnitMode = UnitType.Linear;
            }

            this.UpdateFloatCommandValue(command, m_centre_bar_vec, 1);
        }

        public void RoamerGUI_ObjManipCenterZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_centre_bar_vec = new Vector3D(m_centre_bar_vec[0], m_centre_bar_vec[1], e.NewValue);
                GizmoUtils.SetActiveGizmoOrigin(m_centre_bar_vec.ToPoint3D());

                LcOwDocument state = Application.MainDocument.State;
                if (state == null)
                {
                    return;
                }

                LcOaViewer viewer = state.GetViewer();
                if (viewer == null)
                {
                    return;
                }

                LcRmUtils.RequestRedraw(viewer);
            }
        }

        /// <summary>
        /// Unlike X and Y, the Z centre is always disabled on a 2D sheet, whatever the selection.
        /// </summary>
        public void RoamerGUI_ObjManipCenterZ_CanExecute(FloatCommand command)
        {
            // Update command enable status
            if (Application.MainDocument.ActiveSheetType == SheetType.e2D)
            {
                command.Enabled = false;
            }
            else
            {
                if (command.Enabled != m_objbar_enable)
                {
                    command.Enabled = m_objbar_enable;
                }
            }

            // Update unit mode - will apply conversion on Value
            if (command.UnitMode != UnitType.Linear)
            {
                command.UnitMode = UnitType.Linear;
            }

            this.UpdateFloatCommandValue(command, m_centre_bar_vec, 2);
        }

        public void RoamerGUI_ObjManipCenterLabelX_CanExecute(ToggleCommand toggleCommand)
        {
            // Update command enable status
            if (toggleCommand.Enabled != m_objbar_enable)
            {
                toggleCommand.Enabled = m_objbar_enable;
            }
            // The centre labels read from cXYZLabels, a separate table from the XYZLabels used by
            // the transform fields.
            toggleCommand.DisplayText = VecEntryControl.cXYZLabels[0];
        }

        public void RoamerGUI_ObjManipCenterLabelY_CanExecute(ToggleCommand toggleCommand)
        {
            // Update command enable status
            if (toggleCommand.Enabled != m_objbar_enable)
            {
                toggleCommand.Enabled = m_objbar_enable;
            }

            toggleCommand.DisplayText = VecEntryControl.cXYZLabels[1];
        }

        public void RoamerGUI_ObjManipCenterLabelZ_CanExecute(ToggleCommand toggleCommand)
        {
            // Update command enable status
            if (toggleCommand.Enabled != m_objbar_enable)
            {
                toggleCommand.Enabled = m_objbar_enable;
            }

            toggleCommand.DisplayText = VecEntryControl.cXYZLabels[2];
        }

        /// <summary>
        /// The centre is a position, so its unit caption is always linear whatever the active mode.
        /// </summary>
        public void RoamerGUI_ObjManipCenterLabelUnits_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (command.Enabled != m_objbar_enable)
            {
                command.Enabled = m_objbar_enable;
            }

            string unitAbbrev;

            LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out unitAbbrev);
            command.DisplayText = unitAbbrev;
        }

        /// <summary>
        /// In translate mode the field is shown and filled from m_bar_vec. With no gizmo it stays
        /// visible but disabled. In rotate or scale mode it is disabled and hidden unless the
        /// ribbon is showing.
        /// </summary>
        public void RoamerGUI_ObjManipMoveX_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eTRANSLATE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.Linear;
                this.UpdateFloatCommandValue(command, m_bar_vec, 0);
            }
            else if (Mode == EditMode.eNONE)
            {
                command.Enabled = false;
                command.Visible = true;
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        /// <summary>
        /// Replaces only X in the cached translation and applies the whole vector as the new
        /// absolute position, so Y and Z keep their last shown values.
        /// </summary>
        public void RoamerGUI_ObjManipMoveX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(e.NewValue, m_bar_vec[1], m_bar_vec[2]);
                this.TranslateBarChanged();
            }
        }

        public void RoamerGUI_ObjManipMoveY_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eTRANSLATE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.Linear;
                this.UpdateFloatCommandValue(command, m_bar_vec, 1);
            }
            else if (Mode == EditMode.eNONE)
            {
                command.Enabled = false;
                command.Visible = true;
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        public void RoamerGUI_ObjManipMoveY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(m_bar_vec[0], e.NewValue, m_bar_vec[2]);
                this.TranslateBarChanged();
            }
        }

        /// <summary>
        /// Z is also disabled on a 2D sheet, so only X and Y can be edited there.
        /// </summary>
        public void RoamerGUI_ObjManipMoveZ_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eTRANSLATE)
            {
                if (m_objbar_enable && Application.MainDocument.ActiveSheetType != SheetType.e2D)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.Linear;
                this.UpdateFloatCommandValue(command, m_bar_vec, 2);
            }
            else if (Mode == EditMode.eNONE)
            {
                command.Enabled = false;
                command.Visible = true;
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        public void RoamerGUI_ObjManipMoveZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], e.NewValue);
                this.TranslateBarChanged();
            }
        }

        /// <summary>
        /// Unlike the move fields, the rotate fields have no separate no-gizmo case: outside rotate
        /// mode they are always disabled and shown only when the ribbon is visible.
        /// </summary>
        public void RoamerGUI_ObjManipRotateX_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eROTATE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.Angular;
                this.UpdateFloatCommandValue(command, m_bar_vec, 0);
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        /// <summary>
        /// m_bar_vec holds Euler angles in rotate mode, so this replaces the X angle and rebuilds
        /// the whole rotation from all three.
        /// </summary>
        public void RoamerGUI_ObjManipRotateX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(e.NewValue, m_bar_vec[1], m_bar_vec[2]);
                this.RotateBarChanged();
            }
        }

        public void RoamerGUI_ObjManipRotateY_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eROTATE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.Angular;
                this.UpdateFloatCommandValue(command, m_bar_vec, 1);
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        public void RoamerGUI_ObjManipRotateY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(m_bar_vec[0], e.NewValue, m_bar_vec[2]);
                this.RotateBarChanged();
            }
        }

        public void RoamerGUI_ObjManipRotateZ_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eROTATE)
            {
                if (m_objbar_enable && Application.MainDocument.ActiveSheetType != SheetType.e2D)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }

                command.Visible = true;
                command.UnitMode = UnitType.Angular;

                this.UpdateFloatCommandValue(command, m_bar_vec, 2);
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        public void RoamerGUI_ObjManipRotateZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], e.NewValue);
                this.RotateBarChanged();
            }
        }

        /// <summary>
        /// Scale factors are plain ratios, so UnitMode is None and no unit conversion is applied to
        /// the value.
        /// </summary>
        public void RoamerGUI_ObjManipScaleX_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eSCALE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.None;
                this.UpdateFloatCommandValue(command, m_bar_vec, 0);
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        /// <summary>
        /// m_bar_vec holds per-axis scale factors in this mode; ScaleBarChanged ignores the edit if
        /// any factor is zero.
        /// </summary>
        public void RoamerGUI_ObjManipScaleX_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(e.NewValue, m_bar_vec[1], m_bar_vec[2]);
                this.ScaleBarChanged();
            }
        }

        public void RoamerGUI_ObjManipScaleY_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eSCALE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.None;
                this.UpdateFloatCommandValue(command, m_bar_vec, 1);
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        public void RoamerGUI_ObjManipScaleY_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(m_bar_vec[0], e.NewValue, m_bar_vec[2]);
                this.ScaleBarChanged();
            }
        }

        public void RoamerGUI_ObjManipScaleZ_CanExecute(FloatCommand command)
        {
            if (Mode == EditMode.eSCALE)
            {
                if (m_objbar_enable && Application.MainDocument.ActiveSheetType != SheetType.e2D)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
                command.Visible = true;
                command.UnitMode = UnitType.None;
                this.UpdateFloatCommandValue(command, m_bar_vec, 2);
            }
            else
            {
                command.Enabled = false;
                if (MainWindow.RibbonVisible)
                {
                    command.Visible = true;
                }
                else
                {
                    command.Visible = false;
                }
            }
        }

        public void RoamerGUI_ObjManipScaleZ_OnExecute(FloatCommand command, FloatCommandEventArgs e)
        {
            if (e.NewValue != command.Value)
            {
                m_bar_vec = new Vector3D(m_bar_vec[0], m_bar_vec[1], e.NewValue);
                this.ScaleBarChanged();
            }
        }


        /// <summary>
        /// Enabled only when translate mode is active and there is a manipulable selection. The
        /// caption is rewritten only when the unit abbreviation changes, for example after the user
        /// changes the linear unit preference.
        /// </summary>
        public void RoamerGUI_ObjManipMoveLabelUnits_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (Mode == EditMode.eTRANSLATE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
            }
            else
            {
                command.Enabled = false;
            }

            Units unit = LcOaUnitProps.GetLinearUnitPref();
            string unitAbbrev;
            LcOaUnit.GetUnitAbbreviation(unit, LcOaUnitProps.GetLinearFormatPref(), out unitAbbrev);

            if (command.DisplayText != unitAbbrev)
            {
                command.DisplayText = unitAbbrev;
            }
        }

        /// <summary>
        /// Same pattern as the move units label, but it uses the angular unit preference and rotate
        /// mode.
        /// </summary>
        public void RoamerGUI_ObjManipRotateLabelUnits_CanExecute(ToggleCommand command)
        {
            // Update command enable status
            if (Mode == EditMode.eROTATE)
            {
                if (m_objbar_enable)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
            }
            else
            {
                command.Enabled = false;
            }

            LcOaUnitAngular unit = LcOaUnitProps.GetAngularUnitPref();
            string unitAbbrev;
            LcOaUnit.GetUnitAbbreviation(unit, LcOaUnitProps.GetAngularFormatPref(), out unitAbbrev);

            if (command.DisplayText != unitAbbrev)
            {
                command.DisplayText = unitAbbrev;
            }
        }

        /// <summary>
        /// Builds the target transform from the edited components and multiplies it by the inverse
        /// of the current transform. The result is the change from the current transform to the
        /// target, which is what ApplyTransform is given, not the absolute target.
        /// </summary>
        public static LcLTransform3f CalcComponentDelta(LcLComponentAffine3f components, LcLTransform3f current)
        {
            LcLTransform3f trans = VecUtils.ComposeTransform(components);
            LcLTransform3f currentInverse = current.Inverse();
            trans.MultLeft(currentInverse);
            return trans;
        }

        /// <summary>
        /// Writing only on change avoids resetting the control, and any conversion it performs, on
        /// every poll.
        /// </summary>
        private void UpdateFloatCommandValue(FloatCommand command, Vector3D barVec, int index)
        {
            double val = barVec[index];
            if (command.Value != val)
            {
                command.Value = val;
            }
        }

        /// <summary>
        /// An unrecognised bar mode falls back to None, so no unit conversion is applied.
        /// </summary>
        private UnitType GetUnitType(VecEntryControl bar)
        {
            UnitType unit = UnitType.None;
            switch (bar.BarMode)
            {
                case VecEntryControl.eBarMode.Linear:
                    unit = UnitType.Linear;
                    break;
                case VecEntryControl.eBarMode.Angular:
                    unit = UnitType.Angular;
                    break;
                case VecEntryControl.eBarMode.NoScale:
                    unit = UnitType.None;
                    break;
                default:
                    break;
            }
            return unit;
        }

        /// <summary>
        /// The null watcher is the guard that makes this run once per window life. It subscribes to
        /// selection changes and watches fragment transform state so that transforms changed
        /// elsewhere reach UpdateChangedTransform. It then fills the bar once before any event
        /// arrives.
        /// </summary>
        private void SetUpBar(object sender, EventArgs e)
        {
            if (m_trans_watcher == null)
            {
                Application.MainDocument.CurrentSelection.Changed += new EventHandler<EventArgs>(OnSelectionChanged);

                m_trans_watcher = new StateWatcher();
                m_trans_watcher.BeginWatch(StateWatcher.GlobalState, LcOpStatePart.ePART_FRAG_TRANSFORM);
                m_trans_watcher.AddWatch(LcOpShadFragTransformElement.GetClass());
                m_trans_watcher.OnNotify += (part, access) => this.UpdateChangedTransform();
                this.UpdateSelection();

                // Hook in to get notified of idle
                System.Windows.Forms.Application.Idle += new EventHandler(this.ObjBar_Idle);

                // Hook in to get notified when the main window closes
                NWForm.ApplicationMainWnd.Closed += new EventHandler(this.ActiveForm_Closed);
            }
        }

        /// <summary>
        /// Clearing m_trans_watcher lets SetUpBar set everything up again if the window loads a
        /// second time.
        /// </summary>
        private void ActiveForm_Closed(object sender, EventArgs e)
        {
            // Remove delegate
            Application.MainDocument.CurrentSelection.Changed -= new EventHandler<EventArgs>(OnSelectionChanged);

            // Free
            m_trans_watcher.Dispose();
            m_trans_watcher = null;
        }

        /// <summary>
        /// Selection and transform events only raise m_needs_update, so several events between
        /// idles cause a single refresh here. The centre is re-read on every idle so the centre
        /// fields follow a gizmo moved by dragging.
        /// </summary>
        private void ObjBar_Idle(object sender, EventArgs e)
        {
            if (m_needs_update)
            {
                this.UpdateSelection();
                m_needs_update = false;
            }
            this.UpdateCentre();
        }

        /// <summary>
        /// Casting EditMode to the gizmo type relies on the two enums sharing numeric values. On a
        /// real mode change, the gizmo is reset and the components are factored again from the
        /// current transform before the bar is refreshed.
        /// </summary>
        private void Toolbar_SwitchMode(EditMode mode)
        {
            LcOwDocument state = Application.MainDocument.State;

            if (this.Mode == mode)
            {
                state.SetGizmoType(LcOpKernelToolGizmoType.eGIZMO_NONE);
            }
            else
            {
                state.SetGizmoType((LcOpKernelToolGizmoType)mode);
                GizmoUtils.ResetActiveGizmo();
                RefreshTransformComponents();
            }

            UpdateSelection();
        }

        /// <summary>
        /// With no selection, m_components becomes null, which turns rotate and scale edits into
        /// no-ops until something is selected.
        /// </summary>
        private void RefreshTransformComponents()
        {
            LcLTransform3f trans = this.GetTransform();
            if (trans != null)
            {
                m_components = VecUtils.FactorComponents(trans, GizmoUtils.GetActiveGizmoCentre());
            }
            else
            {
                m_components = null;
            }
        }

        /// <summary>
        /// Reads the gizmo type on every use rather than caching it, so the mode stays correct when
        /// the gizmo is changed elsewhere.
        /// </summary>
        private EditMode Mode { get { return (EditMode)Application.MainDocument.State.GetGizmoType(); } }

        /// <summary>
        /// The bar refresh waits for idle, but when a manipulation gizmo is active, the gizmo and
        /// m_components are reset at once. A bar edit made before the next idle then acts on the
        /// new selection, not the old one.
        /// </summary>
        void OnSelectionChanged(object sender, EventArgs args)
        {
            m_needs_update = true;

            if (!IsObjManipMode(Application.MainDocument.State.GetGizmoType()))
                return;

            GizmoUtils.ResetActiveGizmo();
            RefreshTransformComponents();
        }

        /// <summary>
        /// Notifications that arrive while this class is applying its own edit are ignored.
        /// Otherwise the components would be factored again and the bar rewritten from the scene in
        /// the middle of the user's change.
        /// </summary>
        private void UpdateChangedTransform()
        {
            if (!m_our_update)
            {
                this.RefreshTransformComponents();
                m_needs_update = true;
            }
        }

        private void UpdateSelection()
        {
            LcLTransform3f trans = LcRmObjectManipulation.GetCurrentTransform();
            UpdateSelectionTrans(trans);
        }

        /// <summary>
        /// A null transform means nothing is selected. m_has_selection tracks only that, while
        /// m_objbar_enable also needs a translate, rotate or scale mode. For example, with a
        /// selection but no gizmo, colour and transparency are enabled but the XYZ fields are not.
        /// When the bar is not enabled, both vectors are zeroed.
        /// </summary>
        private void UpdateSelectionTrans(LcLTransform3f trans)
        {
            bool selection = trans != null ? true : false;
            m_has_selection = selection;
            if (selection)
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
                        selection = false;
                        break;
                }
            }

            m_objbar_enable = selection;
            if (!selection)
            {
                m_bar_vec = new Vector3D(0.0, 0.0, 0.0);
                m_centre_bar_vec = new Vector3D(0.0, 0.0, 0.0);
            }
            this.UpdateCentre();
        }

        /// <summary>
        /// The centre fields show the gizmo centre only while the bar is enabled in a manipulation
        /// mode, and otherwise read as a new default vector. The epsilon comparison stops
        /// differences below the user's displayed precision from replacing the vector.
        /// </summary>
        private void UpdateCentre()
        {
            Vector3D gcentre = GizmoUtils.GetActiveGizmoCentre();
            LcOwDocument state = Application.MainDocument.State;

            if (gcentre != null
                && m_objbar_enable
                && IsObjManipMode(state.GetGizmoType()))
            {
                if (!VecUtils.Equals(m_centre_bar_vec, gcentre, FloatUtils.UserDecimalPlacesEpsilon))
                {
                    m_centre_bar_vec = gcentre;
                }
            }
            else
            {
                m_centre_bar_vec = new Vector3D();
            }

            // Composing and then factoring again keeps the same overall transform but expresses it
            // around the current gizmo centre, so later rotate and scale edits pivot there.
            if (gcentre != null && m_components != null)
            {
                // Re-factor around new centre
                LcLTransform3f trans = VecUtils.ComposeTransform(m_components);
                m_components = VecUtils.FactorComponents(trans, gcentre);
            }
        }

        /// <summary>
        /// The bar holds the absolute position, so the current translation is subtracted to get the
        /// step to apply. For example, a current translation of (1,2,3) and an X entry of 5 give a
        /// bar of (5,2,3) and a step of (4,0,0).
        /// </summary>
        private void TranslateBarChanged()
        {
            LcOaUnitProps.GetLinearUnitPref();
            Vector3D newVal = new Vector3D(m_bar_vec[0], m_bar_vec[1], m_bar_vec[2]);

            LcLTransform3f trans = LcRmObjectManipulation.GetCurrentTransform();
            if (trans == null)
            {
                return;
            }

            Vector3D translation = trans.GetTranslation();
            newVal = newVal - translation;

            // trans is reused to hold the translation step that ApplyTransform receives.
            trans.MakeTranslation(newVal);

            // The flag brackets only the apply call, so transform notifications raised during it
            // are ignored by UpdateChangedTransform.
            m_our_update = true;
            LcRmObjectManipulation.ApplyTransform(trans);
            m_our_update = false;
        }

        private void UpdateTranslate(LcLTransform3f trans)
        {
            Vector3D vec = trans.GetTranslation();

            m_bar_vec = vec;
        }

        /// <summary>
        /// Only the rotation part of the stored components is replaced, so the factored scale and
        /// centre stay as they were.
        /// </summary>
        private void RotateBarChanged()
        {
            if (m_components != null)
            {
                Vector3D baseVec = m_bar_vec;
                Rotation3D rot = VecUtils.RotationFromXYZ(baseVec);
                m_components.SetRotation(rot);
                this.ApplyComponentTransform();
            }
        }

        /// <summary>
        /// The rotation is factored out of the full transform and shown as X, Y and Z Euler angles,
        /// the same form that RotateBarChanged reads back.
        /// </summary>
        private void UpdateRotate(LcLTransform3f trans)
        {
            // Get from scene
            Rotation3D rot = VecUtils.FactorRotation(trans);
            // convert to euler
            EulerAngleResult eulers = rot.ToEulerAngles();
            Vector3D baseVec = new Vector3D(eulers.X, eulers.Y, eulers.Z);
            m_bar_vec = baseVec;
        }

        private void ScaleBarChanged()
        {
            if (m_components != null)
            {
                Vector3D baseVec = m_bar_vec;
                // A zero scale on any axis is not applied
                if (baseVec[0] != 0.0 && baseVec[1] != 0.0 && baseVec[2] != 0.0)
                {
                    this.ApplyScale(baseVec);
                }
            }
        }

        /// <summary>
        /// Only the scale part is kept; the rotation factored out with it is discarded.
        /// </summary>
        private void UpdateScale(LcLTransform3f trans)
        {
            Rotation3D rotIgnored;
            Vector3D scaleResult = VecUtils.FactorScale(trans, out rotIgnored);
            m_bar_vec = scaleResult;
        }

        /// <summary>
        /// Only the scale of the stored components is replaced before the delta is applied.
        /// </summary>
        private void ApplyScale(Vector3D scale)
        {
            Vector3D baseVec = scale;
            this.m_components.SetScale(baseVec);
            this.ApplyComponentTransform();
        }

        /// <summary>
        /// Places trans between a translation by minus centre and a translation by plus centre, so
        /// the transform acts about centre rather than the origin.
        /// </summary>
        public static LcLTransform3f MakeTransAroundCentre(LcLTransform3f trans, Vector3D centre)
        {
            LcLTransform3f transV = new LcLTransform3f();
            transV.MakeTranslation(centre);
            LcLTransform3f invTrans = transV.Inverse();

            LcLTransform3f newTrans = new LcLTransform3f();
            newTrans.SetValue(invTrans);
            newTrans.MultRight(trans);
            newTrans.MultRight(transV);

            return newTrans;
        }

        /// <summary>
        /// m_components must not be null here; both callers check that first.
        /// </summary>
        private void ApplyComponentTransform()
        {
            LcLTransform3f trans = CalcComponentDelta(m_components, this.GetTransform());
            this.m_our_update = true;
            LcRmObjectManipulation.ApplyTransform(trans);
            this.m_our_update = false;
        }

        private LcLTransform3f GetTransform()
        {
            LcLTransform3f trans = LcRmObjectManipulation.GetCurrentTransform();
            return trans;
        }

        /// <summary>
        /// A null transform is ignored; a non-null one triggers a refresh from the scene's current
        /// transform, not from the argument passed in.
        /// </summary>
        public void Update(LcLTransform3f transform)
        {
            // If a transform is passed, this path was taken in the object toolbar handler - need to update
            if (transform != null)
            {
                this.UpdateSelection();
            }
        }

        /// <summary>
        /// Only these three gizmo types count as manipulation modes; any other type disables the
        /// XYZ fields.
        /// </summary>
        private static bool IsObjManipMode(LcOpKernelToolGizmoType gizmo)
        {
            return gizmo == LcOpKernelToolGizmoType.eGIZMO_TRANSLATE
                || gizmo == LcOpKernelToolGizmoType.eGIZMO_ROTATE
                || gizmo == LcOpKernelToolGizmoType.eGIZMO_SCALE;
        }

        private VecEntryControl MakeVecBarFromLayout(string prefix)
        {
            LogNumericBox[] numericBoxes = new LogNumericBox[3];
            return VecEntryControl.CreateFromExisting(numericBoxes, null, null);
        }

        /// <summary>
        /// Exists only between window load and close; its presence is what stops SetUpBar from
        /// running twice.
        /// </summary>
        private StateWatcher m_trans_watcher;
        private bool m_has_selection = false;
        /// <summary>
        /// The selection's transform broken into parts around the gizmo centre. Rotate and scale
        /// edits change one part and rebuild the whole transform from them.
        /// </summary>
        private LcLComponentAffine3f m_components;
        /// <summary>
        /// Set by events and cleared by the idle handler after it refreshes the bar.
        /// </summary>
        private bool m_needs_update = false;
        private bool m_objbar_enable;
        private bool m_our_update = false;
        private bool m_snap_rotate = false;
        /// <summary>
        /// Shared by all three modes: translation, Euler angles or scale factors, depending on Mode
        /// when it was last filled.
        /// </summary>
        private Vector3D m_bar_vec = new Vector3D();
        private Vector3D m_centre_bar_vec = new Vector3D();
        private OMBarGizmoHandler m_handler;
        private bool m_transparency_changing = false;
        private bool m_transparency_viewer_is_interactive = false;

        /// <summary>
        /// The values are cast to and from the kernel's gizmo type, so each one must match that
        /// type's number; Mode reads eNONE only when the gizmo type's value is -1.
        /// </summary>
        public enum EditMode
        {
            eTRANSLATE = 0,
            eROTATE = 1,
            eSCALE = 2,
            eNONE = -1,
        };
    }
}
