using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.ComponentModel;

using Janus.Windows.UI.Dock;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Dock;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;
using NW = Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using CustomControlGenerator = Autodesk.Pelvotor.Gui.Common.OptionsEditor.CustomControlGenerator;
using Autodesk.Pelvotor.OdViewDll;
using clr = PelvoTor.clr;
using Autodesk.Pelvotor.Gui.Roamer.MFC;

namespace Autodesk.Pelvotor.Gui.Roamer
{
using PelvoTor.clr;
using Autodesk.Pelvotor.Gui.LegacyToolbars;
using ICommand = Autodesk.Pelvotor.Gui.Interface.IToolbarCommand;

public partial class MainWindow : NW.NWForm, IMessageFilter, IMainWindow, ICommandCreator
{
    // status bar controls dealt with in here
    private const int nStatusBarControls = (int)Pane.ePANE_NUM_CONTROLS;

    /// <summary>
    /// Viewer host docked into the main window; the roamer view is taken from it in the constructor
    /// and handed back to it in CreateDockLayout.
    /// </summary>
    private IViewer m_docked_view = null; // Contains the combined roamer view (and viewpoints)
    private NWRoamerView roamerView = null; // Shortcut to the NWROamerView control in m_docked_view.Viewer
    /// <summary>
    /// Cleared after the About command text is formatted once, so later UI updates keep that text.
    /// </summary>
    private bool setAboutString = true;  // if need to set the about string

    /// <summary>
    /// Keyed by plugin name. The first plugin added under a name wins, and LoadPlugin only finds
    /// plugins added before CreateDockLayout runs.
    /// </summary>
    public Dictionary<string, DockBarPlugin> pluginList = new Dictionary<string, DockBarPlugin>();

#if STATE_WATCHER // 019's StateWatcher and MRUFileList are out of the build (the engine's state-watch layer and registry classes are missing)
    private StateWatcher m_option_watcher = null;
#endif

    // Dock windows
    private IDockWindow commentsWnd;
    private IDockWindow selectionTreeWnd;
    private IDockWindow sectionWnd;
    private IDockWindow planWnd;
    private IDockWindow tiltWnd;
    private IDockWindow propertiesWnd;
    private IDockWindow viewpointsWnd;
    private IDockWindow selectionSetsWnd;
    private IDockWindow findCommentsWnd;
    private IDockWindow findItemsWnd;
    private IDockWindow measureWnd;
    private IDockWindow redlineWnd;
    private IDockWindow clashWnd;
    private IDockWindow timelinerWnd;
    private IDockWindow presenterWnd;
    private string m_classic_workspace;

    private string regSection = "MainWindow";
    private string regKey = "Placement";
    public static int ErrorCode = 0;

    NWImageList barImages;
    /// <summary>
    /// One slot per Pane value. Slot 0 doubles as the "already initialised" flag for
    /// StatusControlInit.
    /// </summary>
    Control[] statusControls = new Control[nStatusBarControls];
    /// <summary>
    /// Shared by every status label and created from the first label's font, so all labels use the
    /// same smaller size.
    /// </summary>
    static Font statusBarFont = null;
    static float fontPointSize = 6.25f;

    /// <summary>
    /// Set again when the Edit menu popup closes, so the next UI update resets the Undo text to its
    /// empty-argument form.
    /// </summary>
    bool updateUndo = true;
    bool updateRedo = true;

    #region Constructor

    /// <summary>
    /// Only the split viewer and command handlers are set up here. Dock windows and layouts wait
    /// for OnCreateControl, because they need the window handle.
    /// </summary>
    public MainWindow()
        : base()
    {
        // Called first so the native side is ready before any resource lookup or command handler
        // below touches it.
        InitDll.DummyInit();

        // load the default commands
        string commandFile = "RoamerCommands.xml";
        string defaultCommands = string.Empty;
        // A missing command file is only logged, and DefaultCommands keeps whatever value the base
        // form already had.
        if (LcUResource.FindDataFile(DisplaySettings.LayoutSubDir, commandFile, out defaultCommands, 60u))
        {
            DefaultCommands = defaultCommands;
        }
        else
        {
            DisplaySettings.LogMissingCommandFile(DisplaySettings.LayoutSubDir + "\\" + commandFile, true);
        }

        // Set up the location to read and store workspace files
        string dataDir = LcUResource.GetDataSearchDir(clr.LcUResource.SearchDir.eDIR_USER);
        // Workspaces and the last-session layout both live under the product root data directory;
        // the dialog layout file shares the session file.
        WorkspaceDir = dataDir + "\\Workspaces";
        SessionWorkspace = dataDir + "\\LastSession" + Gui.Layout.Workspace.FileExtension;
        LogDialog.DialogLayoutFile = SessionWorkspace;

        string defaultWorkspace = string.Empty;
        string workspaceFilePane = NWString.TryGetResString("RoamerGUI_WorkspaceFile_Default");
        // Falls back to a fixed file name when the localised resource is missing or empty. If that
        // file isn't found either, DefaultWorkspace stays unset.
        if (string.IsNullOrEmpty(workspaceFilePane))
        {
            workspaceFilePane = "pelvotor_default.xml";
        }
        if (LcUResource.FindDataFile("Workspaces", workspaceFilePane, out defaultWorkspace, 60u))
        {
            DefaultWorkspace = defaultWorkspace;
        }

        // Set up the command handler for review commands (MFC moved)
        if (LcOpSecurity.Check("commands.RoamerGUI_ReviewCategory"))
        {
            // Each handler is added only when the security check allows its category, so disabled
            // categories have no handlers at all.
            AddCommandHandler(new ReviewCommands());
        }

        // Set up the command handler for sectioning commands (MFC replaced)
        if (LcOpSecurity.Check("commands.RoamerGUI_SectioningCategory"))
        {
            AddCommandHandler(new SectionBarCommands());
        }

        // Add command handler for file exporting
        if (LcOpSecurity.Check("commands.RoamerGUI_FileCategory"))
        {
            AddCommandHandler(new ExportPluginCommands());
            ExportPluginCommands.LoadImportExportPlugins();
        }

        // Add comment board commands
        if (LcOpSecurity.Check("commands.RoamerGUI_ViewpointCategory") || LcOpSecurity.Check("commands.RoamerGUI_EditCategory"))
        {
            // One handler serves two categories, so it is added when either is allowed.
            AddCommandHandler(new SavedItemCommands());
        }

        if (LcOpSecurity.Check("commands.RoamerGUI_StatsCategory"))
        {
            AddCommandHandler(new StatusDisplayCommands());
        }

        // Add Object Maniupulation Toolbar commands
        if (LcOpSecurity.Check("commands.RoamerGUI_ObjManipCategory"))
        {
            AddCommandHandler(new ObjManipCommands());
        }

        // The newer command handlers, added the same way.
        AddRoamerCommandHandlers();

        // DragEnter and DragOver share a handler. Setting the Copy effect there is what lets the
        // drop through to MainWindow_DragDrop.
        DragDrop += new DragEventHandler(MainWindow_DragDrop); 
        DragEnter += new DragEventHandler(MainWindow_DragUpdate);
        DragOver += new DragEventHandler(MainWindow_DragUpdate);

        // help related
        NWHelp.DefaultHelpFile = "roamer.chm";
        base.HelpFile = NWHelp.DefaultHelpFile;
        base.HelpID = "helpHomePage";

        // The viewer must exist before RegisterDockWindow below, because a saved layout may name
        // its docking IDs.
        m_docked_view = SplitViewer.Create();
        roamerView = m_docked_view.Viewer;
        Controls.Add(roamerView as Control);

        // Need to use NWForm.RegisterDockWindow, otherwise SplitViewer is not used
        // for docking the control. Always use the handler ID to register.
        foreach (Guid id in SplitViewer.DockingViewIDs)
        {
            // Every split view ID maps to SplitViewer, so a saved layout can recreate split views
            // when it loads.
            RegisterDockWindow(id.ToString(), typeof(SplitViewer));
        }

        // Watchers

        // The option watcher.
        OptionWatchInit();

        // Runs after the option watcher, so status controls exist before the first refresh.
        StatusControlInit();
    }

    #endregion

    /// <summary>
    /// Returns false only when the file does not exist. The open itself is left to the native side
    /// and is not reported back.
    /// </summary>
    private bool OpenFile(string filepath)
    {
        if (File.Exists(filepath))
        {
            // A single path passed as-is; OpenFiles also takes a list joined with ';'.
            OdViewDll.Bridge.OpenFiles(filepath);
            return true;
        }

        return false;
    }

#if OLDER_MESSAGE_BOX // the older NWMessageBox.Result/Buttons are gone from the newer NWMessageBox (019), and nothing routes message boxes through the main window
    public override NWMessageBox.Result ShowMessageBox(string msg, string caption, NWMessageBox.Buttons buttons, NWMessageBox.Icon icon)
    {
        // Routed through the native side so message boxes match the native dialogs.
        Bridge.EMsgBoxResult result = Bridge.MessageBox(msg, MessageBoxBridge.GetMessageBoxButtons(buttons), MessageBoxBridge.GetMessageBoxIcon(icon));
        return MessageBoxBridge.GetMessageBoxResult(result);
    }
#endif

    protected override void OnCreateControl()
    {
        // The native side needs the handle both before and after base creation. The Resize and
        // Move hooks keep its copy of the frame position current.
        InitDll.PreCreateMainWindow(Handle);
        // Called once by hand so the native side has the first size before any resize event fires.
        Bridge.MainWindowResize(this, null);
        this.Resize += Bridge.MainWindowResize;
        this.Move += Bridge.MainWindowResize;
        base.OnCreateControl();
        InitDll.PostCreateMainWindow(Handle);

        // Creation of the RoamerGUI - aka MFC 'UI Commands'
        MainWindowBridge.InitMainWindow(this as IMainWindow);
        // must set this before window is displayed
        Bridge.TooltipHandler = new MFC.MFCTooltipInterface();

        // needed for a number of classes
#if OLDER_FILE_UNITS // UnitUtils.FileUnitInterface stands only in the older UnitUtils copies (019, 018), out of the build; the newer UnitUtils takes the document's units
        CommonGUI.UnitUtils.FileUnitInterface = new FileUnitsImpl();
#endif

        // lay out the controls
        if (LoadLayoutOnStartup)
        {
            // hide the window, will be initially shown by workspace operation
            Visible = false;
            // The window stays hidden while placement and layout are applied, so the user never
            // sees it jump from a default position.
            LoadSettings();

            // Dock windows get built here, so the help and command checks below depend on this
            // running first.
            LoadStartingLayout();

            // Show the window
            if (!HiddenState.StartHidden)
            {
                // Shown only if not hidden by start state. The check after ActivateEventPlugins
                // hides it again in case a plugin showed it.
                Visible = true;
            }
        }

        // do this after the dockable windows or docking regions are loaded
        // to allow for property sheet resource strings
        DoCommandChecks();

        // Event plugins are started after all commands and dock windows exist.
        ActivateEventPlugins();
        // The options kept from the last session, once the window and its plug-ins defined theirs.
        clr.LcOpRegistry.LoadGlobalOptions();

        // This is intentionally done last.
        if (HiddenState.StartHidden)
        {
            // Done after plugins, which may have made the window visible.
            Visible = false;
        }
    }

    protected override void OnLoad(System.EventArgs e)
    {
        base.OnLoad(e);
    }

    /// <summary>
    /// Hides commands that are not licensed or not enabled. Called once at creation, after the
    /// layout has loaded.
    /// </summary>
    private void DoCommandChecks()
    {

        if (!LcOpSecurity.Check("nw_publish"))
        {
            ToolbarManager.ShowCommand("RoamerGUI_FILE_PUBLISH", false);
        }

        // Save is hidden only when neither file format can be written.
        if (!LcOpSecurity.Check("nwd_write") && !LcOpSecurity.Check("nwf_write"))
        {
            ToolbarManager.ShowCommand("RoamerGUI_FILE_SAVE", false);
            ToolbarManager.ShowCommand("RoamerGUI_FILE_SAVE_AS", false);
        }

        if (!LcOpSecurity.Check("lcodpdbmfc"))
        {
            ToolbarManager.ShowCommand("RoamerGUI_DataTools", false);
        }

        if (!SessionSettings.FeatureStatsGraphs())
        {
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_TIME_GRAPH", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_RATE_GRAPH", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_MEM_ALLOC_GRAPH", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_MEM_USAGE_GRAPH", false);
        }

        if (!SessionSettings.FeatureDisplayStatus())
        {
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_FRAME_AVG", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_TIME_AVG", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_RATE_AVG", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_MEM_ALLOC_CALC", false);
            ToolbarManager.ShowCommand("RoamerGUI_OM_STATS_MEM_USAGE_CALC", false);
            // The Status Display menu is hidden only when it has nothing left, meaning both the
            // averages and the graphs are off.
            if (!SessionSettings.FeatureStatsGraphs())
            {
                ToolbarManager.ShowCommand("RoamerGUI_StatusDisplayMenu", false);
            }
        }

        if (!SessionSettings.FeatureSpeedBench())
        {
            ToolbarManager.ShowCommand("RoamerGUI_SPEED_BENCHMARK", false);
        }

        if (!SessionSettings.FeatureSpeedTime())
        {
            ToolbarManager.ShowCommand("RoamerGUI_SPEED_TIME_ANIM", false);
        }

        if (!LcOpSecurity.Check("customize_gui"))
        {
            ToolbarManager.AllowCustomizeCommands = false;
        }
    }


	/// <summary>
	/// A command id that doesn't name an ECmdId member makes Enum.Parse throw ArgumentException,
	/// and the command is then ignored.
	/// </summary>
	public override void DoCmd(IBaseCommand command)
	{
		try
		{
			// Case-sensitive parse, so command ids must match the enum member names exactly.
			OdViewDll.Bridge.ECmdId id = (OdViewDll.Bridge.ECmdId)Enum.Parse(typeof(OdViewDll.Bridge.ECmdId), command.CommandId);

			OdViewDll.Bridge.DoCmd(id);
		}
		catch (System.ArgumentException)
		{
			// unknown command
		}
	}

    public ICommandCreator CommandCreator
    {
        get
        {
            return this;
        }
    }
    
    public ICommand CreateCommand(string text, string uniqueName)
    {
        ICommand command = CreateCommand(uniqueName);
        command.Text = text;
        return command;
    }

    /// <summary>
    /// Returns the existing command when the name is already registered, so repeated calls never
    /// make duplicates. New commands are MFCCommand.
    /// </summary>
    public ICommand CreateCommand(string uniqueName)
    {
        ToolbarCommand command = null;
        if (ToolbarManager.GetToolbarCommand(uniqueName) == null)
        {
            // create the command
            command = new MFC.MFCCommand(uniqueName);
        }
        else
        {
            // get the existing command
            command = ToolbarManager.GetToolbarCommand(uniqueName) as ToolbarCommand;
        }

        return command;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // The native side may refuse to close, for example to keep unsaved work. In that case
        // nothing is saved and the window stays open.
        bool result = OdViewDll.Bridge.CanCloseFrame();

        if (!result)
        {
            e.Cancel = true;
            return;
        }
        // Marks closing before settings are saved, so the native side knows the frame is going
        // away.
        OdViewDll.Bridge.Closing = true;
        // Saved before base.OnClosing, while the window state and bounds are still valid.
        SaveSettings();
        base.OnClosing(e);
    }

    protected override void OnClosed(System.EventArgs e)
    {
        base.OnClosed(e);

        Bridge.TooltipHandler = null;
        // The CLR exit result becomes the process error code.
        ErrorCode = OdViewDll.InitDll.ExitCLR();
    }

    protected override void OnActivateApp(bool active)
    {
        base.OnActivateApp(active);
        Bridge.OnActivateApp(active);
    }

    protected override void OnEnable(bool active)
    {
        // Skipped while the native side is itself enabling windows, so the enable state doesn't
        // bounce back into it.
        if (Bridge.IsInAppEnableWindowCode())
            return;

        base.OnEnable(active);
        Bridge.OnMainWindowEnable(active);
    }

    public override void OnIdle(object sender, EventArgs e)
    {
        Bridge.DoIdleUpdate();

        // The startup error is held until the splash screen is gone, so the report isn't hidden
        // behind it.
        if (StartUpWarning && !Bridge.IsSplashScreenDisplayed())
        {
            Gui.Layout.Workspace.ReportStartUpError();
            StartUpWarning = false;
        }

        base.OnIdle(sender, e);
    }

    /// <summary>
    /// Handled here, before menu shortcuts, so these keys go to the viewer commands.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Home zooms to the current selection.
        if (keyData == Keys.Home)
        {
            OdViewDll.Bridge.DoCmd(OdViewDll.Bridge.ECmdId.eVIEW_SELECTED);

            // no more processing required
            return true;
        }
        else if (keyData == (Keys.MButton | Keys.Space | Keys.Control))
        {
            // Set the viewpoint to the data not the viewer.
            OdViewDll.Bridge.DoCmd(OdViewDll.Bridge.ECmdId.eOM_VIEW_ALL);

            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }
        

    /// <summary>
    /// F11 with no modifiers toggles full screen before any other filtering, even when another form
    /// has focus.
    /// </summary>
    public override bool PreFilterMessage(ref System.Windows.Forms.Message m)
    {
        if (m.Msg.Equals((int)NW.WindowMessages.WM_KEYDOWN) && m.WParam.ToInt32() == (int)Keys.F11 && Control.ModifierKeys == Keys.None)
        {
            FullScreen = !FullScreen;
            return true;
        }

        // In context help mode, a click the native help accepts turns the mode off. The message
        // still carries on to the checks below.
        if (NW.NWForm.contextHelpMode && m.Msg == (int)NW.WindowMessages.WM_LBUTTONDOWN)
        {
            Point pos = Cursor.Position;
            if (MFCHelp.FromPos(pos.X, pos.Y))
            {
                ActivateContextHelp(false);
            }
        }

        if (base.PreFilterMessage(ref m))
        {
            return true;
        }

        // Clicking inside an inactive dock window's client area activates it. Clicks on its title
        // bar or border are left to the docking library.
        if (m.Msg == (int)NW.WindowMessages.WM_LBUTTONDOWN || m.Msg == (int)NW.WindowMessages.WM_RBUTTONDOWN)
        {
            Point screenPos = Cursor.Position;
            IDockWindow mouseWindow = DockWindowHitTest(screenPos);
            if (mouseWindow != null && mouseWindow != NW.NWDockWindow.ActiveWindow)
            {
                Point clientPos = mouseWindow.ScreenLocation;
                Rectangle clientRect = mouseWindow.ClientRectangle;
                // ClientRectangle is client-relative, so it is offset by the window's screen
                // location before the hit test.
                clientRect.Offset(clientPos);

                if (clientRect.Contains(screenPos))
                {
                    mouseWindow.Activate();
                }
            }
        }

        if (Bridge.PreTranslateMsg(ref m))
            return true;

        // When another form is active, such as a floating window, shortcuts are matched by hand
        // against every command. The first match eats the key even if that command is disabled.
        if (Form.ActiveForm != this)
        {
            if (m.Msg == (int)NW.WindowMessages.WM_KEYDOWN || m.Msg == (int)NW.WindowMessages.WM_SYSKEYDOWN)
            {
                int wParam = m.WParam.ToInt32();
                Keys keyCode = (Keys)Enum.ToObject(typeof(Keys), wParam);
                Keys modifiers = ModifierKeys;
                Keys keyData = modifiers | keyCode;

                for (int index = 0; index < ToolbarManager.CommandCount; ++index)
                {
                    ICommand command = ToolbarManager.GetToolbarCommand(index);
                    if (keyData == (Keys)command.Shortcut)
                    {
                        if (command.Enabled)
                            ToolbarManager.InvokeCommand(command);

                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Activates the MFC content when a dock window is clicked, unless it is an auto-hidden window
    /// that is currently collapsed.
    /// </summary>
    protected override void OnDockWndMouseUp(object sender, NWMouseArgs e)
    {
        NW.NWDockWindow window = sender as NW.NWDockWindow;
        if (!window.AutoHide || window.AutoHideActive)
        {
            MFCControl mfcControl = window.Contents as MFCControl;
            if (mfcControl != null)
            {
                mfcControl.Activate(true);
            }
        }
    }

    /// <summary>
    /// Walks up the parent chain from the window under the point and returns the first dock window.
    /// A roamer view maps to its docking parent. Returns null if none is found.
    /// </summary>
    protected IDockWindow DockWindowHitTest(Point screenPos)
    {
        IntPtr hwnd = NW.NWForm.WindowFromPoint(screenPos);
        while (!hwnd.Equals((IntPtr)0))
        {
            Control hitControl = Control.FromHandle(hwnd);
            if (hitControl != null)
            {
                IDockWindow hitWindow = hitControl as IDockWindow;
                if (hitWindow != null)
                    return hitWindow;
                else
                {
                    NWRoamerView roamerWindow = hitControl as NWRoamerView;
                    if (roamerWindow != null)
                        return roamerWindow.DockingParent;
                }
            }

            hwnd = NW.NWForm.GetParent(hwnd);
        }

        return null;
    }

    /// <summary>
    /// Help names are looked up in the MFC ids first, then the roamer ids. Empty or unknown names
    /// give 0.
    /// </summary>
    public override int TranslateHelpId(string str)
    {
        if (string.IsNullOrEmpty(str))
            return 0;

        try
        {
            // Try MFC Help
            return (int)Enum.Parse(typeof(HelpMFCIds), str);
        }
        catch (ArgumentException)
        {
        }

        try
        {
            // Try Roamer's help
            return (int)Enum.Parse(typeof(HelpRoamer), str);
        }
        catch (ArgumentException)
        {
        }

        return 0;
    }

    public override bool GetSplashImage(ref Bitmap splash)
    {
        return OdViewDll.Bridge.GetSplashImage(ref splash);
    }

    #region Clash testing specific command handling

    public void RoamerGUI_ToggleClashDetective_OnCmd(ICommand command)
    {
        if (clashWnd != null)
        {
            // The toggle and UI handlers below do nothing, or hide the command, when a window is
            // null because its plugin or dockbar was not loaded or not allowed.
            clashWnd.Closed = !clashWnd.Closed;
        }
    }

    public void RoamerGUI_ToggleClashDetective_OnCmdUI(ICommand command)
    {
        if (clashWnd != null)
        {
            command.On = !(clashWnd.Closed);
        }
        else
        {
            // Hide it if we don't have a dll containing Clash Detective
            command.Visible = false;
        }
    }
    
    public void RoamerGUI_TogglePresenter_OnCmd(ICommand command)
    {
        if (presenterWnd != null)
        {
            presenterWnd.Closed = !presenterWnd.Closed;
        }
    }

    public void RoamerGUI_TogglePresenter_OnCmdUI(ICommand command)
    {
        if (presenterWnd != null)
        {
            command.On = !(presenterWnd.Closed);
        }
        else
        {
            // Hide it if we don't have a dll containing Presenter
            command.Visible = false;
        }
    }
    
    public void RoamerGUI_ToggleTimeliner_OnCmd(ICommand command)
    {
        if (timelinerWnd != null)
        {
            timelinerWnd.Closed = !timelinerWnd.Closed;
        }
    }

    public void RoamerGUI_ToggleTimeliner_OnCmdUI(ICommand command)
    {
        if (timelinerWnd != null)
        {
            command.On = !(timelinerWnd.Closed);
        }
        else
        {
            // Hide it if we don't have a dll containing Timeliner
            command.Visible = false;
        }
    }
    
    #endregion

    public void RoamerGUI_OM_REDLINE_OnCmd(ICommand command)
    {
        if (redlineWnd != null)
        {
            redlineWnd.Closed = !redlineWnd.Closed;
        }
    }

    public void RoamerGUI_OM_REDLINE_OnCmdUI(ICommand command)
    {
        if (redlineWnd != null)
        {
            command.On = !(redlineWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_MODE_DIMENSION_OnCmd(ICommand command)
    {
        if (measureWnd != null)
        {
            measureWnd.Closed = !measureWnd.Closed;
        }
    }

    public void RoamerGUI_MODE_DIMENSION_OnCmdUI(ICommand command)
    {
        if (measureWnd != null)
        {
            command.On = !(measureWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_HYPERLINK_OnCmdUI(ICommand command)
    {
        OdViewDll.Bridge.DoUpdateCmdUI(OdViewDll.Bridge.ECmdId.eOM_HYPERLINKLIST, command);
    }

    public void RoamerGUI_OM_SMARTTAGS_OnCmdUI(ICommand command)
    {
        OdViewDll.Bridge.DoUpdateCmdUI(OdViewDll.Bridge.ECmdId.eOM_SMARTTAGS_VISIBLE, command);
    }

    public void RoamerGUI_EDIT_BACKGROUND_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_BACKGROUND, command);
    }

    public void RoamerGUI_EDIT_LIGHTING_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_LIGHTING, command);
    }

    #region Optionset handling

#if WINFORMS_OPTIONS_EDITOR // the older options command: its editor flags (EditFlags.eShowShared, eDefaultEditFlags) are not those of the built 018 editor; ToolCommands.RoamerGUI_EditOptions_OnExecute handles the command
    public void RoamerGUI_EditOptions_OnCmd(ICommand command)
    {
        // Holding shift also shows the shared option pages.
        bool m_show_shared_pages = ((ModifierKeys & Keys.Shift) != 0);

        EditFlags flags = m_show_shared_pages ? EditFlags.eShowShared : EditFlags.eDefaultEditFlags;
        OptionsEditorDlg dlg = OptionsEditorDlg.CreateDlg(ApplicationMainWnd, flags, new EditorDlg.UpdateKernelHook(Bridge.DoKernelUpdate));
        RegisterRoamerOptionControls(dlg.Factory);

        // Options are saved only on OK, but the kernel is updated even on cancel so edits that
        // were previewed are re-synced.
        if (dlg.ShowModal() == NWDialogResult.OK)
        {
            clr.LcOpRegistry.SaveGlobalOptions();
        }
        Bridge.DoKernelUpdate();
    }
#endif

    /// <summary>
    /// Static so other editors can register the same custom controls.
    /// </summary>
    public static void RegisterRoamerOptionControls(ControlFactory factory)
    {
        string eClass = clr.LcOpOptionSet.ElementItemPathClass();
        CustomControlGenerator.CtrlGenT<OpSetItemPathControl>.AddControl(factory, eClass, ControlFactory.eLevel.eWITHIN_PANE);

        string selectionClass = clr.LcOpOptionSet.FindSelectionClass();
        CustomControlGenerator.CtrlGenT<OpSetSelectionControl>.AddControl(factory, selectionClass, ControlFactory.eLevel.eWITHIN_PANE);
        
        // Let any op option sets use the picker control.
        CustomControlGenerator.CtrlGenT<Point3dPickerControl>.AddControl(factory, "point3d", ControlFactory.eLevel.eWITHIN_PANE);
        CustomControlGenerator.PaneGenT<AutoRecover.AutoSaveFileLocationOptions>.AddControl(factory, "auto_save_options", ControlFactory.eLevel.eWITHIN_PANE);
    }

    public void RoamerGUI_EditOptions_OnCmdUI(ICommand command)
    {
        command.Enabled = true;
    }
    #endregion

    #region UIcustomization

    public void RoamerGUI_CustomizeCommands_OnCmd(ICommand command)
    {
        ToolbarManager.CustomizeCommands();
    }

    public void RoamerGUI_CustomizeCommands_OnCmdUI(ICommand command)
    {
        if (!LcOpSecurity.Check("customize_gui"))
        {
            command.Visible = false;
        }
    }
    #endregion

    #region Option watcher

    // Refresh the GUI status when an option item is changed.
    private void OptionWatchInit()
    {
#if STATE_WATCHER // 019's StateWatcher and MRUFileList are out of the build (the engine's state-watch layer and registry classes are missing)
        if (m_option_watcher == null)
        {
            m_option_watcher = new StateWatcher();
            m_option_watcher.BeginWatch(Bridge.GetRoamerState(), clr.LcOpPluginEnum.Part.eGlobalOptions);
            // Every global options change reapplies the MRU length.
            m_option_watcher.OnNotify += (elementClass, part, access, watcher) => { GlobalOptionsRefresh();  };
        }
#endif
    }

    private void GlobalOptionsRefresh()
    {
#if STATE_WATCHER
        // Update the mru count.
        MRUFileList fileList = MRUFileList.GetMRUFileList();
        fileList.MaxLength = MruState.FileCount;
#endif
    }

    #endregion
        
    #region Dynamic bar plugin support

    /*!
    Add a plugin to the list to be loaded during LoadDynamicDockBar().
    */
    public void AddDockBarPlugin(DockBarPlugin newPlugin)
    {
        // First registration wins; a duplicate name is ignored.
        if (!pluginList.ContainsKey(newPlugin.Name))
        {
            pluginList[newPlugin.Name] = newPlugin;
        }
    }

    #endregion

    #region Window mgmt

    /// <summary>
    /// Returns null when the dockbar isn't allowed by security; CreateMfcDockWindow accepts that
    /// null.
    /// </summary>
    private MFC.MFCControl CreateMFCControl(OdViewDll.ToolbarEnum id)
    {
        if (LcOpSecurity.Check("dockbar." + id.ToString()))
        {
            return new MFCControl(id);
        }
        return null;
    }

    /// <summary>
    /// Returns null for a null control or one that failed to load, so each window field may stay
    /// null.
    /// </summary>
    private IDockWindow CreateMfcDockWindow(MFCControl ctrl, string title, Guid id, bool limitSize, bool autoScroll)
    {
        if (ctrl != null && ctrl.Loaded)
        {
            // The ClosedChanged hook lets the MFC control follow when its dock window is shown or
            // hidden.
            IDockWindow wnd = CreateDockWindow(ctrl, title, id, limitSize, autoScroll, false);
            wnd.ClosedChanged += new DockWindowClosedArgs.Handler(ctrl.ClosedChanged);
            return wnd;
        }
        return null;
    }

	/// <summary>
	/// Must run after plugins are added with AddDockBarPlugin, since LoadPlugin only looks in
	/// pluginList.
	/// </summary>
	protected override void CreateDockLayout()
    {
        StatusBar = true;

        #region Dock Windows

        MFCControl commentsCtrl = CreateMFCControl(ToolbarEnum.IDD_MESSAGE_BOARD);
        MFCControl selectionTreeCtrl = CreateMFCControl(ToolbarEnum.IDD_TREE_VIEW);
        MFCControl sectionCtrl = CreateMFCControl(ToolbarEnum.IDD_SECTION);
        MFCControl planCtrl = CreateMFCControl(ToolbarEnum.IDD_PLAN);
        MFCControl tiltCtrl = CreateMFCControl(ToolbarEnum.IDD_TILTBAR);
        MFCControl propertiesCtrl = CreateMFCControl(ToolbarEnum.IDD_ATTRIB_BAR);
        MFCControl viewpointsCtrl = CreateMFCControl(ToolbarEnum.IDD_VP_ORG);
        MFCControl selectionSetsCtrl = CreateMFCControl(ToolbarEnum.IDD_SELECTIONSETS_BAR);
        MFCControl findCommentsCtrl = CreateMFCControl(ToolbarEnum.IDD_MESSAGE_SEARCH_BAR);
        MFCControl findItemsCtrl = CreateMFCControl(ToolbarEnum.IDD_FIND_ITEM);
        MFCControl measureCtrl = CreateMFCControl(ToolbarEnum.IDD_MEASUREBAR);
        MFCControl redlineCtrl = CreateMFCControl(ToolbarEnum.IDD_REDLINEBAR);

        // The GUIDs identify windows in saved workspace files. Changing one orphans that window's
        // saved layout.
        commentsWnd = CreateMfcDockWindow(commentsCtrl, NWString.GetResString("RoamerGUI_Comments"), new Guid("{525BAF9C-7E49-4600-9BC8-6ED7F08475C2}"), false, true);
        selectionTreeWnd = CreateMfcDockWindow(selectionTreeCtrl, NWString.GetResString("RoamerGUI_SelectionTree"), new Guid("{F81677B8-942F-4564-8B52-D4C42A4CBD70}"), false, false);
        sectionWnd = CreateMfcDockWindow(sectionCtrl, NWString.GetResString("RoamerGUI_SectionView"), new Guid("{79D85083-9E33-4b44-94EF-72DE14802CFA}"), false, false);
        planWnd = CreateMfcDockWindow(planCtrl, NWString.GetResString("RoamerGUI_PlanView"), new Guid("{26EBB230-ECA3-4397-8FF7-A20B24F14B14}"), false, false);
        tiltWnd = CreateMfcDockWindow(tiltCtrl, NWString.GetResString("RoamerGUI_Tilt"), new Guid("{EED1A2F2-6945-42e6-A1F0-771266E1DD60}"), false, false);
        if (tiltWnd != null)
        {
            // The tilt bar docks only at the left or right and never auto-hides.
            tiltWnd.DisableDocking = DockPosition.Top | DockPosition.Bottom;
            tiltWnd.CanAutoHide = false;
        }
        propertiesWnd = CreateMfcDockWindow(propertiesCtrl, NWString.GetResString("RoamerGUI_Properties"), new Guid("{5449343B-2B07-4898-BDDE-54C73256D4AA}"), false, true);
        viewpointsWnd = CreateMfcDockWindow(viewpointsCtrl, NWString.GetResString("RoamerGUI_Viewpoints"), new Guid("{079CEBCE-971C-4be4-AEA5-7C2BFE7EC18D}"), false, false);
        selectionSetsWnd = CreateMfcDockWindow(selectionSetsCtrl, NWString.GetResString("RoamerGUI_SelectionSets"), new Guid("{34E85DDD-2FF4-4f41-B456-A44EEDC62CB8}"), false, false);
        findCommentsWnd = CreateMfcDockWindow(findCommentsCtrl, NWString.GetResString("RoamerGUI_FindComments"), new Guid("{318D5F29-8237-445e-8EE2-80778402E35D}"), false, true);
        findItemsWnd = CreateMfcDockWindow(findItemsCtrl, NWString.GetResString("RoamerGUI_FindItems"), new Guid("{8A9504EB-3DAB-4b65-87F0-F5F1713DA504}"), false, true);
        if (findItemsWnd != null)
        {
            // findItemsCtrl can't be null here, since the window exists only when its control
            // loaded.
            findItemsWnd.AutohideActiveChanged += new DockWindowAutohideArgs.Handler(findItemsCtrl.AutohideActiveChanged);
        }
        measureWnd = CreateMfcDockWindow(measureCtrl, NWString.GetResString("RoamerGUI_MeasureTools"), new Guid("{BE6A795C-00D3-4286-A3C0-D0FD11AC1FBC}"), true, true);
        redlineWnd = CreateMfcDockWindow(redlineCtrl, NWString.GetResString("RoamerGUI_RedlineTools"), new Guid("{C1B87302-059E-489d-A307-1A5B5787C7F8}"), true, true);

        // Add dynamic dock bar support

        LoadPlugin("lcodpclash", ref clashWnd, clr.LcUResource.FindString("clash"));
        LoadPlugin("lcodptimeliner", ref timelinerWnd, clr.LcUResource.FindString("timeliner"));
        LoadPlugin("lcodplw", ref presenterWnd, clr.LcUResource.FindString("presenter"));

        // The newer panels, ribbon and status bar.
        CreateRoamerDockWindows();
        #endregion

        #region Viewer Windows

        // The viewer is attached again after docking, because the constructor added it directly to
        // Controls.
        m_docked_view.DisplayTitleBar = TriStateBool.False;
        m_docked_view.Viewer = roamerView;
        AddDockWindow(m_docked_view);

        SplitViewer.ActiveView = m_docked_view;
        #endregion

        #region Setup Help

        SetupHelp();

        #endregion
    }

    /// <summary>
    /// Does nothing when the plugin isn't registered or isn't known to the plugin database. Export
    /// plugins supply their own title; others use defaultTitle.
    /// </summary>
    private void LoadPlugin(string pluginName, ref IDockWindow wnd, string defaultTitle)
    {
#if OLDER_PLUGIN_DB // LcOpDB.GetPluginByName, LcOpExportPlugin.GetUserString and LcOpPluginEnum.Caps.eExportAny stand in no PelvoTor.clr wrapper (the older engine plug-in DB)
        if (pluginList.ContainsKey(pluginName))
        {
            DockBarPlugin theItem = pluginList[pluginName];
            MFCControl ctrl = new MFCControl(theItem.ID);
            if (ctrl == null)
                return;

            clr.LcOpPlugin notes = clr.LcOpDB.GetPluginByName(pluginName);
            if (notes == null)
                return;

            string userString = string.Empty;
            clr.LcOpExportPlugin exportPlugin = notes as clr.LcOpExportPlugin;
            if (exportPlugin != null)
            {
                exportPlugin.GetUserString(out userString);
            }
            else
            {
                userString = defaultTitle;
            }
            wnd = CreateMfcDockWindow(ctrl, userString, theItem.DockWindowID, false, true);
        }
#endif
    }

    protected override void LoadSafeDockLayout()
    {
        LoadDockingLayout(CreateSafeDockLayout());
    }

    /// <summary>
    /// Built-in fallback layout. Each window present gets its own floating spot, moved 30,30 on
    /// from the one before, from the top-left of the screen showing the window. The first spot is
    /// at left+30, top+30, the next at left+60, top+60.
    /// </summary>
    private IDockLayout CreateSafeDockLayout()
    {
        NWDockLayout layout = new NWDockLayout();
        Screen safeScreen = Screen.PrimaryScreen;
        Rectangle desktop = DesktopBounds;
        // Falls back to the primary screen unless the window's top-left lies on a different
        // screen.
        if (Screen.FromPoint(desktop.Location) != safeScreen)
            safeScreen = Screen.FromPoint(DesktopBounds.Location);

        Rectangle desktopBounds = safeScreen.Bounds;
        Size offset = new Size(30, 30);
        Point floatingLocation = new Point(desktopBounds.Left, desktopBounds.Top);
        
        if (commentsWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(commentsWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.DockPosition = DockPosition.Bottom;
        }

        IDockGroupLayout group = layout.CreateGroup(DockGroupType.Tab);
        group.DockPosition = DockPosition.Left;

        if (selectionTreeWnd != null)
        {
            IDockWindowLayout wndLayout = group.Add(selectionTreeWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (sectionWnd != null)
        {
            IDockWindowLayout wndLayout = group.Add(sectionWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.Closed = true;
        }

        if (planWnd != null)
        {
            IDockWindowLayout wndLayout = group.Add(planWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (tiltWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(tiltWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.DockPosition = DockPosition.Right;
        }

        IDockGroupLayout rightGroup = layout.CreateGroup(DockGroupType.Tab);
        rightGroup.DockPosition = DockPosition.Right;

        if (propertiesWnd != null)
        {
            IDockWindowLayout wndLayout = rightGroup.Add(propertiesWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (selectionSetsWnd != null)
        {
            IDockWindowLayout wndLayout = rightGroup.Add(selectionSetsWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.Closed = true;
        }
 
        if (viewpointsWnd != null)
        {
            IDockWindowLayout wndLayout = rightGroup.Add(viewpointsWnd);
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (clashWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(clashWnd);
            wndLayout.Closed = true;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.DockPosition = DockPosition.None;
        }

        if (timelinerWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(timelinerWnd);
            wndLayout.Closed = true;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.DockPosition = DockPosition.None;
        }

        if (presenterWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(presenterWnd);
            wndLayout.Closed = true;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
            wndLayout.DockPosition = DockPosition.None;
        }

        if (findCommentsWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(findCommentsWnd);
            wndLayout.Closed = true;
            wndLayout.DockPosition = DockPosition.None;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (findItemsWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(findItemsWnd);
            wndLayout.Closed = true;
            wndLayout.DockPosition = DockPosition.None;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (measureWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(measureWnd);
            wndLayout.Closed = true;
            wndLayout.DockPosition = DockPosition.None;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        if (redlineWnd != null)
        {
            IDockWindowLayout wndLayout = layout.Add(redlineWnd);
            wndLayout.Closed = true;
            wndLayout.DockPosition = DockPosition.None;
            wndLayout.FloatingLocation = floatingLocation = floatingLocation + offset;
        }

        // The viewer fills whatever space is left after the docked panels.
        if (m_docked_view != null)
        {
            IDockWindowLayout wndLayout =  layout.Add(m_docked_view);
            wndLayout.DockPosition = DockPosition.Fill;
        }

        return layout;
    }

    public string ClassicWorkspace
    {
        get { return m_classic_workspace; }
        set { m_classic_workspace = value; }
    }

    /// <summary>
    /// A closed split view is deleted rather than hidden, and focus returns to the main viewer.
    /// </summary>
    protected override void OnDockWndClosedChanged(IDockWindow wnd)
    {
        if (wnd != m_docked_view && wnd.Closed)
        {
            SplitViewer sViewWnd = wnd as SplitViewer;
            if (sViewWnd != null && sViewWnd.Closed)
            {
                DeleteDockWindow(wnd);
                // Set to null so the base call below gets null for the deleted window.
                wnd = null;
                
                NW.NWForm.RemoveRedundantWindows();
            }

            if (wnd != m_docked_view)
                m_docked_view.Activate();
        }
        
        base.OnDockWndClosedChanged(wnd);
    }

    private void SetMFCHelpIfValid(IDockWindow window, HelpMFCIds value, string helpFile)
    {
        if (window != null)
        {
            window.HelpID = value.ToString();

            if (!string.IsNullOrEmpty(helpFile))
            {
                window.HelpFile = helpFile;
            }
        }
    }

    private void SetupHelp()
    {
        // Add the help to all windows.
        SetMFCHelpIfValid(commentsWnd, HelpMFCIds.HID_OM_COMMENTS, "");
        SetMFCHelpIfValid(selectionTreeWnd, HelpMFCIds.HIDD_OM_TREE_VIEW, "");
        SetMFCHelpIfValid(sectionWnd, HelpMFCIds.HID_OM_VIEW_XSECT_THUMBNAIL, "");
        SetMFCHelpIfValid(planWnd, HelpMFCIds.HID_OM_VIEW_PLAN_THUMBNAIL, "");
        SetMFCHelpIfValid(tiltWnd, HelpMFCIds.HIDD_OM_TILTBAR, "");
        SetMFCHelpIfValid(propertiesWnd, HelpMFCIds.HID_EDIT_PROPERTIES, "");
        SetMFCHelpIfValid(viewpointsWnd, HelpMFCIds.HID_VP_DLG, "");
        SetMFCHelpIfValid(selectionSetsWnd, HelpMFCIds.HIDD_OM_SELECTION_SETS, "");
        SetMFCHelpIfValid(findCommentsWnd, HelpMFCIds.HIDD_OM_FIND, "");
        SetMFCHelpIfValid(findItemsWnd, HelpMFCIds.HIDD_FIND_OBJECT, "");
        SetMFCHelpIfValid(measureWnd, HelpMFCIds.HIDD_MEASURE, "");
        SetMFCHelpIfValid(redlineWnd, HelpMFCIds.HIDD_REDLINE, "");
        SetMFCHelpIfValid(clashWnd, HelpMFCIds.HIDD_CLASH_DLG, "");
        SetMFCHelpIfValid(timelinerWnd, HelpMFCIds.HID_TIMELINER_TOOL, "");
        SetMFCHelpIfValid(presenterWnd, HelpMFCIds.HIDD_PRESENTER_DIALOG, "");
    }
 
    #endregion

    #region Load settings

	/// <summary>
	/// Restores bounds only when a valid placement was stored; otherwise the default start position
	/// is kept.
	/// </summary>
	private void LoadSettings()
	{
		NW.WindowPlacement placement = new NW.WindowPlacement();
		if (ReadWindowPlacement(ref placement))
		{
            StartPosition = FormStartPosition.Manual;
            DesktopBounds = placement.NormalPlacement;

            if (placement.State == FormWindowState.Maximized)
            {
                ShowMaximized = true;
            }
		}
	}

    private void SaveSettings()
    {
        NW.WindowPlacement placement = new NW.WindowPlacement();
        // RestoreBounds is used when maximized or minimized, so the normal size is kept. Minimized
        // is stored as Normal so the next start isn't minimized.
        switch (WindowState)
        {
            case FormWindowState.Maximized:
                placement.State = FormWindowState.Maximized;
                placement.NormalPlacement = RestoreBounds;
                break;
            case FormWindowState.Minimized:
                placement.State = FormWindowState.Normal;
                placement.NormalPlacement = RestoreBounds;
                break;
            case FormWindowState.Normal:
                placement.State = FormWindowState.Normal;
                placement.NormalPlacement = DesktopBounds;
                break;
        }   
        WriteWindowPlacement(placement);
    }

    /// <summary>
    /// Format is "state,left,top,width,height". Fewer than five fields gives false. A malformed
    /// number or state throws.
    /// </summary>
    private bool ReadWindowPlacement(ref NW.WindowPlacement wp)
    {
        string defaultValue = string.Empty;
        string data = string.Empty;
        clr.LcUSysRegistry.GetWideString(regSection, regKey, defaultValue, out data);
        string[] subItems = data.Split(',');
        if (subItems.Length < 5)
        {
            // invalid
            return false;
        }

        // The state is written as a number. Enum.Parse accepts numeric strings, so "2" reads back
        // as Maximized.
        wp.State = (FormWindowState)Enum.Parse(typeof(FormWindowState), subItems[0]);
        int x = int.Parse(subItems[1], CultureInfo.InvariantCulture);
        int y = int.Parse(subItems[2], CultureInfo.InvariantCulture);
        int minWidth = int.Parse(subItems[3], CultureInfo.InvariantCulture);
        int minHeight = int.Parse(subItems[4], CultureInfo.InvariantCulture);
        wp.NormalPlacement = new Rectangle(x, y, minWidth, minHeight);
        CorrectWindowPlacement(ref wp);

        return true;
    }

    private void WriteWindowPlacement(NW.WindowPlacement wp)
    {
        string state = ((int)wp.State).ToString(CultureInfo.InvariantCulture);
        string left = wp.NormalPlacement.Left.ToString(CultureInfo.InvariantCulture);
        string top = wp.NormalPlacement.Top.ToString(CultureInfo.InvariantCulture);
        string width = wp.NormalPlacement.Width.ToString(CultureInfo.InvariantCulture);
        string height = wp.NormalPlacement.Height.ToString(CultureInfo.InvariantCulture);
        // For example "2,100,50,1280,720".
        string data = string.Join(",", new string[] { state, left, top, width, height });

        PelvoTor.clr.LcUSysRegistry.SetWideString(regSection, regKey, data);
    }

    #endregion 

    #region Drag and Drop

    public override bool AllowDrop
    {
        get { return true; }
    }

    private void MainWindow_DragUpdate(object sender, DragEventArgs e)
    {
        if (GetDropFiles(e.Data) != null)
        {
            e.Effect = DragDropEffects.Copy;
        }
        return;
    }

    private void MainWindow_DragDrop(object sender, DragEventArgs e)
    {
        // The effect is reset afterwards so a second event doesn't reopen the same files.
        if (e.Effect != DragDropEffects.None)
        {
            List<string> filepaths = GetDropFiles(e.Data);
            if (filepaths != null && filepaths.Count > 0)
            {
                // Paths are joined with ';' into one OpenFiles call, for example "a.nwd;b.dwg".
                string merge = filepaths[0].ToString();
                for (int i = 1; i != filepaths.Count; ++i)
                {
                    merge += ";" + filepaths[i].ToString();
                }
                OdViewDll.Bridge.OpenFiles(merge);
            }

            e.Effect = DragDropEffects.None;
        }
    }

    private bool IsValidExtension(string ext)
    {
        return true;
    }

    /// <summary>
    /// Accepts a file list or one ANSI or wide file name. Returns null when nothing usable is
    /// dropped, which the drag handlers treat as "no drop".
    /// </summary>
    private List<string> GetDropFiles(IDataObject data)
    {
        object[] droppedFiles = data.GetData("FileDrop") as object[];
        if (droppedFiles == null)
        {
            object single = null;
            single = data.GetData("FileNameW");
			if (single == null)
			{
                single = data.GetData("FileName");
			}
            if (single != null)
            {
                droppedFiles = new object[] { single };
            }
            else
            {
                return null;
            }
        }

        List<string> filepaths = new List<string>(droppedFiles.Length);
        for (int i = 0; i != droppedFiles.Length; ++i)
        {
            string filepath = droppedFiles[i].ToString();
            // Paths with no '.' are skipped.
            int index = filepath.LastIndexOf('.');
            if (index != -1)
            {
                string ext = filepath.Substring(index);
                if (IsValidExtension(ext))
                {
                    filepaths.Add(filepath);
                }
            }
        }

        if (filepaths.Count == 0)
            return null;

        return filepaths;
    }

    #endregion




    #region Status Control handling

    /// <summary>
    /// Values index statusControls; ePANE_NUM_CONTROLS must stay last and equal to the count.
    /// </summary>
    enum Pane
    {
        ePANE_RENDER_PROGRESS	= 0,
        ePANE_DISK_PROGRESS		= 1,
        ePANE_WORKER_PROGRESS	= 2,
        ePANE_FPS				= 3,
        ePANE_TIME				= 4,
        ePANE_RATE				= 5,
        ePANE_MEM_ALLOC			= 6,
        ePANE_MEM_USAGE			= 7,
        ePANE_NUM_CONTROLS		= 8
    }

    /// <summary>
    /// Safe to call again; it builds controls only once. A missing icon file leaves barImages null
    /// for the progress bars.
    /// </summary>
    public void StatusControlInit()
    {
        if (statusControls[0] == null)
        {
            // IDB_STATUS_BARICONS

            StatusBar = true;

            // create the routine for the icons to share between the different types of progress bar.

            string filepath = "statusbaricons.bmp";
            string filepathPath = string.Empty;
            if (!LcUResource.FindDataFile(DisplaySettings.ImageSubDir, filepath, out filepathPath, 60u))
            {
                DisplaySettings.LogMissingImage(DisplaySettings.ImageSubDir + "\\" + filepath);
            }
            else
            {
                // The icon strip is cut into 20-pixel images, with white shown as transparent.
                barImages = NWImageList.LoadImage(filepathPath, 20);
                barImages.TransparencyKey = Color.White;
            }

            statusControls[(int)Pane.ePANE_RENDER_PROGRESS] = MakeProgressBar();
            statusControls[(int)Pane.ePANE_DISK_PROGRESS] = MakeProgressBar();
            statusControls[(int)Pane.ePANE_WORKER_PROGRESS] = MakeProgressBar();
            statusControls[(int)Pane.ePANE_FPS] = MakeLabel(labelBarWidth);
            statusControls[(int)Pane.ePANE_TIME] = MakeLabel(labelBarWidthWide);
            statusControls[(int)Pane.ePANE_RATE] = MakeLabel(labelBarWidthWide);
            statusControls[(int)Pane.ePANE_MEM_ALLOC] = MakeLabel(labelBarWidth);
            statusControls[(int)Pane.ePANE_MEM_USAGE] = MakeLabel(labelBarWidth);

            OdViewDll.StatusBar.SetStatusBarControls(statusControls, (NW.NWForm)this);
        }
    }

    static int labelBarWidth = 40;
    static int labelBarWidthWide = 60;

    /// <summary>
    /// The font is taken from the first label made, after CreateControl, so it uses the system
    /// default.
    /// </summary>
    private static Control MakeLabel(int width)
    {
        Label l = new Label();
        l.CreateControl();

        if (statusBarFont == null)
        {
            Font f = l.Font;
            statusBarFont = new Font(f.FontFamily, fontPointSize, f.Style);
        }
        l.Font = statusBarFont; // Set a smaller font. Better than displaying truncated fractional seconds
        l.TextAlign = ContentAlignment.MiddleLeft;
        l.Width = width;
        l.BackColor = Color.Transparent;
        l.Show();
        return l;
    }

    private Control MakeProgressBar()
    {
        Control pc = new ProgressCustom(barImages);
        pc.CreateControl();
        pc.Size = new Size(ProgressCustom.BarFactor(), 18);

        // Set the transparency. The alpha doesn't actually matter.
        // It just needs to be set to a non-zero value. RGB of this
        // colour is the 'background' colour of the progress indicator.
        pc.BackColor = Color.Transparent;
        pc.ForeColor = Color.Transparent;
        pc.Show();
        return pc;
    }

    /// <summary>
    /// Sets up the controls on first use, so callers can ask for them before the constructor
    /// finishes. The index must be below ePANE_NUM_CONTROLS.
    /// </summary>
    public Control StatusControl(int index)
    {
        StatusControlInit();
        return statusControls[index];
    }

    #endregion

    #region UI handling
    #region 'Edit' menu

    /// <summary>
    /// Undo and Redo texts are resource formats with a {0} for the next operation name, left empty
    /// when there is none.
    /// </summary>
    public void RoamerGUI_EditMenu_OnPopup(ICommand command)
    {
        clr.LcOwApplication app = clr.LcOwApplication.Application();
        // Always uses the first edit document.
        PelvoTor.clr.LcOwDocument document = app.EditDocuments().ItemAt(0);
        string nextOperation = string.Empty;
        string nextRollback = string.Empty;

        IMenu menu = command as IMenu;
        ICommand cmdUndo = menu.GetCommand("RoamerGUI_EDIT_UNDO");
        ICommand cmdRedo = menu.GetCommand("RoamerGUI_EDIT_REDO");

        if (cmdUndo != null)
        {
            cmdUndo.Text = NWString.GetResString(cmdUndo.Id);

            if (document.GetNextUndo(out nextOperation))
            {
                cmdUndo.Text = string.Format(cmdUndo.Text, nextOperation);
            }
            else
            {
                cmdUndo.Text = string.Format(cmdUndo.Text, string.Empty);
            }
        }

        if (cmdRedo != null)
        {
            cmdRedo.Text = NWString.GetResString(cmdRedo.Id);

            if (document.GetNextRedo(out nextRollback))
            {
                cmdRedo.Text = string.Format(cmdRedo.Text, nextRollback);
            }
            else
            {
                cmdRedo.Text = string.Format(cmdRedo.Text, string.Empty);
            }
        }
    }

    public void RoamerGUI_EditMenu_OnPopupClosed(ICommand command)
    {
        updateUndo = true;
        updateRedo = true;
    }

    public void RoamerGUI_EDIT_UNDO_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_UNDO, command);

        // Note: we only want to update the text if the command is being accessed through
        // the main window as it'll be updated in the OnPopup method instead.
        if (updateUndo)
        {
            command.Text = NWString.GetResString(command.Id);
            command.Text = string.Format(command.Text, string.Empty);
            updateUndo = false;
        }
    }

    public void RoamerGUI_EDIT_REDO_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_REDO, command);

        // Note: we only want to update the text if the command is being accessed through
        // the main window as it'll be updated in the OnPopup method instead.
        if (updateRedo)
        {
            command.Text = NWString.GetResString(command.Id);
            command.Text = string.Format(command.Text, string.Empty);
            updateRedo = false;
        }
    }

    #region 'Select' menu

    public void RoamerGUI_MODE_SELECT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eMODE_SELECT, command);
    }

    public void RoamerGUI_MODE_SELECT_BOX_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eMODE_SELECTBOX, command);
    }

    public void RoamerGUI_EDIT_SELECT_ALL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SELECTALL, command);
    }

    public void RoamerGUI_EDIT_SELECT_NONE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SELECTNONE, command);
    }

    public void RoamerGUI_EDIT_SELECT_INVERT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SELECTINVERT, command);
    }

    public void RoamerGUI_OM_ADD_SELECTION_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_SELECTION_ADD, command);
    }

    public void RoamerGUI_OM_ADD_IMPLICIT_SELECTION_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_SELECTION_ADD_IMPLICIT, command);
    }

    public void RoamerGUI_EDIT_SELECT_INSTANCES_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SELECTINSTANCES, command);
    }

    public void RoamerGUI_EDIT_SELECT_USER_NAME_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SELECTUSERTYPENAME, command);
    }

    public void RoamerGUI_EDIT_SELECT_CLASS_NAME_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SELECTCLASSNAME, command);
    }

    public void RoamerGUI_QUICK_FIND_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_FIND_FIRST, command);
    }

    public void RoamerGUI_QUICK_FIND_NEXT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_FIND_NEXT, command);
    }

    public void RoamerGUI_OM_FIND_ITEM_OnCmd(ICommand command)
    {
        if (findItemsWnd != null)
        {
            findItemsWnd.Closed = !findItemsWnd.Closed;
        }
    }

    public void RoamerGUI_OM_FIND_ITEM_OnCmdUI(ICommand command)
    {
        if (findItemsWnd != null)
        {
            // Uses Visible rather than Closed, so an auto-hidden window shows as off.
            command.On = findItemsWnd.Visible;
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_FIND_BAR_OnCmd(ICommand command)
    {
        if (findCommentsWnd != null)
        {
            findCommentsWnd.Closed = !findCommentsWnd.Closed;
        }
    }

    public void RoamerGUI_OM_FIND_BAR_OnCmdUI(ICommand command)
    {
        if (findCommentsWnd != null)
        {
            command.On = findCommentsWnd.Visible;
        }
        else
        {
            command.Visible = false;
        }
    }
    #endregion

    public void RoamerGUI_EDIT_HIDE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_HIDE, command);
    }

    public void RoamerGUI_EDIT_FORCE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_FORCE, command);
    }

    // hide unselected
    public void RoamerGUI_EDIT_HIDE_UNSELECTED_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eATT_HIDEUNSELECTED, command);
    }

    public void RoamerGUI_EDIT_OVERRIDE_COLOUR_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eATT_APPLY, command);
    }

    public void RoamerGUI_EDIT_OVERRIDE_TRANSPARENCY_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_OVERRIDE_TRANSPARENCY, command);
    }

    public void RoamerGUI_EDIT_OVERRIDE_TRANSFORM_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_OVERRIDE_TRANSFORM, command);
    }

    public void RoamerGUI_EDIT_RESET_COLOUR_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eATT_RESET, command);
    }

    public void RoamerGUI_EDIT_RESET_HYPERLINKS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_RESET_HYPERLINKS, command);
    }

    public void RoamerGUI_EDIT_RESET_MOVED_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_RESETMOVED, command);
    }

    public void RoamerGUI_EDIT_RESET_ALL_COLOURS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eATT_RESETALL, command);
    }

    public void RoamerGUI_EDIT_RESET_ALL_HYPERLINKS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_RESET_HYPERLINKS_ALL, command);
    }

    public void RoamerGUI_EDIT_UNHIDE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_UNHIDE, command);
    }

    public void RoamerGUI_EDIT_UNFORCE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_UNFORCE, command);
    }

    public void RoamerGUI_EDIT_RESET_ALL_MOVED_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_RESETALLMOVED, command);
    }

    public void RoamerGUI_EDIT_SORT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_SORT, command);
    }

    public void RoamerGUI_EDIT_FILE_TRANSFORM_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_FILETRANSFORMSCREEN, command);
    }
    #endregion
    #region 'View' menu

    #region Viewpoint views (Cameras)

    public void RoamerGUI_OM_VP_EDIT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_VP_EDIT, command);
    }

    public void RoamerGUI_OM_VP_ORG_NEW_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_VP_ORG_NEW, command);
    }

    public void RoamerGUI_OM_VP_ORG_NEW_FOLDER_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_VP_ORG_NEW_FOLDER, command);
    }

    public void RoamerGUI_LOOK_FROM_TOP_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eLOOK_FROM_TOP, command);
    }

    public void RoamerGUI_LOOK_FROM_BOTTOM_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eLOOK_FROM_BOTTOM, command);
    }

    public void RoamerGUI_LOOK_FROM_FRONT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eLOOK_FROM_FRONT, command);
    }

    public void RoamerGUI_LOOK_FROM_BACK_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eLOOK_FROM_BACK, command);
    }

    public void RoamerGUI_LOOK_FROM_LEFT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eLOOK_FROM_LEFT, command);
    }

    public void RoamerGUI_LOOK_FROM_RIGHT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eLOOK_FROM_RIGHT, command);
    }

    public void RoamerGUI_OM_SET_UP_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_SET_UP, command);
    }

    public void RoamerGUI_SET_UP_PLUS_X_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSET_UP_PLUS_X, command);
    }

    public void RoamerGUI_SET_UP_MINUS_X_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSET_UP_MINUS_X, command);
    }

    public void RoamerGUI_SET_UP_PLUS_Y_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSET_UP_PLUS_Y, command);
    }

    public void RoamerGUI_SET_UP_MINUS_Y_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSET_UP_MINUS_Y, command);
    }

    public void RoamerGUI_SET_UP_PLUS_Z_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSET_UP_PLUS_Z, command);
    }

    public void RoamerGUI_SET_UP_MINUS_Z_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSET_UP_MINUS_Z, command);
    }

    public void RoamerGUI_OM_RENDER_FULL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_RENDER_FULL, command);
    }

    public void RoamerGUI_OM_RENDER_SHADED_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_RENDER_SHADED, command);
    }

    public void RoamerGUI_OM_RENDER_WIRE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_RENDER_WIRE, command);
    }

    public void RoamerGUI_OM_RENDER_HLINE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_RENDER_HLINE, command);
    }

    public void RoamerGUI_OM_LIGHT_FULL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_LIGHT_FULL, command);
    }

    public void RoamerGUI_OM_LIGHT_USER_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_LIGHT_USER, command);
    }

    public void RoamerGUI_OM_LIGHT_HEAD_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_LIGHT_HEAD, command);
    }

    public void RoamerGUI_OM_LIGHT_NO_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_LIGHT_NO, command);
    }

    public void RoamerGUI_OM_PRIMITIVE_TEXT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PRIMITIVE_TEXT, command);
    }

    public void RoamerGUI_OM_PRIMITIVE_TRIANGLES_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PRIMITIVE_TRIANGLES, command);
    }

    public void RoamerGUI_OM_PRIMITIVE_LINES_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PRIMITIVE_LINES, command);
    }

    public void RoamerGUI_OM_PRIMITIVE_POINTS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PRIMITIVE_POINTS, command);
    }

    public void RoamerGUI_OM_PRIMITIVE_SNAP_POINTS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PRIMITIVE_SNAP_POINTS, command);
    }

    public void RoamerGUI_OM_VIEW_ALL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_VIEW_ALL, command);
    }

    public void RoamerGUI_VIEW_SELECTED_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eVIEW_SELECTED, command);
    }

    public void RoamerGUI_OM_FOCUS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_FOCUSCAM, command);
    }

    public void RoamerGUI_OM_HOLD_OBJECT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_HOLDOBJECTCAM, command);
    }

    public void RoamerGUI_OM_CAMERA_PERSPECTIVE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PROJECTION_PERSP, command);
    }

    public void RoamerGUI_OM_CAMERA_ORTHOGRAPHIC_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_PROJECTION_ORTH, command);
    }
    #endregion

    #region Modes (navigation styles)

    public void RoamerGUI_OM_MODE_WALK_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_WALK, command);
    }

    public void RoamerGUI_OM_MODE_SWIVEL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_SWIVEL, command);
    }

    public void RoamerGUI_OM_MODE_ZOOM_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_ZOOM, command);
    }

    public void RoamerGUI_OM_MODE_ZOOM_BOX_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_ZOOM_BOX, command);
    }

    public void RoamerGUI_OM_MODE_PAN_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_PAN, command);
    }

    public void RoamerGUI_OM_MODE_ORBIT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_ORBIT, command);
    }

    public void RoamerGUI_OM_MODE_EXAMINE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_EXAMINE, command);
    }

    public void RoamerGUI_OM_MODE_FLY_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_FLY, command);
    }

    public void RoamerGUI_OM_MODE_TURNTABLE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_MODE_TURNTABLE, command);
    }

    public void RoamerGUI_OM_COLLISION_DETECTION_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_COLLISION, command);
    }

    public void RoamerGUI_OM_GRAVITY_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_GRAVITY, command);
    }

    public void RoamerGUI_OM_AUTO_CROUCH_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_AUTO_CROUCH, command);
    }

    public void RoamerGUI_OM_THIRD_PERSON_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_THIRD_PERSON, command);
    }

    public void RoamerGUI_OM_STRAIGHTEN_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_STRAIGHTEN, command);
    }

    public void RoamerGUI_OM_ALIGN_X_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_ALIGN_X, command);
    }

    public void RoamerGUI_OM_ALIGN_Y_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_ALIGN_Y, command);
    }

    public void RoamerGUI_OM_ALIGN_Z_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_ALIGN_Z, command);
    }
    #endregion

    #region Dock window toggles

    public void RoamerGUI_OM_VIEW_TILT_OnCmd(ICommand command)
    {
        if (tiltWnd != null)
        {
            tiltWnd.Closed = !tiltWnd.Closed;
        }
    }

    public void RoamerGUI_OM_VIEW_TILT_OnCmdUI(ICommand command)
    {
        if (tiltWnd != null)
        {
            command.On = !(tiltWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_VIEW_SECTION_BAR_OnCmd(ICommand command)
    {
        IToolbar toolbar = ToolbarManager.GetToolbar("RoamerGUI_SectioningToolbar");
        if (toolbar != null)
        {
            toolbar.Visible = !toolbar.Visible;
        }
    }

    public void RoamerGUI_OM_VIEW_SECTION_BAR_OnCmdUI(ICommand command)
    {
        IToolbar toolbar = ToolbarManager.GetToolbar("RoamerGUI_SectioningToolbar");
        if (toolbar != null)
        {
            command.On = toolbar.Visible;
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_VIEW_PLAN_THUMBNAIL_OnCmd(ICommand command)
    {
        if (planWnd != null)
        {
            planWnd.Closed = !planWnd.Closed;
        }
    }

    public void RoamerGUI_OM_VIEW_PLAN_THUMBNAIL_OnCmdUI(ICommand command)
    {
        if (planWnd != null)
        {
            command.On = !(planWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_VIEW_XSECT_THUMBNAIL_OnCmd(ICommand command)
    {
        if (sectionWnd != null)
        {
            sectionWnd.Closed = !sectionWnd.Closed;
        }
    }

    public void RoamerGUI_OM_VIEW_XSECT_THUMBNAIL_OnCmdUI(ICommand command)
    {
        if (sectionWnd != null)
        {
            command.On = !(sectionWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_VP_ORG_OnCmd(ICommand command)
    {
        if (viewpointsWnd != null)
        {
            viewpointsWnd.Closed = !viewpointsWnd.Closed;
        }
    }

    public void RoamerGUI_OM_VP_ORG_OnCmdUI(ICommand command)
    {
        if (viewpointsWnd != null)
        {
            command.On = !(viewpointsWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_MESSAGE_BOARD_OnCmd(ICommand command)
    {
        if (commentsWnd != null)
        {
            commentsWnd.Closed = !commentsWnd.Closed;
        }
    }

    public void RoamerGUI_OM_MESSAGE_BOARD_OnCmdUI(ICommand command)
    {
        if (commentsWnd != null)
        {
            command.On = !(commentsWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_ATTRIB_BAR_OnCmd(ICommand command)
    {
        if (propertiesWnd != null)
        {
            propertiesWnd.Closed = !propertiesWnd.Closed;
        }
    }

    public void RoamerGUI_OM_ATTRIB_BAR_OnCmdUI(ICommand command)
    {
        if (propertiesWnd != null)
        {
            command.On = !(propertiesWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_VIEW_TREE_OnCmd(ICommand command)
    {
        if (selectionTreeWnd != null)
        {
            selectionTreeWnd.Closed = !selectionTreeWnd.Closed;
        }
    }

    public void RoamerGUI_OM_VIEW_TREE_OnCmdUI(ICommand command)
    {
        if (selectionTreeWnd != null)
        {
            command.On = !(selectionTreeWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }

    public void RoamerGUI_OM_SELECTIONSETS_BAR_OnCmd(ICommand command)
    {
        if (selectionSetsWnd != null)
        {
            selectionSetsWnd.Closed = !selectionSetsWnd.Closed;
        }
    }

    public void RoamerGUI_OM_SELECTIONSETS_BAR_OnCmdUI(ICommand command)
    {
        if (selectionSetsWnd != null)
        {
            command.On = !(selectionSetsWnd.Closed);
        }
        else
        {
            command.Visible = false;
        }
    }
    #endregion

    #region Workspaces

    ICommand m_popup = null;
    bool m_refresh_workspaces = false;

    public void RoamerGUI_SaveWorkspace_OnCmd(ICommand command)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Title = NWString.GetResString("RoamerGUI_SaveWorkspace_DlgTitle");
        dlg.DefaultExt = Gui.Layout.Workspace.FileExtension.TrimStart('.');
        dlg.Filter = "Workspace files (*" + Gui.Layout.Workspace.FileExtension + ")|*" + Gui.Layout.Workspace.FileExtension;
        dlg.AddExtension = true;
        dlg.InitialDirectory = WorkspaceDir;
        dlg.OverwritePrompt = true;
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
            SaveCurrentLayout(dlg.FileName);
        }
    }

    public void RoamerGUI_LoadWorkspace_OnCmd(ICommand command)
    {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Title = NWString.GetResString("RoamerGUI_LoadWorkspace_DlgTitle");
        dlg.DefaultExt = Gui.Layout.Workspace.FileExtension.TrimStart('.');
        dlg.Filter = "Workspace files (*" + Gui.Layout.Workspace.FileExtension + ")|*" + Gui.Layout.Workspace.FileExtension + "|All files (*.*)|*.*";
        dlg.AddExtension = true;
        dlg.InitialDirectory = WorkspaceDir;
        dlg.CheckFileExists = true;
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
            LoadWorkspace(dlg.FileName);
        }
    }

    public void RoamerGUI_WorkspaceMenu_OnCmd(ICommand command)
    {
        IToolbar toolbar = ToolbarManager.GetToolbar("RoamerGUI_WorkspaceToolbar");
        // Assumes the workspace toolbar exists and contains this command.
        ICommand menuCommand = toolbar.GetCommand(command.Id);
        menuCommand.Expand();
    }

    /// <summary>
    /// Rebuilds the menu on each open: the safe layout first, then one item per workspace file,
    /// with the file path as the item id.
    /// </summary>
    public void RoamerGUI_WorkspaceMenu_OnPopup(ICommand command)
    {
        UpdateWorkspaces();

        IMenu menu = command as IMenu;
        if (menu != null)
        {
            ICommand safeCmd = menu.AddDynamicItem("RoamerGUI_SafeLayout");
            safeCmd.Text = NWString.GetResString(safeCmd.Id);
            safeCmd.Activated += (cmd) => { LoadSafeWorkspace(); };

            for (int i = 0; i < Workspaces.Length; ++i)
            {
                ICommand workspaceCmd = menu.AddDynamicItem(Workspaces[i].Filepath);
                workspaceCmd.Text = Workspaces[i].DisplayName;
                workspaceCmd.Activated += new NWCommandEventHandler(LoadWorkspace);
            }

            // Lets the next UI update clear the dynamic items once more before the menu opens
            // again.
            m_refresh_workspaces = false;
            m_popup = command;
        }
    }

    /// <summary>
    /// Clears the dynamic items once after each popup; m_refresh_workspaces stops it clearing every
    /// idle pass.
    /// </summary>
    public void RoamerGUI_WorkspaceMenu_OnCmdUI(ICommand cmd)
    {
        if (!m_refresh_workspaces)
        {
            IMenu menu = cmd as IMenu;
            menu.ClearDynamicItems();
            m_refresh_workspaces = true;
        }
    }

    public void LoadSafeWorkspace()
    {
        // The main viewer is activated before and after loading, so the layout applies to it and
        // it has focus at the end.
        if (m_docked_view != null && m_docked_view != SplitViewer.ActiveView)
        {
            m_docked_view.Activate();
        }

        base.LoadSafeWorkspace();

        if (m_docked_view != null)
        {
            m_docked_view.Activate();
        }
    }

    public void LoadWorkspace(ICommand command)
    {
        if (m_popup != null)
        {
            m_popup.Collapse();
        }
        // The command id is the workspace file path set in OnPopup.
        LoadWorkspace(command.Id);
    }

    public void LoadWorkspace(string filepath)
    {
        if (m_docked_view != null && m_docked_view != SplitViewer.ActiveView)
        {
            m_docked_view.Activate();
        }

        // On failure it falls back to the default workspace, unless the default itself failed,
        // which stops the fallback from looping.
        if (!LoadSavedLayout(filepath) && !filepath.Equals(DefaultWorkspace, StringComparison.OrdinalIgnoreCase))
        {
            Gui.Layout.Workspace.ReportError(filepath);
            LoadDefaultWorkspace();
        }

        if (m_docked_view != null)
        {
            m_docked_view.Activate();
        }
    }

    #endregion

    #region Help, about and special settings

    // Topic Finder routine.
    public void RoamerGUI_HELP_FINDER_OnCmd(ICommand command)
    {
        NWHelp.ShowHelp(NWHelp.DefaultHelpFile);
    }

    public void RoamerGUI_HELP_FINDER_OnCmdUI(ICommand command)
    {
    }

    // Context Help - Value set at any time
    public void RoamerGUI_CONTEXT_HELP_OnCmd(ICommand command)
    {
        base.ActivateContextHelp(true);

        // shift-click? Set a variable to make MFC react
        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
        {
            NWHelp.IgnoreHelpRequest = true;
        }
    }

    // UI command- Check/Uncheck value.
    public void RoamerGUI_CONTEXT_HELP_OnCmdUI(ICommand command)
    {
        command.On = NW.NWForm.contextHelpMode;

        // Set the value in C++ too
        Bridge.SetContextHelpMode(NW.NWForm.contextHelpMode);
    }

    public void RoamerGUI_HELP_WEB_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eATT_HELP, command);
    }

    #region ExportBarPlugin
    protected void ActivateHelpTool(string pluginName)
    {
#if OLDER_PLUGIN_DB // LcOpDB.GetPluginByName, LcOpExportPlugin.GetUserString and LcOpPluginEnum.Caps.eExportAny stand in no PelvoTor.clr wrapper (the older engine plug-in DB)
        clr.LcOwApplication theApp = PelvoTor.clr.LcOwApplication.Application();
        clr.LcOwDocument myDoc = theApp.EditDocuments().ItemAt(0);

        clr.LcOpExportPlugin theTool = clr.LcOpDB.GetPluginByName(pluginName) as clr.LcOpExportPlugin;
        if (theTool != null)
        {
            ExportPluginCommands.DoExport(theTool, clr.LcOpPluginEnum.Caps.eExportAny);
        }
#endif
    }

    /// <summary>
    /// Hides the command when the plugin is missing, and disables it when the export isn't possible
    /// for the first document.
    /// </summary>
    protected void UpdateHelpTool(string pluginName, ICommand command)
    {
        // uncheck it by default.
        command.On = false;

#if OLDER_PLUGIN_DB // LcOpDB.GetPluginByName, LcOpExportPlugin.GetUserString and LcOpPluginEnum.Caps.eExportAny stand in no PelvoTor.clr wrapper (the older engine plug-in DB)
        clr.LcOwApplication theApp = PelvoTor.clr.LcOwApplication.Application();
        clr.LcOwDocument myDoc = theApp.EditDocuments().ItemAt(0);

        clr.LcOpPlugin plugin = clr.LcOpDB.GetPluginByName(pluginName);
        if (plugin == null)
        {
            command.Visible = false;
            return;
        }
        clr.LcOpExportPlugin theTool = plugin as clr.LcOpExportPlugin;
        if (theTool != null)
        {
            command.Enabled = theTool.CanExport(clr.LcOpPluginEnum.Caps.eExportAny, myDoc);
        }
#endif
    }

    #endregion

    public void RoamerGUI_HelpClash_OnCmd(ICommand command)
    {
        ActivateHelpTool("LcOdpClashHelpMenuPlugin");
    }

    public void RoamerGUI_HelpClash_OnCmdUI(ICommand command)
    {
        UpdateHelpTool("LcOdpClashHelpMenuPlugin", command);
    }

    public void RoamerGUI_HelpPresenter_OnCmd(ICommand command)
    {
        ActivateHelpTool("LcOdpLwHelpMenuPlugin");
    }

    public void RoamerGUI_HelpPresenter_OnCmdUI(ICommand command)
    {
        UpdateHelpTool("LcOdpLwHelpMenuPlugin", command);
    }

    public void RoamerGUI_HelpTimeliner_OnCmd(ICommand command)
    {
        ActivateHelpTool("LcOdpTimeLinerHelpMenuPlugin");
    }

    public void RoamerGUI_HelpTimeliner_OnCmdUI(ICommand command)
    {
        UpdateHelpTool("LcOdpTimeLinerHelpMenuPlugin", command);
    }

    public void RoamerGUI_HelpPublisher_OnCmd(ICommand command)
    {
        ActivateHelpTool("PublisherHelpMenuPlugin");
    }

    public void RoamerGUI_HelpPublisher_OnCmdUI(ICommand command)
    {
        UpdateHelpTool("PublisherHelpMenuPlugin", command);
    }

    // Help - License
    public void RoamerGUI_HELP_LICENSE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eMN_HELP_LICENSES, command);
    }

    // Help - Install Info - displaying Release Notes Dialog in legacy dialog mode
    // as per the MFC code
    public void RoamerGUI_HelpCIP_OnCmd(ICommand command)
    {
        Bridge.DisplayCIPDialog();
    }

    #region Help-Speed

    // Speed System Info
    public void RoamerGUI_SPEED_SYSTEM_INFO_OnCmdUI(ICommand command)
    {
        OdViewDll.Bridge.DoUpdateCmdUI(OdViewDll.Bridge.ECmdId.eSP_SYSTEMINFO, command);
    }

    // Speed Benchmark
    public void RoamerGUI_SPEED_BENCHMARK_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSP_BENCH, command);
    }

    // Speed Time Anim
    public void RoamerGUI_SPEED_TIME_ANIM_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eSP_TIME_ANIM, command);
    }

    #endregion

    // Help - About
    public void RoamerGUI_APP_ABOUT_OnCmdUI(ICommand command)
    {
        OdViewDll.Bridge.DoUpdateCmdUI(Bridge.ECmdId.eAP_TOOL, command);

        // Set the command's text on screen as the localised version doesn't have the %1
        // This routine happens once to minimise time requirements.
        if (setAboutString)
        {
            command.Text = NWString.GetResString(command.Id);
            string appType = clr.LcUResource.FindString("productfull"); // %1 - LcUResource::eString_ProductTitle
            if (string.IsNullOrEmpty(appType))
            {
                command.Text = string.Format(command.Text, string.Empty);
            }
            else
            {
                command.Text = string.Format(command.Text, appType);
            }

            // Set to false. We don't need to do this again this session.
            setAboutString = false;
        }
        
    }

    #endregion
    #endregion
    #region 'File' menu

    #region Append, merge and open url

    // Refresh
    public void RoamerGUI_FILE_REFRESH_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_REFRESH, command);
    }

    // Open Url
    public void RoamerGUI_FILE_OPEN_URL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_OPEN_URL, command);
    }

    /*! Append ui handler.  
     * We don't want a reset here, so must check manually.
     */
    public void RoamerGUI_FILE_APPEND_OnCmdUI(ICommand command)
    {
        if (!LcOpSecurity.Check("file_append_merge"))
        {
            command.Enabled = false;
            return;
        }
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_APPEND, command);
    }

    /*! Merge ui handler.  
     * We don't want a reset here, so must check manually.
     */
    public void RoamerGUI_FILE_MERGE_OnCmdUI(ICommand command)
    {
        if (!LcOpSecurity.Check("file_append_merge"))
        {
            command.Enabled = false;
            return;
        }
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_MERGE, command);
    }

    #endregion  // Append, merge and open url

    #region Save, SaveAs and Publish

    // Save
    public void RoamerGUI_FILE_SAVE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_SAVE, command);
    }

    // Save As
    public void RoamerGUI_FILE_SAVE_AS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_SAVE_AS, command);
    }

    // Publish
    public void RoamerGUI_FILE_PUBLISH_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_PUBLISH, command);
    }

    #endregion  // Save, SaveAs and Publish

    #region Print, page setup, page preview and send mail

    // print
    public void RoamerGUI_FILE_PRINT_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_PRINT, command);
    }

    // Print Preview
    public void RoamerGUI_FILE_PRINT_PREVIEW_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_PRINT_PREVIEW, command);
    }

    // Page Setup
    public void RoamerGUI_FILE_PRINT_SETUP_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_PRINT_SETUP, command);
    }

    // Delete
    public void RoamerGUI_EDIT_DELETE_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eEDIT_DELETE, command);
    }

    // Send Mail
    public void RoamerGUI_FILE_SEND_MAIL_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eFILE_SEND_MAIL, command);
    }
    #endregion  // Print, page setup, page preview and send mail

    #region Recent Files

    public void RoamerGUI_RecentFiles_OnPopup(ICommand command)
    {
#if OLDER_MRU_LIST // the older MRUFileList (019) is out of the build; the newer MRUFileCommands fill the recent files
        IMenu menu = command as IMenu;
        if (menu != null)
        {
            menu.ClearDynamicItems();

            MRUFileList fileList = MRUFileList.GetMRUFileList();
            fileList.MaxLength = MruState.FileCount;

            int MRUCount = fileList.Count;
            if (MRUCount > 0)
            {
                for (int i = 0; i < MRUCount; ++i)
                {
                    string filePath = fileList[i];
                    // "&1 path", where the number is the access key. Paths longer than 50
                    // characters are shortened.
                    string displayString = "&" + (i + 1).ToString() + " " + NWString.TruncatePath(filePath, 50);
                    // The item id is the full path, which OpenRecentFile opens.
                    ICommand dynamicCmd = menu.AddDynamicItem(filePath);
                    dynamicCmd.Text = displayString;
                    dynamicCmd.Activated += new NWCommandEventHandler(OpenRecentFile);
                    dynamicCmd.HelpID = (int)HelpRoamer.createNew;
                }
            }
            else
            {
                menu.AddPlaceholder();
            }

        }
#endif
    }

    public void OpenRecentFile(ICommand command)
    {
        if (!OpenFile(command.Id))
        {
            string msg = NWString.GetResString("RoamerGUI_RecentFileInaccessible");
            msg = string.Format(msg, command.Id);
            NWMessageBox.Show(msg);
        }
    }

    #endregion  // recent files

    // exit.
    public void RoamerGUI_APP_EXIT_OnCmd(ICommand command)
    {
        Exit(command, new EventArgs());
    }

    #region 'Viewer', TitleBar and Fullscreen

    public void RoamerGUI_SplitViewVertical_OnCmd(ICommand command)
    {
        IViewer newWindow = null;
        if (SplitViewer.ActiveView != null)
        {
            newWindow = SplitViewer.ActiveView.SplitVertical();
        }
        else
        {
            newWindow = m_docked_view.SplitVertical();
        }

        if (newWindow != null)
        {
            newWindow.Activate();
            AddDockWindow(newWindow as IDockWindow);
        }
    }

    public void RoamerGUI_SplitViewVertical_OnCmdUI(ICommand command)
    {
        // Splitting is disabled while full screen holds the active view, or when the view is
        // narrower than two minimum dock sizes, since both halves couldn't fit.
        bool active = (SplitViewer.ActiveView == m_originalWindow);
        bool docked = false;
        SplitViewer window = SplitViewer.ActiveView as SplitViewer;
        if (window == null)
        {
            window = m_docked_view as SplitViewer;
        }
           
        if (window.Width < 2 * NW.NWDockWindow.MinDockSize)
        {
            docked = true;
        }

        command.Enabled = !(active || docked);
    }

    public void RoamerGUI_SplitViewHorizontal_OnCmd(ICommand command)
    {
        IViewer newWindow = null;
        if (SplitViewer.ActiveView != null)
        {
            newWindow = SplitViewer.ActiveView.SplitHorizontal();
        }
        else
        {
            newWindow = m_docked_view.SplitHorizontal();
        }

        if (newWindow != null)
        {
            newWindow.Activate();
            AddDockWindow(newWindow as IDockWindow);
        }
    }

    public void RoamerGUI_SplitViewHorizontal_OnCmdUI(ICommand command)
    {
        bool active = (SplitViewer.ActiveView == m_originalWindow);
        bool docked = false;
        SplitViewer window = SplitViewer.ActiveView as SplitViewer;
        if (window == null)
        {
            window = m_docked_view as SplitViewer;
        }

        if (window.Height < 2 * NW.NWDockWindow.MinDockSize)
        {
            docked = true;
        }

        command.Enabled = !(active || docked);
    }

    public void RoamerGUI_ToggleViewerTitleBars_OnCmd(ICommand command)
    {
        DisplayTitleBars = !DisplayTitleBars;
    }

    public void RoamerGUI_ToggleViewerTitleBars_OnCmdUI(ICommand command)
    {
        command.On = DisplayTitleBars;
    }

    bool m_isFullscreen = false;
    Form m_fullscreen = null;
    IViewer m_originalWindow = null;

    public void RoamerGUI_VIEW_FULLSCREEN_OnCmd(ICommand command)
    {
        FullScreen = !FullScreen;
    }

    /// <summary>
    /// When set to true, the active viewer's control moves to a borderless topmost form on its
    /// screen. The main viewer uses the primary screen. Setting false hands the control back and
    /// closes that form.
    /// </summary>
    public bool FullScreen
    {
        get
        {
            return m_isFullscreen;
        }
        set
        {
            m_isFullscreen = value;
            if (value)
            {
                if (m_fullscreen == null)
                {
                    m_fullscreen = new Form();
                    m_fullscreen.FormBorderStyle = FormBorderStyle.None;
                    m_fullscreen.ShowInTaskbar = false;
                    m_fullscreen.TopMost = true;
                    Screen screen = null;
                    if ((SplitViewer.ActiveView == m_docked_view) || 
                        (SplitViewer.ActiveView == null))
                    {
                        m_originalWindow = m_docked_view;
                        screen = Screen.PrimaryScreen;
                    }
                    else
                    {
                        m_originalWindow = SplitViewer.ActiveView;
                        screen = SplitViewer.ActiveView.CurrentScreen;
                    }
                    m_fullscreen.DesktopBounds = screen.Bounds;
                    m_fullscreen.StartPosition = FormStartPosition.Manual;

                    m_fullscreen.WindowState = FormWindowState.Maximized;
                }
                m_fullscreen.Controls.Add(m_originalWindow.Viewer as Control);
                m_fullscreen.Show();
            }
            else
            {
                if (m_originalWindow != null)
                {
                    // Assigning the viewer again puts the control back into its docked window.
                    m_originalWindow.Viewer = m_originalWindow.Viewer;
                }

                if (m_fullscreen != null)
                {
                    m_fullscreen.Close();
                    m_fullscreen = null;
                }

                m_isFullscreen = false;
                // Relies on m_originalWindow having been set by an earlier switch to full screen.
                m_originalWindow.Activate();
                m_originalWindow = null;
            }
        }
    }

    public void RoamerGUI_VIEW_FULLSCREEN_OnCmdUI(ICommand command)
    {
        command.On = FullScreen;
    }

    #endregion

    #region Viewer Settings

    public void RoamerGUI_VIEW_RENDERWND_OPTS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eOM_VIEW_OPTIONS, command);
    }

    public void RoamerGUI_VIEW_STEREO_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eVIEW_STEREO, command);
    }

    public void RoamerGUI_VIEW_STEREO_OPTIONS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eVIEW_STEREO_OPTIONS, command);
    }

    public void RoamerGUI_VIEW_SCENE_STATS_OnCmdUI(ICommand command)
    {
        Bridge.DoUpdateCmdUI(Bridge.ECmdId.eVIEW_SCENE_STATS, command);
    }

    #endregion    
    #endregion  // 'File' menu
    #endregion
}
}
