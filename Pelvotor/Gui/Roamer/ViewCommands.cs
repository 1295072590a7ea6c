/*
 * Handlers that let the command framework both refresh a command's state (On, Enabled, Visible or
 * DisplayText) and carry it out, through paired CanExecute and OnExecute methods. Most of them
 * open or close a docked pane, either one held by the owning MainWindow or one held by a singleton
 * holder. Handlers for WPF-hosted panes first check MainWindow.CanHostWpf and only then call a
 * separate NoInlining method that touches the WPF types. The rest cover saving and loading
 * workspaces, splitting views, a selection-resolution combo filled from a fixed list, and context
 * menus that gain add-in commands, with nested submenus built from slash-separated display names.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.Roamer.UI.PropSets;
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    internal class ViewCommands : NWCommandHandler
    {
        /// <summary>
        /// The owning main window, set once in the constructor; nearly every handler reads pane,
        /// layout and view state through it.
        /// </summary>
        MainWindow m_win;
    #region Constructors

        public ViewCommands( MainWindow owner )
        {
            m_win = owner;
        }

    #endregion

        #region Plan view
        /// <summary>
        /// Flips the plan pane's Closed flag and does nothing when the main window has no plan
        /// pane.
        /// </summary>
        public void RoamerGUI_OM_VIEW_PLAN_THUMBNAIL_OnExecute( ToggleCommand command )
        {
            if (null != m_win.m_plan_wnd)
                m_win.m_plan_wnd.Closed = !m_win.m_plan_wnd.Closed;
        }

        /// <summary>
        /// The toggle shows as on while the plan pane is open; with no plan pane the command is
        /// hidden rather than disabled.
        /// </summary>
        public void RoamerGUI_OM_VIEW_PLAN_THUMBNAIL_CanExecute( ToggleCommand command )
        {
            if (null != m_win.m_plan_wnd)
                command.On = !(m_win.m_plan_wnd.Closed);
            else
                command.Visible = false;
        }
        #endregion

        #region Section view
        /// <summary>
        /// Same open/close toggle as the plan view, applied to the section pane.
        /// </summary>
        public void RoamerGUI_OM_VIEW_XSECT_THUMBNAIL_OnExecute( ToggleCommand command )
        {
            if (null != m_win.m_section_wnd)
                m_win.m_section_wnd.Closed = !m_win.m_section_wnd.Closed;
        }

        public void RoamerGUI_OM_VIEW_XSECT_THUMBNAIL_CanExecute( ToggleCommand command )
        {
            if (null != m_win.m_section_wnd)
                command.On = !(m_win.m_section_wnd.Closed);
            else
                command.Visible = false;
        }
        #endregion

        #region Viewpoint
        public void RoamerGUI_OM_VP_EDIT_CanExecute( ToggleCommand command )
        {
            // The command stays enabled unless the main document's state reports empty. A null
            // document or state makes the expression null, and `is not true` turns that into true,
            // so the command is then enabled.
            command.Enabled = Application.MainDocument?.State?.IsEmpty() is not true;
        }

        public void RoamerGUI_OM_VP_EDIT_OnExecute( ToggleCommand command )
        {
            // Delegates to the command registered as "CurrentViewpoint.Edit" in the user-interface
            // context; nothing happens if that id is missing or the command is not an
            // IExecuteCommand.
            if (CommandManager.FindCommand("CurrentViewpoint.Edit") is IExecuteCommand exeCommand)
            {
                exeCommand.Execute(null, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.eUCIP_ExecutionContext_UserInterface);
            }
        }

        public void RoamerGUI_OM_VP_ORG_OnExecute( ToggleCommand command )
        {
            // Without WPF hosting the click is ignored; the matching CanExecute disables the
            // command in that case.
            if (MainWindow.CanHostWpf)
                RoamerGUI_OM_VP_ORG_OnExecuteWpf(command);
        }

        /// <summary>
        /// NoInlining keeps this body in its own method, so the JIT only resolves the viewpoint
        /// panel types when WPF hosting is available.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_OM_VP_ORG_OnExecuteWpf( ToggleCommand command )
        {
            if (ViewpointsPanelHolder.Instance.DockWindow != null)
                ViewpointsPanelHolder.Instance.DockWindow.Closed =
                    !ViewpointsPanelHolder.Instance.DockWindow.Closed;
        }

        public void RoamerGUI_OM_VP_ORG_CanExecute( ToggleCommand command )
        {
            if (MainWindow.CanHostWpf)
                RoamerGUI_OM_VP_ORG_CanExecuteWpf(command);
            else
                command.Enabled = false;
        }

        /// <summary>
        /// On follows whether the saved-viewpoints dock window is open; when the holder has no dock
        /// window the command is hidden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_OM_VP_ORG_CanExecuteWpf( ToggleCommand command )
        {
            if (ViewpointsPanelHolder.Instance.DockWindow != null)
            {
                command.On = !ViewpointsPanelHolder.Instance.DockWindow.Closed;
            }
            else
            {
                command.Visible = false;
            }
        }

        public void RoamerGUI_OM_VP_ORG_NEW_CanExecute( ToggleCommand command )
        {
            // Same rule as the edit command: enabled unless the document state reports empty, and
            // enabled when the document or state is null.
            command.Enabled = Application.MainDocument?.State?.IsEmpty() is not true;
        }

        public void RoamerGUI_OM_VP_ORG_NEW_OnExecute( ToggleCommand command )
        {
            // Runs "SavedViewpoints.New" in the named-view context, unlike the user-interface
            // context used for CurrentViewpoint.Edit.
            if (CommandManager.FindCommand("SavedViewpoints.New") is IExecuteCommand exe)
                exe.Execute(null, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.eUCIP_ExecutionContext_NamedView);
        }

        public void RoamerGUI_OM_VP_ORG_NEW_FOLDER_OnExecute( ToggleCommand command )
        {
            // Same lookup-and-execute pattern for creating a saved-viewpoint folder.
            if (CommandManager.FindCommand("SavedViewpoints.NewFolder") is IExecuteCommand exe)
                exe.Execute(null, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.eUCIP_ExecutionContext_NamedView);
        }

        public void RoamerGUI_ManageSavedViewpoints_OnExecute(ToggleCommand command)
        {
            if (MainWindow.CanHostWpf)
                RoamerGUI_ManageSavedViewpoints_OnExecuteWpf(command);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_ManageSavedViewpoints_OnExecuteWpf(ToggleCommand command)
        {
            var sv = ViewpointsPanelHolder.Instance.DockWindow;
            if (sv != null)
            {
                if (sv.Closed)
                {
                    sv.Closed = false;
                }
                else
                {
                    sv.Activate();
                }
            }
        }
        #endregion

        #region Comments window

        public void RoamerGUI_OM_MESSAGE_BOARD_OnExecute( ToggleCommand command )
        {
            if (MainWindow.CanHostWpf)
                RoamerGUI_OM_MESSAGE_BOARD_OnExecuteWpf(command);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_OM_MESSAGE_BOARD_OnExecuteWpf( ToggleCommand command )
        {
            // A toggling command flips the comments pane and copies the result into On. A
            // non-toggling one always enables the pane, marks On and activates its dock window, so
            // it acts as a "show" action.
            if (command.Toggles)
            {
                CommentsPanelHolder.Instance.Enabled =
                    !CommentsPanelHolder.Instance.Enabled;
                command.On = CommentsPanelHolder.Instance.Enabled;
            }
            else
            {
                CommentsPanelHolder.Instance.Enabled = true;
                command.On = true;
                CommentsPanelHolder.Instance.DockWindow.Activate();
            }
        }

        public void RoamerGUI_OM_MESSAGE_BOARD_CanExecute( ToggleCommand command )
        {
            if (MainWindow.CanHostWpf)
                RoamerGUI_OM_MESSAGE_BOARD_CanExecuteWpf(command);
            else
                command.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_OM_MESSAGE_BOARD_CanExecuteWpf( ToggleCommand command )
        {
            // Only On is refreshed here; Enabled and Visible keep whatever the command already
            // has.
            command.On = CommentsPanelHolder.Instance.Enabled;
        }

    #endregion

        #region Attributes bar
        public void RoamerGUI_OM_ATTRIB_BAR_OnExecute( ToggleCommand command )
        {
            // The properties pane is toggled with no CanHostWpf check, unlike the comments pane
            // and the selection inspector.
            PropertiesPanelHolder.Instance.Enabled = !PropertiesPanelHolder.Instance.Enabled;
            command.On = PropertiesPanelHolder.Instance.Enabled;
        }

        public void RoamerGUI_OM_ATTRIB_BAR_CanExecute( ToggleCommand command )
        {
            command.On = PropertiesPanelHolder.Instance.Enabled;
        }
        #endregion

        #region Hierarchy window
        public void RoamerGUI_OM_VIEW_TREE_OnExecute( ToggleCommand command )
        {
            // The hierarchy tree pane follows the same null-checked open/close toggle as the plan
            // and section panes.
            if (null != m_win.m_selectiontree_wnd)
                m_win.m_selectiontree_wnd.Closed =
                   !m_win.m_selectiontree_wnd.Closed;
        }

        public void RoamerGUI_OM_VIEW_TREE_CanExecute( ToggleCommand command )
        {
            // With no tree pane the command is hidden instead of shown off.
            if (null != m_win.m_selectiontree_wnd)
                command.On =
                   !m_win.m_selectiontree_wnd.Closed;
            else
                command.Visible = false;
        }
        #endregion

    #region SelectionInspector
        public void RoamerGUI_SelectionInspector_OnExecute( ToggleCommand command )
        {
            if (MainWindow.CanHostWpf)
                RoamerGUI_SelectionInspector_OnExecuteWpf(command);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_SelectionInspector_OnExecuteWpf( ToggleCommand command )
        {
            // Flips the selection inspector and writes the new state back into On, so the button
            // follows the pane at once.
            SelectionInspectorPane.Instance.Enabled = !SelectionInspectorPane.Instance.Enabled;
            command.On = SelectionInspectorPane.Instance.Enabled;
        }

        public void RoamerGUI_SelectionInspector_CanExecute( ToggleCommand command )
        {
            if (MainWindow.CanHostWpf)
                RoamerGUI_SelectionInspector_CanExecuteWpf(command);
            else
                command.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoamerGUI_SelectionInspector_CanExecuteWpf( ToggleCommand command )
        {
            command.On = SelectionInspectorPane.Instance.Enabled;
        }
    #endregion

        #region PropSet
        public void RoamerGUI_PropSet_List_OnExecute( ToggleCommand command )
        {
            // Opens the property-set list dialog modally through DialogHelper; its CanExecute
            // always enables the command.
            var dlg = new ListDialog();
            Common.DialogHelper.ShowModal( dlg );
        }

        public void RoamerGUI_PropSet_List_CanExecute( ToggleCommand command )
        {
            command.Enabled = true;
        }
        #endregion PropSet

        #region Save/Load workspace

        public void RoamerGUI_SaveWorkspace_OnExecute( ToggleCommand command )
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = Application.Resources.GetStringSafe( "RoamerGUI_SaveWorkspace_DlgTitle" );
            // DefaultExt takes the workspace extension without its leading dot, while the filter
            // keeps it. For an extension ".ext" this gives DefaultExt "ext" and a filter of
            // "<label> (*.ext)|*.ext".
            dlg.DefaultExt = Autodesk.Pelvotor.Gui.Layout.Workspace.FileExtension.TrimStart( ['.'] );
            dlg.Filter = Application.Resources.GetStringSafe( "RoamerGUI_Workspace_DlgFilter" )
               + " (*" + Autodesk.Pelvotor.Gui.Layout.Workspace.FileExtension + ")|*" + Autodesk.Pelvotor.Gui.Layout.Workspace.FileExtension;
            dlg.AddExtension = true;
            dlg.InitialDirectory = m_win.WorkspaceDir;
            // With OverwritePrompt the dialog asks before replacing a file; the layout is saved
            // only when the user confirms with OK.
            dlg.OverwritePrompt = true;
            if (dlg.ShowDialog( m_win ) == DialogResult.OK)
                m_win.SaveCurrentLayout( dlg.FileName );
        }

        public void RoamerGUI_LoadWorkspace_OnExecute( ToggleCommand command )
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Application.Resources.GetStringSafe( "RoamerGUI_LoadWorkspace_DlgTitle" );
            dlg.DefaultExt = Autodesk.Pelvotor.Gui.Layout.Workspace.FileExtension.TrimStart( ['.'] );
            // The load filter adds a second "all files (*.*)" entry after the workspace entry, so
            // files with other extensions can still be picked.
            dlg.Filter = Application.Resources.GetStringSafe( "RoamerGUI_Workspace_DlgFilter" )
               + " (*" + Autodesk.Pelvotor.Gui.Layout.Workspace.FileExtension + ")|*" + Autodesk.Pelvotor.Gui.Layout.Workspace.FileExtension
               + "|" + Application.Resources.GetStringSafe( "RoamerGUI_LoadWorkspace_DlgAllFiles" ) + " (*.*)|*.*";
            dlg.AddExtension = true;
            dlg.InitialDirectory = m_win.WorkspaceDir;
            // CheckFileExists makes the dialog refuse names that do not exist, so LoadWorkspace
            // only gets existing paths after OK.
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog( m_win ) == DialogResult.OK)
                m_win.LoadWorkspace( dlg.FileName );
        }

        #endregion

        #region Render window options
        public void RoamerGUI_VIEW_RENDERWND_OPTS_CanExecute( ToggleCommand command )
        {
            // Enabled only while the active document has an active view.
            command.Enabled = ( Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView != null );
        }

        public void RoamerGUI_VIEW_RENDERWND_OPTS_OnExecute( ToggleCommand command )
        {
            // Opens the window size dialog modally through the shared DialogHelper.
            var dlg = new WindowSizeDialog();
            Gui.Common.DialogHelper.ShowModal( dlg );
        }
        #endregion

        #region Split viewer

        public void RoamerGUI_SplitViewVertical_OnExecute( ToggleCommand command )
        {
            // The last selected window is split if it is a SplitViewer; otherwise the active view
            // is split. The new viewer is then docked next to the selected viewer, which may be
            // null here.
            SplitViewer selview = m_win.GetLastSelectedWindow() as SplitViewer;
            SplitViewer view = ( selview != null
                                                      ? ( SplitViewer ) selview.SplitVertical()
                                                      : ( SplitViewer ) m_win.GetActiveView().SplitVertical() );
            m_win.DockSplitView( view, selview );
        }

        public void RoamerGUI_SplitViewVertical_CanExecute( ToggleCommand command )
        {
            // Vertical and horizontal splitting share the same CanSplitView test.
            command.Enabled = m_win.CanSplitView();
        }

        public void RoamerGUI_SplitViewHorizontal_CanExecute( ToggleCommand command )
        {
            command.Enabled = m_win.CanSplitView();
        }

        public void RoamerGUI_SplitViewHorizontal_OnExecute( ToggleCommand command )
        {
            // Mirrors the vertical split, calling SplitHorizontal on the same chosen viewer.
            SplitViewer selview = m_win.GetLastSelectedWindow() as SplitViewer;
            SplitViewer view = ( selview != null
                                                      ? ( SplitViewer ) selview.SplitHorizontal()
                                                      : ( SplitViewer ) m_win.GetActiveView().SplitHorizontal() );
            m_win.DockSplitView( view, selview );
        }

        #endregion

        #region Display titles
        public void RoamerGUI_ToggleViewerTitleBars_OnExecute( ToggleCommand command )
        {
            // Flips title bar display on the main window; the matching CanExecute reports the
            // current value as On.
            m_win.DisplayTitleBars = !m_win.DisplayTitleBars;
        }

        public void RoamerGUI_ToggleViewerTitleBars_CanExecute( ToggleCommand command )
        {
            command.On = m_win.DisplayTitleBars;
        }
        #endregion

        #region View things to window
        public void RoamerGUI_VIEW_FIT_TO_WINDOW_OnExecute( ToggleCommand command )
        {
            // Fit to window reuses the command registered as "RoamerGUI_OM_VIEW_ALL" through DoCmd
            // and does nothing if that command is not found.
            var cmd = CommandManager.FindCommand( "RoamerGUI_OM_VIEW_ALL" );
            if (null != cmd)
                m_win.DoCmd( cmd );
        }

        public void RoamerGUI_OM_VIEW_ALL_CanExecute( ToggleCommand command )
        {
            // Only the label changes: drawing sheets get the fit-to-window text and model sheets
            // the view-all text. Other sheet types, or no main document, leave DisplayText as it
            // was.
            if (Autodesk.Pelvotor.Api.Application.MainDocument != null)
            {
                if (Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetType == SheetType.Drawing)
                {
                    command.DisplayText = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGUI_OM_FIT_TO_WINDOW" );
                }
                else if (Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetType == SheetType.Model)
                {
                    command.DisplayText = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGUI_OM_VIEW_ALL" );
                }
            }
        }
        #endregion

        #region Windowless

        public void RoamerGUI_VIEW_FULLSCREEN_OnExecute( ToggleCommand command )
        {
            // Flips full-screen mode on the main window; the matching CanExecute mirrors it into
            // On.
            m_win.FullScreen = !m_win.FullScreen;
        }

        public void RoamerGUI_VIEW_FULLSCREEN_CanExecute( ToggleCommand command )
        {
            command.On = m_win.FullScreen;
        }

        #endregion

        #region Selection Resolution
        /// <summary>
        /// Combo item order matters: index i here must equal the index GetIdByType returns. For
        /// example LAYER is entry 1, and GetIdByType maps the layer type to 1.
        /// </summary>
        private static string[] m_selection_resolution_cmds =
        [
            "RoamerGUI_SET_SELECTION_RESOLUTION_FILE",
            "RoamerGUI_SET_SELECTION_RESOLUTION_LAYER",
            "RoamerGUI_SET_SELECTION_RESOLUTION_FIRST_OBJECT",
            "RoamerGUI_SET_SELECTION_RESOLUTION_LAST_UNIQUE",
            "RoamerGUI_SET_SELECTION_RESOLUTION_LAST_OBJECT",
            "RoamerGUI_SET_SELECTION_RESOLUTION_GEOMETRY"
        ];

        public void RoamerGUI_SelectionResolution_Options_CanExecute(Gui.Command.ComboCommand cmd)
        {
            // initialize combobox list.
            if (0 == cmd.GetValidValues().Count)
            {
                // resolution options are not initialized.
                foreach (var item in m_selection_resolution_cmds)
                {
                    // Items are added only while the combo is empty, so repeated CanExecute calls
                    // do not duplicate the list.
                    cmd.AddItem(item);
                }
            }

            cmd.Enabled = true;

            // The current resolution is read from the interop layer on every refresh, so the combo
            // follows changes made elsewhere.
            var typeId = Autodesk.Pelvotor.Api.Interop.LcRmUtils.GetSelectionResolution();
            var displayText = GetResolutionTypeDisplayText(typeId);
            if (!string.IsNullOrEmpty(displayText))
            {
                // Display text is replaced only for a known type; for an unknown one the empty
                // string leaves the old text.
                cmd.DisplayText = displayText;
            }
            // For an unknown type GetIdByType gives -1 as the current item.
            cmd.CurrentItem = GetIdByType(typeId);
        }

        /// <summary>
        /// Maps a resolution type to its index in m_selection_resolution_cmds, or -1 for any other
        /// value.
        /// </summary>
        private int GetIdByType(Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType type)
        {
            switch (type)
            {
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_FILE:
                    return 0;
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_LAYER:
                    return 1;
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_FIRSTITEM:
                    return 2;
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_LASTUNIQUE:
                    return 3;
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_LASTITEM:
                    return 4;
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_GEOM:
                    return 5;
                default:
                    return -1;
            }
        }

        private string GetResolutionTypeDisplayText(Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType type)
        {
            // Every known type's text is this shared localized prefix followed by a per-type
            // localized suffix.
            var prefix = Application.Resources.GetStringSafe("RoamerGUI_SelectionResolution_Options_Display_Text");
            switch(type)
            {
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_FILE:
                    return prefix + Application.Resources.GetStringSafe("RoamerGUI_SET_SELECTION_RESOLUTION_FILE_DISPLAY_TEXT");
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_LAYER:
                    return prefix + Application.Resources.GetStringSafe("RoamerGUI_SET_SELECTION_RESOLUTION_LAYER_DISPLAY_TEXT");
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_FIRSTITEM:
                    return prefix + Application.Resources.GetStringSafe("RoamerGUI_SET_SELECTION_RESOLUTION_FIRST_OBJECT_DISPLAY_TEXT");
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_LASTUNIQUE:
                    return prefix + Application.Resources.GetStringSafe("RoamerGUI_SET_SELECTION_RESOLUTION_LAST_UNIQUE_DISPLAY_TEXT");
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_LASTITEM:
                    return prefix + Application.Resources.GetStringSafe("RoamerGUI_SET_SELECTION_RESOLUTION_LAST_OBJECT_DISPLAY_TEXT");
                case Autodesk.Pelvotor.Api.Interop.LcRmUtilsResolutionsType.LC_RMUTILS_RESOLUTIONS_TYPE_GEOM:
                    return prefix + Application.Resources.GetStringSafe("RoamerGUI_SET_SELECTION_RESOLUTION_GEOMETRY_DISPLAY_TEXT");
                default:
                    // The empty string tells the caller to keep the existing display text.
                    return string.Empty;
            }
        }
        #endregion

        #region Context menus

        public void RoamerGUI_SceneContext_SelectMenu_PopupOpening( PopupMenu menu )
        {
            // The select-same commands are rebuilt each time the menu opens and appended at
            // position -1. PopupClosed removes them by CommandId, so they do not pile up across
            // openings.
            SelectSamePropertyCommands.CreateDynamicSelectSameCommands();
            foreach (var cmd in SelectSamePropertyCommands.DynamicCommands)
            {
                menu.InsertContextCommand(cmd as ToggleCommand,-1);
            }
            
        }

        public void RoamerGUI_SceneContext_SelectMenu_PopupClosed( PopupMenu menu )
        {
            foreach (ToggleCommand cmd in SelectSamePropertyCommands.DynamicCommands)
            {
                menu.RemoveContextCommand(cmd.CommandId);
            }
        }

        public void RoamerGUI_ContextMenu_PopupInit( PopupMenu menu )
        {
            // Add-in export commands are inserted from the position FindSeparator returns for
            // separator 2; the position is passed by ref so each top-level insert moves it
            // forward.
            int pos = menu.FindSeparator( 2/*Export*/);
            AddContextExportPlugins( menu, ref pos, Autodesk.Pelvotor.Api.Plugins.AddInLocation.AddInMenuRoamerDocument );
        }

        public void RoamerGUI_ContextMenu_2D_PopupInit( PopupMenu menu )
        {
            int pos = menu.FindSeparator( 2/*Export*/);
            // Same as the 3D document menu, but it draws on add-ins registered for the 2D document
            // location.
            AddContextExportPlugins( menu, ref pos, Autodesk.Pelvotor.Api.Plugins.AddInLocation.AddInMenuRoamerDocument2D );
        }

        private void AddContextExportPlugins( PopupMenu menu, ref int nextCommandPos, Autodesk.Pelvotor.Api.Plugins.AddInLocation location )
        {
            // Records that are disabled, not add-in records, registered for another location, or
            // already anywhere in the menu tree are skipped, so repeated init does not add
            // duplicates.
            foreach (var rec in Application.Plugins.PluginRecords)
            {
                if (!rec.IsEnabled)
                    continue;

                var apr = rec as Autodesk.Pelvotor.Api.Plugins.AddInPluginRecord;
                if (apr == null)
                    continue;

                if (location != apr.Location)
                    continue;

                var cmd_id = apr.Id;
                if (menu.RecurseFindItem( cmd_id ) != null)
                    continue;

                string display_name = apr.DisplayName;

                int insertAt = -1;
                // The display name is split on '/'. For example "Tools/Export/CSV" gives three
                // segments, so the command goes into nested submenus; a single segment goes
                // straight into the menu.
                string[] subMenuHierarchyNames = display_name.Split('/');

                PopupMenu pluginMenu = null;
                if (subMenuHierarchyNames.Length > 1)
                {
                    pluginMenu = DefinePluginPopupMenu(menu, subMenuHierarchyNames, ref nextCommandPos);
                }
                else
                {
                    pluginMenu = menu;
                    // Top-level commands take the running position, which then moves forward.
                    // Submenu commands keep insertAt -1 and are placed by InsertCommand's -1
                    // handling.
                    insertAt = nextCommandPos;
                    ++nextCommandPos;
                }

                // A plugin with no registered command is skipped, but any submenus already built
                // for it stay in the menu.
                var cmd = CommandManager.FindCommand( cmd_id );
                if (cmd != null)
                {
                    pluginMenu.InsertCommand( cmd, insertAt );
                }
            }
        }

        /// <summary>
        /// Walks all segments but the last, building each submenu id by joining the parent path and
        /// the segment with "_". For top menu id M and "Tools/Export/CSV" this gives M_Tools, then
        /// M_Tools_Export. Existing menus found by FindMenu are reused; new ones are created with
        /// the segment as their text.
        /// </summary>
        private PopupMenu DefinePluginPopupMenu(PopupMenu topMenu, string[] subMenuHierarchy, ref int insertPos)
        {
            PopupMenu currentParentMenu = topMenu;
            string currentPath = currentParentMenu.CommandId;
            for (int i = 0; i < subMenuHierarchy.Length - 1; i++)
            {
                currentPath += ("_" + subMenuHierarchy[i]);
                var menu = CommandManager.FindMenu(currentPath) as PopupMenu;
                if (menu == null)
                {
                    var currentMenuDef = new PopupMenuDefinition(currentPath);
                    menu = CommandManager.AddPopupMenu(currentMenuDef);
                    menu.Text = subMenuHierarchy[i];
                }

                // The first level is inserted into the top menu at insertPos, which then moves
                // forward; deeper levels are appended to their parent, each only when not already
                // present.
                if (i == 0)
                {
                    if (topMenu.FindItem(currentPath) == null)
                    {
                        topMenu.InsertCommand(menu, insertPos);
                        ++insertPos;
                    }
                }
                else
                {
                    if (currentParentMenu.FindItem( currentPath ) == null)
                    {
                        currentParentMenu.AddCommand(menu);
                    }
                }
                currentParentMenu = menu;
            }
            // Returns the deepest submenu, where the plugin command is then inserted.
            return currentParentMenu;
        }

        #endregion
    }
}
