// ScripterWnd: the Scripter's window, missing from the files; written from its callers (ScripterDockPanePlugin,
// ScripterPlugin): the scripts, events, actions and properties panes, with the commands handed to the scripter
// back end (LcAnScriptGUI).
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// The Scripter window, with four panes: scripts, events, actions and properties. The
    /// constructor routes each pane's events to the commands below, which pass the selected script
    /// item to the back end.
    /// </summary>
    public class ScripterWnd : LogComposite
    {
        ScriptsPane m_scripts;
        EventsPane m_events;
        ActionsPane m_actions;
        PropertiesPane m_properties;

        public ScripterWnd(string caption) : base(caption)
        {
            m_scripts = new ScriptsPane(Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "Scripts"));
            m_actions = new ActionsPane(Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "Actions"));
            m_events = new EventsPane(Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "Events"));
            m_properties = new PropertiesPane(Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "Properties"));
            AddControl(m_scripts);
            AddControl(m_events);
            AddControl(m_actions);
            AddControl(m_properties);
            // The properties pane edits the selected event's or action's properties.
            m_events.SelectionChanged += (s, e) => ShowProperties(EventSelected ? ((LcAnScript)Current).GetEvent(m_event_index).GetOptions() : null);
            // With no action selected, null is passed and the properties pane is left empty.
            m_actions.SelectionChanged += (s, e) => ShowProperties(m_actions.SelectedItem?.GetOptions());
            m_scripts.AddScriptClicked += (s, e) => AddNewScript();
            m_scripts.AddFolderClicked += (s, e) => AddNewFolder();
            m_scripts.DeleteScriptClicked += (s, e) => DeleteItem();
            // A new script selection reloads both lists and clears the properties, which belong to
            // the previous script's event or action.
            m_scripts.SelectionChanged += (s, e) => { m_events.UpdateAll(m_scripts.SelectedItem); m_actions.UpdateAll(m_scripts.SelectedItem); m_properties.Clear(); };
            m_events.AddEvent_OnStart += (s, e) => AddEvent_OnStart();
            m_events.AddEvent_OnTimer += (s, e) => AddEvent_OnTimer();
            m_events.AddEvent_OnKeyPress += (s, e) => AddEvent_OnKeyPress();
            m_events.AddEvent_OnCollision += (s, e) => AddEvent_OnCollision();
            m_events.AddEvent_OnHotspot += (s, e) => AddEvent_OnHotspot();
            m_events.AddEvent_OnVariable += (s, e) => AddEvent_OnVariable();
            m_events.AddEvent_OnAnimation += (s, e) => AddEvent_OnAnimation();
            m_events.AddEvent_OnScript += (s, e) => AddEvent_OnScript();
            // The grid has moved or deleted the row already; the script's events follow it.
            m_events.EventMoved += (s, e) => Gui.MoveEvent(true, Current, (int)e.Value, e.Index - (int)e.Value);
            m_events.EventDeleted += (s, e) => Gui.RemoveEvent(true, Current, e.Index);
            m_actions.AddAction_PlayAnimation += (s, e) => AddAction_PlayAnimation();
            m_actions.AddAction_StopAnimation += (s, e) => AddAction_StopAnimation();
            m_actions.AddAction_ShowViewpoint += (s, e) => AddAction_ShowViewpoint();
            m_actions.AddAction_Pause += (s, e) => AddAction_Pause();
            m_actions.AddAction_SendMessage += (s, e) => AddAction_SendMessage();
            m_actions.AddAction_SetVariable += (s, e) => AddAction_SetVariable();
            m_actions.AddAction_StoreProperty += (s, e) => AddAction_StoreProperty();
            m_actions.AddAction_LoadModel += (s, e) => AddAction_LoadModel();
            m_actions.MoveUpAction += (s, e) => MoveUpAction();
            m_actions.MoveDownAction += (s, e) => MoveDownAction();
            m_actions.DeleteAction += (s, e) => DeleteAction();
        }

        /// <summary>
        /// Fetched again on each use.
        /// </summary>
        static LcAnScriptGUI Gui => LcAnScriptGUI.Instance();
        /// <summary>
        /// The item selected in the scripts pane: a script, a folder, or null.
        /// </summary>
        SavedItem Current => m_scripts.SelectedItem;

        public bool ScriptItemSelected => Current != null;
        public bool ScriptSelected => Current is LcAnScript;
        /// <summary>
        /// An item counts as active unless the back end reports it as filtered.
        /// </summary>
        public bool IsScriptItemActive => Current != null && Gui.IsItemActive(Current) != LcAnScriptGUIFolderStatus.kAnScriptGUIFiltered;
        public bool ActionSelected => m_actions.SelectedItem != null;
        public bool CanMoveUpAction => m_actions.CanMoveUpAction;
        public bool CanMoveDownAction => m_actions.CanMoveDownAction;
        /// <summary>
        /// A negative SelectedIndex means no event is selected.
        /// </summary>
        public bool EventSelected => m_event_index >= 0;
        public bool CanMoveUpEvent => m_event_index > 0;
        /// <summary>
        /// The last event cannot move down. With 4 events, only indices 0 to 2 qualify, and only
        /// when the selection is a script.
        /// </summary>
        public bool CanMoveDownEvent => Current is LcAnScript script && m_event_index >= 0 && m_event_index < script.NumEvents() - 1;
        int m_event_index => m_events.SelectedIndex;

        public void UpdateAll()
        {
            m_scripts.Rebuild();
            m_events.UpdateAll(Current);
            m_actions.UpdateAll(Current);
        }

        public void ForceIdleUpdate() { m_scripts.Update(); }
        public void ForceCommitChanges() { }

        public void AddNewScript() { AddItem(new LcAnScript(), "New Script"); }
        public void AddNewFolder() { AddItem(new FolderItem(), "New Folder"); }

        // A new script or folder goes into the selected folder (or the selected script's folder,
        // or the scripts' root folder) and becomes the selection.
        void AddItem(SavedItem item, string name)
        {
            // A null Current falls through to the root folder, because Current?.Parent is then
            // null too.
            GroupItem parent = Current as GroupItem ?? Current?.Parent ?? Gui.GetRootFolder();
            parent.Children.Add(item);
            item.DisplayName = name;
            // The pane is rebuilt before the selection is set, so the new item is in the tree when
            // it is selected.
            m_scripts.Rebuild();
            m_scripts.SelectedItem = item;
            // Events and actions are reloaded here for the new item.
            m_events.UpdateAll(item);
            m_actions.UpdateAll(item);
        }
        public void RenameItem() { m_scripts.PromptRename(); }
        /// <summary>
        /// The panes are rebuilt only when the back end reports that the item was deleted.
        /// </summary>
        public void DeleteItem() { if (Current != null && Gui.DeleteItem(true, Current)) UpdateAll(); }
        public void ActivateScriptItem() { if (Current != null) Gui.ChangeActiveStatus(true, Current, true); }
        public void DeactivateScriptItem() { if (Current != null) Gui.ChangeActiveStatus(true, Current, false); }

        /// <summary>
        /// Each event command reloads the events pane only when the back end reports a change.
        /// </summary>
        public void AddEvent_OnStart() { AddedEvent(Gui.AddEventOnStart(true, Current)); }
        public void AddEvent_OnTimer() { AddedEvent(Gui.AddEventOnTimer(true, Current)); }
        public void AddEvent_OnKeyPress() { AddedEvent(Gui.AddEventOnKeyPress(true, Current)); }
        public void AddEvent_OnCollision() { AddedEvent(Gui.AddEventOnCollision(true, Current)); }
        public void AddEvent_OnHotspot() { AddedEvent(Gui.AddEventOnHotspot(true, Current)); }
        public void AddEvent_OnVariable() { AddedEvent(Gui.AddEventOnVariable(true, Current)); }
        public void AddEvent_OnAnimation() { AddedEvent(Gui.AddEventOnAnimation(true, Current)); }
        public void AddEvent_OnScript() { AddedEvent(Gui.AddEventOnScript(true, Current)); }
        /// <summary>
        /// Only the pane's row is moved here. The script's events follow in the EventMoved handler
        /// set up in the constructor.
        /// </summary>
        public void MoveUpEvent() { if (CanMoveUpEvent) m_events.MoveEvent(m_event_index, m_event_index - 1); }
        public void MoveDownEvent() { if (CanMoveDownEvent) m_events.MoveEvent(m_event_index, m_event_index + 1); }
        public void DeleteEvent() { if (EventSelected) m_events.DeleteEvent(m_event_index); }

        /// <summary>
        /// Each action command reloads the actions pane only when the back end reports a change.
        /// </summary>
        public void AddAction_PlayAnimation() { Added(Gui.AddActionPlayAnimation(true, Current)); }
        public void AddAction_StopAnimation() { Added(Gui.AddActionStopAnimation(true, Current)); }
        public void AddAction_ShowViewpoint() { Added(Gui.AddActionShowViewpoint(true, Current)); }
        public void AddAction_Pause() { Added(Gui.AddActionPause(true, Current)); }
        public void AddAction_SendMessage() { Added(Gui.AddActionSendMessage(true, Current)); }
        public void AddAction_SetVariable() { Added(Gui.AddActionSetVariable(true, Current)); }
        public void AddAction_StoreProperty() { Added(Gui.AddActionStoreProperty(true, Current)); }
        public void AddAction_LoadModel() { Added(Gui.AddActionLoadModel(true, Current)); }
        /// <summary>
        /// The offset is relative to the selected action: -1 moves it one place up, 1 one place
        /// down.
        /// </summary>
        public void MoveUpAction() { if (ActionSelected) Added(Gui.MoveAction(true, Current, m_actions.SelectedItemIndex, -1)); }
        public void MoveDownAction() { if (ActionSelected) Added(Gui.MoveAction(true, Current, m_actions.SelectedItemIndex, 1)); }
        public void DeleteAction() { if (ActionSelected) Added(Gui.RemoveAction(true, Current, m_actions.SelectedItemIndex)); }
        /// <summary>
        /// Runs the selected action without changing the script, so nothing is reloaded.
        /// </summary>
        public void TestAction() { if (ActionSelected) Gui.TestAction(Current, m_actions.SelectedItemIndex); }

        public void TestAction_CanExecute(Autodesk.Pelvotor.Gui.Command.ToggleCommand cmd)
        {
            // A null command is ignored.
            if (cmd == null) return;
            cmd.Enabled = ActionSelected;
        }

        void ShowProperties(PelvoTor.clr.LcUOptionSet options)
        {
            // Cleared first, so null options leave the pane empty.
            m_properties.Clear();
            if (options == null) return;
            m_properties.OptionRoot = new OptionRoot(options);
            m_properties.MakePropertyPage(Option.GetRoot(m_properties.OptionRoot));
        }

        void AddedEvent(bool changed)
        {
            if (changed) m_events.UpdateAll(Current);
        }

        void Added(bool changed)
        {
            if (changed) m_actions.UpdateAll(Current);
        }
    }
}
