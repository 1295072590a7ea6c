

/*
 * Ribbon command for the scripter, bound by its attributes to Ctrl+F6 and marked as togglable,
 * which opens a dock pane by naming the pane's plugin ID instead of building any UI itself. Its
 * properties supply the help topic ID, the pane plugin ID and a localized fallback name.
 */
namespace Autodesk.Pelvotor.Scripter {
using System.Windows.Forms;
using Application = Autodesk.Pelvotor.Api.Application;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
    /// <summary>
    /// The scripter menu wrapper plugin.
    /// </summary>
    [PluginAttribute("ScripterCommand", "Pelvotor",
    DisplayName = "Scripter (non-localized)"),
    PluginLicense("PLUGIN_LICENSE_KEY")]
    [AddInPluginAttribute( AddInLocation.None, Shortcut="Ctrl+F6", 
        CanToggle = true, LoadForCanExecute = true)]
    [Strings("scripter.plugin.name")]
    public class ScripterCommand : DockPaneRibbonCommand
    {
        #region Properties
        /// <summary>
        /// The help topic ID is "cmd_" followed by this command's Id.
        /// </summary>
        protected override string DefaultHelpID       { get { return "cmd_" + Id; } }
        /// <summary>
        /// Has to match the dock pane plugin's name and developer, "ScripterDockPane" and
        /// "Pelvotor", joined by a dot.
        /// </summary>
        protected override string DockPanePluginID    { get { return "ScripterDockPane.Pelvotor"; } }
        /// <summary>
        /// The fallback name is the resource string stored under the key "scripter".
        /// </summary>
        protected override string FallbackDockPanePluginName 
        { 
            get 
            { 
                return Application.Resources.GetStringSafe("scripter");
            } 
        }            
        #endregion // Properties
    } // class ScripterCommand
} // namespace Autodesk.Pelvotor.Scripter
