

/*
 * Declares a ribbon command that can be toggled and is bound to Ctrl+F5. It gives its
 * DockPaneRibbonCommand base three values: a help id, the id of the dock pane to use, and a
 * fallback pane name.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Animator.Plugin;
using Autodesk.Pelvotor.Gui.Interop.ComApi;
using Autodesk.Pelvotor.Internal.ApiImplementation;
    [Plugin("AnimatorCommand", "Pelvotor",
    DisplayName = "Animator (non-localized)")]
    [PluginLicense("PLUGIN_LICENSE_KEY")]
    [AddInPlugin(AddInLocation.None, CanToggle = true, LoadForCanExecute = true, Shortcut = "Ctrl+F5")]
    [Strings("animator.plugin.name")]
    public class AnimatorCommand : DockPaneRibbonCommand
    {
        /// <summary>
        /// Builds the help topic id by putting cmd_ in front of the command's Id.
        /// </summary>
        protected override string DefaultHelpID { get { return "cmd_" + Id; } }
        /// <summary>
        /// Must match the Plugin id and vendor of AnimatorDockPanePlugin, joined as id.vendor.
        /// </summary>
        protected override string DockPanePluginID{ get { return "AnimatorDockPane.Pelvotor"; } }
        /// <summary>
        /// Reads the name from the resources under the key "animator".
        /// </summary>
        protected override string FallbackDockPanePluginName { get { return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("animator"); } }

    }//End of class AnimatorCommand{ }

}
