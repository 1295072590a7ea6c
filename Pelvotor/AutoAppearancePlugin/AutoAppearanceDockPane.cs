/*
 * Defines three host plugins that together provide an appearance-rules dock pane, a ribbon command
 * that toggles it, and a loader add-in that runs saved rules from a file. The dock pane builds its
 * WPF window on first use and works through one shared view model instance. The loader finds the
 * dock pane plugin by its id and loads it if it is enabled, then hands a rule specification to
 * that shared view model. A ".dat" file is read with a binary formatter whose binder admits only
 * rule items and the lists or arrays built from them; any other file is matched among the view
 * model's known rule sets by file name, or loaded from disk as a profile.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.AutoAppearancePlugin.View;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Command;


namespace Autodesk.Pelvotor.AutoAppearancePlugin
{
    [Plugin("AutoAppearanceDockPane",
        "Pelvotor",
        DisplayName = "Appearance Profiler (non-localized)")]
    [PluginLicense("PLUGIN_LICENSE_KEY")]
    [Strings("autoappearance.plugin.name")]
    [DockPanePluginAttribute(430, 570, FixedSize = false, AutoScroll = true, MinimumHeight = 570, MinimumWidth = 340)]
    public sealed class AutoAppearanceDockPane : WPFDockPanePlugin<AutoAppearanceDockPane>
    {
        /// <summary>
        /// The window is held in a static, so it is created on the first read of UI and then reused
        /// by every later read, including from any later instance of the pane.
        /// </summary>
        public static System.Windows.FrameworkElement m_ui;
        // Command
        private static ComboCommand m_new_command;
        protected override BaseVM VM
        {
            get
            {
                // Every pane instance and the loader act on this same singleton, so rules run by
                // the loader show in the pane.
                return ViewModel.AutoAppearanceVM.Instance;
            }
        }
        protected override System.Windows.FrameworkElement UI
        {
            get
            {
                if(m_ui == null)
                    m_ui = new AutoAppearanceWindow();
                return m_ui;
            }
        }

        protected override string DefaultHelpID
        {
            get { return base.Id; }
        }

        internal static AutoAppearanceDockPane MyPlugin
        {
            get { return LoadedInstance; }
        }

        public static ComboCommand RibbonCombo
        {
            get
            {
                if(m_new_command == null)
                {
                    // Only a found ComboCommand is cached; if the lookup yields null,
                    // m_new_command stays null and the next read searches again.
                    m_new_command = CommandManager.FindCommand("RoamerGUI_AppearanceProfilerCombo") as ComboCommand;;
                }
                return m_new_command;
            }
        }

        public static String TryGetPluginString(string name,string Id = "AutoAppearanceDockPane.Pelvotor")
        {
            // With name "Title" and the default Id, the key is
            // "AutoAppearanceDockPane.Pelvotor.Title".
            var key = Id + ("." + name);
            return Application.Resources.TryGetString(key);
        }
    }

    [Plugin("AutoAppearanceCommand",
        "Pelvotor",
        DisplayName = "Appearance Profiler (non-localized)")]
    [PluginLicense("PLUGIN_LICENSE_KEY"), AddInPlugin(Autodesk.Pelvotor.Api.Plugins.AddInLocation.AddIn, CanToggle = true, LoadForCanExecute = true)]
    [Strings("autoappearance.plugin.name")]
    public class AutoAppearanceCommand : DockPaneRibbonCommand
    {

        protected override string DefaultHelpID
        {
            get
            {
                // For an Id of "X" the help id is "cmd_X", which keeps it apart from the dock
                // pane's help id, the bare Id.
                return "cmd_" + base.Id;
            }
        }

        protected override string DockPanePluginID
        {
            get
            {
                // This is the same id string the loader passes to FindPlugin.
                return "AutoAppearanceDockPane.Pelvotor";
            }
        }




        protected override string FallbackDockPanePluginName
        {
            get
            {
                return Application.Resources.GetStringSafe("AutoAppearance.Plugin.DisplayName");
            }
        }

    }




    #region AutoAppearanceLoader
    [Plugin("AutoAppearanceLoader", "Pelvotor", DisplayName = "AutoAppearance Loader")]
    [PluginLicense("PLUGIN_LICENSE_KEY"), AddInPlugin(AddInLocation.AddIn, CanToggle = true, LoadForCanExecute = true)]
    public class AutoAppearanceLoader : AddInPlugin
    {
        public override int Execute(params string[] parameters)
        {

            string filename = null;
            // Only a single parameter is taken as a file name; zero or several parameters leave
            // filename null, and the method returns 0 without doing anything.
            if (parameters.Length == 1)
            {
                filename = parameters[0];
            }
            if (!string.IsNullOrEmpty(filename)  && System.IO.File.Exists(filename))
            {
                try
                {
                    PluginRecord pluginRecord = Application.Plugins.FindPlugin("AutoAppearanceDockPane.Pelvotor");
                    AutoAppearanceDockPane pluginInstance = null;
                    if (pluginRecord != null)
                    {
                        DockPanePluginRecord adockPanePluginRecord = pluginRecord as DockPanePluginRecord;
                        // If the record is not a dock pane record or is disabled, pluginInstance
                        // stays null and nothing runs, yet 0 is still returned.
                        if (adockPanePluginRecord != null && pluginRecord.IsEnabled)
                        {
                            pluginInstance = pluginRecord.TryLoadPlugin() as AutoAppearanceDockPane;
                        }
                    }
                    if (pluginInstance != null)
                    {
                        ViewModel.AutoAppearanceVM vM = ViewModel.AutoAppearanceVM.Instance;
                        // The comparison is case-sensitive, so "rules.DAT" goes to the profile
                        // branch instead.
                        if (Path.GetExtension(filename) == ".dat")
                        {
                            try
                            {
                                using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                {
                                    var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                    // The binder must be set before Deserialize so that every type
                                    // named in the stream passes through it.
                                    bf.Binder = new RuleListBinder();
                                    // A root object that is not an enumerable of
                                    // SelectorListItemVM, or an empty one, runs no rules.
                                    var spec = bf.Deserialize(fs) as System.Collections.Generic.IEnumerable<ViewModel.SelectorListItemVM>;
                                    if (spec != null && spec.Any())
                                    {
                                        vM.RunRules(spec);
                                    }
                                }
                                return 0;
                            }
                            catch
                            {
                                // Any failure while reading or running a .dat file ends here with
                                // 0, so the outer catch only sees failures from the plugin lookup
                                // or the profile branch.
                                return 0;
                            }
                        }
                        else
                        {


                            ViewModel.AutoAppearanceVM.AppearanceProfileVM profile = null;
                            if (vM.RuleSets != null)
                            {
                                // The match is an exact string comparison, so a differently cased
                                // or relative path to the same file misses and the file is loaded
                                // again.
                                profile = vM.RuleSets.FirstOrDefault(p => p.Filename == filename);

                            }
                            if (profile == null)
                            {
                                // If LoadFrom returns null, no rules run and the method returns 0.
                                profile = ViewModel.AutoAppearanceVM.AppearanceProfileVM.LoadFrom(filename, LcUResourceSearchDir.eDIR_INSTALL);

                            }
                            if (profile != null)
                            {
                                vM.RunRules(profile.Specification);
                            }
                        }
                    }
                }
                catch
                {
                    // -1 is the only value this method returns on failure.
                    return -1;
                }
            }
            return 0;
        }

        public override CommandState CanExecute()
        {

            CommandState cmdState = new CommandState();
            // The command reports enabled whatever the state of the dock pane plugin.
            cmdState.IsEnabled = true;
            return cmdState;
        }

        // A .dat file holds a saved list of rules: only the rules and the framework's lists and
        // arrays of them are read; any other type in the file stops the read.
        private sealed class RuleListBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The names are joined into an assembly-qualified name; an unresolvable type gives
                // null and is rejected like a disallowed one.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsRuleListType(type))
                {
                    throw new System.Runtime.Serialization.SerializationException(typeName);
                }
                return type;
            }

            private static bool IsRuleListType(Type type)
            {
                if (type.IsArray)
                {
                    // Arrays are judged by their element type, recursively, so a
                    // SelectorListItemVM[][] is accepted.
                    return IsRuleListType(type.GetElementType());
                }
                if (typeof(ViewModel.SelectorListItemVM).IsAssignableFrom(type))
                {
                    return true;
                }
                // A generic type passes only if it comes from the assembly of List<> or
                // ObservableCollection<> and every type argument passes too:
                // List<SelectorListItemVM> is accepted, List<string> is not, and non-generic types
                // such as string fail here.
                return type.IsGenericType
                    && (type.Assembly == typeof(System.Collections.Generic.List<>).Assembly || type.Assembly == typeof(System.Collections.ObjectModel.ObservableCollection<>).Assembly)
                    && type.GetGenericArguments().All(IsRuleListType);
            }
        }
    }
    #endregion

}
