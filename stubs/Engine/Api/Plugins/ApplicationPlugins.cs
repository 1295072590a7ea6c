// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.ApplicationPlugins, the host's registry reached
// through Application.Plugins. At start RegisterAll(assembly) finds the [Plugin] classes of the program's
// assembly by reflection, keeps a record per plug-in (id Name.DeveloperId) and loads the event watchers,
// render and file protocol plug-ins; the others are created when first asked for. It runs add-ins and the
// commands of command handlers by id, tells the window that hosts dock panes when a pane is to be shown,
// hidden or activated, and hands the views' drawing to the render plug-ins. The strings of the plug-ins'
// [Strings] files are added as they are registered.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public partial class ApplicationPlugins
    {
        private readonly List<PluginRecord> m_records = new List<PluginRecord>();
        private readonly HashSet<string> m_strings = new HashSet<string>();

        internal ApplicationPlugins()
        {
        }

        public ReadOnlyCollection<PluginRecord> PluginRecords
        {
            get { return m_records.AsReadOnly(); }
        }

        /// <summary>The record whose id (Name.DeveloperId) is pluginId; null when there is none.</summary>
        public PluginRecord FindPlugin(string pluginId)
        {
            return m_records.FirstOrDefault(r => r.Id == pluginId);
        }

        /// <summary>
        /// Registers every [Plugin] class of the assembly (a class already registered under the same id is
        /// kept), then loads the event watchers, render and file protocol plug-ins among them.
        /// </summary>
        public void RegisterAll(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose base classes cannot load here (e.g. WPF ones under Mono) are left out.
                types = e.Types.Where(t => t != null).ToArray();
            }
            var added = new List<PluginRecord>();
            foreach (var type in types)
            {
                if (!IsPluginClass(type))
                    continue;
                var record = CreateRecord(type);
                if (FindPlugin(record.Id) != null)
                    continue;
                m_records.Add(record);
                added.Add(record);
            }
            RegisterTimelinerComPlugins(types, added);
            foreach (var record in added)
                AddStrings(record.GetAttribute<StringsAttribute>());
            foreach (var record in added)
            {
                if (record is EventWatcherPluginRecord || record is RenderPluginRecord || record is FileProtocolPluginRecord)
                    record.TryLoadPlugin();
            }
        }

        // A plug-in's string file: [Strings("A.B.name")] names the string file A.B.name in the resource
        // directories, whose strings the plug-in reads under "A.B." (Plugin.TryGetString); read once.
        private void AddStrings(StringsAttribute strings)
        {
            if (strings != null && m_strings.Add(strings.Name))
                global::PelvoTor.clr.LcUResource.AddStrings(strings.Name, Plugin.StringsPrefix(strings.Name));
        }

        private static bool IsPluginClass(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                    && typeof(Plugin).IsAssignableFrom(type) && type.IsDefined(typeof(PluginAttribute), false);
            }
            catch (Exception e) when (e is TypeLoadException || e is System.IO.FileNotFoundException)
            {
                // A class whose fields are of types that cannot load here (WPF ones under Mono) is left out.
                return false;
            }
        }

        /// <summary>At shut-down: tells every loaded plug-in OnUnloading and lets it go.</summary>
        public void UnloadAll()
        {
            foreach (var record in m_records)
                record.Unload();
        }

        private static PluginRecord CreateRecord(Type type)
        {
            if (typeof(AddInPlugin).IsAssignableFrom(type))
                return new AddInPluginRecord(type);
            if (typeof(DockPanePlugin).IsAssignableFrom(type))
                return new DockPanePluginRecord(type);
            if (typeof(CommandHandlerPlugin).IsAssignableFrom(type))
                return new CommandHandlerPluginRecord(type);
            if (typeof(EventWatcherPlugin).IsAssignableFrom(type))
                return new EventWatcherPluginRecord(type);
            if (typeof(ToolPlugin).IsAssignableFrom(type))
                return new ToolPluginRecord(type);
            if (typeof(RenderPlugin).IsAssignableFrom(type))
                return new RenderPluginRecord(type);
            if (typeof(FileProtocolPlugin).IsAssignableFrom(type))
                return new FileProtocolPluginRecord(type);
            if (typeof(HomeScreenExtensionPlugin).IsAssignableFrom(type))
                return new HomeScreenExtensionPluginRecord(type);
            if (typeof(ClashResultActionPlugin).IsAssignableFrom(type))
                return new ClashResultActionPluginRecord(type);
            return new PluginRecord(type);
        }

        /// <summary>Loads the add-in (throws when there is none or it cannot load) and runs it; its result, 0 for success.</summary>
        public int ExecuteAddInPlugin(string pluginId, params string[] parameters)
        {
            var record = FindPlugin(pluginId) as AddInPluginRecord;
            if (record == null)
                throw new ArgumentException("No add-in plug-in " + pluginId, "pluginId");
            return ((AddInPlugin)record.LoadPlugin()).Execute(parameters);
        }

        /// <summary>
        /// Whether the add-in's command can run: disabled when it is not enabled (or cannot load); asked of
        /// the add-in once it is loaded, or loaded to be asked when it says LoadForCanExecute; else enabled.
        /// </summary>
        public CommandState CanExecuteAddInPlugin(string pluginId)
        {
            var record = FindPlugin(pluginId) as AddInPluginRecord;
            if (record == null || !record.IsEnabled)
                return new CommandState(false);
            if (!record.IsLoaded && !record.LoadForCanExecute)
                return new CommandState(true);
            var plugin = record.TryLoadPlugin() as AddInPlugin;
            return plugin != null ? plugin.CanExecute() : new CommandState(false);
        }

        /// <summary>The command handler record that declares commandId ([Command]); null when none does.</summary>
        public CommandHandlerPluginRecord FindCommandHandler(string commandId)
        {
            return m_records.OfType<CommandHandlerPluginRecord>().FirstOrDefault(r => r.FindCommand(commandId) != null);
        }

        /// <summary>Loads the handler that declares commandId (throws when there is none or it cannot load) and runs the command.</summary>
        public int ExecuteCommand(string commandId, params string[] parameters)
        {
            var record = FindCommandHandler(commandId);
            if (record == null)
                throw new ArgumentException("No command handler plug-in declares " + commandId, "commandId");
            return ((CommandHandlerPlugin)record.LoadPlugin()).ExecuteCommand(commandId, parameters);
        }

        /// <summary>As CanExecuteAddInPlugin, for a command of a command handler ([Command] LoadForCanExecute).</summary>
        public CommandState CanExecuteCommand(string commandId)
        {
            var record = FindCommandHandler(commandId);
            if (record == null || !record.IsEnabled)
                return new CommandState(false);
            if (!record.IsLoaded && !record.FindCommand(commandId).LoadForCanExecute)
                return new CommandState(true);
            var plugin = record.TryLoadPlugin() as CommandHandlerPlugin;
            return plugin != null ? plugin.CanExecuteCommand(commandId) : new CommandState(false);
        }

        /// <summary>Raised when a dock pane's Visible changes (sender: the DockPanePlugin); the hosting window shows or hides it.</summary>
        public event EventHandler DockPaneVisibleChanged;

        /// <summary>Raised when a dock pane asks to be the active pane, with the keyboard (sender: the DockPanePlugin).</summary>
        public event EventHandler DockPaneActivateRequested;

        internal void RaiseDockPaneVisibleChanged(DockPanePlugin pane)
        {
            DockPaneVisibleChanged?.Invoke(pane, EventArgs.Empty);
        }

        internal void RaiseDockPaneActivateRequested(DockPanePlugin pane)
        {
            DockPaneActivateRequested?.Invoke(pane, EventArgs.Empty);
        }

        /// <summary>A view's scene drawing: every loaded render plug-in draws.</summary>
        public void Render(View view, Graphics graphics)
        {
            foreach (var record in m_records.OfType<RenderPluginRecord>().Where(r => r.IsLoaded).ToList())
                record.LoadedPlugin.Render(view, graphics);
        }

        /// <summary>A view's overlay drawing: every loaded render plug-in draws on top.</summary>
        public void OverlayRender(View view, Graphics graphics)
        {
            foreach (var record in m_records.OfType<RenderPluginRecord>().Where(r => r.IsLoaded).ToList())
                record.LoadedPlugin.OverlayRender(view, graphics);
        }
    }
}
