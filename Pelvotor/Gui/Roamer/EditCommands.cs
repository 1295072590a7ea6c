/*
 * Handles the edit, find and selection-set ribbon commands. For each command, an OnExecute method
 * does the action and a CanExecute method refreshes the command's Enabled, On, DisplayText or
 * Value from the current document state. Most work goes through the static
 * Application.MainDocument. Panel toggles read and write the shared Enabled flag on singleton
 * panel holders, so a toggle and its refresh agree. Save-selection and save-search forward to
 * other commands looked up by id. WPF panel handlers check MainWindow.CanHostWpf before calling a
 * NoInlining helper that touches WPF types.
 */
using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Windows;
using AW = Autodesk.Windows;
using Autodesk.Pelvotor.Roamer.UI;
using System.Timers;
using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
  class EditCommands : NWCommandHandler
  {
    #region Private members

    /// <summary>
    /// The owning window; it is used only to pass quick-find results back.
    /// </summary>
    private MainWindow m_win = null;

    #endregion

    #region Constructor

    public EditCommands(MainWindow owner) 
    {
      m_win = owner;
    }

    #endregion

    #region Unhide Selection
    /// <summary>
    /// Makes each currently selected item visible again, with a wait cursor shown until the call
    /// returns.
    /// </summary>
    public void RoamerGUI_EDIT_Unhide_Selection_OnExecute(ToggleCommand command)
    {
      using (new WaitCursor())
        Application.MainDocument.Models.MakeVisible(Application.MainDocument.CurrentSelection.SelectedItems);
    }

    /// <summary>
    /// Enabled only while at least one item is selected.
    /// </summary>
    public void RoamerGUI_EDIT_Unhide_Selection_CanExecute(ToggleCommand command)
    {
      command.Enabled = Application.MainDocument.CurrentSelection.SelectedItems.Count > 0;
    }
    #endregion


    #region Undo
    public void RoamerGUI_EDIT_UNDO_OnExecute(ToggleCommand command)
    {
      using (new WaitCursor())
        Application.MainDocument.TryUndo();
    }

    /// <summary>
    /// The command is disabled when undo is turned off or NextUndo is null, meaning no step exists.
    /// Its label is the resource format string with the step name filled in.
    /// </summary>
    public void RoamerGUI_EDIT_UNDO_CanExecute(ToggleCommand command)
    {
      string name = Application.MainDocument.NextUndo;
      command.Enabled = !Application.MainDocument.IsUndoDisabled && name != null;

      // A null name becomes an empty string so string.Format still fills the placeholder; with no
      // undo step, {0} is replaced by nothing.
      if(name == null)
          name = string.Empty;
      string s = Application.Resources.GetStringSafe("RoamerGUI_EDIT_UNDO_{0}");
      command.DisplayText = string.Format(s, name);

      // The ribbon tooltip may not exist, so it is updated only when present.
      if (NWRibbonUtil.UndoToolTip != null)
      {
          // A named step gets a title-only tooltip, and an empty name falls back to the default
          // help text as content. An empty but non-null NextUndo still leaves the command enabled
          // while taking this fallback branch.
          if(!string.IsNullOrEmpty(name))
          {
              NWRibbonUtil.UndoToolTip.Content = null;
              // RemoveAccelerator strips the accelerator marker from the label so the title shows
              // plain text.
              NWRibbonUtil.UndoToolTip.Title = CommandManager.RemoveAccelerator(command.DisplayText);
          }
          else
          {
              NWRibbonUtil.UndoToolTip.Content = Application.Resources.GetStringSafe("RoamerGUI_QATUndo_DefaultInfo");
              NWRibbonUtil.UndoToolTip.Title = CommandManager.RemoveAccelerator(command.DisplayText);
          }
      }
    }
    #endregion

    #region Redo

    public void RoamerGUI_EDIT_REDO_OnExecute(ToggleCommand command)
    {
      using (new WaitCursor())
        Application.MainDocument.TryRedo();
    }

    /// <summary>
    /// Mirrors the Undo refresh but uses NextRedo and the redo resources; redo is also disabled
    /// while IsUndoDisabled is set.
    /// </summary>
    public void RoamerGUI_EDIT_REDO_CanExecute(ToggleCommand command)
    {
      string name = Application.MainDocument.NextRedo;
      command.Enabled = !Application.MainDocument.IsUndoDisabled && name != null;

      if(name == null)
          name = string.Empty;
      string s = Application.Resources.GetStringSafe("RoamerGUI_EDIT_REDO_{0}");
      command.DisplayText = string.Format(s, name);

      // Same tooltip rules as Undo: a named step gives a title only, otherwise the default redo
      // help text is shown as content.
      if(NWRibbonUtil.RedoToolTip != null)
      {
          if(!string.IsNullOrEmpty(name))
          {
              NWRibbonUtil.RedoToolTip.Content = null;
              NWRibbonUtil.RedoToolTip.Title = CommandManager.RemoveAccelerator(command.DisplayText);
          }
          else
          {
              NWRibbonUtil.RedoToolTip.Content = Application.Resources.GetStringSafe("RoamerGUI_QATRedo_DefaultInfo");
              NWRibbonUtil.RedoToolTip.Title = CommandManager.RemoveAccelerator(command.DisplayText);
          }    
      }
    }
    #endregion

    #region Save Selection in Selection Sets Window

    /// <summary>
    /// Forwards to the selection-sets save command found by id and runs it with a toolbar execution
    /// context; if no such command is registered, nothing happens.
    /// </summary>
    public void RoamerGUI_SAVE_SELECTION_OnExecute(ToggleCommand command)
    {
        IExecuteCommand executeCommand = CommandManager.FindCommand("SelectionSetsSaveCommand.Pelvotor") as IExecuteCommand;
        if (executeCommand != null)
        {
            executeCommand.Execute(null, LcUCIPExecutionContext.lcUCIP_EXECUTION_TOOLBAR);
        }
    }

    /// <summary>
    /// Enabled mirrors the forwarded command's Enabled and is false when that command cannot be
    /// found.
    /// </summary>
    public void RoamerGUI_SAVE_SELECTION_CanExecute(ToggleCommand command)
    {
        IExecuteCommand executeCommand = CommandManager.FindCommand("SelectionSetsSaveCommand.Pelvotor") as IExecuteCommand;
        if (executeCommand != null)
        {
            command.Enabled = executeCommand.Enabled;
        }
        else
            command.Enabled = false;  
    }
    #endregion

    #region Selection Sets window

    /// <summary>
    /// The panel is touched only when the window can host WPF; otherwise executing does nothing.
    /// </summary>
    public void RoamerGUI_SELECTION_SETS_OnExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_SELECTION_SETS_OnExecuteWpf(command);
    }

    /// <summary>
    /// NoInlining keeps this body out of the caller, so the JIT resolves the WPF panel types only
    /// when this helper runs, after the CanHostWpf check has passed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_SELECTION_SETS_OnExecuteWpf(ToggleCommand command)
    {
      // A toggling command flips panel visibility and mirrors the new state in On. A plain command
      // always shows the panel and brings its dock window forward.
      if(command.Toggles)
      {
        SelectionSetsPanelHolder.Instance.Enabled = !SelectionSetsPanelHolder.Instance.Enabled;
        command.On = SelectionSetsPanelHolder.Instance.Enabled;
      }
      else
      {
        SelectionSetsPanelHolder.Instance.Enabled = true;
        command.On = true;
        SelectionSetsPanelHolder.Instance.DockWindow.Activate();
      }
    }

    /// <summary>
    /// Without WPF the command is disabled; with WPF only On is refreshed, and Enabled is left as
    /// it was.
    /// </summary>
    public void RoamerGUI_SELECTION_SETS_CanExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_SELECTION_SETS_CanExecuteWpf(command);
      else
        command.Enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_SELECTION_SETS_CanExecuteWpf(ToggleCommand command)
    {
      command.On = SelectionSetsPanelHolder.Instance.Enabled;
    }

    #endregion


    #region Save Search in Search Sets window

        /// <summary>
        /// Same forwarding as save-selection, but to the search-sets save command; enabling
        /// likewise mirrors that command or is false when it is missing.
        /// </summary>
        public void RoamerGUI_SAVE_SEARCH_OnExecute(ToggleCommand command)
        {
            IExecuteCommand executeCommand = CommandManager.FindCommand("SearchSetsSaveCommand.Pelvotor") as IExecuteCommand;
            if (executeCommand != null)
            {
                executeCommand.Execute(null, LcUCIPExecutionContext.lcUCIP_EXECUTION_TOOLBAR);
            }
        }

        public void RoamerGUI_SAVE_SEARCH_CanExecute(ToggleCommand command)
        {
            IExecuteCommand executeCommand = CommandManager.FindCommand("SearchSetsSaveCommand.Pelvotor") as IExecuteCommand;
            if (executeCommand != null)
            {
                command.Enabled = executeCommand.Enabled;
            }
            else
                command.Enabled = false;
        }

        #endregion

    #region Find Items

    public void RoamerGUI_OM_FIND_ITEM_OnExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_OM_FIND_ITEM_OnExecuteWpf(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_OM_FIND_ITEM_OnExecuteWpf(ToggleCommand command)
    {
      // Unlike the selection-sets and comments panels, this always toggles regardless of
      // command.Toggles and never activates the dock window.
      FindItemsPanelHolder.Instance.Enabled = !FindItemsPanelHolder.Instance.Enabled;
      command.On = FindItemsPanelHolder.Instance.Enabled;
    }

    public void RoamerGUI_OM_FIND_ITEM_CanExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_OM_FIND_ITEM_CanExecuteWpf(command);
      else
        command.Enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_OM_FIND_ITEM_CanExecuteWpf(ToggleCommand command)
    {
      command.On = FindItemsPanelHolder.Instance.Enabled;
    }

    #region Find Comments Pane

    public void RoamerGUI_OM_FIND_BAR_OnExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_OM_FIND_BAR_OnExecuteWpf(command);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_OM_FIND_BAR_OnExecuteWpf(ToggleCommand command)
    {
      // Same toggle-or-show logic as the selection-sets panel, applied to the comments panel.
      if(command.Toggles)
      {
        FindCommentsPanelHolder.Instance.Enabled = !FindCommentsPanelHolder.Instance.Enabled;
        command.On = FindCommentsPanelHolder.Instance.Enabled;
      }
      else
      {
        FindCommentsPanelHolder.Instance.Enabled = true;
        command.On = true;
        FindCommentsPanelHolder.Instance.DockWindow.Activate();
      }
    }

    public void RoamerGUI_OM_FIND_BAR_CanExecute(ToggleCommand command)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_OM_FIND_BAR_CanExecuteWpf(command);
      else
        command.Enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_OM_FIND_BAR_CanExecuteWpf(ToggleCommand command)
    {
      command.On = FindCommentsPanelHolder.Instance.Enabled;
    }


    /// <summary>
    /// Stores the typed text as Bridge's shared search string, asks Bridge for the next match and
    /// hands the result to the main window.
    /// </summary>
    public void RoamerGUI_QUICK_FIND_TEXT_OnExecute(StringCommand cmd, StringCommandEventArgs e)
    {
      Bridge.CurrentSearchString = e.NewValue;
      NamedConstant result = Bridge.QuickFindNext();
      m_win.OnQuickItemFound(result);
    }

    /// <summary>
    /// Disabled while the document is clear. When enabled, the box is refilled from
    /// Bridge.CurrentSearchString so it keeps showing the last search.
    /// </summary>
    public void RoamerGUI_QUICK_FIND_TEXT_CanExecute(StringCommand command)
    {
      command.Enabled = !Application.MainDocument.IsClear;
      if(command.Enabled)
        command.Value = Bridge.CurrentSearchString;
    }

    public void RoamerGUI_QUICK_FIND_COMMENTS_OnExecute(StringCommand cmd, StringCommandEventArgs e)
    {
      if (MainWindow.CanHostWpf)
        RoamerGUI_QUICK_FIND_COMMENTS_OnExecuteWpf(cmd, e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RoamerGUI_QUICK_FIND_COMMENTS_OnExecuteWpf(StringCommand cmd, StringCommandEventArgs e)
    {
      // Just pass along the request, and populate the comments sidebar
      // with the results.
      if (!String.IsNullOrWhiteSpace(e.NewValue))
      {
        // The panel is enabled and activated before the search so results are visible; blank,
        // whitespace or null input leaves everything untouched.
        FindCommentsPanelHolder.Instance.Enabled = true;
        FindCommentsPanelHolder.Instance.DockWindow.Activate();

        // Set the comments panel's quick find
        FindCommentsPane commentsSidebar = FindCommentsPanelHolder.Instance.GetWindow();
        commentsSidebar.QuickFind(e.NewValue);
        cmd.Value = e.NewValue; //Needed to force command to update the search parameter for the next request.
      }
    }

    /// <summary>
    /// Enabled whenever the document is not clear; unlike text quick find, this does not write
    /// Value back.
    /// </summary>
    public void RoamerGUI_QUICK_FIND_COMMENTS_CanExecute(StringCommand command)
    {
      command.Enabled = !Application.MainDocument.IsClear;
    }

    #endregion


    #endregion

    #region Override Transparency

    public void RoamerGUI_EDIT_OVERRIDE_TRANSPARENCY_OnExecute(ToggleCommand command)
    {
      // Shows the transparency override dialog modally; the handler does nothing with the dialog's
      // result.
      OverrideTransparencyDialog dlg = new OverrideTransparencyDialog();
      DialogHelper.ShowModal(dlg);
    }

    public void RoamerGUI_EDIT_OVERRIDE_TRANSPARENCY_CanExecute(ToggleCommand command)
    {
      // Enabled only for a non-empty selection; the transform override below uses the same rule.
      command.Enabled = !Application.MainDocument.CurrentSelection.IsEmpty;
    }

    #endregion

    #region Override transform

    public void RoamerGUI_EDIT_OVERRIDE_TRANSFORM_OnExecute(ToggleCommand command)
    {
      OverrideTransformDialog dlg = new OverrideTransformDialog();
      DialogHelper.ShowModal(dlg);
    }

    public void RoamerGUI_EDIT_OVERRIDE_TRANSFORM_CanExecute(ToggleCommand command)
    {
      command.Enabled = !Application.MainDocument.CurrentSelection.IsEmpty;
    }

    #endregion

    #region Model File Units and Transform Editing

    public void RoamerGUI_EDIT_FILE_TRANSFORM_OnExecute(ToggleCommand command)
    {
      // A fresh view model is built on every run, so the dialog starts from current data rather
      // than a previous session.
      FileUnitsAndTransformDialogVM vm = new FileUnitsAndTransformDialogVM();
      UnitsAndTransformDialog dlg = new UnitsAndTransformDialog(vm);
      DialogHelper.ShowModal(dlg);
    }

    public void RoamerGUI_EDIT_FILE_TRANSFORM_CanExecute(ToggleCommand command)
    {
        // The enabled state comes entirely from LcRmFileManipulation.CanEdit.
        command.Enabled = LcRmFileManipulation.CanEdit();
    }

    #endregion Model File Units and Transform Editing

    #region Reset All
    private bool ModelLoaded()
    {
        // True only when a main document and its state both exist and the state is not empty.
        // Comparing the nullable result with false makes a missing document or state give false:
        // null?.IsEmpty() yields null, and null == false is false.
        return Application.MainDocument?.State?.IsEmpty() == false;
    }

    /// <summary>
    /// This command and the reset and select commands below are enabled only while ModelLoaded
    /// holds.
    /// </summary>
    public void RoamerGUI_EDIT_RESET_ALL_COLOURS_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    public void RoamerGUI_EDIT_RESET_ALL_MOVED_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    public void RoamerGUI_EDIT_RESET_ALL_HYPERLINKS_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    #endregion Reset All

    #region Select sub commands

    public void RoamerGUI_EDIT_SELECT_ALL_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    public void RoamerGUI_EDIT_SELECT_NONE_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    public void RoamerGUI_EDIT_SELECT_INVERT_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    public void RoamerGUI_EDIT_UNHIDE_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    public void RoamerGUI_EDIT_UNFORCE_CanExecute(ToggleCommand command)
    {
      command.Enabled = ModelLoaded();
    }

    #endregion Select sub commands
  }   

}
