/*
 * Command handlers pair a CanExecute method, which sets a command's Enabled state and sometimes
 * its On state or value range, with an OnExecute method that opens a modal dialog, toggles a dock
 * window or forwards to LcRmViewpointComments. Most CanExecute handlers enable their command only
 * while the main document's State is not empty, while the compare tool needs exactly two selected
 * items. Quick find keeps its search string in Bridge, so the Next command can repeat the last
 * search after the dialog closes. RoamerOptionsEditor opens the options editor, takes advanced
 * mode from a flag or the Shift key, and remembers the last edited path between launches.
 */
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer.UI;
using Pelvotor.Options.UI;
using Path=System.IO.Path;
using Environment=System.Environment;
using File=System.IO.File;
using Keyboard=System.Windows.Input.Keyboard;
using Application=Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
  /// <summary>
  /// Keeps the main window so handlers can reach its quick access toolbar and report quick-find
  /// results back to it.
  /// </summary>
  class ToolCommands : NWCommandHandler
  {
    public ToolCommands(MainWindow win)
    {
      m_win = win;
    }

    /// <summary>
    /// When MainWindow.CanHostWpf is false this does nothing; the WPF work sits in a separate
    /// NoInlining method, so the dock window type is referenced only inside that method.
    /// </summary>
    public void RoamerGUI_OM_SECTION_PLANES_DIALOG_OnExecute(ToggleCommand cmd)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_OM_SECTION_PLANES_DIALOG_OnExecuteWpf(cmd);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_OM_SECTION_PLANES_DIALOG_OnExecuteWpf(ToggleCommand cmd)
    {
      if ( SectionPlaneSettingsDockWindow.Instance.DockWindow != null )
      {
        // Flips Closed, so executing the command opens a closed window and closes an open one.
        SectionPlaneSettingsDockWindow.Instance.DockWindow.Closed =
          !SectionPlaneSettingsDockWindow.Instance.DockWindow.Closed;
      }
    }

    public void RoamerGUI_OM_SECTION_PLANES_DIALOG_CanExecute(ToggleCommand cmd)
    {
      // Without WPF hosting the command is disabled and its On state is left as it was.
      if (MainWindow.CanHostWpf)
        RoamerGUI_OM_SECTION_PLANES_DIALOG_CanExecuteWpf(cmd);
      else
        cmd.Enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_OM_SECTION_PLANES_DIALOG_CanExecuteWpf(ToggleCommand cmd)
    {
      // No dock window exists yet, so the toggle is disabled and shown as off.
      if ( SectionPlaneSettingsDockWindow.Instance.DockWindow == null )
      {
        cmd.Enabled = false;
        cmd.On = false;
      }
      else
      { // for the time being all section planes available at any time
        cmd.Enabled = true;
        // The toggle shows as on while the dock window is open, which matches the flip done on
        // execute.
        cmd.On = !SectionPlaneSettingsDockWindow.Instance.DockWindow.Closed;
      }
    }

    public void RoamerGUI_EDIT_BACKGROUND_CanExecute(ToggleCommand command)
    {
      command.Enabled = !Application.MainDocument.State.IsEmpty();
    }

    public void RoamerGUI_EDIT_BACKGROUND_OnExecute(ToggleCommand command)
    {
      // The dialog is built on the same main document State that the CanExecute check tests.
      BackgroundSettingsDialog cstm_dlg =
        new BackgroundSettingsDialog( Application.MainDocument.State );
      DialogHelper.ShowModal( cstm_dlg );
    }

    public void RoamerGUI_QUICK_FIND_DLG_CanExecute(ToggleCommand command)
    {
      command.Enabled = !Application.MainDocument.State.IsEmpty();
    }

    public void RoamerGUI_QUICK_FIND_DLG_OnExecute(ToggleCommand command)
    {
      // Callback handed to the dialog that takes a search string; it stores the string in Bridge
      // before searching, so the Next command and the next opening of the dialog start from it.
      Action<string> quick_find_str_change = (string f) =>
      {
        Bridge.CurrentSearchString = f; //to keep it after the dialog closed

        NamedConstant item = Bridge.QuickFindNext();
        m_win.OnQuickItemFound( item );
      };

      QuickFindDialog dlg = new QuickFindDialog( quick_find_str_change );
      // Fills the dialog with the string kept from the last search.
      dlg.SearchStr = Bridge.CurrentSearchString;
      DialogHelper.ShowModal( dlg );
    }

    public void RoamerGUI_QUICK_FIND_NEXT_CanExecute(ToggleCommand command)
    {
      command.Enabled = !Application.MainDocument.State.IsEmpty();
    }

    public void RoamerGUI_QUICK_FIND_NEXT_OnExecute(ToggleCommand command)
    {
      // With no stored search string there is nothing to repeat, and no result is reported to the
      // window.
      if ( string.IsNullOrEmpty( Bridge.CurrentSearchString ) )
      {
        return;
      }

      var item = Bridge.QuickFindNext();
      m_win.OnQuickItemFound( item );
    }


    public void RoamerGUI_DataTools_CanExecute(ToggleCommand command)
    {
      command.Enabled = !Application.MainDocument.State.IsEmpty();
    }

    public void RoamerGUI_DataTools_OnExecute(ToggleCommand command)
    {
      // The second argument is true only when neither Shift key is held, so opening the dialog
      // with either Shift key down passes false.
      DataToolsPropertiesDialog dlg = new DataToolsPropertiesDialog(
                                        Application.MainDocument,
                                        ! Keyboard.IsKeyDown(Key.LeftShift) && ! Keyboard.IsKeyDown(Key.RightShift));
      DialogHelper.ShowModal(dlg);
    }

    public void RoamerGUI_EditOptions_OnExecute(ToggleCommand command)
    {
      // A null path makes Launch reuse the last edited path, and holding Shift picks advanced
      // mode.
      RoamerOptionsEditor.Launch(
        null,
        RoamerOptionsEditor.OptionsMode.eADVANCED_IF_SHIFT);
    }

    /// <summary>
    /// This handler is empty, so the command's Enabled state is not changed here.
    /// </summary>
    public void RoamerGUI_EditOptions_CanExecute(ToggleCommand command)
    {
    }


    public void RoamerGUI_CustomizeQAT_OnExecute(ToggleCommand command)
    {
      Autodesk.Windows.RibbonItemCollection all_tab_items =
        m_win.QATBar.Items;

      CustomizeQAT dlg = new CustomizeQAT( all_tab_items );
      // ShowModal returns a nullable bool; only an explicit true applies the chosen items, while
      // false or null leaves the toolbar as it was.
      bool? res = DialogHelper.ShowModal( dlg );
      if ( res == true )
      {
        m_win.QATBar.SetItems( dlg.GetQATItems() );
      }
    }

    public void RoamerGUI_CustomizeQAT_CanExecute(ToggleCommand command)
    {
    }

    public void RoamerGUI_AppManager_CanExecute(ToggleCommand command)
    {
      command.Enabled = true;
    }

    public void RoamerGUI_AppManager_OnExecute(ToggleCommand command)
    {
      AppManager dlg = new AppManager();
      dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      DialogHelper.ShowModal(dlg);
    }

    public void RoamerGUI_CurrentTag_CanExecute(IntCommand int_command)
    {
      // The bounds and value are read from LcRmViewpointComments on every query, so the spinner
      // follows the current tag ids.
      if ( int_command != null )
      {
        int_command.HasMaxRange = true;
        int_command.MaxRange =
          ( int ) LcRmViewpointComments.GetMaxTagId();

        int_command.HasMinRange = true;
        int_command.MinRange =
          ( int ) LcRmViewpointComments.GetMinTagId();

        int_command.Step = 1;

        int_command.Value =
          ( int ) LcRmViewpointComments.GetCurrentTagId();
      }
    }


    public void RoamerGUI_CurrentTag_OnExecute(IntCommand int_command,
                                               IntCommandEventArgs e)
    {
      // A null command or null args does nothing; otherwise the new value is cast to ulong and
      // becomes the current tag id.
      if (int_command != null && e != null)
      {
        LcRmViewpointComments.SetCurrentTagId((ulong)e.NewValue);
      }
    }

    /// <summary>
    /// Forwards directly to LcRmViewpointComments; the first, last, previous and next handlers
    /// below follow the same pattern.
    /// </summary>
    public void RoamerGUI_TAGS_MNU_CURRENT_OnExecute(ToggleCommand command)
    {
      LcRmViewpointComments.OnTagCurrent();
    }

    public void RoamerGUI_TAGS_MNU_FIND_FIRST_OnExecute(ToggleCommand command)
    {
      LcRmViewpointComments.OnTagFirst();
    }

    public void RoamerGUI_TAGS_MNU_FIND_LAST_OnExecute(ToggleCommand command)
    {
      LcRmViewpointComments.OnTagLast();
    }

    public void RoamerGUI_TAGS_MNU_PREV_OnExecute(ToggleCommand command)
    {
      LcRmViewpointComments.OnTagPrev();
    }

    public void RoamerGUI_TAGS_MNU_NEXT_OnExecute(ToggleCommand command)
    {
      LcRmViewpointComments.OnTagNext();
    }

    public void RoamerGUI_COMPARE_TOOL_OnExecute(ToggleCommand command)
    {
      CompareToolDialog dlg = new CompareToolDialog();
      DialogHelper.ShowModal(dlg);
    }

    public void RoamerGUI_COMPARE_TOOL_CanExecute(ToggleCommand command)
    {
      // Null-conditional access turns a missing document, state or selection into null, which
      // disables the command; otherwise it needs exactly two items, so one or three selected gives
      // false.
      var selection = Application.MainDocument?.State?.GetSelection();
      command.Enabled =
        selection != null &&
        selection.Count == 2;
    }

    private MainWindow m_win;
  }

  /// <summary>
  /// Opens the options editor modally and keeps the last edited path across calls.
  /// </summary>
  public static class RoamerOptionsEditor
  {
    public enum OptionsMode
    {
      eNORMAL,
      eADVANCED,
      eADVANCED_IF_SHIFT
    };


    /// <summary>
    /// Path left open in the editor by the previous Launch; it is null until the first Launch
    /// finishes.
    /// </summary>
    static string s_last_path;

    public static void Launch(string path,
                              OptionsMode advancedFlag)
    {
      // eNORMAL gives false and eADVANCED gives true; eADVANCED_IF_SHIFT is settled next from the
      // Shift modifier at call time.
      bool advanced = advancedFlag == OptionsMode.eADVANCED;

      if ( advancedFlag == OptionsMode.eADVANCED_IF_SHIFT )
      {
        advanced = ( System.Windows.Forms.Control.ModifierKeys &
                     System.Windows.Forms.Keys.Shift ) != 0;
      }

      EditFlags flags = advanced ? EditFlags.eADVANCED_OPTIONS : EditFlags.eNONE;

      // A null or empty path reuses s_last_path, which may itself be null on the first call.
      if ( string.IsNullOrEmpty( path ) )
      {
        path = s_last_path;
      }

      OptionsEditor oe =
        OptionsEditor.Create( path, flags );
      var result = DialogHelper.ShowModal( oe );
      // Global options are saved only on an explicit true result; any other result skips the save.
      if ( result == true )
      {
        LcOpRegistry.SaveGlobalOptions();
      }

      // This is recorded whatever the dialog result, so even a cancelled session sets the path the
      // next launch starts from.
      s_last_path = oe.CurrentPath;

      // Runs after every launch, whether or not the options were saved.
      Bridge.DoKernelUpdate();
    }
  }
}
