/*
 * Restricts a toolbar to three collaboration commands. Each command whose id matches none of the
 * three static ids is disabled but left visible, while each matching one is looked up in
 * CommandManager and gets its enabled and toggled-on state from that command's CanExecute.
 */
namespace Autodesk.Pelvotor.OdViewDll
{
    #region Using directives
    using System.Collections.Generic;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Command;
    using Autodesk.Pelvotor.Gui.Interface;
    using IGUICommand = PelvoTor.api.v0600.IGUICommand;
    #endregion

    internal class NetMeetCommandOverride : IOverrideCommandUpdate
    {
        public void UpdateCommands(IList<IToolbarCommand> commands)
        {
            foreach (IToolbarCommand command in commands)
            {
                string id = command.Id;
                // The id is kept only when one of the three comparisons returns 0, i.e. the
                // strings are equal.
                if (string.Compare(id, s_collab_start_id) != 0 &&
                    string.Compare(id, s_collab_drive_id) != 0 &&
                    string.Compare(id, s_collab_refresh_id) != 0)
                {
                    // If command is not for this module then disable but don't hide
                    ((IGUICommand)command).Enabled = false;
                    continue;
                }

                // The cast requires the registered command to implement IToggleCommand, or it
                // throws InvalidCastException.
                IToggleCommand cmd = (IToggleCommand)CommandManager.FindCommand(id);
                bool toggledOn = false;
                int configId;
                // The configId output is discarded; only the enabled result and toggle state are
                // applied.
                bool enabled  = cmd.CanExecute(command, out toggledOn, out configId);
                ((IGUICommand)command).Enabled = enabled;

                ((IGUICommand)command).On = toggledOn;
            }
        }

        /// <summary>
        /// These three ids are the only commands the loop can enable.
        /// </summary>
        private static string s_collab_start_id = "RoamerGUI_OM_COLLAB_START";
        private static string s_collab_drive_id = "RoamerGUI_OM_COLLAB_DRIVE";
        private static string s_collab_refresh_id = "RoamerGUI_OM_COLLAB_REFRESH";
    }
}
