// The members of Autodesk.Pelvotor.Gui.Roamer.MainWindow that the newer code calls and the older
// window did not hold (no file held them), written from their callers; and the window's start of the
// plug-ins: the older plug-ins of the plug-in manager (command layouts, multi-command handlers, event
// plug-ins), and the plug-in host's add-ins, command handlers and dock panes, which become the
// window's commands and dock windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;
using NW = Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public partial class MainWindow
    {
        /// <summary>The application's main window; null before it is made.</summary>
        public static MainWindow GetInstance()
        {
            return ApplicationMainWnd as MainWindow;
        }

        /// <summary>What the command line asked of the GUI (shown unless it says hidden).</summary>
        public static CommandLineConfig command_line_config = new CommandLineConfig();

        /// <summary>What the command line asked the program to do at start; null when nothing.</summary>
        public static List<CommandLineAction> command_line_actions;

        private static AppFrameBridge.ColorTheme s_color_theme;

        /// <summary>The colour theme of the window's frame; setting another repaints the window.</summary>
        public static AppFrameBridge.ColorTheme AIRLookColorTheme
        {
            get { return s_color_theme; }
            set
            {
                s_color_theme = value;
                MainWindow window = GetInstance();
                if (window != null)
                {
                    window.Invalidate(true);
                }
            }
        }

        /// <summary>Whether the window takes the user's input (no modal dialog holds it).</summary>
        public bool InputEnabled
        {
            get { return Enabled; }
        }

        // The dock windows the newer command handlers open and close.
        public IDockWindow m_plan_wnd { get { return planWnd; } }
        public IDockWindow m_section_wnd { get { return sectionWnd; } }
        public IDockWindow m_selectiontree_wnd { get { return selectionTreeWnd; } }

        /// <summary>Shows or hides the dock windows that float in windows of their own.</summary>
        public void SetFloatingWindowsVisibility(bool visible)
        {
            foreach (NW.NWDockWindow window in PanelManager.Panels.OfType<NW.NWDockWindow>().ToList())
            {
                if (!window.Closed && window.Dock == DockPosition.Floating)
                {
                    window.Visible = visible;
                }
            }
        }

        /// <summary>The view the viewer commands act on: the active split view, else the main one.</summary>
        public IViewer GetActiveView()
        {
            return SplitViewer.ActiveView ?? m_docked_view;
        }

        /// <summary>The dock window last selected by the user.</summary>
        public IDockWindow GetLastSelectedWindow()
        {
            return ActiveDockWindow;
        }

        /// <summary>Whether the active view can be split: not while full screen, nor when too small for two.</summary>
        public bool CanSplitView()
        {
            bool active = (SplitViewer.ActiveView == m_originalWindow);
            Control window = (SplitViewer.ActiveView ?? m_docked_view) as Control;
            bool small = window == null || window.Width < 2 * NW.NWDockWindow.MinDockSize || window.Height < 2 * NW.NWDockWindow.MinDockSize;
            return !(active || small);
        }

        /// <summary>Docks the new view a split made, and makes it the active view.</summary>
        public void DockSplitView(IDockWindow view, IDockWindow splitFrom)
        {
            if (view != null)
            {
                view.Activate();
                AddDockWindow(view);
            }
        }

        /// <summary>Tells the panels the item the quick find found (the engine selected it).</summary>
        public void OnQuickItemFound(Autodesk.Pelvotor.Api.NamedConstant item)
        {
            QuickItemFound?.Invoke(this, item);
        }

        /// <summary>Raised with the item a quick find found (null when none), for the panels that show it.</summary>
        public event EventHandler<Autodesk.Pelvotor.Api.NamedConstant> QuickItemFound;

        protected override void OnDockWndClosedChanged(object sender, EventArgs e)
        {
            base.OnDockWndClosedChanged(sender, e);
            IDockWindow window = sender as IDockWindow;
            if (window != null)
            {
                OnDockWndClosedChanged(window);
            }
        }

        #region Plug-ins

        private readonly Dictionary<DockPanePlugin, IDockWindow> m_plugin_panes = new Dictionary<DockPanePlugin, IDockWindow>();

        /// <summary>
        /// Starts the plug-ins once the commands and dock windows exist (and the idle monitor): the
        /// event plug-ins of the plug-in manager, and the host's add-ins and command handlers (a
        /// command each) and dock panes (a dock window each). They are let go when the window closes.
        /// </summary>
        // The document's auto-recover control, made with the window's event plug-ins.
        private AutoRecover.AutoRecoverControlImpl m_auto_recover;

        private void ActivateEventPlugins()
        {
            Autodesk.Pelvotor.Api.Application.OnGuiCreated();
            IdleMonitor.Initialize(this);

            // The document's backups: saved on the auto-recover timer, offered again at the next start.
            var autoRecover = m_auto_recover = new AutoRecover.AutoRecoverControlImpl(Autodesk.Pelvotor.Api.Application.MainDocument.State, this);
            EventHandler onIdle = (sender, e) => autoRecover.OnIdle();
            System.Windows.Forms.Application.Idle += onIdle;

            // The older plug-ins are compiled into the program: they share the one prefix their lines name.
            string prefix = Autodesk.Pelvotor.Animator.Plugin.AnimatorDockPanePlugin.prefix;
            foreach (PelvoTor.core.utils.plugins.Plugin plugin in PelvoTor.core.utils.plugins.Manager.Plugins)
            {
                PelvoTor.api.v0600.ICommandLayoutPlugin layout = plugin.PluginInterface as PelvoTor.api.v0600.ICommandLayoutPlugin;
                if (layout != null)
                {
                    AddPluginLayout(layout.LayoutFile, plugin.DataDir, prefix);
                }
            }
            foreach (PelvoTor.core.utils.plugins.Plugin plugin in PelvoTor.core.utils.plugins.Manager.Plugins)
            {
                PelvoTor.api.v0600.IEventPlugin events = plugin.PluginInterface as PelvoTor.api.v0600.IEventPlugin;
                if (events != null)
                {
                    events.Initialise(NWString.CurrentLocaleCode, prefix);
                    events.AppInitialised();
                }
            }

            ApplicationPlugins host = Autodesk.Pelvotor.Api.Application.Plugins;
            foreach (PluginRecord record in host.PluginRecords)
            {
                AddInPluginRecord addIn = record as AddInPluginRecord;
                CommandHandlerPluginRecord handler = record as CommandHandlerPluginRecord;
                DockPanePluginRecord pane = record as DockPanePluginRecord;
                if (addIn != null)
                {
                    string id = addIn.Id;
                    AddPluginCommand(id, addIn.DisplayName, addIn.CanToggle,
                        () => host.ExecuteAddInPlugin(id), () => host.CanExecuteAddInPlugin(id));
                }
                else if (handler != null)
                {
                    foreach (CommandAttribute command in handler.Commands)
                    {
                        string id = command.Id;
                        AddPluginCommand(id, null, command.CanToggle,
                            () => host.ExecuteCommand(id), () => host.CanExecuteCommand(id));
                    }
                }
                else if (pane != null)
                {
                    AddPluginPane(pane);
                }
            }
            host.DockPaneVisibleChanged += OnPluginPaneVisibleChanged;
            host.DockPaneActivateRequested += OnPluginPaneActivateRequested;

            FormClosed += (sender, e) =>
            {
                host.DockPaneVisibleChanged -= OnPluginPaneVisibleChanged;
                host.DockPaneActivateRequested -= OnPluginPaneActivateRequested;
                foreach (PelvoTor.core.utils.plugins.Plugin plugin in PelvoTor.core.utils.plugins.Manager.Plugins)
                {
                    PelvoTor.api.v0600.IEventPlugin events = plugin.PluginInterface as PelvoTor.api.v0600.IEventPlugin;
                    if (events != null)
                    {
                        events.AppTerminating();
                    }
                }
                host.UnloadAll();
                IdleMonitor.Terminate();
                System.Windows.Forms.Application.Idle -= onIdle;
                autoRecover.Dispose();
            };
        }

        /// <summary>
        /// Loads an older plug-in's command layout (found in its data directory) with the prefix, and
        /// hands each of its commands to the multi-command plug-ins that handle it.
        /// </summary>
        internal void AddPluginLayout(string file, string dataDir, string prefix)
        {
            string path;
            if (string.IsNullOrEmpty(file) || !PelvoTor.clr.LcUResource.FindDataFile(dataDir, file, out path))
            {
                return;
            }
            ICommandStructureDefinition structure = CommandDocument.LoadFile(path).GetCommandStructureDefinition(prefix);
            Autodesk.Pelvotor.Gui.Command.CommandManager.AddCommands(structure);
            foreach (ICategoryDefinition category in structure.Categories)
            {
                foreach (IBaseCommandDefinition definition in category.Commands)
                {
                    string id = definition.Id;
                    string local = id.StartsWith(prefix) ? id.Substring(prefix.Length) : id;
                    foreach (PelvoTor.core.utils.plugins.Plugin plugin in PelvoTor.core.utils.plugins.Manager.Plugins)
                    {
                        // A plug-in names the commands of its own layout by their layout ids, others by their whole ids.
                        PelvoTor.api.v0600.IMultiCommandHandlerPlugin handler = plugin.PluginInterface as PelvoTor.api.v0600.IMultiCommandHandlerPlugin;
                        string handled = handler == null ? null : handler.Handles(local) ? local : handler.Handles(id) ? id : null;
                        if (handled != null)
                        {
                            Autodesk.Pelvotor.Gui.Command.CommandManager.AddCommandHandlers(id,
                                new CommandExecuteHandler(cmd => handler.OnCmd(handled, cmd)),
                                new CommandCanExecuteHandler(cmd => handler.OnUpdateCmd(handled, cmd)));
                        }
                    }
                }
            }
        }

        /// <summary>A command of the window that runs a plug-in and takes its state from it.</summary>
        private void AddPluginCommand(string id, string text, bool toggles, Func<int> execute, Func<CommandState> canExecute)
        {
            ToggleCommandDefinition definition = new ToggleCommandDefinition(id);
            definition.Toggles = toggles;
            definition.Shortcut = (Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin(id) as AddInPluginRecord)?.Shortcut;   // an add-in's own key (Ctrl+F5, Ctrl+F8 …)
            ToggleCommand command = Autodesk.Pelvotor.Gui.Command.CommandManager.AddCommand("RoamerGUI_PluginsCategory", definition) as ToggleCommand;
            if (command == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(text))
            {
                command.Text = text;
            }
            Autodesk.Pelvotor.Gui.Command.CommandManager.AddCommandHandlers(id,
                new CommandExecuteHandler(cmd => execute()),
                new CommandCanExecuteHandler(cmd =>
                {
                    CommandState state = canExecute();
                    cmd.Enabled = state.IsEnabled;
                    cmd.Visible = state.IsVisible;
                    cmd.On = state.IsChecked;
                    if (!string.IsNullOrEmpty(state.OverrideDisplayName))
                    {
                        cmd.DisplayText = state.OverrideDisplayName;
                    }
                }));
        }

        /// <summary>A dock window holding a dock pane plug-in's pane, made when the window is first shown.</summary>
        private void AddPluginPane(DockPanePluginRecord record)
        {
            PluginPaneCreator creator = new PluginPaneCreator(record);
            IDockWindow window = CreateDockWindow(creator, record.DisplayName, PluginPaneId(record.Id), record.FixedSize, record.AutoScroll, false);
            creator.Window = window;
            window.ClosedChanged += e =>
            {
                DockPanePlugin plugin = record.LoadedPlugin as DockPanePlugin;
                if (plugin != null)
                {
                    plugin.Visible = !e.Closed;
                }
            };
        }

        // A pane's dock window keeps the same id from one session to the next: one made from the
        // plug-in's id.
        private static Guid PluginPaneId(string pluginId)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(pluginId)));
            }
        }

        private IDockWindow FindPluginPane(DockPanePlugin plugin)
        {
            IDockWindow window;
            if (!m_plugin_panes.TryGetValue(plugin, out window) && plugin.PluginRecord != null)
            {
                window = GetDockWindow(PluginPaneId(plugin.PluginRecord.Id).ToString());
                if (window != null)
                {
                    m_plugin_panes[plugin] = window;
                }
            }
            return window;
        }

        private void OnPluginPaneVisibleChanged(object sender, EventArgs e)
        {
            DockPanePlugin plugin = sender as DockPanePlugin;
            IDockWindow window = plugin == null ? null : FindPluginPane(plugin);
            if (window != null && window.Closed == plugin.Visible)
            {
                window.Closed = !plugin.Visible;
            }
        }

        private void OnPluginPaneActivateRequested(object sender, EventArgs e)
        {
            DockPanePlugin plugin = sender as DockPanePlugin;
            IDockWindow window = plugin == null ? null : FindPluginPane(plugin);
            if (window != null)
            {
                window.Closed = false;
                window.Activate();
            }
        }

        /// <summary>Makes a dock pane plug-in's pane the first time its dock window opens.</summary>
        private sealed class PluginPaneCreator : IControlCreator
        {
            private readonly DockPanePluginRecord m_record;
            private Control m_control;

            public PluginPaneCreator(DockPanePluginRecord record)
            {
                m_record = record;
            }

            public IDockWindow Window { get; set; }

            public Control Control
            {
                get { return m_control; }
            }

            public bool Initialized
            {
                get { return m_control != null; }
            }

            public Control InitializeControl()
            {
                if (m_control != null)
                {
                    return null;
                }
                DockPanePlugin plugin = (DockPanePlugin)m_record.LoadPlugin();
                m_control = plugin.CreateControlPane();
                if (m_control != null)
                {
                    m_control.Dock = DockStyle.Fill;
                }
                plugin.Visible = true;
                return m_control;
            }

            public void Activate(bool isActive)
            {
                DockPanePlugin plugin = m_record.LoadedPlugin as DockPanePlugin;
                if (plugin != null)
                {
                    plugin.OnActivePaneChanged(isActive);
                }
            }
        }

        #endregion
    }
}
