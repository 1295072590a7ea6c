/*
 * Command handler plugin for the render ribbon tab laid out in RenderTab.xaml. Every command
 * declared in the attributes is routed to the CommandHandlerManager singleton, which both executes
 * it and reports whether it is enabled, visible and checked. This class only translates those
 * answers into the plugin API's return values. Help for any command is looked up by appending its
 * name to a fixed prefix.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.RenderPlugin.Framework;
using Forms = System.Windows.Forms;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    using LcUSession = PelvoTor.clr.LcUSession;
    using LcUOption = PelvoTor.clr.LcUOption;

    /// <summary>
    /// Class providing command handling for the Render Material Browser.
    /// </summary>
    [Plugin("RenderCommandHandler", "Pelvotor", SupportsIsSelfEnabled = true)]
    [PluginLicense("3e06b14f822f039e99850f660023df3252fa85508eef9cba4a5788f0f17ebea789fa55044568bd92b8efba9af059f4aa")]
    [RibbonLayout("RenderTab.xaml")]
    
    [Command("Render_MaterialBrowser", CanToggle = true)]
    [Command("Render_Online", CanToggle = true)]
    [Command("Render_Gallery", CanToggle = true)]
    [Command("Render_RayTrace", CanToggle = true)]
    [Command("Render_LowQuality", CanToggle = true)]
    [Command("Render_MediumQuality", CanToggle = true)]
    [Command("Render_HighQuality", CanToggle = true)]
    [Command("Render_CoffeeBreakQuality", CanToggle = true)]
    [Command("Render_LunchQuality", CanToggle = true)]
    [Command("Render_OverNightQuality", CanToggle = true)]
    [Command("Render_CustomSetting", CanToggle = true)]
    [Command("Render_Pause", CanToggle = true)]
    [Command("Render_Save", CanToggle = false)]
    [Command("Render_Close", CanToggle = false)]

    [RibbonTab("RenderTab_GeneralTab")]
    public sealed class RenderCommandHandlerPlugin : Autodesk.Pelvotor.Api.Plugins.CommandHandlerPlugin
    {
        /// <summary>
        /// TryShowCommandHelp appends the command name, for example "Render_Pause" gives
        /// "cmd_RenderCommandHandler.Pelvotor.Render_Pause".
        /// </summary>
        const string RENDER_COMMANDS_HELP_ID = "cmd_RenderCommandHandler.Pelvotor.";

        #region ICommandPlugin Members

        /// <summary>
        /// Controls in Render UI call this function to execute command.
        /// </summary>
        public override int ExecuteCommand(string commandId, params string[] parameters)
        {
            // Returns 1 when the manager reports the command as handled and 0 otherwise; the
            // parameters are not passed on.
            if (CommandManager.OnExecuteCommand(commandId))
                return 1;

            return 0;
        }

        /// <summary>
        /// Controls in Render UI call this function to get the current status of command with checkbox.
        /// </summary>
        public override Autodesk.Pelvotor.Api.Plugins.CommandState CanExecuteCommand(string commandId)
        {
            // A fresh state is built on each call from three separate queries to the manager.
            CommandState commandState = new CommandState();
            commandState.IsEnabled = CommandManager.IsCommandEnabled(commandId);
            commandState.IsVisible = CommandManager.IsCommandVisible(commandId);
            commandState.IsChecked = CommandManager.IsCommandChecked(commandId);
            return commandState;
        }

        #endregion

        public override bool TryShowCommandHelp(string name)
        {
            // The ignore flag is cleared first so this help request is not dropped if the flag was
            // set earlier.
            NWHelp.IgnoreHelpRequest = false;
            return NWHelp.ShowHelp(NWHelp.DefaultHelpFile, RENDER_COMMANDS_HELP_ID + name);
        }

        /// <summary>
        /// Same rule as the dock pane: in development licensing mode enabled only when
        /// tools.render.display is true, otherwise always enabled.
        /// </summary>
        protected override bool IsSelfEnabled()
        {
            if (string.Equals(LcUSession.GetWideString("licensing.mode"), "development", StringComparison.OrdinalIgnoreCase))
            {
                bool on = false;
                LcUOption.TryGetBoolean("tools.render.display", ref on);
                return on;
            }
            return true;
        }

        private CommandHandlerManager CommandManager
        {
            // Read on every use rather than cached, so it always reflects the manager's current
            // Instance.
            get { return CommandHandlerManager.Instance; }
        }
    }
}
#pragma warning restore 618
