/*
 * Maps measure-related toggle commands to actions on the main document. Each OnExecute handler
 * performs an action, and each CanExecute handler sets the command's Enabled and On flags. Panel
 * commands flip the Enabled flag of singleton holders, but only when MainWindow.CanHostWpf is
 * true; otherwise their CanExecute disables them. Tool commands go through PickTool and CheckTool,
 * which set or compare the document's active tool. Axis-lock commands go through two shared
 * implementations that read and set the measure tool's lock mode. The class holds no fields, so
 * document-related handlers read Application.MainDocument.State afresh on every call.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Tool = PelvoTor.clr.LcOpKernelTool.Tool;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
  public class MeasureCommands : NWCommandHandler
  {
    /// <summary>
    /// Toggles the measure panel. When WPF cannot be hosted the call does nothing, and CanExecute
    /// keeps the command disabled in that case.
    /// </summary>
    public void RoamerGUI_MEASURE_PANEL_OnExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_MEASURE_PANEL_OnExecuteWpf(command);
    }

    /// <summary>
    /// With NoInlining, this body is JIT-compiled as its own method only when it is called, so the
    /// holder type it references is reached only after CanHostWpf has been checked true.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_MEASURE_PANEL_OnExecuteWpf(ToggleCommand command)
    {
      bool enabled = MeasurePanelHolder.Instance.Enabled;
      MeasurePanelHolder.Instance.Enabled = !enabled;
    }

    /// <summary>
    /// The else branch disables the command outright when WPF cannot be hosted, rather than leaving
    /// Enabled at whatever value it had before.
    /// </summary>
    public void RoamerGUI_MEASURE_PANEL_CanExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_MEASURE_PANEL_CanExecuteWpf(command);
      else
        command.Enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_MEASURE_PANEL_CanExecuteWpf(ToggleCommand command)
    {
      command.Enabled = true;
      // On mirrors the holder's flag, so the toggle shows as pressed exactly when the panel is
      // enabled, including right after OnExecuteWpf flips it.
      command.On = MeasurePanelHolder.Instance.Enabled;
    }

    /// <summary>
    /// Follows the same guarded pattern as the measure panel pair above, but acts on
    /// MeasurePanelItemsHolder instead.
    /// </summary>
    public void RoamerGUI_SAVEDMEASURES_PANEL_OnExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_SAVEDMEASURES_PANEL_OnExecuteWpf(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_SAVEDMEASURES_PANEL_OnExecuteWpf(ToggleCommand command)
    {
      bool enabled = MeasurePanelItemsHolder.Instance.Enabled;
      MeasurePanelItemsHolder.Instance.Enabled = !enabled;
    }

    public void RoamerGUI_SAVEDMEASURES_PANEL_CanExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_SAVEDMEASURES_PANEL_CanExecuteWpf(command);
      else
        command.Enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_SAVEDMEASURES_PANEL_CanExecuteWpf(ToggleCommand command)
    {
      command.Enabled = true;
      command.On = MeasurePanelItemsHolder.Instance.Enabled;
    }

    /// <summary>
    /// Opens the options editor on the "interface.measure" page. The command argument is ignored,
    /// and CanExecute keeps this command enabled unconditionally.
    /// </summary>
    public void RoamerGUI_MODE_DIMENSION_OnExecute(ToggleCommand command)
    {
      RoamerOptionsEditor.Launch("interface.measure", RoamerOptionsEditor.OptionsMode.eNORMAL);
    }

    public void RoamerGUI_MODE_DIMENSION_CanExecute(ToggleCommand command)
    {
      command.Enabled = true;
    }

    /// <summary>
    /// Sets the document's active tool, and does nothing when there is no document state. Setting
    /// On here gives immediate feedback, and CheckTool recomputes it on the next CanExecute pass.
    /// </summary>
    private void PickTool(ToggleCommand command, Tool t)
    {
      LcOwDocument state = Application.MainDocument.State;
      if (state != null)
      {
        state.SetTool(t);
        command.On = true;
      }
    }

    /// <summary>
    /// Enables tool commands only for a non-empty document. It marks as On the command whose tool
    /// equals the document's current tool, so at most one of these tool commands shows as On at a
    /// time.
    /// </summary>
    private void CheckTool(ToggleCommand command, Tool t)
    {
      LcOwDocument state = Application.MainDocument.State;
      if (state != null && !state.IsEmpty())
      {
        command.Enabled = true;
        command.On = state.GetTool() == t;
      }
      else
      {
        // Both flags are cleared so that a stale On does not remain after the document becomes
        // empty or absent.
        command.Enabled = false;
        command.On = false;
      }
    }

    /// <summary>
    /// Each pair below binds one tool value to PickTool and CheckTool, so adding a tool means
    /// adding another pair in the same form.
    /// </summary>
    public void RoamerGUI_OM_MEASURE_PT_TO_PT_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_POINT_TO_POINT);
    }

    public void RoamerGUI_OM_MEASURE_PT_TO_PT_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_POINT_TO_POINT);
    }

    public void RoamerGUI_OM_MEASURE_PT_TO_MANY_PT_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_POINT_TO_MANY_POINTS);
    }

    public void RoamerGUI_OM_MEASURE_PT_TO_MANY_PT_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_POINT_TO_MANY_POINTS);
    }

    public void RoamerGUI_OM_MEASURE_PT_STRING_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_POINT_STRING);
    }

    public void RoamerGUI_OM_MEASURE_PT_STRING_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_POINT_STRING);
    }

    public void RoamerGUI_OM_MEASURE_ACCUM_PT_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_ACCUMULATIVE_POINTS);
    }

    public void RoamerGUI_OM_MEASURE_ACCUM_PT_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_ACCUMULATIVE_POINTS);
    }

    public void RoamerGUI_OM_MEASURE_ANGLE_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_ANGLE);
    }

    public void RoamerGUI_OM_MEASURE_ANGLE_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_ANGLE);
    }

    public void RoamerGUI_OM_MEASURE_AREA_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_AREA);
    }

    public void RoamerGUI_OM_MEASURE_AREA_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_AREA);
    }

    public void RoamerGUI_OM_MEASURE_SINGLE_OnExecute(ToggleCommand command)
    {
      PickTool(command, Tool.eTOOL_MEASURE_SINGLE_POINT);
    }

    public void RoamerGUI_OM_MEASURE_SINGLE_CanExecute(ToggleCommand command)
    {
      CheckTool(command, Tool.eTOOL_MEASURE_SINGLE_POINT);
    }

    /// <summary>
    /// Availability and the measurement itself are both decided inside LcRmMeasureTools, using the
    /// current document state.
    /// </summary>
    public void RoamerGUI_MEASURE_SHORTESTDIST_OnExecute(ToggleCommand command)
    {
      LcRmMeasureTools.MeasureShortestDistance(Application.MainDocument.State);
    }

    public void RoamerGUI_MEASURE_SHORTESTDIST_CanExecute(ToggleCommand command)
    {
      command.Enabled = LcRmMeasureTools.CanMeasureShortestDistance(Application.MainDocument.State);
    }

    /// <summary>
    /// The current saved viewpoint is captured first, so that a change caused by MeasureToRedline
    /// can be detected afterwards by reference comparison.
    /// </summary>
    public void RoamerGUI_OM_MEASURE_TOREDLINE_OnExecute(ToggleCommand command)
    {
      SavedItem currentSavedViewpoint = Application.MainDocument.SavedViewpoints.CurrentSavedViewpoint;
      LcRmMeasureTools.MeasureToRedline(Application.MainDocument.State);
      // The rename command runs only when a different saved viewpoint has become current. If the
      // command is not found or is not an IExecuteCommand, the null-conditional call skips it.
      if (Application.MainDocument.SavedViewpoints.CurrentSavedViewpoint != currentSavedViewpoint)
      {
        IExecuteCommand executeCommand = CommandManager.FindCommand("SavedViewpoints.RenameCurrent") as IExecuteCommand;
        executeCommand?.Execute(null, LcUCIPExecutionContext.eTOUCHPAD);
      }
    }

    public void RoamerGUI_OM_MEASURE_TOREDLINE_CanExecute(ToggleCommand command)
    {
      command.Enabled = LcRmMeasureTools.CanMeasureToRedline(Application.MainDocument.State);
    }

    public void RoamerGUI_OM_MEASURE_TRANSFORM_OnExecute(ToggleCommand command)
    {
      LcRmMeasureTools.Transform(Application.MainDocument.State);
    }

    public void RoamerGUI_OM_MEASURE_TRANSFORM_CanExecute(ToggleCommand command)
    {
      command.Enabled = LcRmMeasureTools.CanDoTransform(Application.MainDocument.State);
    }

    /// <summary>
    /// Resets the measure tool, and does nothing when there is no document state or no measure
    /// tool. Its CanExecute checks only for a non-empty document, so the command can be enabled
    /// even when no measure tool exists.
    /// </summary>
    public void RoamerGUI_OM_MEASURE_NAV_OnExecute(ToggleCommand command)
    {
      LcOwDocument state = Application.MainDocument.State;
      if (state != null)
      {
        LcOpMeasureTool measureTool = state.GetMeasureTool();
        if (measureTool != null)
        {
          measureTool.Reset();
        }
      }
    }

    public void RoamerGUI_OM_MEASURE_NAV_CanExecute(ToggleCommand command)
    {
      LcOwDocument state = Application.MainDocument.State;
      command.Enabled = state != null && !state.IsEmpty();
    }

    /// <summary>
    /// Each lock command passes one mode. The Z, perpendicular and parallel commands also pass
    /// checkmodel, so they are enabled only on a model sheet.
    /// </summary>
    public void RoamerGUI_OM_MEASURE_LOCK_NONE_CanExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eNULL);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_NONE_OnExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eNULL);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_X_CanExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eXAXIS);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_X_OnExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eXAXIS);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_Y_CanExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eYAXIS);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_Y_OnExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eYAXIS);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_Z_CanExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eZAXIS, true);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_Z_OnExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eZAXIS);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_PERPENDICULAR_CanExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(cmd, LcOpMeasureToolMeasureAlong.ePERPENDICULAR, true);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_PERPENDICULAR_OnExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(cmd, LcOpMeasureToolMeasureAlong.ePERPENDICULAR);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_PARALLEL_CanExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eSURFACE, true);
    }

    public void RoamerGUI_OM_MEASURE_LOCK_PARALLEL_OnExecute(ToggleCommand cmd)
    {
      RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(cmd, LcOpMeasureToolMeasureAlong.eSURFACE);
    }

    /// <summary>
    /// Enabled requires an active measure tool that is not the single-point tool, plus a model
    /// sheet when checkmodel is true. On is set only when the command is enabled and the tool's
    /// lock mode equals mode. For example, with the point-to-point tool active on a model sheet and
    /// the lock mode at eXAXIS, the X command is enabled and on, while the Y command is enabled and
    /// off. When state or the measure tool is null, both flags keep their previous values.
    /// </summary>
    private void RoamerGUI_OM_MEASURE_LOCK_CanExecuteImp(ToggleCommand cmd, LcOpMeasureToolMeasureAlong mode, bool checkmodel = false)
    {
      LcOwDocument state = Application.MainDocument.State;
      if (state != null)
      {
        LcOpMeasureTool measureTool = state.GetMeasureTool();
        if (measureTool != null)
        {
          bool enabled = measureTool.IsActive() && state.GetTool() != Tool.eTOOL_MEASURE_SINGLE_POINT;
          if (checkmodel)
          {
            enabled = enabled && Application.MainDocument.ActiveSheetType == SheetType.eModel;
          }
          cmd.Enabled = enabled;
          cmd.On = enabled && measureTool.GetLockMode() == mode;
        }
      }
    }

    /// <summary>
    /// Makes the lock modes act as a radio group with an off state. Executing a command that is
    /// already On clears the lock to eNULL; otherwise the chosen mode replaces whatever mode was
    /// set. The handler reads cmd.On without updating it first, so it relies on the value set by
    /// the last CanExecute.
    /// </summary>
    private void RoamerGUI_OM_MEASURE_LOCK_OnExecuteImp(ToggleCommand cmd, LcOpMeasureToolMeasureAlong mode)
    {
      LcOwDocument state = Application.MainDocument.State;
      if (state != null)
      {
        LcOpMeasureTool measureTool = state.GetMeasureTool();
        if (measureTool != null)
        {
          if (cmd.On)
          {
            measureTool.SetLockMode(LcOpMeasureToolMeasureAlong.eNULL);
          }
          else
          {
            measureTool.SetLockMode(mode);
          }
          // After the mode changes, focus is handed back to the viewer. The as-cast gives null
          // when the viewer is not an LcOwViewer, and the focus call is then skipped.
          LcOwViewer viewer = ((object)state.GetViewer()) as LcOwViewer;
          if (viewer != null)
          {
            viewer.DoMySetFocus();
          }
        }
      }
    }
  }
}
