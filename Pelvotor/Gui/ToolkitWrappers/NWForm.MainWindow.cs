// The program's own missing members of NWForm (no file held them), written from their callers: the
// older main window (021 MainWindow) and the panel holders (010, 021) that ask the main window for
// their dock windows. The window's command file, its command handlers and how they are tied to the
// commands, its workspaces (dock layouts saved to and loaded from files), its dock windows, its
// status bar, and its exit.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Dock;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.LegacyToolbars;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    public partial class NWForm
    {
        private readonly NWCommandHandlerManager m_command_handlers = new NWCommandHandlerManager();
        private readonly List<object> m_toolbar_handlers = new List<object>();
        private Workspace[] m_workspaces = new Workspace[0];
        private Panel m_status_bar;

        /// <summary>The command file (a command XML) whose commands the window loads when it lays out.</summary>
        /// <summary>The dock window that has the focus; null when none has.</summary>
        public Autodesk.Pelvotor.Gui.Interface.IDockWindow ActiveDockWindow
        {
            get { return NWDockWindow.ActiveWindow; }
        }

        public string DefaultCommands { get; set; }

        /// <summary>Where the user's workspaces (saved dock layouts) are kept.</summary>
        public string WorkspaceDir { get; set; }

        /// <summary>The workspace the window saves its layout to when it closes and loads at the next start.</summary>
        public string SessionWorkspace { get; set; }

        /// <summary>The workspace loaded when there is no session workspace, or when a workspace fails to load.</summary>
        public string DefaultWorkspace { get; set; }

        /// <summary>Whether the window lays itself out (LoadStartingLayout) when it is created.</summary>
        public bool LoadLayoutOnStartup { get; set; } = true;

        /// <summary>Set when the starting workspace failed to load; the window reports it once it is idle.</summary>
        public bool StartUpWarning { get; set; }

        /// <summary>Opens the window maximized when it is first shown.</summary>
        public bool ShowMaximized { get; set; }

        /// <summary>The workspaces found in WorkspaceDir by the last UpdateWorkspaces.</summary>
        public Workspace[] Workspaces
        {
            get { return m_workspaces; }
        }

        /// <summary>The command handlers added to the window.</summary>
        public ICommandHandlerManager CommandHandlers
        {
            get { return m_command_handlers; }
        }

        #region Commands and their handlers

        /// <summary>
        /// Adds a command handler: its "&lt;command id&gt;_OnExecute"/"_CanExecute" methods run the
        /// commands of those ids, and "&lt;command id&gt;_OnCmd"/"_OnCmdUI"/"_OnPopup" methods the bar commands.
        /// </summary>
        public void AddCommandHandler(object handler)
        {
            ICommandHandler commandHandler = handler as ICommandHandler;
            if (commandHandler != null)
            {
                m_command_handlers.AddHandler(commandHandler);
            }
            if (!m_toolbar_handlers.Contains(handler))
            {
                m_toolbar_handlers.Add(handler);
            }
            BindCommandHandlers();
        }

        /// <summary>
        /// Ties each command to the first added handler that has a method for it (commands the
        /// handlers have none for keep theirs), and each popup menu to its "_PopupOpening" and
        /// "_PopupClosed" methods; bar commands that have no handler yet also to the window's own
        /// "_OnCmd"/"_OnCmdUI" methods, and bar menus to "_OnPopup" methods.
        /// </summary>
        public void BindCommandHandlers()
        {
            foreach (BaseCommand command in CommandManager.Commands.OfType<BaseCommand>().ToList())
            {
                PopupMenu menu = command as PopupMenu;
                if (menu != null)
                {
                    menu.PopupOpeningHandler = m_command_handlers.FindPopupHandler(menu, typeof(PopupOpeningHandler)) ?? menu.PopupOpeningHandler;
                    menu.PopupClosedHandler = m_command_handlers.FindPopupClosedHandler(menu, typeof(PopupClosedHandler)) ?? menu.PopupClosedHandler;
                    continue;
                }
                Type[] types;
                if (!s_handler_types.TryGetValue(command.GetType(), out types))
                {
                    continue;
                }
                Delegate execute = m_command_handlers.FindExecuteHandler(command, types[0]);
                Delegate canExecute = m_command_handlers.FindCanExecuteHandler(command, types[1]);
                if (execute != null)
                {
                    command.ExecuteHandler = execute;
                }
                if (canExecute != null)
                {
                    command.CanExecuteHandler = canExecute;
                }
            }

            for (int i = 0; i < ToolbarManager.CommandCount; i++)
            {
                IToolbarCommand command = ToolbarManager.GetToolbarCommand(i);
                if (command == null || command.ClickHandler != null || command.UpdateHandler != null)
                {
                    continue;
                }
                string id = ToolbarCommand.StripControlId(command.Id);
                NWCommandEventHandler click = FindToolbarHandler(id + "_OnCmd");
                NWCommandEventHandler update = FindToolbarHandler(id + "_OnCmdUI");
                NWCommandEventHandler popup = FindToolbarHandler(id + "_OnPopup");
                if (popup != null)
                {
                    command.PopupHandler = popup;
                }
                if (click != null || update != null)
                {
                    ToolbarManager.AddCommandHandlers(command.Id, click, update);
                }
            }
        }

        private NWCommandEventHandler FindToolbarHandler(string methodName)
        {
            foreach (object handler in new object[] { this }.Concat(m_toolbar_handlers))
            {
                MethodInfo method = handler.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null,
                    new[] { typeof(IToolbarCommand) }, null);
                if (method != null)
                {
                    return (NWCommandEventHandler)Delegate.CreateDelegate(typeof(NWCommandEventHandler), handler, method);
                }
            }
            return null;
        }

        // The execute and can-execute handler types of each kind of command.
        private static readonly Dictionary<Type, Type[]> s_handler_types = new Dictionary<Type, Type[]>
        {
            { typeof(ToggleCommand), new[] { typeof(CommandExecuteHandler), typeof(CommandCanExecuteHandler) } },
            { typeof(FloatCommand), new[] { typeof(FloatCommandExecuteHandler), typeof(FloatCommandCanExecuteHandler) } },
            { typeof(IntCommand), new[] { typeof(IntCommandExecuteHandler), typeof(IntCommandCanExecuteHandler) } },
            { typeof(StringCommand), new[] { typeof(StringCommandExecuteHandler), typeof(StringCommandCanExecuteHandler) } },
            { typeof(ColorCommand), new[] { typeof(ColorCommandExecuteHandler), typeof(ColorCommandCanExecuteHandler) } },
            { typeof(ComboCommand), new[] { typeof(ComboCommandExecuteHandler), typeof(ComboCommandCanExecuteHandler) } },
            { typeof(TreeComboCommand), new[] { typeof(TreeComboCommandExecuteHandler), typeof(TreeComboCommandCanExecuteHandler) } },
        };

        /// <summary>
        /// Runs a WPF command (routed to the holder's control) when the command of commandId runs.
        /// </summary>
        public void RegisterCommand(string commandId, System.Windows.Input.ICommand command, object parameter, IControlCreator target)
        {
            CommandManager.AddCommandHandler(commandId, new CommandExecuteHandler(cmd =>
            {
                System.Windows.Input.RoutedCommand routed = command as System.Windows.Input.RoutedCommand;
                Generic.WPFControlCreator holder = target as Generic.WPFControlCreator;
                if (routed != null && holder != null && holder.WPFControl != null)
                {
                    routed.Execute(parameter, holder.WPFControl);
                }
                else
                {
                    command.Execute(parameter);
                }
            }));
        }

        /// <summary>Loads the commands of the command file (DefaultCommands) and ties them to the handlers.</summary>
        protected void LoadDefaultCommands()
        {
            if (!string.IsNullOrEmpty(DefaultCommands) && File.Exists(DefaultCommands))
            {
                CommandManager.AddCommands(CommandDocument.LoadFile(DefaultCommands).GetCommandStructureDefinition());
            }
            BindCommandHandlers();
        }

        #endregion

        #region Layout and workspaces

        /// <summary>
        /// Lays the window out: its commands, its dock windows (CreateDockLayout), then the session
        /// workspace, else the default one, else the window's own safe layout.
        /// </summary>
        public void LoadStartingLayout()
        {
            EnsureDockingControl();
            LoadDefaultCommands();
            CreateDockLayout();

            if (!string.IsNullOrEmpty(SessionWorkspace) && LoadSavedLayout(SessionWorkspace))
            {
                return;
            }
            if (!string.IsNullOrEmpty(DefaultWorkspace))
            {
                if (LoadSavedLayout(DefaultWorkspace))
                {
                    return;
                }
                StartUpWarning = true;
            }
            LoadSafeDockLayout();
        }

        /// <summary>Creates the window's dock windows; the main window adds its own.</summary>
        protected virtual void CreateDockLayout()
        {
        }

        /// <summary>Lays the dock windows out as the window does when no workspace can be read.</summary>
        protected virtual void LoadSafeDockLayout()
        {
        }

        public virtual void LoadSafeWorkspace()
        {
            LoadSafeDockLayout();
        }

        public void LoadDefaultWorkspace()
        {
            if (string.IsNullOrEmpty(DefaultWorkspace) || !LoadSavedLayout(DefaultWorkspace))
            {
                LoadSafeDockLayout();
            }
        }

        /// <summary>Finds the workspaces (dock layout files) in WorkspaceDir.</summary>
        public void UpdateWorkspaces()
        {
            if (string.IsNullOrEmpty(WorkspaceDir) || !Directory.Exists(WorkspaceDir))
            {
                m_workspaces = new Workspace[0];
                return;
            }
            m_workspaces = Directory.GetFiles(WorkspaceDir, "*" + Workspace.FileExtension)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Select(f => new Workspace(f)).ToArray();
        }

        /// <summary>Loads a dock layout file; false when it is missing or holds no layout.</summary>
        public bool LoadSavedLayout(string filepath)
        {
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
            {
                return false;
            }
            IDockLayout layout;
            try
            {
                layout = NWDockLayout.FromFile(filepath);
            }
            catch (Exception e)
            {
                PelvoTor.clr.LcUError.LogWideString("Workspace " + filepath + " could not be read: " + e.Message + "\n");
                return false;
            }
            if (layout == null)
            {
                return false;
            }
            LoadDockingLayout(layout);
            return true;
        }

        /// <summary>Writes the dock layout to a file.</summary>
        public void SaveCurrentLayout(string filepath)
        {
            string dir = Path.GetDirectoryName(filepath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using (NWDockLayoutWriter writer = new NWDockLayoutWriter(filepath))
            {
                writer.WriteDocument(m_panel_manager);
            }
        }

        /// <summary>
        /// Places the dock windows as the layout says: each window at its dock position (or
        /// floating), shown or closed; the windows of a group together, the group's first window
        /// holding the others as tabs or tiles.
        /// </summary>
        public void LoadDockingLayout(IDockLayout layout)
        {
            foreach (IDockWindowLayout child in layout.ChildWindows)
            {
                ApplyLayout(child, DockPosition.None);
            }
        }

        private NWDockWindow ApplyLayout(IDockWindowLayout layout, DockPosition groupPosition)
        {
            IDockGroupLayout group = layout as IDockGroupLayout;
            if (group != null)
            {
                NWDockWindow first = null;
                foreach (IDockWindowLayout child in group.ChildWindows)
                {
                    NWDockWindow window = ApplyLayout(child, group.DockPosition);
                    if (window == null)
                    {
                        continue;
                    }
                    if (first == null)
                    {
                        first = window;
                    }
                    else
                    {
                        first.CreateGroup(group.GroupType, window);
                    }
                }
                return first;
            }

            NWDockWindow dockWindow = GetDockWindow(layout.LayoutId) as NWDockWindow;
            if (dockWindow == null)
            {
                return null;
            }
            AddDockWindow(dockWindow);
            DockPosition position = layout.DockPosition != DockPosition.None ? layout.DockPosition : groupPosition;
            if (position == DockPosition.None)
            {
                position = DockPosition.Floating;
            }
            dockWindow.Dock = position;
            if (!layout.FloatingLocation.IsEmpty)
            {
                dockWindow.FloatingLocation = layout.FloatingLocation;
            }
            dockWindow.Closed = layout.Closed;
            return dockWindow;
        }

        #endregion

        #region Dock windows

        private UserControl m_docking_control;

        /// <summary>The area of the window the dock windows dock in (all of it but the status bar).</summary>
        public UserControl DockingControl
        {
            get
            {
                EnsureDockingControl();
                return m_docking_control;
            }
        }

        private void EnsureDockingControl()
        {
            if (m_docking_control != null)
            {
                return;
            }
            m_docking_control = new UserControl();
            m_docking_control.Name = "DockingControl";
            m_docking_control.Dock = DockStyle.Fill;
            Controls.Add(m_docking_control);
            m_docking_control.BringToFront();
            m_panel_manager.ContainerControl = m_docking_control;
        }

        /// <summary>
        /// A dock window for a holder's control: limitSize keeps it at the control's size, autoScroll
        /// scrolls the control. The window starts closed; opening it makes the control.
        /// </summary>
        public IDockWindow CreateDockWindow(IControlCreator contents, string title, Guid id, bool limitSize, bool autoScroll, bool toolbarStyle)
        {
            NWDockWindow window = new NWDockWindow(title, id, limitSize, autoScroll);
            window.Contents = contents;
            window.ToolbarStyle = toolbarStyle;
            RegisterDockWindow(id.ToString(), typeof(NWDockWindow));
            window.Closed = true;
            AddDockWindow(window);
            return window;
        }

        /// <summary>As the other CreateDockWindow, for a window of a named window type.</summary>
        public IDockWindow CreateDockWindow(IControlCreator contents, string title, string windowType, Guid id, bool limitSize, bool autoScroll)
        {
            return CreateDockWindow(contents, title, id, limitSize, autoScroll, false);
        }

        /// <summary>Takes a dock window out of the window's dock panels and disposes it.</summary>
        public void DeleteDockWindow(IDockWindow window)
        {
            NWDockWindow dockWindow = window as NWDockWindow;
            if (dockWindow == null)
            {
                return;
            }
            m_panel_manager.Panels.Remove(dockWindow);
            dockWindow.Dispose();
        }

        /// <summary>Called when a dock window is closed or opened.</summary>
        protected virtual void OnDockWndClosedChanged(IDockWindow window)
        {
        }

        /// <summary>Whether the dock windows show their title bars.</summary>
        public bool DisplayTitleBars
        {
            get { return m_display_title_bars; }
            set
            {
                m_display_title_bars = value;
                foreach (NWDockWindow window in DockWindows())
                {
                    window.DisplayTitleBar = value ? TriStateBool.Default : TriStateBool.False;
                }
            }
        }
        private bool m_display_title_bars = true;

        #endregion

        #region Status bar

        /// <summary>Whether the window shows its status bar (a strip along its bottom edge).</summary>
        public bool StatusBar
        {
            get { return m_status_bar != null && m_status_bar.Visible; }
            set
            {
                if (value && m_status_bar == null)
                {
                    m_status_bar = new Panel();
                    m_status_bar.Name = "StatusBar";
                    m_status_bar.Dock = DockStyle.Bottom;
                    m_status_bar.Height = 22;
                    m_status_bar.BorderStyle = BorderStyle.FixedSingle;
                    Controls.Add(m_status_bar);
                }
                if (m_status_bar != null)
                {
                    m_status_bar.Visible = value;
                }
            }
        }

        /// <summary>The status bar strip; null until StatusBar is set.</summary>
        public Control StatusBarControl
        {
            get { return m_status_bar; }
        }

        /// <summary>Puts controls in the status bar, right-aligned in their order.</summary>
        public void AddStatusBarControls(IEnumerable<Control> controls)
        {
            StatusBar = true;
            foreach (Control control in controls.Reverse())
            {
                if (control != null)
                {
                    control.Dock = DockStyle.Right;
                    m_status_bar.Controls.Add(control);
                }
            }
        }

        #endregion

        /// <summary>Closes the application's main window.</summary>
        public void Exit(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>Keeps the dock layout in the session workspace for the next start.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (!string.IsNullOrEmpty(SessionWorkspace))
            {
                SaveCurrentLayout(SessionWorkspace);
            }
            base.OnFormClosed(e);
        }

        protected override void OnShown(EventArgs e)
        {
            if (ShowMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            base.OnShown(e);
        }
    }
}
