using System;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin;

namespace Autodesk.Pelvotor.TakeoffPlugin.ContextMenu
{
    /// <summary>
    /// Implement the functionality of Takeoff to command
    /// in the context menu of Model Tree
    /// </summary>
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [Plugin("Takeoff2DCommand.TakeoffTo", "Pelvotor", DisplayName="Quantification/Take off to:(non-localized)")]
    [AddInPlugin(AddInLocation.Clash, LoadForCanExecute=true)]
    public class TakeoffToCommand2DPlugin : AddInPlugin
    {
        /// <summary>
        /// To determine whether "Take off to..." command is enable
        /// </summary>
        public override CommandState CanExecute()
        {
            String itemName = String.Empty;

            //Check CanExecuteModelTakeoffCmd
            if (ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection, out itemName))
            {
                return TakeoffContextMenuHelper.UpdateCommandDisplayName(itemName);
            }
            // Without a target item the command stays disabled in the menu.
            return new CommandState(false);
        }

        /// <summary>
        /// To execute takeoff and takeoff to command
        /// </summary>
        /// <param name="parameters">Extra parameters</param>
        public override int Execute(params string[] parameters)
        {
            ModelTakeoff newTakeoff = new ModelTakeoff();
            // A false result covers user cancellation, which returns 0 without any message.
            if (newTakeoff.ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection))
            {
                // Focus moves to the workbook pane only after a successful takeoff.
                TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                return 1;
            }
            else
            {
                //if it is canceled by user, walk away quiet
                return 0;
            }
        }
    }

    /// <summary>
    /// The same command pair is registered once for the clash context menu and once for the
    /// selection context menu; the pairs differ only in plugin id and location and must be kept in
    /// step.
    /// </summary>
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [Plugin("Takeoff2DCommand.Takeoff", "Pelvotor", DisplayName = "Quantification/Takeoff to new catalog item(non-localized)")]
    [AddInPlugin(AddInLocation.Clash, LoadForCanExecute = true)]
    public class TakeoffCommand2DPlugin : AddInPlugin
    {
        /// <summary>
        /// To determine whether Takeoff command is enable
        /// </summary>
        public override CommandState CanExecute()
        {
            //Check CanExecuteModelTakeoffCmd
            if (ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot))
            {
                return new CommandState(true);
            }
            return new CommandState(false);
        }

        /// <summary>
        /// To execute takeoff and takeoff command
        /// </summary>
        /// <param name="parameters">Extra parameters</param>
        public override int Execute(params string[] parameters)
        {
            ModelTakeoff newTakeoff = new ModelTakeoff();
            if (newTakeoff.ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot))
            {
                TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                return 1;
            }
            else
            {
                //if it is canceled by user, walk away quiet
                return 0;
            }
        }
    }

    /// <summary>
    /// Implement the functionality of Takeoff to command
    /// in the context menu of Model Tree
    /// </summary>
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [Plugin("TakeoffCommand.TakeoffTo", "Pelvotor", DisplayName = "Quantification/Take off to:(non-localized)")]
    [AddInPlugin(AddInLocation.Selection, LoadForCanExecute = true)]
    public class TakeoffToCommandPlugin : AddInPlugin
    {
        /// <summary>
        /// To determine whether "Take off to..." command is enable
        /// </summary>
        public override CommandState CanExecute()
        {
            String itemName = String.Empty;
            //Check CanExecuteModelTakeoffCmd
            if (ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection, out itemName))
            {
                return TakeoffContextMenuHelper.UpdateCommandDisplayName(itemName);
            }
            return new CommandState(false);
        }

        /// <summary>
        /// To execute takeoff and takeoff to command
        /// </summary>
        /// <param name="parameters">Extra parameters</param>
        public override int Execute(params string[] parameters)
        {
            ModelTakeoff newTakeoff = new ModelTakeoff();
            if (newTakeoff.ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection))
            {
                TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                return 1;
            }
            else
            {
                //if it is canceled by user, walk away quiet
                return 0;
            }
        }
    }

    /// <summary>
    /// Selection-menu counterpart of the clash-menu takeoff command above.
    /// </summary>
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [Plugin("TakeoffCommand.Takeoff", "Pelvotor", DisplayName = "Quantification/Takeoff to new catalog item(non-localized)")]
    [AddInPlugin(AddInLocation.Selection, LoadForCanExecute = true)]
    public class TakeoffCommandPlugin : AddInPlugin
    {
        /// <summary>
        /// To determine whether Takeoff command is enable
        /// </summary>
        public override CommandState CanExecute()
        {
            //Check CanExecuteModelTakeoffCmd
            if (ModelTakeoff.CanExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot))
            {
                return new CommandState(true);
            }
            return new CommandState(false);
        }

        /// <summary>
        /// To execute takeoff and takeoff command
        /// </summary>
        /// <param name="parameters">Extra parameters</param>
        public override int Execute(params string[] parameters)
        {
            ModelTakeoff newTakeoff = new ModelTakeoff();
            if (newTakeoff.ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToRoot))
            {
                TakeoffWorkbookPanePlugin.MyPlugin.KeyboardFocus();
                return 1;
            }
            else
            {
                //if it is canceled by user, walk away quiet
                return 0;
            }
        }
    }

    /// <summary>
    /// Used by "Take off to...", "Take off" plugin
    /// </summary>
    public static class TakeoffContextMenuHelper
    {
        /// <summary>
        /// The maximum length of the item name shown in the command name.
        /// </summary>
        private const int MaximumItemNameLength = 48;

        /// <summary>
        /// This method reset the command name of "Take off to..." command
        /// </summary>
        /// <param name="itemName">item name</param>
        public static CommandState UpdateCommandDisplayName(string itemName)
        {
            CommandState cmdState = new CommandState(true);
            // With a null or empty name the command is enabled but keeps its default display name.
            if (!string.IsNullOrEmpty(itemName))
            {
                string takeoffToString = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffCommand_TakeoffTo_DisplayName");
                // Names longer than 48 characters are cut to the first 48 and followed by "...",
                // so a 60-character name shows 48 characters plus the ellipsis.
                if (itemName.Length <= MaximumItemNameLength)
                {
                    cmdState.OverrideDisplayName = takeoffToString + " " + itemName;
                }
                else
                {
                    cmdState.OverrideDisplayName = takeoffToString + " " + itemName.Substring(0, MaximumItemNameLength) + "...";
                }
            }
            return cmdState;
        }
    }

    /// <summary>
    /// The plugin for selecting all corresponding takeoff objects in model.
    /// </summary>
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [Plugin("Takeoff2DCommand.SelectWorkbookObjects", "Pelvotor", DisplayName = "Quantification/Select Corresponding Takeoff Objects(non-localized)")]
    [AddInPlugin(AddInLocation.Clash, LoadForCanExecute = true)]
    public class Takeoff2DSelectWorkbookObjects : AddInPlugin
    {
        /// <summary>
        /// Gets the state of command which determines whether the command is able to be executed. 
        /// </summary>
        public override CommandState CanExecute()
        {
            // Both the clash and selection variants share WorkbookObjectsSelection, so enablement
            // and behavior stay identical in the two menus.
            return WorkbookObjectsSelection.CanExecute();
        }

        /// <summary>
        /// Select the objects which corresponding to column data selections.
        /// </summary>
        /// <param name="parameters">The string parameters.</param>
        public override int Execute(params string[] parameters)
        {
            return WorkbookObjectsSelection.Execute();            
        }
    }

    /// <summary>
    /// The plugin for selecting all corresponding takeoff objects in model.
    /// </summary>
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [Plugin("TakeoffCommand.SelectWorkbookObjects", "Pelvotor", DisplayName = "Quantification/Select Corresponding Takeoff Objects(non-localized)")]
    [AddInPlugin(AddInLocation.Selection, LoadForCanExecute = true)]
    public class TakeoffSelectWorkbookObjects : AddInPlugin
    {
        /// <summary>
        /// Gets the state of command which determines whether the command is able to be executed. 
        /// </summary>
        public override CommandState CanExecute()
        {
            return WorkbookObjectsSelection.CanExecute();
        }

        /// <summary>
        /// Select the objects which corresponding to column data selections.
        /// </summary>
        /// <param name="parameters">The string parameters.</param>
        public override int Execute(params string[] parameters)
        {
            return WorkbookObjectsSelection.Execute();
        }
    }
}
