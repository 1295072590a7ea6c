/*
 * Keeps at most one view model per command id, so every control bound to a command shares the same
 * cached state. Each Get…Command method looks up the id and returns the live instance if there is
 * one. Otherwise it wraps the command found by CommandManager.FindCommand and registers it.
 * Entries are weak references, so the dictionary does not keep view models alive, and entries
 * whose target has been collected are pruned on lookup or during RaiseCommandsChanged. Refreshes
 * arrive from CommandManager.CommandChanged for a single command, or from RaiseCommandsChanged for
 * all of them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop.Gui;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Static class abstracting the concept of ensuring that only one
    /// instance of each LogicalCommandVM exists, so there can be no
    /// skew between different pieces of GUI connected to the same
    /// command.
    /// </summary>
    public static class LogicalCommandVMManager {
        /// <summary>
        /// Static constructor. Subscribes to command change notifications.
        /// </summary>
        static LogicalCommandVMManager() {
            // Subscribed once for the life of the type; the handler refreshes only the view model
            // of the changed command, if one is alive.
            Autodesk.Pelvotor.Gui.Command.CommandManager.CommandChanged +=
                OnLogicalCommandChanged;
        }

        #region LogicalCommands
        public static LogicalToggleCommandVM GetToggleCommand(string nw_id) {
            LogicalCommandVM existing_command = FindCommand(nw_id);
            if (existing_command != null) {
                // The cast expects the id to have been first requested through this same method;
                // an id first cached as another view model type throws InvalidCastException here.
                return ((LogicalToggleCommandVM)existing_command);
            }
            // If FindCommand returns null, the base constructor throws ArgumentNullException; a
            // command of another interface type throws InvalidCastException on the cast.
            var new_command = new LogicalToggleCommandVM((IToggleCommand)CommandManager.FindCommand(nw_id));
            // Add cannot meet a duplicate key here, because FindCommand has already removed any
            // dead entry for this id.
            return (AddCommand(nw_id, new_command));
        }

        public static LogicalStringCommandVM GetStringCommand(string nw_id) {
            LogicalCommandVM existing_command = FindCommand(nw_id);
            if (existing_command != null) {
                return ((LogicalStringCommandVM)existing_command);
            }
            var new_command = new LogicalStringCommandVM((IStringCommand)CommandManager.FindCommand(nw_id));
            return (AddCommand(nw_id, new_command));
        }
        
        public static LogicalFloatCommandVM GetFloatCommand(string nw_id) {
            LogicalCommandVM existing_command = FindCommand(nw_id);
            if (existing_command != null) {
                return ((LogicalFloatCommandVM)existing_command);
            }
            var new_command = new LogicalFloatCommandVM((IFloatCommand)CommandManager.FindCommand(nw_id));
            return (AddCommand(nw_id, new_command));
        }
        
        public static LogicalIntCommandVM GetIntCommand(string nw_id) {
            LogicalCommandVM existing_command = FindCommand(nw_id);
            if (existing_command != null) {
                return ((LogicalIntCommandVM)existing_command);
            }
            var new_command = new LogicalIntCommandVM((IIntCommand)CommandManager.FindCommand(nw_id));
            return (AddCommand(nw_id, new_command));
        }
        
        public static LogicalColorCommandVM GetColorCommand(string nw_id) {
            LogicalCommandVM existing_command = FindCommand(nw_id);
            if (existing_command != null) {
                return ((LogicalColorCommandVM)existing_command);
            }
            var new_command = new LogicalColorCommandVM((IColorCommand)CommandManager.FindCommand(nw_id));
            return (AddCommand(nw_id, new_command));
        }
        
        
        public static LogicalComboCommandVM GetComboCommand(string nw_id) {
            LogicalCommandVM existing_command = FindCommand(nw_id);
            if (existing_command != null) {
                return ((LogicalComboCommandVM)existing_command);
            }
            var new_command = new LogicalComboCommandVM((IComboCommand)CommandManager.FindCommand(nw_id));
            return (AddCommand(nw_id, new_command));
        }
        #endregion
        #region Accessing the internal dictionary

        /// <summary>
        /// Refreshes every view model that is still alive and drops the entries whose target has
        /// been collected.
        /// </summary>
        public static void RaiseCommandsChanged() {
            var dead_keys = new List<string>();
            foreach (var command in CommandDictionary) {
                var logical_command = ConvertCommand(command.Value);
                if (logical_command != null) {
                    logical_command.RefreshCommandState();
                }
                else {
                    dead_keys.Add(command.Key);
                }
            }
            // Dead keys are removed after the loop because removing from a Dictionary while
            // enumerating it throws.
            foreach (var key in dead_keys) {
                CommandDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Event hit when a command has changed.
        /// </summary>
        private static void OnLogicalCommandChanged(IBaseCommand command) {
            // No refresh happens for a command that has never been wrapped or whose view model has
            // been collected.
            LogicalCommandVM logical_command = FindCommand(command.CommandId);
            if (logical_command != null) {
                logical_command.RefreshCommandState();
            }
        }
        private static CommandVMType AddCommand<CommandVMType>(string nw_id, CommandVMType new_command) {
            // Only a weak reference is stored, so the reference returned to the caller is what
            // keeps the view model alive.
            var ref_to_command = new WeakReference(new_command);
            CommandDictionary.Add(nw_id, ref_to_command);
            return (new_command);
        }
        /// <summary>
        /// Returns null when the id is unknown or its target has been collected, and removes the
        /// dead entry in the latter case.
        /// </summary>
        private static LogicalCommandVM FindCommand(string nw_id) {
            WeakReference reference;
            LogicalCommandVM logical_command = null;
            if (CommandDictionary.TryGetValue(nw_id, out reference)) {
                logical_command = ConvertCommand(reference);
                if (logical_command == null) {
                    CommandDictionary.Remove(nw_id);
                }
            }
            return logical_command;
        }
        /// <summary>
        /// Returns null both for a missing reference and for a collected target.
        /// </summary>
        private static LogicalCommandVM ConvertCommand(WeakReference weak_ref) {
            if (weak_ref != null) {
                LogicalCommandVM command = (LogicalCommandVM)weak_ref.Target;
                if (command != null) {
                    return command;
                }
            }
            return null;
        }
        /// <summary>
        /// Key: The PelvotorAPI's ID for the command.
        /// Value: The cached LogicalCommandVM for that command.
        /// </summary>
        private static Dictionary<string, WeakReference> CommandDictionary {
            get {
                // Created lazily on first use.
                if (m_nwcommand_dictionary == null) {
                    m_nwcommand_dictionary = new Dictionary<string, WeakReference>();
                }
                return (m_nwcommand_dictionary);
            }
        }
        private static Dictionary<string, WeakReference> m_nwcommand_dictionary;
        #endregion
    }
}
