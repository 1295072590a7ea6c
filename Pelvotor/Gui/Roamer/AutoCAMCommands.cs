using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using LcUOption = PelvoTor.clr.LcUOption;
    using Autodesk.Pelvotor.Roamer.Interop;
  /// <summary>
  /// Implementation of AutoCAMCommands
  /// </summary>
  internal class AutoCAMCommands : NWCommandHandler
  {
    /// <summary>
    /// Command handler function for SetFrontDirection_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_SetFrontDirection_OnExecute(ToggleCommand command)
    {
      // This acts on MainDocument, while the enable check reads ActiveDocument.
      Viewpoints.SetFrontDirection(Application.MainDocument);
    }
    /// <summary>
    /// CanExecute handler function for SetFrontDirection_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_SetFrontDirection_CanExecute(ToggleCommand command)
    {
      // This is enabled only when the active document has at least one model. An empty document
      // disables setting the front direction.
      command.Enabled = Application.ActiveDocument.Models.Count > 0;
    }
    /// <summary>
    /// Command handler function for ViewCube_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCube_OnExecute(ToggleCommand command)
    {
      // This reads the stored option and writes back its inverse. The On state in
      // ViewCube_CanExecute then reads the same key.
      LcUOption.SetBoolean("interface.view_cube.show", !LcUOption.GetBoolean("interface.view_cube.show"));
    }

    /// <summary>
    /// CanExecute handler function for ViewCube_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCube_CanExecute(ToggleCommand command)
    {
      command.On = LcUOption.GetBoolean("interface.view_cube.show");
      command.Enabled = Is3DModel();
    }
    private bool IsXYZAxesOn()
    {
      return LcUOption.GetBoolean("interface.display.hud.xyz_triad");
    }
    /// <summary>
    /// Command handler function for XYZAxes_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_XYZAxes_OnExecute(ToggleCommand command)
    {
      // This toggles using the same key that IsXYZAxesOn reads, so the On state stays consistent.
      LcUOption.SetBoolean("interface.display.hud.xyz_triad", !IsXYZAxesOn());
    }

    /// <summary>
    /// CanExecute handler function for XYZAxes_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_XYZAxes_CanExecute(ToggleCommand command)
    {
      command.On = IsXYZAxesOn();
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for PositionReadout_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_PositionReadout_OnExecute(ToggleCommand command)
    {
      // This toggles the position readout option. The key must match the one read in
      // PositionReadout_CanExecute.
      LcUOption.SetBoolean("interface.display.hud.show_position", !LcUOption.GetBoolean("interface.display.hud.show_position"));
    }

    /// <summary>
    /// CanExecute handler function for PositionReadout_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_PositionReadout_CanExecute(ToggleCommand command)
    {
      command.On = LcUOption.GetBoolean("interface.display.hud.show_position");
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for ViewCubeHome_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeHome_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnHome();
    }

    /// <summary>
    /// CanExecute handler function for ViewCubeHome_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeHome_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for ViewCubeLockToSelection_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeLockToSelection_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnLockToSelection();
    }

    /// <summary>
    /// CanExecute handler function for ViewCubeLockToSelection_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeLockToSelection_CanExecute(ToggleCommand command)
    {
      bool isLock = false;
      bool visibility = false;
      // Both values start false. If the call leaves them unwritten, the item shows as disabled and
      // unlocked.
      LcRmAutoCAM.OnLockToSelectionUI(ref visibility, ref isLock);
      command.Enabled = visibility;
      command.On = isLock;
    }

    /// <summary>
    /// Command handler function for ViewCubeSetAsHome_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeSetAsHome_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnSetHomeView();
    }

    /// <summary>
    /// CanExecute handler function for ViewCubeSetAsHome_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeSetAsHome_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for ViewCubeSetAsFront_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeSetAsFront_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnSetFrontView();
    }

    /// <summary>
    /// CanExecute handler function for ViewCubeSetAsFront_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeSetAsFront_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for ViewCubeResetFrontView_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeResetFrontView_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnResetFront();
    }

    /// <summary>
    /// CanExecute handler function for ViewCubeResetFrontView_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeResetFrontView_CanExecute(ToggleCommand command)
    {
      bool visibility = false;
      // Visibility starts false, so the item stays disabled unless LcRmAutoCAM reports that
      // reset-front is available.
      LcRmAutoCAM.OnResetFrontUI(ref visibility);
      command.Enabled = visibility;
    }

    /// <summary>
    /// Command handler function for ViewCubeOptions_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeOptions_OnExecute(ToggleCommand command)
    {
      // Holding Shift opens the advanced options for the view cube section, according to the mode
      // name.
      RoamerOptionsEditor.Launch("interface.view_cube", RoamerOptionsEditor.OptionsMode.eADVANCED_IF_SHIFT);
    }
    /// <summary>
    /// Command handler function for ViewCubeHelp_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_ViewCubeHelp_OnExecute(ToggleCommand command)
    {
      NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "autocam_VIEWCUBE");
    }

    /// <summary>
    /// Command handler function for WheelViewObject_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelViewObject_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolVIEWOBJECT);
    }

    /// <summary>
    /// CanExecute handler function for WheelViewObject_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelViewObject_CanExecute(ToggleCommand command)
    {
      bool value = false;
      // The wheel's On state comes from LcRmAutoCAM, and Enabled comes from the sheet type. Each
      // is read separately on every query.
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolVIEWOBJECT, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelTourBuilding_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelTourBuilding_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolTOURBUILDING);
    }

    /// <summary>
    /// CanExecute handler function for WheelTourBuilding_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelTourBuilding_CanExecute(ToggleCommand command)
    {
      bool value = false;
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolTOURBUILDING, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelFullNavigation_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelFullNavigation_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolFULLNAVIGATION);
    }

    /// <summary>
    /// CanExecute handler function for WheelFullNavigation_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelFullNavigation_CanExecute(ToggleCommand command)
    {
      bool value = false;
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolFULLNAVIGATION, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelMiniViewObject_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelMiniViewObject_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolMINIVIEWOBJECT);
    }

    /// <summary>
    /// CanExecute handler function for WheelMiniViewObject_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelMiniViewObject_CanExecute(ToggleCommand command)
    {
      bool value = false;
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolMINIVIEWOBJECT, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelMiniTourBuilding_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelMiniTourBuilding_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolMINITOURBUILDING);
    }

    /// <summary>
    /// CanExecute handler function for WheelMiniTourBuilding_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelMiniTourBuilding_CanExecute(ToggleCommand command)
    {
      bool value = false;
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolMINITOURBUILDING, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelMiniFullNavigation_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelMiniFullNavigation_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolMINIFULLNAVIGATION);
    }

    /// <summary>
    /// CanExecute handler function for WheelMiniFullNavigation_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelMiniFullNavigation_CanExecute(ToggleCommand command)
    {
      bool value = false;
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolMINIFULLNAVIGATION, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelFull2DNavigation_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelFull2DNavigation_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolFULL2DNAVIGATION);
    }

    /// <summary>
    /// CanExecute handler function for WheelFull2DNavigation_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelFull2DNavigation_CanExecute(ToggleCommand command)
    {
      bool value = false;
      // The 2D wheel is still gated by Is3DModel, just as the 3D wheels are.
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolFULL2DNAVIGATION, ref value);
      command.On = value;
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for WheelFitToWindow_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelFitToWindow_OnExecute(ToggleCommand command)
    {
      // Fit to window runs the generic zoom-extents command rather than an LcRmAutoCAM call.
      Bridge.DoCmd(Bridge.ECmdId.eOM_VIEW_ALL);
    }
    
    /// <summary>
    /// CanExecute handler function for WheelFitToWindow_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelFitToWindow_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for WheelRestoreCenter_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelRestoreCenter_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnRestoreCenter();
    }

    /// <summary>
    /// CanExecute handler function for WheelRestoreCenter_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelRestoreCenter_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for WheelLevelCamera_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelLevelCamera_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnLevelCamera();
    }

    /// <summary>
    /// CanExecute handler function for WheelLevelCamera_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelLevelCamera_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for WheelIncreaseWalk_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelIncreaseWalk_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnIncreaseWalkSpeed();
    }

    /// <summary>
    /// CanExecute handler function for WheelIncreaseWalk_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelIncreaseWalk_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for WheelDecreaseWalk_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelDecreaseWalk_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnDecreaseWalkSpeed();
    }

    /// <summary>
    /// CanExecute handler function for WheelDecreaseWalk_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelDecreaseWalk_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for WheelOptions_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelOptions_OnExecute(ToggleCommand command)
    {
      RoamerOptionsEditor.Launch("interface.steering_wheel", RoamerOptionsEditor.OptionsMode.eADVANCED_IF_SHIFT);
    }
    /// <summary>
    /// Command handler function for WheelHelp_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelHelp_OnExecute(ToggleCommand command)
    {
      NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "autocam_STEERING_WHEEL");
    }
    /// <summary>
    /// Command handler function for WheelClose_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelClose_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheelClose();
    }

    /// <summary>
    /// CanExecute handler function for WheelClose_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_WheelClose_CanExecute(ToggleCommand command)
    {
      bool value = false;
      // The close item is enabled only when LcRmAutoCAM reports a wheel that can be closed. It
      // defaults to disabled.
      LcRmAutoCAM.OnWheelCloseUI(ref value);
      command.Enabled = value;
    }

    /// <summary>
    /// Command handler function for AutoCAM_Pan_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Pan_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnTool(LcRmAutoCAM.ToolPAN);
    }

    /// <summary>
    /// CanExecute handler function for AutoCAM_Pan_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Pan_CanExecute(ToggleCommand command)
    {
      // Pan sets only On, and Enabled is never changed. Pan therefore stays usable on 2D sheets,
      // unlike Orbit or Look.
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolPAN);
    }

    /// <summary>
    /// Command handler function for AutoCAM_Zoom_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnTool(LcRmAutoCAM.ToolZOOM);
    }

    /// <summary>
    /// CanExecute handler function for AutoCAM_Zoom_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolZOOM);
    }

    /// <summary>
    /// Command handler function for AutoCAM_Zoom_Window_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_Window_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnTool(LcRmAutoCAM.ToolZOOMWINDOW);
    }

    /// <summary>
    /// CanExecute handler function for AutoCAM_Zoom_Window_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_Window_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolZOOMWINDOW);
    }

    /// <summary>
    /// Command handler function for AutoCAM_Zoom_All_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_All_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnZoomAll();
    }

    /// <summary>
    /// CanExecute handler function for AutoCAM_Zoom_All_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_All_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for AutoCAM_Zoom_Selected_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_Selected_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnZoomSelected();
    }

    /// <summary>
    /// CanExecute handler function for AutoCAM_Zoom_Selected_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Zoom_Selected_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Sets the navigation mode, through the classic mode command or the tool
    /// </summary>
    private void SetNavigationMode(bool is_classic, Tool tool, string command)
    {
      // Classic mode goes through the named mode command rather than activating the tool directly.
      // The flyout item is chosen first so the navigation bar shows the tool that the command is
      // about to switch on.
      if (is_classic)
      {
        LcRmAutoCAM.ChooseFlyoutItem(tool);
        // The command ID must match a command registered with CommandManager. The result is cast
        // to IToggleCommand so it runs through the same toggle path as a user click.
        IToggleCommand toolCommand = CommandManager.FindCommand(command) as IToggleCommand;
        toolCommand.Execute(null, LcUCIPExecutionContext.UserInterface);
      }
      else
      {
        // Outside classic mode the tool is activated directly, and the mode command is not
        // involved.
        LcRmAutoCAM.OnTool(tool);
      }
    }

    /// <summary>
    /// This is the gate for every 3D-only item in this class. Those items are disabled whenever the
    /// main document's active sheet is anything other than a 3D sheet.
    /// </summary>
    private bool Is3DModel()
    {
      // This reads MainDocument. SetFrontDirection_CanExecute reads ActiveDocument instead, so the
      // two checks can look at different documents.
      return Application.MainDocument.ActiveSheetType == SheetType.eSheetType3D;
    }
    /// <summary>
    /// Command handler function for AutoCAM_Orbit_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Orbit_OnExecute(ToggleCommand command)
    {
      // The classic flag, the current orbit tool and the "RoamerGUI_OM_MODE_ORBIT" command are
      // passed together. SetNavigationMode uses the tool only for the flyout choice in classic
      // mode, and as the activated tool otherwise.
      SetNavigationMode(LcRmAutoCAM.IsClassicOrbit(), LcRmAutoCAM.CurrentOrbitModeTool(), "RoamerGUI_OM_MODE_ORBIT");
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Orbit_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Orbit_CanExecute(ToggleCommand command)
    {
      // On reflects whichever orbit variant is current, not a fixed tool. The button therefore
      // lights up for any orbit mode the user last picked.
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.CurrentOrbitModeTool());
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for AutoCAM_Orbit_Constrained_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Orbit_Constrained_OnExecute(ToggleCommand command)
    {
      // This follows the same pattern as Orbit, but pairs the constrained tool with the turntable
      // mode command.
      SetNavigationMode(LcRmAutoCAM.IsClassicConstrainedOrbit(), LcRmAutoCAM.CurrentConstrainedOrbitModeTool(), "RoamerGUI_OM_MODE_TURNTABLE");
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Orbit_Constrained_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Orbit_Constrained_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.CurrentConstrainedOrbitModeTool());
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for AutoCAM_Orbit_Free_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Orbit_Free_OnExecute(ToggleCommand command)
    {
      // This follows the same pattern as Orbit, but pairs the free-orbit tool with the examine
      // mode command.
      SetNavigationMode(LcRmAutoCAM.IsClassicFreeOrbit(), LcRmAutoCAM.CurrentFreeOrbitModeTool(), "RoamerGUI_OM_MODE_EXAMINE");
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Orbit_Free_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Orbit_Free_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.CurrentFreeOrbitModeTool());      
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for OM_PIVOT_LOCK_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_OM_PIVOT_LOCK_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.TogglePivotLocked();
    }
    
    /// <summary>
    /// CanExecuteHandler function for OM_PIVOT_LOCK_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_OM_PIVOT_LOCK_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.IsPivotLocked();
      // The pivot lock stays enabled regardless of sheet type, unlike the orbit tools it affects.
      command.Enabled = true;
    }

    /// <summary>
    /// Command handler function for AutoCAM_Look_At_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Look_At_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnTool(LcRmAutoCAM.ToolSTREETLEVEL);
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Look_At_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Look_At_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolSTREETLEVEL);
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for AutoCAM_Look_Around_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Look_Around_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnTool(LcRmAutoCAM.ToolLOOKAROUND);
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Look_Around_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Look_Around_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolLOOKAROUND);
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for AutoCAM_Focus_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Focus_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnFocus();
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Focus_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Focus_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for AutoCAM_Walk_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Walk_OnExecute(ToggleCommand command)
    {
      // Walk takes the classic or tool path depending on IsClassicWalk. Fly below always takes the
      // classic path.
      SetNavigationMode(LcRmAutoCAM.IsClassicWalk(), LcRmAutoCAM.CurrentWalkModeTool(), "RoamerGUI_OM_MODE_WALK");
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Walk_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Walk_CanExecute(ToggleCommand command)
    {
      // The current walk-mode tool is asked for again here, so the On state follows whatever tool
      // the walk flyout holds right now.
      Tool autocamTool = LcRmAutoCAM.CurrentWalkModeTool();
      command.On = LcRmAutoCAM.OnToolUI(autocamTool);
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for AutoCAM_Fly_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Fly_OnExecute(ToggleCommand command)
    {
      // Fly always selects the flyout item and then runs the fly mode command. Unlike Walk, it
      // never activates the tool directly.
      LcRmAutoCAM.ChooseFlyoutItem(LcRmAutoCAM.ToolFLY);
      // The command ID must match the registered fly mode command. The cast result is executed
      // straight away.
      IToggleCommand toolCommand = CommandManager.FindCommand("RoamerGUI_OM_MODE_FLY") as IToggleCommand;
      toolCommand.Execute(null, LcUCIPExecutionContext.UserInterface);
    }

    /// <summary>
    /// CanExecuteHandler function for AutoCAM_Fly_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_AutoCAM_Fly_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolFLY);
      command.Enabled = Is3DModel();
    }

    /// <summary>
    /// Command handler function for Customized_ViewCube_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_ViewCube_OnExecute(ToggleCommand command)
    {
      // This flips whether the Cube group is excluded from the navigation bar. The CanExecute
      // handler keeps the item disabled while the view cube is visible.
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Cube);
    }
    
    /// <summary>
    /// CanExecuteHandler function for Customized_ViewCube_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_ViewCube_CanExecute(ToggleCommand command)
    {
      // if view cube can show, the view cube option cannot be modified.
      if (LcRmAutoCAM.IsViewCubeVisible())
      {
        // Lets disable this item and return.
        command.Enabled = false;
        return;
      }

      // Enabled is set back to true explicitly, so the item recovers once the cube becomes hidden
      // again.
      command.Enabled = true;
      // False is the default if the interop call does not write the ref argument.
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Cube, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_SteeringWheel_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_SteeringWheel_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Wheel);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_SteeringWheel_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_SteeringWheel_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Wheel, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_SteeringWheel2D_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_SteeringWheel2D_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Wheel2D);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_SteeringWheel2D_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_SteeringWheel2D_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Wheel2D, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Pan_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Pan_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Pan);
    }
    /// <summary>
    /// CanExecuteHandler function for Customized_Pan_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Pan_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Pan, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Pan2D_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Pan2D_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Pan2D);
    }
    /// <summary>
    /// CanExecuteHandler function for Customized_Pan2D_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Pan2D_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Pan2D, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Zoom_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Zoom_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Zoom);
    }
    /// <summary>
    /// CanExecuteHandler function for Customized_Zoom_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Zoom_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Zoom, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Zoom2D_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Zoom2D_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Zoom2D);
    }
    /// <summary>
    /// CanExecuteHandler function for Customized_Zoom2D_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Zoom2D_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Zoom2D, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Orbit_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Orbit_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Orbit);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_Orbit_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Orbit_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Orbit, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Lookat_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Lookat_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.LookAt);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_Lookat_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Lookat_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.LookAt, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Walk_Fly_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Walk_Fly_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.WalkFly);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_Walk_Fly_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Walk_Fly_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.WalkFly, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_Select_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Select_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup.Select);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_Select_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_Select_CanExecute(ToggleCommand command)
    {
      bool excludedIf = false;
      LcRmAutoCAM.OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup.Select, ref excludedIf);
      command.On = excludedIf;
    }

    /// <summary>
    /// Command handler function for Customized_DockingPosition_LinkedToViewcube_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_LinkedToViewcube_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnLinkToViewCube();
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_DockingPosition_LinkedToViewcube_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_LinkedToViewcube_CanExecute(ToggleCommand command)
    {
      bool linkedToViewCube = false;
      // The linked state defaults to false if the call does not write it.
      LcRmAutoCAM.OnLinkToViewCubeUI(ref linkedToViewCube);
      command.On = linkedToViewCube;
    }

    /// <summary>
    /// Command handler function for Customized_DockingPosition_TopLeft_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_TopLeft_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnNavBarPosition(LcRmAutoCAMNavBarPosition.TopLeft);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_DockingPosition_TopLeft_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_TopLeft_CanExecute(ToggleCommand command)
    {
      bool on = false;
      bool enabled = false;
      // Both flags default to false. The position item is disabled unless LcRmAutoCAM enables it.
      // The same holds for the other three corners.
      LcRmAutoCAM.OnNavBarPositionUI(LcRmAutoCAMNavBarPosition.TopLeft, ref on, ref enabled);
      command.On = on;
      command.Enabled = enabled;
    }

    /// <summary>
    /// Command handler function for Customized_DockingPosition_TopRight_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_TopRight_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnNavBarPosition(LcRmAutoCAMNavBarPosition.TopRight);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_DockingPosition_TopRight_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_TopRight_CanExecute(ToggleCommand command)
    {
      bool on = false;
      bool enabled = false;
      LcRmAutoCAM.OnNavBarPositionUI(LcRmAutoCAMNavBarPosition.TopRight, ref on, ref enabled);
      command.On = on;
      command.Enabled = enabled;
    }

    /// <summary>
    /// Command handler function for Customized_DockingPosition_BottomLeft_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_BottomLeft_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnNavBarPosition(LcRmAutoCAMNavBarPosition.BottomLeft);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_DockingPosition_BottomLeft_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_BottomLeft_CanExecute(ToggleCommand command)
    {
      bool on = false;
      bool enabled = false;
      LcRmAutoCAM.OnNavBarPositionUI(LcRmAutoCAMNavBarPosition.BottomLeft, ref on, ref enabled);
      command.On = on;
      command.Enabled = enabled;
    }

    /// <summary>
    /// Command handler function for Customized_DockingPosition_BottomRight_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_BottomRight_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnNavBarPosition(LcRmAutoCAMNavBarPosition.BottomRight);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_DockingPosition_BottomRight_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_DockingPosition_BottomRight_CanExecute(ToggleCommand command)
    {
      bool on = false;
      bool enabled = false;
      LcRmAutoCAM.OnNavBarPositionUI(LcRmAutoCAMNavBarPosition.BottomRight, ref on, ref enabled);
      command.On = on;
      command.Enabled = enabled;
    }

    /// <summary>
    /// Command handler function for Customized_NavBar_Options_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_NavBar_Options_OnExecute(ToggleCommand command)
    {
      RoamerOptionsEditor.Launch("interface.nav_bar", RoamerOptionsEditor.OptionsMode.eADVANCED_IF_SHIFT);
    }

    /// <summary>
    /// CanExecuteHandler function for Customized_NavBar_Options_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_Customized_NavBar_Options_CanExecute(ToggleCommand command)
    {
    }

    /// <summary>
    /// Command handler function for MoreControl_ViewCube_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_MoreControl_ViewCube_OnExecute(ToggleCommand command)
    {
      // This routes to the view cube click behaviour. It is used when the cube group is hidden
      // from the bar.
      LcRmAutoCAM.ClickViewCube();
    }

    /// <summary>
    /// Command handler function for MoreControl_2DWheel_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_MoreControl_2DWheel_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnWheel(LcRmAutoCAM.ToolFULL2DNAVIGATION);
    }

    /// <summary>
    /// CanExecute handler function for MoreControl_2DWheel_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_MoreControl_2DWheel_CanExecute(ToggleCommand command)
    {
      bool on = false;
      // The 2D wheel reached from the "more controls" menu sets only On. Its Enabled state is left
      // as the command currently has it.
      LcRmAutoCAM.OnWheelUI(LcRmAutoCAM.ToolFULL2DNAVIGATION, ref on);
      command.On = on;
    }

    /// <summary>
    /// Command handler function for MoreControl_Pan_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_MoreControl_Pan_OnExecute(ToggleCommand command)
    {
      LcRmAutoCAM.OnTool(LcRmAutoCAM.ToolPAN);
    }

    /// <summary>
    /// CanExecute handler function for MoreControl_Pan_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_MoreControl_Pan_CanExecute(ToggleCommand command)
    {
      // Enabled is not touched here, so this menu entry stays usable on any sheet type.
      bool on = LcRmAutoCAM.OnToolUI(LcRmAutoCAM.ToolPAN);
      command.On = on;
    }

    /// <summary>
    /// Popup opening handler for NavBarMoreControl_ContextMenu
    /// </summary>
    /// <param name="menu"></param>
    public void RoamerGUI_NavBarMoreControl_ContextMenu_PopupOpening(PopupMenu menu)
    {
      // Each entry on the "more controls" menu duplicates a navigation bar tool group. An entry is
      // kept only when its group is hidden from the bar, and removed otherwise, so no tool appears
      // in both places.
      foreach (IBaseCommand iCommand in menu.Commands)
      {
        // Every command on this menu is assumed to derive from BaseCommand. Any other IBaseCommand
        // would throw InvalidCastException here.
        BaseCommand command = (BaseCommand)iCommand;
        // IDs are compared with the case-sensitive string Equals. They must match the menu
        // definitions exactly.
        string commandId = command.CommandId;
        if (commandId.Equals("RoamerGUI_MoreControl_ViewCube"))
        {
          // The cube entry is removed while the Cube group is shown on the bar.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Cube))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_SteeringWheels_ContextMenu"))
        {
          // The steering wheel submenu is tied to the 3D Wheel group, not to Wheel2D.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Wheel))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_MoreControl_Pan"))
        {
          // RoamerGUI_MoreControl_Pan is shared with the 2D menu. Here it is governed by the 3D
          // Pan group.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Pan))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_Zoom_ContextMenu"))
        {
          // The zoom submenu follows the 3D Zoom group on this menu, and Zoom2D on the 2D menu.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Zoom))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_Orbit_ContextMenu"))
        {
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Orbit))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_Look_ContextMenu"))
        {
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.LookAt))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_Fly_Walk_ContextMenu"))
        {
          // Walk and fly share one group, so both are kept or removed together.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.WalkFly))
            menu.RemoveContextCommand(command.CommandId);
        }
      }
    }

    /// <summary>
    /// Popup opening handler for NavBar2DMoreControl_ContextMenu
    /// </summary>
    /// <param name="menu"></param>
    public void RoamerGUI_NavBar2DMoreControl_ContextMenu_PopupOpening(PopupMenu menu)
    {
      // This is the 2D counterpart of the handler above. The same command IDs are mapped to the 2D
      // tool groups.
      foreach (IBaseCommand iCommand in menu.Commands)
      {
        BaseCommand command = (BaseCommand)iCommand;
        string commandId = command.CommandId;
        if (commandId.Equals("RoamerGUI_MoreControl_2DWheel"))
        {
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Wheel2D))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_MoreControl_Pan"))
        {
          // The same pan command as the 3D menu, decided here by Pan2D, so its presence can differ
          // between the two menus.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Pan2D))
            menu.RemoveContextCommand(command.CommandId);
        }
        else if (commandId.Equals("RoamerGUI_Zoom_ContextMenu"))
        {
          // The same zoom submenu ID as the 3D menu, decided here by Zoom2D.
          if (!LcRmAutoCAM.IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup.Zoom2D))
            menu.RemoveContextCommand(command.CommandId);
        }
      }
    }

    /// <summary>
    /// Command handler function for NavigationBar_OnExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_NavigationBar_OnExecute(ToggleCommand command)
    {
      // This flips the navigation bar's visibility. Its On state is read back through
      // IsNavBarVisible.
      LcRmAutoCAM.SwitchNavBarVisibility();
    }

    /// <summary>
    /// CanExecute handler function for NavigationBar_CanExecute
    /// </summary>
    /// <param name="command"></param>
    public void RoamerGUI_NavigationBar_CanExecute(ToggleCommand command)
    {
      command.On = LcRmAutoCAM.IsNavBarVisible();
    }

    public void RoamerGUI_NavBar_Help_OnExecute(ToggleCommand command)
    {
      // Help is shown for the command that was passed in, not for a fixed topic.
      command.ShowHelp();
    }

  }
}
