/*
 * Connects the scripter to the host application. It stores the locale and prefix passed in at
 * start-up, links a help id to the scripter options set, and takes a fixed list of command ids.
 * Handles names the ids it takes. OnUpdateCmd sets Enabled from the scripter window's selection
 * state, and also sets On for the engine toggle. OnCmd forwards each command to the matching
 * window method. The window is looked up afresh on each use and can be null. In that case most
 * commands are disabled and only the engine toggle runs. MyPluginFactory gives the host one
 * ScripterPlugin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using PelvoTor.api;
using PelvoTor.api.v0600;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
    using LcOpKernel = PelvoTor.clr.LcOpKernel;
    using LcOpAnimatorInterface = PelvoTor.clr.LcOpAnimatorInterface;
    using LcOpSimulationSource = PelvoTor.clr.LcOpSimulationSource;
    public class ScripterPlugin : IEventPlugin, IMultiCommandHandlerPlugin, ICommandLayoutPlugin
    {
        /// <summary>
        /// Read through the dock pane plugin's loaded instance on every access, so it is null
        /// whenever that pane is not loaded. Each use below is guarded by a null check or by ?. for
        /// that reason.
        /// </summary>
        ScripterWnd ScripterWnd => ScripterDockPanePlugin.LoadedInstance?.Window;
        /// <summary>
        /// Name of the options set that AppInitialised links to the scripter options help id.
        /// </summary>
        const string s_options_root = "tools.scripter";
        /// <summary>
        /// Both are static and set from Initialise, so every instance of the plugin shares the
        /// values the host passed last.
        /// </summary>
        internal static string Prefix { get => s_prefix; set => s_prefix = value; }
        internal static string Locale { get => s_locale; set => s_locale = value; }
        static string s_locale;
        static string s_prefix;

        #region IEventPlugin Members

        void IEventPlugin.Initialise(string locale, string prefix)
        {
            Locale = locale;
            Prefix = prefix;
        }

        void IEventPlugin.AppInitialised()
        {
            LcUOption.SetHelpIdForSet(s_options_root, "plugin_HELP_SCRIPTER_OPTIONS");
        }

        void IEventPlugin.AppTerminating()
        {
        }

        #endregion
        #region IMultiCommandHandlerPlugin Members

        /// <summary>
        /// Returns true only for the ids listed. Matching is exact and case-sensitive, as with any
        /// C# string switch, and every other id returns false.
        /// </summary>
        bool IMultiCommandHandlerPlugin.Handles(string cmdId)
        {
            switch (cmdId)
            {
                case "AddNewScript":
                case "AddNewFolder":
                case "DeleteAction":
                case "MoveUpAction":
                case "RenameScriptItem":
                case "DeleteScriptItem":
                case "AddEvent_OnStart":
                case "AddEvent_OnTimer":
                case "ActivateScriptItem":
                case "AddEvent_OnHotspot":
                case "ActionsContextMenu":
                case "DeactivateScriptItem":
                case "AddEvent_OnCollision":
                case "AddEvent_OnAnimation":
                case "AddEvent_OnLoad":
                case "AddAction_Pause":
                case "AddEvent_OnKeyPress":
                case "AddEvent_OnVariable":
                case "AddAction_LoadModel":
                case "AddEvent_OnScript":
                case "AddAction_Message":
                case "DeleteEvent":
                case "MoveUpEvent":
                case "MoveDownEvent":
                case "AddAction_PlayAnimation":
                case "AddAction_StopAnimation":
                case "AddAction_ShowViewpoint":
                case "AddAction_StoreProperty":
                case "AddAction_SetVariable":
                case "TestAction":
                case "MoveDownAction":
                case "pelvotor.animator.plugin.ToggleScripterEngine":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// No command gets initial text or initial status text; both methods return an empty string
        /// for any id.
        /// </summary>
        string IMultiCommandHandlerPlugin.InitialText(string cmdId)
        {
            return string.Empty;
        }

        string IMultiCommandHandlerPlugin.InitialStatusText(string cmdId)
        {
            return string.Empty;
        }

        void IMultiCommandHandlerPlugin.OnUpdateCmd(string cmdId, IGUICommand cmd)
        {
            switch (cmdId)
            {
                // Adding a new script or folder is always enabled, even when the scripter window
                // is not loaded.
                case "AddNewScript":
                case "AddNewFolder":
                    {
                        cmd.Enabled = true;
                        break;
                    }
                case "ActivateScriptItem":
                    {
                        // For a selected item exactly one of Activate and Deactivate is enabled,
                        // chosen by IsScriptItemActive. With no selection or no window, neither is
                        // enabled.
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ScriptItemSelected && !ScripterWnd.IsScriptItemActive;
                        break;
                    }
                case "DeactivateScriptItem":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ScriptItemSelected && ScripterWnd.IsScriptItemActive;
                        break;
                    }
                case "DeleteScriptItem":
                case "RenameScriptItem":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ScriptItemSelected;
                        break;
                    }
                // Every add-event and add-action command needs a script to be selected in the
                // window.
                case "AddEvent_OnHotspot":
                case "AddEvent_OnCollision":
                case "AddEvent_OnAnimation":
                case "AddEvent_OnStart":
                case "AddEvent_OnTimer":
                case "AddEvent_OnLoad":
                case "AddAction_Pause":
                case "AddEvent_OnKeyPress":
                case "AddEvent_OnVariable":
                case "AddAction_LoadModel":
                case "AddEvent_OnScript":
                case "AddAction_Message":
                case "AddAction_PlayAnimation":
                case "AddAction_StopAnimation":
                case "AddAction_ShowViewpoint":
                case "AddAction_StoreProperty":
                case "AddAction_SetVariable":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ScriptSelected;
                        break;
                    }
                case "DeleteAction":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ActionSelected;
                        break;
                    }
                case "MoveUpAction":
                    {
                        // Moving an action needs a selected action and also the window's
                        // CanMoveUpAction or CanMoveDownAction for that direction.
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ActionSelected && ScripterWnd.CanMoveUpAction;
                        break;
                    }
                case "MoveDownAction":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.ActionSelected && ScripterWnd.CanMoveDownAction;
                        break;
                    }
                case "TestAction":
                    {
                        // The window sets this command's state itself and receives it cast as a
                        // ToggleCommand. The as cast gives null for any other command type. With
                        // no window, the command is left unchanged.
                        ScripterWnd?.TestAction_CanExecute(cmd as Pelvotor.Gui.Command.ToggleCommand);
                        break;
                    }
                case "DeleteEvent":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.EventSelected;
                        break;
                    }
                case "MoveUpEvent":
                    {
                        // Event moves follow the same rule as action moves: a selected event plus
                        // the window's CanMoveUpEvent or CanMoveDownEvent.
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.EventSelected && ScripterWnd.CanMoveUpEvent;
                        break;
                    }
                case "MoveDownEvent":
                    {
                        cmd.Enabled = ScripterWnd != null && ScripterWnd.EventSelected && ScripterWnd.CanMoveDownEvent;
                        break;
                    }
                case "pelvotor.animator.plugin.ToggleScripterEngine":
                    {
                        // The engine toggle does not use the scripter window. It reads the
                        // scripting state and the display flags of the animator's simulation
                        // source. ePLAYER and eOPTIMIZATION are tested as bits, and the
                        // eOPTIMIZATION bit is held in the local named empty.
                        bool on = LcAnScriptGUI.Instance().IsScriptingOn();
                        bool player = (((LcOpSimulationSource)LcOpAnimatorInterface.GetAnimatorInterface()).GetDisplay() & LcOpSimulationSource.DisplayType.ePLAYER) != 0;
                        bool empty = (((LcOpSimulationSource)LcOpAnimatorInterface.GetAnimatorInterface()).GetDisplay() & LcOpSimulationSource.DisplayType.eOPTIMIZATION) != 0;
                        // Checks run in this order. An empty main document disables the toggle.
                        // Otherwise, a missing ePLAYER bit disables it. Otherwise it is enabled
                        // while scripting is on, and while scripting is off only when the
                        // eOPTIMIZATION bit is set. Example: a loaded document with the player bit
                        // set, scripting off and eOPTIMIZATION clear gives Enabled false.
                        if (((LcOpKernel)Autodesk.Pelvotor.Api.Application.MainDocument.State).IsEmpty())
                        {
                            cmd.Enabled = false;
                        }
                        else
                        {
                            if (!player)
                            {
                                cmd.Enabled = false;
                            }
                            else
                            {
                                if (on)
                                {
                                    cmd.Enabled = true;
                                }
                                else
                                {
                                    if (!empty)
                                    {
                                        cmd.Enabled = false;
                                    }
                                    else
                                    {
                                        cmd.Enabled = true;
                                    }
                                }
                            }
                        }

                        // On follows the scripting state in every case, even when the toggle is
                        // disabled.
                        cmd.On = on;
                        break;
                    }
            }
        }

        void IMultiCommandHandlerPlugin.OnCmd(string cmdId, IGUICommand cmd)
        {
            // Without the window, every id other than the engine toggle is ignored, so add,
            // delete, move and test commands do nothing.
            if (ScripterWnd == null)
            {
                // Logic for when the dockable window isn't loaded.
                if (cmdId == "pelvotor.animator.plugin.ToggleScripterEngine")
                {
                    LcAnScriptGUI.Instance().ToggleScripting();
                }
            }
            else
            {
                // Logic for when the dockable window is loaded.
                switch (cmdId)
                {
                    case "AddNewScript":
                        {
                            ScripterWnd.AddNewScript();
                            break;
                        }
                    case "AddNewFolder":
                        {
                            ScripterWnd.AddNewFolder();
                            break;
                        }
                    case "RenameScriptItem":
                        {
                            ScripterWnd.RenameItem();
                            break;
                        }
                    case "DeleteScriptItem":
                        {
                            ScripterWnd.DeleteItem();
                            break;
                        }
                    case "ActivateScriptItem":
                        {
                            ScripterWnd.ActivateScriptItem();
                            break;
                        }
                    case "DeactivateScriptItem":
                        {
                            ScripterWnd.DeactivateScriptItem();
                            break;
                        }
                    // AddEvent_OnLoad is handled the same way as AddEvent_OnStart; both call the
                    // window's AddEvent_OnStart.
                    case "AddEvent_OnLoad":
                    case "AddEvent_OnStart":
                        {
                            ScripterWnd.AddEvent_OnStart();
                            break;
                        }
                    case "AddEvent_OnTimer":
                        {
                            ScripterWnd.AddEvent_OnTimer();
                            break;
                        }
                    case "AddEvent_OnKeyPress":
                        {
                            ScripterWnd.AddEvent_OnKeyPress();
                            break;
                        }
                    case "AddEvent_OnCollision":
                        {
                            ScripterWnd.AddEvent_OnCollision();
                            break;
                        }
                    case "AddEvent_OnHotspot":
                        {
                            ScripterWnd.AddEvent_OnHotspot();
                            break;
                        }
                    case "AddEvent_OnVariable":
                        {
                            ScripterWnd.AddEvent_OnVariable();
                            break;
                        }
                    case "AddEvent_OnAnimation":
                        {
                            ScripterWnd.AddEvent_OnAnimation();
                            break;
                        }
                    case "AddEvent_OnScript":
                        {
                            ScripterWnd.AddEvent_OnScript();
                            break;
                        }
                    case "DeleteEvent":
                        {
                            ScripterWnd.DeleteEvent();
                            break;
                        }
                    case "MoveUpEvent":
                        {
                            ScripterWnd.MoveUpEvent();
                            break;
                        }
                    case "MoveDownEvent":
                        {
                            ScripterWnd.MoveDownEvent();
                            break;
                        }
                    case "AddAction_PlayAnimation":
                        {
                            ScripterWnd.AddAction_PlayAnimation();
                            break;
                        }
                    case "AddAction_StopAnimation":
                        {
                            ScripterWnd.AddAction_StopAnimation();
                            break;
                        }
                    case "AddAction_ShowViewpoint":
                        {
                            ScripterWnd.AddAction_ShowViewpoint();
                            break;
                        }
                    case "AddAction_Pause":
                        {
                            ScripterWnd.AddAction_Pause();
                            break;
                        }
                    // The AddAction_Message id maps to the window's AddAction_SendMessage.
                    case "AddAction_Message":
                        {
                            ScripterWnd.AddAction_SendMessage();
                            break;
                        }
                    case "AddAction_SetVariable":
                        {
                            ScripterWnd.AddAction_SetVariable();
                            break;
                        }
                    case "AddAction_StoreProperty":
                        {
                            ScripterWnd.AddAction_StoreProperty();
                            break;
                        }
                    case "AddAction_LoadModel":
                        {
                            ScripterWnd.AddAction_LoadModel();
                            break;
                        }
                    case "DeleteAction":
                        {
                            ScripterWnd.DeleteAction();
                            break;
                        }
                    case "TestAction":
                        {
                            ScripterWnd.TestAction();
                            break;
                        }
                    case "MoveUpAction":
                        {
                            ScripterWnd.MoveUpAction();
                            break;
                        }
                    case "MoveDownAction":
                        {
                            ScripterWnd.MoveDownAction();
                            break;
                        }
                    case "pelvotor.animator.plugin.ToggleScripterEngine":
                        {
                            // With the window loaded, the toggle runs between ForceCommitChanges
                            // and ForceIdleUpdate on the window. Without the window, the toggle
                            // runs alone.
                            ScripterWnd.ForceCommitChanges();
                            LcAnScriptGUI.Instance().ToggleScripting();
                            ScripterWnd.ForceIdleUpdate();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Opening and closing a popup needs no handling here.
        /// </summary>
        void IMultiCommandHandlerPlugin.OnPopup(string cmdId, IGUICommand cmd)
        {
        }

        void IMultiCommandHandlerPlugin.OnPopupClosed(string cmdId, IGUICommand cmd)
        {
        }

        #endregion
        #region ICommandLayoutPlugin Members
        /// <summary>
        /// The command layout file is offered only when the animator security check passes;
        /// otherwise the name is empty.
        /// </summary>
        string ICommandLayoutPlugin.LayoutFile => LcOpSecurity.Check("animator") ? "ScripterCommands.xml" : string.Empty;

        string ICommandLayoutPlugin.HelpFile => NWHelp.DefaultHelpFile;

        /// <summary>
        /// With CmdCount at zero there are no indexed commands, and each per-index lookup below
        /// returns an empty string for any id.
        /// </summary>
        int ICommandLayoutPlugin.CmdCount => 0;

        string ICommandLayoutPlugin.CmdId(int id)
        {
            return string.Empty;
        }

        string ICommandLayoutPlugin.ParentCmdId(int id)
        {
            return string.Empty;
        }

        string ICommandLayoutPlugin.Category(int id)
        {
            return string.Empty;
        }

        string ICommandLayoutPlugin.HelpID(int id)
        {
            return string.Empty;
        }

        #endregion
    }

    /// <summary>
    /// Each CreatePlugins call returns a new list holding one new ScripterPlugin, whatever
    /// attribute is passed in.
    /// </summary>
    [RoamerPluginFactory()]
    public class MyPluginFactory : IPluginFactory
    {
        #region IPluginFactory Members

        IList<object> IPluginFactory.CreatePlugins(Attribute attrib)
        {
            var list = new List<object>();
            list.Add(new ScripterPlugin());
            return list;
        }

        #endregion
    }
}
