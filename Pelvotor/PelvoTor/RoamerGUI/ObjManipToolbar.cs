/*
 * Drives a toolbar for moving, rotating and scaling the selected objects and for setting their
 * colour and transparency. Three mode buttons set the roamer gizmo type, and two vector bars show
 * and edit the selection's translation, XYZ Euler rotation or scale, and the tool centre. Two
 * state watchers, one for selection and one for transforms, only mark the toolbar dirty or refresh
 * the cached components; the bars themselves are refilled later in the Application.Idle handler.
 * Bar edits are sent back as delta transforms through Bridge.ApplyTransform, and
 * m_our_textbox_update makes the transform notification caused by a rotate or scale edit skip
 * re-factoring. SetUpBar runs on every command layout load: it creates the watchers only the first
 * time, but it resolves the bars each time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using PelvoTor.Gui.Forms.PropertyControls;
using PelvoTor.Gui.Forms;

using PelvoTor;
using PelvoTor.Gui;
using PelvoTor.Gui.Docking;


using PelvoTor.Gui.Dialog;

using PelvoTor.Gui.Command;
using PelvoTor.Gui.Interface;

using PelvoTor.Gui.ToolkitWrappers;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Logic.Controls;
using PelvoTor.Gui.Events;
using PelvoTor.CommonGUI;
using PelvoTor.RoamerGUI;
using PelvoTor.OdViewDll;
using PelvoTor.ControlsDll.Trees;
using PelvoTor.clr;

using NWControlsDll = PelvoTor.ControlsDll;

namespace PelvoTor.RoamerGUI
{
	public partial class ObjManipToolbar : NWCommandHandler, IObjManipUpdate
    {
        /// <summary>
        /// The bars are looked up from layout controls, so setup has to wait until the command
        /// layout exists; this handler fires on every layout load, which is why SetUpBar must be
        /// safe to call more than once.
        /// </summary>
        public ObjManipToolbar()
        {
            // Set up the object manipulator toolbar once the command layout is loaded.
            NWForm.ApplicationMainWnd.CommandManager.CommandLayoutLoaded += delegate(object sender, EventArgs args)
            {
                SetUpBar();
            };
        }

        #region Tool buttons

        /// <summary>
        /// All three OnCmd handlers go through Toolbar_SwitchMode, so pressing the button of the
        /// mode that is already active turns the gizmo off instead of leaving it on.
        /// </summary>
        public void RoamerGUI_ObjTranslate_OnCmd(ICommand command)
        {
            Toolbar_SwitchMode(EditMode.eTRANSLATE);
        }

        /// <summary>
        /// The button shows as pressed only while the live gizmo type equals this mode.
        /// </summary>
        public void RoamerGUI_ObjTranslate_OnCmdUI(ICommand command)
        {
            command.On = (Mode == EditMode.eTRANSLATE);
        }

        public void RoamerGUI_ObjRotate_OnCmd(ICommand command)
        {
            Toolbar_SwitchMode(EditMode.eROTATE);
        }

        public void RoamerGUI_ObjRotate_OnCmdUI(ICommand command)
        {
            command.On = (Mode == EditMode.eROTATE);
        }

        public void RoamerGUI_ObjScale_OnCmd(ICommand command)
        {
            Toolbar_SwitchMode(EditMode.eSCALE);
        }

        public void RoamerGUI_ObjScale_OnCmdUI(ICommand command)
        {
            command.On = (Mode == EditMode.eSCALE);
        }

        #endregion

        /// <summary>
        /// Values are cast directly to LcOpKernelTool.GizmoType in Toolbar_SwitchMode and cast back
        /// in Mode, so each must keep the same integer as its kernel counterpart.
        /// </summary>
        public enum EditMode : int
        {
            eTRANSLATE = 0,             // ObjManipKernelGizmoType::TRANSLATE
            eROTATE = 1,                // ObjManipKernelGizmoType::ROTATE
            eSCALE = 2,                 // ObjManipKernelGizmoType::SCALE
            eNONE = -1                   // ObjManipKernelGizmoType::DONE
        }

        #region Color and Transparency

        /// <summary>
        /// Converts between the 0 to 100 slider and the 0 to 1 transparency stored by Bridge; for
        /// example, a slider value of 40 becomes 0.4, and 0.25 is shown as 25.
        /// </summary>
        const float TRANSP_SCALE = 100f;

        private void SetUpBar()
        {
            // The null check limits watcher creation, Idle and exit hookups, and handler
            // registration to the first layout load; later loads only rebuild the bars below.
            if (m_selection_watcher == null)
            {
                m_selection_watcher = new StateWatcher();
                m_selection_watcher.BeginWatch(StateWatcher.GlobalState, default(LcOpPluginEnum.Part));
                m_selection_watcher.AddWatch(LcOpSelectionElement.GetClass());
                // Selection changes are handled by UpdateTool, which sets m_needs_update so that
                // the bar refresh happens on the next idle.
                m_selection_watcher.OnNotify += delegate(LcOpElementClass elementClass, LcOpPluginEnum.Part part, LcOpState.Access access, StateWatcher watcher)
                {
                    UpdateTool();
                };

                m_trans_watcher = new StateWatcher();
                m_trans_watcher.BeginWatch(StateWatcher.GlobalState, default(LcOpPluginEnum.Part));
                m_trans_watcher.AddWatch(LcOpShadFragTransformElement.GetClass());
                // Transform changes go to UpdateChangedTransform, which can skip one notification
                // caused by this toolbar's own edit.
                m_trans_watcher.OnNotify += delegate(LcOpElementClass elementClass, LcOpPluginEnum.Part part, LcOpState.Access access, StateWatcher watcher)
                {
                    UpdateChangedTransform();
                };

                // On this first pass m_bar and m_centre_bar are still null, so only
                // m_has_selection, the centre handling and the colour section of UpdateSelection
                // take effect.
                UpdateSelection();  // initialize the toolbar

                // Registers this object as the IObjManipUpdate receiver, so tool events arrive in
                // Update below.
                ObjManipUpdate.Handler = this;
                Application.Idle += ObjBar_Idle;
                Application.ApplicationExit += delegate(object exitSender, EventArgs exitArgs)
                {
                    // Reuses the close handler on exit, passing a fresh CancelEventArgs because
                    // there is no form event to forward.
                    ActiveForm_Closing(exitSender, new System.ComponentModel.CancelEventArgs());
                };
            }

            // Either bar may be null if the layout lacks the controls, and every later use checks
            // for that.
            m_bar = MakeVecBarFromLayout(LAYOUT_TOOLS);
            if (m_bar != null)
            {
                m_bar.ControlChanged += new EventHandler(m_bar_ControlChanged);
                m_bar.SetCaptions(VecEntryControl.XYZLabels);
            }

            m_centre_bar = MakeVecBarFromLayout(LAYOUT_CENTER);
            if (m_centre_bar != null)
            {
                m_centre_bar.ControlChanged += new EventHandler(m_bar_CenterChanged);
                m_centre_bar.SetCaptions(VecEntryControl.cXYZLabels);
            }
        }

        /// <summary>
        /// Both watchers are released here and set to null. This runs once, when the application
        /// exits, so a cancelled close leaves the watchers in place.
        /// </summary>
        void ActiveForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // unwatch selection
            m_selection_watcher.Dispose();
            m_selection_watcher = null;
            m_trans_watcher.Dispose();
            m_trans_watcher = null;
        }

        /// <summary>
        /// A refresh requested by the watchers runs at most once per flag set; units, enabled state
        /// and the centre are reapplied on every idle, so the centre bar follows moves made with
        /// the gizmo.
        /// </summary>
        void ObjBar_Idle(object sender, EventArgs e)
        {
            if (m_needs_update)
            {
                UpdateSelection();
                m_needs_update = false;
            }

            if (m_bar != null)
            {
                m_bar.UpdateUnits();
                m_bar.Enabled = m_objbar_enable;
            }
            if (m_centre_bar != null)
            {
                m_centre_bar.UpdateUnits();
                m_centre_bar.Enabled = m_objbar_enable;
            }
            UpdateCentre(m_has_selection);
        }

        void m_color_SelectedColorChanged(object sender, ColorChangeArgs e)
        {
            // m_changing is true while UpdateSelectionTrans sets the colour itself, which keeps
            // that programmatic change from being written back to Bridge.
            if (!m_changing)
            {
                Color selected_color = m_color.SelectedColor;
                Bridge.CurrentDiffuse = VecUtils.FromColor(selected_color);
            }
        }

        void m_transp_ValueChanged(double newValue)
        {
            if (!m_changing)
            {
                // For example, a slider value of 40 stores a transparency of 0.4.
                Bridge.CurrentTransparency = newValue / TRANSP_SCALE;
            }
        }

        StateWatcher m_selection_watcher = null;
        StateWatcher m_trans_watcher = null;

        LogColorButton m_color = null;
        LogSlider m_transp = null;

        /// <summary>
        /// True whenever a current transform exists, whatever the mode; it enables the colour and
        /// transparency commands even while the gizmo is off.
        /// </summary>
        bool m_has_selection = false;

        void Toolbar_SwitchMode(EditMode mode)
        {
            // Selecting the active mode again sets DONE, and Mode then reads that value on the
            // next query.
            if (Mode == mode)
            {
                Bridge.GetRoamerState().SetGizmoType(LcOpKernelTool.GizmoType.DONE);
            }
            else
            {
                // The tool centre is recomputed before the components, because
                // RefreshTransformComponents factors the transform about that centre.
                Bridge.GetRoamerState().SetGizmoType((LcOpKernelTool.GizmoType)mode);
                ObjManipUpdate.UpdateToolCentre();
                RefreshTransformComponents();
            }

            UpdateSelection();
        }

        /// <summary>
        /// m_components holds the selection's transform factored about the tool centre; it is null
        /// when no transform is available.
        /// </summary>
        void RefreshTransformComponents()
        {
            LcLTransform3f trans = GetTransform();
            if (trans != null)
            {
                m_components = VecUtils.FactorComponents(trans, ObjManipUpdate.GetToolCentre());
            }
            else
            {
                m_components = null;
            }
        }

        /// <summary>
        /// Read live from the roamer state on each access, so it reflects gizmo changes made
        /// outside this toolbar.
        /// </summary>
        EditMode Mode
        {
            get
            {
                return (EditMode)(Bridge.GetRoamerState().GetGizmoType());
            }
        }

        /// <summary>
        /// Cached decomposition that rotate and scale edits change one part of before it is
        /// recomposed into a delta.
        /// </summary>
        LcLComponentAffine3f m_components = null;

        bool m_changing = false;
        /// <summary>
        /// Set by the watchers and cleared in ObjBar_Idle once UpdateSelection has run.
        /// </summary>
        bool m_needs_update = false;
        bool m_objbar_enable = false;
        /// <summary>
        /// Set just before this toolbar applies a component edit, so the transform notification
        /// that follows leaves m_components as the user entered them.
        /// </summary>
        bool m_our_textbox_update = false;

        void UpdateTool()
        {
            // The flag is set before the mode check, so enabled state and colour refresh even when
            // no manipulation gizmo is active.
            m_needs_update = true;

            if (!IsObjManipMode(Bridge.GetRoamerState().GetGizmoType()))
            {
                return;
            }

            ObjManipUpdate.UpdateToolCentre();
            RefreshTransformComponents();
            // A selection change clears any pending skip so the next real transform change is not
            // ignored.
            m_our_textbox_update = false;
        }

        void UpdateChangedTransform()
        {
            // The skipped notification also leaves m_needs_update unset, so the bar keeps the
            // values the user typed instead of values re-factored from the new matrix.
            if (m_our_textbox_update)
            {
                m_our_textbox_update = false;
                return;
            }

            RefreshTransformComponents();
            m_needs_update = true;
        }

        void UpdateSelection()
        {
            LcLTransform3f trans;
            // A null result means there is no selection, and UpdateSelectionTrans disables and
            // clears the bars.
            Bridge.GetCurrentTransform(out trans);
            UpdateSelectionTrans(trans);
        }

        void UpdateSelectionTrans(LcLTransform3f trans)
        {
            bool enabled = trans != null;
            m_has_selection = enabled;

            if (m_bar != null)
            {
                if (enabled)
                {
                    // With a selection but no manipulation mode, the default branch disables the
                    // bars while m_has_selection stays true.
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
                            enabled = false;
                            break;
                    }
                }
                m_objbar_enable = enabled;
                m_bar.Enabled = enabled;
                m_centre_bar.Enabled = enabled;

                // Clearing and removing units avoids showing stale figures from a previous
                // selection.
                if (!enabled)
                {
                    m_bar.Clear();
                    m_bar.SetNoUnits();
                    if (m_centre_bar != null)
                    {
                        m_centre_bar.Clear();
                    }
                }
            }

            UpdateCentre(enabled);

            if (m_color != null)
            {
                m_color.Enabled = enabled;

                // Colour and transparency update only when a diffuse value exists; the m_changing
                // bracket stops the two change handlers from pushing these values back.
                LcLVec3f diffuse = Bridge.CurrentDiffuse;
                if (diffuse != null)
                {
                    m_changing = true;
                    m_color.SelectedColor = VecUtils.FromColorVec_0to1(diffuse);
                    m_transp.Value = Bridge.CurrentTransparency * TRANSP_SCALE;
                    m_changing = false;
                }
            }
        }

        void m_bar_ControlChanged(object sender, EventArgs e)
        {
            // Edits made while no manipulation mode is active are ignored.
            switch (Mode)
            {
                case EditMode.eTRANSLATE:
                    TranslateBarChanged();
                    break;
                case EditMode.eROTATE:
                    RotateBarChanged();
                    break;
                case EditMode.eSCALE:
                    ScaleBarChanged();
                    break;
                default:
                    return;
            }
        }

        void m_bar_CenterChanged(object sender, EventArgs e)
        {
            // Only the tool centre is set here; UpdateCentre later copies it into m_components, so
            // rotate and scale pivot about it.
            ObjManipUpdate.SetToolCenter(m_centre_bar.Value);
        }

        void UpdateCentre(bool barEnabled)
        {
            // The centre bar is active only with a centre, an enabled object bar and a
            // manipulation mode.
            LcLVec3f centre = ObjManipUpdate.GetToolCentre();

            if (m_centre_bar != null)
            {
				if (centre != null && m_objbar_enable && IsObjManipMode(Bridge.GetRoamerState().GetGizmoType()))
				{
					m_centre_bar.Enabled = true;
					// The bar is overwritten only when it lacks focus and its entry is invalid or
					// differs by more than the user-decimal epsilon, so typing is not interrupted
					// and rounding alone causes no rewrite.
					if (!m_centre_bar.HasFocus() && (!m_centre_bar.HasValidEntry() 
						|| !VecUtils.Equals(m_centre_bar.Value, (LcLBaseVec3f)centre, FloatUtils.UserDecimalPlacesEpsilon)))
					{
						m_centre_bar.Value = centre;
					}
				}
				else
				{
					m_centre_bar.Enabled = false;
					m_centre_bar.Clear();
				}
            }

			// Keeps the centre of the cached components equal to the tool centre after every idle
			// and selection update.
			if(centre != null && m_components != null)
			{
				m_components.SetCenter(centre);
			}
        }
        #endregion

        /// <summary>
        /// The bar shows absolute translation, so the delta is the bar value minus the current
        /// translation; for example, a current position of (1,2,3) and a bar value of (4,2,3) give
        /// the pure translation (3,0,0) passed to ApplyTransform.
        /// </summary>
        void TranslateBarChanged()
        {
            LcOaUnit.Linear units = LcOaUnitProps.GetLinearUnitPref();
            LcLVec3f bar_vec = m_bar.Value;
            LcLTransform3f trans;
            Bridge.GetCurrentTransform(out trans);
            if (trans == null)
            {
                return;
            }

            LcLVec3f t = trans.GetTranslation();
            for (int i = 0; i != 3; ++i)
            {
                double new_val = bar_vec.GetValue(i) - t.GetValue(i);
                bar_vec.Set(i, new_val);
            }
            // MakeTranslation reuses trans, replacing its contents with the delta.
            trans.MakeTranslation(bar_vec);

            LcLTransform3f tool_t = ObjManipUpdate.GetToolTransform();

            Bridge.ApplyTransform(trans);

            // The gizmo's own transform is post-multiplied by the same delta so it moves with the
            // object.
            if (tool_t != null)
            {
                tool_t.MultRight(trans);
                ObjManipUpdate.SetToolTransform(tool_t);
            }
        }

        /// <summary>
        /// Both bars get linear units, and the translation bar shows the absolute translation of
        /// the transform.
        /// </summary>
        void UpdateTranslate(LcLTransform3f trans)
        {
			LcLVec3f old_vec = trans.GetTranslation();
			LcOaUnit.Linear units = LcOaUnitProps.GetLinearUnitPref();
            m_bar.SetUnitsLinear(units);
            if (m_centre_bar != null)
            {
                m_centre_bar.SetUnitsLinear(units);
            }
            m_bar.Value = old_vec;
        }

        void RotateBarChanged()
        {
            // Bar values are taken as XYZ Euler angles, replace only the rotation part of the
            // components, and are then recomposed into a delta.
            LcLVec3f bar_vec = m_bar.Value;

            // convert
            LcLRotation3f new_rotation = VecUtils.RotationFromXYZ(bar_vec);
            m_components.SetRotation(new_rotation);

            ApplyComponentTransform();
        }

        void UpdateRotate(LcLTransform3f trans)
        {
            double x = 0,
                y = 0,
                z = 0;

            // The transform's rotation is factored into XYZ Euler angles and shown in the user's
            // angular units, the same order RotateBarChanged reads back.
            LcLRotation3f rot = VecUtils.FactorRotation(trans);
            rot.FactorEulerXYZ(ref x, ref y, ref z);
            LcOaUnit.Angular units = LcOaUnitProps.GetAngularUnitPref();
            LcLVec3f rot_vec = new LcLVec3f(x, y, z);
            m_bar.SetUnitsAngular(units);
            m_bar.Value = rot_vec;
        }

        void ScaleBarChanged()
        {
            LcLVec3f bar_vec = m_bar.Value;

            // A zero factor would produce a singular transform that CalcComponentDelta would need
            // to invert on the next edit, so such input is ignored.
            if (bar_vec.GetValue(0) == 0.0f
                || bar_vec.GetValue(1) == 0.0f
                || bar_vec.GetValue(2) == 0.0f)
            {
                return;
            }

            ApplyScale(bar_vec);
        }

        void UpdateScale(LcLTransform3f trans)
        {
            LcLRotation3f rotation;
            LcLVec3f scale = VecUtils.FactorScale(trans, out rotation);
            // Scale is a ratio, so units are removed and the unit label is emptied.
            m_bar.SetNoUnits();
            m_bar.Value = scale;
            m_bar.Units = "";
        }

        void ApplyScale(LcLVec3f scale)
        {
            LcLVec3f bar_vec = m_bar.Value;
            // Only the scale part of the components changes; rotation and centre are kept.
            m_components.SetScale(bar_vec);
            ApplyComponentTransform();
        }

        /// <summary>
        /// Starts from the translation by minus centre (the inverse of to_origin), then MultRight
        /// by trans and by the translation by plus centre, so a rotation or scale acts about centre
        /// rather than the origin.
        /// </summary>
        public static LcLTransform3f MakeTransAroundCentre(LcLTransform3f trans, LcLVec3f centre)
        {
            LcLTransform3f to_origin = new LcLTransform3f();
            to_origin.MakeTranslation(centre);
            LcLTransform3f back = to_origin.Inverse();

            LcLTransform3f result = new LcLTransform3f();
            result.SetValue(back);
            result.MultRight(trans);
            result.MultRight(to_origin);
            return result;
        }

        void ApplyComponentTransform()
        {
            LcLTransform3f new_trans = CalcComponentDelta(m_components, GetTransform());

            // The flag is set before applying, because applying raises the transform notification
            // that UpdateChangedTransform must skip.
            m_our_textbox_update = true;
            Bridge.ApplyTransform(new_trans);
        }

        LcLTransform3f GetTransform()
        {
            LcLTransform3f trans = new LcLTransform3f();
            // Whatever Bridge writes to the out parameter is returned, and callers treat null as
            // no selection.
            Bridge.GetCurrentTransform(out trans);
            return trans;
        }

        public static LcLTransform3f CalcComponentDelta(LcLComponentAffine3f components, LcLTransform3f current)
        {
            // Combines the recomposed transform with the inverse of the current one to get the
            // delta that takes current to the recomposed transform.
            LcLTransform3f rebuilt = VecUtils.ComposeTransform(components);
            LcLTransform3f inv = current.Inverse();
            rebuilt.MultLeft(inv);
            return rebuilt;
        }

        #region Object Manipulator

        #region Private Helpers

        /// <summary>
        /// Control names are built from these prefixes plus X, Y, Z, Label with X, Y, Z, and
        /// LabelUnits.
        /// </summary>
        const string LAYOUT_TOOLS = "RoamerGUI_ObjManipTools";
        const string LAYOUT_CENTER = "RoamerGUI_ObjManipCenter";

        VecEntryControl m_bar = null;
        VecEntryControl m_centre_bar = null;

        private VecEntryControl MakeVecBarFromLayout(string prefix)
        {
            // The three entry boxes, the three labels and the unit label are combined into a
            // single VecEntryControl.
            LogNumericBox[] controls = GetCommandHelper<LogNumericBox>.GetControlVecXYZ(prefix);
            LogLabel[] labels = GetCommandHelper<LogLabel>.GetControlVecXYZ(prefix + "Label");
            LogLabel units = GetCommandHelper<LogLabel>.GetControl(prefix + "LabelUnits");
            VecEntryControl bar = VecEntryControl.CreateFromExisting(controls, labels, units);
            return bar;
        }

        static partial class GetCommandHelper<CtrlType>
            where CtrlType : LogControl
        {
            public static CtrlType[] GetControlVecXYZ(string ctrlPrefix)
            {
                // The order X, Y, Z matches the indexes 0, 1 and 2 used by GetValue and Set.
                return new CtrlType[3] { GetControl(ctrlPrefix + "X"),
                                         GetControl(ctrlPrefix + "Y"),
                                         GetControl(ctrlPrefix + "Z")
                                       };
            }
        }

        #endregion

        #region IObjManipToolbar Update

        void IObjManipUpdate.Update(eToolEvent eventtype,
                                           LcLTransform3f transform)
        {
            // The event type is ignored; any event with a transform triggers an immediate refresh
            // instead of waiting for idle.
            if (transform != null)
            {
                UpdateSelection();
            }
        }

        #endregion

        private static string[] s_empty_labels =
            new string[3] { "  ", "  ", "  " };

        private static bool IsObjManipMode(LcOpKernelTool.GizmoType gizmo)
        {
            // DONE and any other gizmo type count as no manipulation mode.
            return gizmo == LcOpKernelTool.GizmoType.TRANSLATE ||
                   gizmo == LcOpKernelTool.GizmoType.ROTATE ||
                   gizmo == LcOpKernelTool.GizmoType.SCALE;
        }

        #endregion

        /// <summary>
        /// Local copy of the snap state; it only flips when the rotate gizmo exists, so it stays in
        /// step with what was sent to the gizmo.
        /// </summary>
        bool m_snap_rotate = false;

        public void RoamerGUI_ObjSnap_OnCmd(ICommand command)
        {
            LcOpGizmo gizmo = ObjManipUpdate.GetGizmo(LcOpKernelTool.GizmoType.ROTATE);
            if (gizmo != null)
            {
                m_snap_rotate = !m_snap_rotate;
                gizmo.EnableSnapping(m_snap_rotate);
            }
        }

        public void RoamerGUI_ObjSnap_OnCmdUI(ICommand command)
        {
            LcOpGizmo gizmo = ObjManipUpdate.GetGizmo(LcOpKernelTool.GizmoType.ROTATE);
            if (gizmo != null)
            {
                // Without a rotate gizmo the button state is left unchanged.
                command.On = m_snap_rotate;
            }
        }

        public void RoamerGUI_ObjColor_OnCmdUI(ICommand command)
        {
            // Colour and transparency depend only on there being a selection, not on the gizmo
            // mode.
            command.Enabled = m_has_selection;
        }

        public void RoamerGUI_ObjTransparency_OnCmd(ICommand command)
        {
			ICommandManager comman_mgr = NWForm.ApplicationMainWnd.CommandManager;
			// Finds the command with this id on the object manipulation toolbar and expands it to
			// show its input control.
			IToolbar roamer_toolbar = comman_mgr.GetToolbar("RoamerGUI_ObjManipToolbar");
			ICommand receive_trans_command = roamer_toolbar.GetCommand(command.Id);
			receive_trans_command.Expand();
        }

        public void RoamerGUI_ObjTransparency_OnCmdUI(ICommand command)
        {
            command.Enabled = m_has_selection;
        }

        public void RoamerGUI_ObjTransparency_Init(ICommand command)
        {
            // The Init handlers keep references to the command's input controls; until they run,
            // m_color and m_transp stay null and the colour section of UpdateSelectionTrans is
            // skipped.
            m_transp = (LogSlider)command.InputControl;
            m_transp.ValueChanged += new DoubleValueChangedArgs.Handler(m_transp_ValueChanged);
            // The slider range matches TRANSP_SCALE, so its full travel covers transparency 0 to
            // 1.
            m_transp.SetRange(0, TRANSP_SCALE, 1, 1);
        }

        public void RoamerGUI_ObjColor_Init(ICommand command)
        {
            m_color = (LogColorButton)command.InputControl;
            // Changes flow through m_color_SelectedColorChanged, which ignores updates made while
            // m_changing is true.
            m_color.SelectedColorChanged += new ColorChangeArgs.Handler(m_color_SelectedColorChanged);
        }
    }
}
