/*
 * Group box that lists a script's actions and holds a toolbar for adding, moving and deleting
 * them. The pane does not edit the script itself. Toolbar clicks, the Delete key and the list's
 * selection are re-raised as the pane's own events, with the pane as sender, for outside handlers.
 * UpdateAll rebuilds the list from a script, storing each action in its list item. The idle
 * handler enables the move and delete buttons from the current selection. A remembered index lets
 * HideSelection clear the selection and RestoreSelection bring it back when the pane regains
 * focus.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    public class ActionsPane : LogGroupBox
    {
        public ActionsPane(string caption) : base(caption)
        {
            Init();
        }

        /// <summary>
        /// Builds the list and toolbar, adds both as children of Contents, places them in a grid,
        /// then wires their events.
        /// </summary>
        private void Init()
        {
            m_action_list = new LogListBox(false);
            m_action_list.Name = "m_action_list";
            m_action_list.KeyUp += m_action_list_KeyUp;
            m_action_list.AutoSize = false;
            m_action_list.Size = new Size(-1, 25);
            Contents.AddControl(m_action_list);

            m_action_tools = new ActionsToolbar();
            m_action_tools.Name = "actionsToolbar";
            Contents.AddControl(m_action_tools);

            // Both controls share row 0. The list, in column 0, stretches both ways; the toolbar,
            // in column 1, stretches only vertically.
            IGridLayout gridLayout = Contents.Layout.AddGridPanel();
            gridLayout.LayoutProperties.Dock = DockPosition.Fill;
            gridLayout.AddControl(m_action_list).CellProperties = new CellProperties(0, 0, NWDirection.Both);
            gridLayout.AddControl(m_action_tools).CellProperties = new CellProperties(0, 1, NWDirection.Vertical);



            // hook logic control events

            m_action_list.MouseDown += OnActionListMouseDown;
            // Feeds OnSelectionChanged, which re-raises SelectionChanged and manages the restore
            // flag.
            m_action_list.SelectionUpdated += OnSelectionChanged;

            m_action_tools.PlayAnimationClicked += OnAddAction_PlayAnimation;
            m_action_tools.StopAnimationClicked += OnAddAction_StopAnimation;
            m_action_tools.ShowViewpintClicked += OnAddAction_ShowViewpoint;
            m_action_tools.PauseClicked += OnAddAction_Pause;
            m_action_tools.SendMessageClicked += OnAddAction_SendMessage;
            m_action_tools.SetVariableClicked += OnAddAction_SetVariable;
            m_action_tools.StorePropertyClicked += OnAddAction_StoreProperty;
            m_action_tools.LoadModelClicked += OnAddAction_LoadModel;
            m_action_tools.MoveUpClicked += OnMoveUpAction;
            m_action_tools.MoveDownClicked += OnMoveDownAction;
            m_action_tools.DeleteClicked += OnDeleteAction;

            Contents.FocusChanged += OnFocusChanged;
            // The idle handler keeps the toolbar buttons' enabled state in step with the
            // selection.
            Contents.Idle += OnIdle;
        }

        private void m_action_list_KeyUp(object sender, NWKeyArgs e)
        {
            // Deletion happens only when both Key and KeyCombo equal Delete. It goes through the
            // same path as the toolbar's delete button.
            if (e.Key == System.Windows.Forms.Keys.Delete && e.KeyCombo == System.Windows.Forms.Keys.Delete)
            {
                OnDeleteAction(this, new EventArgs());
            }
        }

        /// <summary>
        /// Saves the selected index only when there is a selection. The list selection is cleared
        /// either way.
        /// </summary>
        internal void HideSelection()
        {
            if (m_action_list.HasSelection) { m_old_selection = m_action_list.SelectedIndex; }
            m_action_list.SelectedItem = null;
        }

        internal void RestoreSelection()
        {
            // Skips restoring while OnSelectionChanged is setting focus, so an older index cannot
            // overwrite a newly chosen item.
            if (!m_restore_selection) { return; }
            // Ignores a saved index of -1, or one that no longer fits the list, for example after
            // actions were removed.
            if (m_old_selection < 0 || m_old_selection >= Count) { return; }
            m_action_list.SelectedIndex = m_old_selection;
            // Clears the saved index so the same selection is restored only once.
            m_old_selection = -1;
        }

        void OnFocusChanged(object sender, EventArgs e)
        {
            // Restores only when focus arrives in Contents, not when it leaves.
            if (Contents.HasFocus() && m_restore_selection)
            {
                RestoreSelection();
            }
        }

        void OnSelectionChanged(IListItem listItem, bool selected)
        {
            // Raised only for items becoming selected. Deselection notifications do not raise the
            // event.
            if (selected && SelectionChanged != null) { SelectionChanged(this, new EventArgs()); }

            // Turns restoring off around SetFocus, because the resulting focus change would
            // otherwise call RestoreSelection and replace the new selection with the saved one.
            m_restore_selection = false;
            m_action_list.SetFocus();
            m_restore_selection = true;
        }

        #region Public members

        /// <summary>
        /// Reads the action stored in the selected item's Data. It is null when nothing is selected
        /// or the data is not an LcAnAction.
        /// </summary>
        public LcAnAction SelectedItem
        {
            get
            {
                if (m_action_list.SelectedItem != null)
                {
                    return m_action_list.SelectedItem.Data as LcAnAction;
                }

                return null;
            }
            set
            {
                // Selects the first item whose action compares equal to the value. If none
                // matches, the selection is left unchanged.
                foreach (IListItem item in m_action_list.ListItems)
                {
                    if (item.Data as LcAnAction == value)
                    {
                        m_action_list.SelectedItem = item;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 when nothing is selected, rather than the list's raw SelectedIndex.
        /// </summary>
        public int SelectedItemIndex
        {
            get
            {
                if (m_action_list.SelectedItem != null)
                {
                    return m_action_list.SelectedIndex;
                }

                return -1;
            }
            set { m_action_list.SelectedIndex = value; }
        }

        /// <summary>
        /// Number of list items. After UpdateAll this equals the script's action count.
        /// </summary>
        public int Count { get { return m_action_list.ListItems.Count; } }

        internal void UpdateAll(SavedItem currentScriptItem)
        {
            // Clears the saved index along with the list, so an index from the previous script is
            // never restored.
            m_action_list.Clear();
            m_old_selection = -1;

            LcAnScript currentScript = currentScriptItem as LcAnScript;
            // A non-script item disables the pane and leaves the list empty.
            Contents.Enabled = (currentScript != null);
            if (currentScript == null) { return; }

            int numActions = currentScript.NumActions();
            for (int i = 0; i < numActions; ++i)
            {
                LcAnAction action = currentScript.GetAction(i);
                IListItem item = m_action_list.AddItem(action.GetLocalisedName());
                // Keeps the action object on the item, which is what SelectedItem returns.
                item.Data = action;
            }
        }

        #endregion

        #region Construction methods

        void OnActionListMouseDown(object sender, NWMouseArgs e)
        {
            // Looks up the context menu on the first right-click and reuses it after that.
            if (e.Button == NWMouseButton.Right && m_action_list.ContextMenu == null)
            {
                m_action_list.ContextMenu = CommandManager.FindMenu(ScripterPlugin.Prefix + "ActionsContextMenu");
            }
        }

        #endregion

        #region Clicked routine

        /// <summary>
        /// Each handler in this region re-raises its toolbar event with the pane as sender, when
        /// the event has subscribers.
        /// </summary>
        internal void OnAddAction_PlayAnimation(object sender, EventArgs e)
        {
            if (AddAction_PlayAnimation != null) { AddAction_PlayAnimation(this, e); }
        }
        internal void OnAddAction_StopAnimation(object sender, EventArgs e)
        {
            if (AddAction_StopAnimation != null) { AddAction_StopAnimation(this, e); }
        }
        internal void OnAddAction_ShowViewpoint(object sender, EventArgs e)
        {
            if (AddAction_ShowViewpoint != null) { AddAction_ShowViewpoint(this, e); }
        }
        internal void OnAddAction_Pause(object sender, EventArgs e)
        {
            if (AddAction_Pause != null) { AddAction_Pause(this, e); }
        }
        internal void OnAddAction_SendMessage(object sender, EventArgs e)
        {
            if (AddAction_SendMessage != null) { AddAction_SendMessage(this, e); }
        }

        internal void OnAddAction_SetVariable(object sender, EventArgs e)
        {
            if (AddAction_SetVariable != null) { AddAction_SetVariable(this, e); }
        }

        internal void OnAddAction_StoreProperty(object sender, EventArgs e)
        {
            if (AddAction_StoreProperty != null) { AddAction_StoreProperty(this, e); }
        }

        internal void OnAddAction_LoadModel(object sender, EventArgs e)
        {
            if (AddAction_LoadModel != null) { AddAction_LoadModel(this, e); }
        }

        internal void OnDeleteAction(object sender, EventArgs e)
        {
            if (DeleteAction != null)
            {
                DeleteAction(this, e);
            }
        }
        internal void OnMoveUpAction(object sender, EventArgs e)
        {
            if (MoveUpAction != null)
            {
                MoveUpAction(this, e);
            }
        }
        internal void OnMoveDownAction(object sender, EventArgs e)
        {
            if (MoveDownAction != null)
            {
                MoveDownAction(this, e);
            }
        }

        #endregion

        #region Event handling

        public event EventHandler AddAction_PlayAnimation;
        public event EventHandler AddAction_StopAnimation;
        public event EventHandler AddAction_ShowViewpoint;
        public event EventHandler AddAction_Pause;
        public event EventHandler AddAction_SendMessage;
        public event EventHandler AddAction_SetVariable;
        public event EventHandler AddAction_StoreProperty;
        public event EventHandler AddAction_LoadModel;

        public event EventHandler MoveUpAction;
        public event EventHandler MoveDownAction;
        public event EventHandler DeleteAction;

        public event EventHandler SelectionChanged;

        #endregion
        #region Idle routine

        void OnIdle(object sender, EventArgs e)
        {
            // Uses -1 for no selection, so every button below turns off.
            int index = m_action_list.HasSelection ? m_action_list.SelectedIndex : -1;

            m_action_tools.MoveUpButton.Enabled = index >= 1;
            // With 3 actions, index 0 enables move down and delete but not move up. Index 2
            // enables move up and delete but not move down.
            m_action_tools.MoveDownButton.Enabled = index >= 0 && index < Count - 1;
            m_action_tools.DeleteButton.Enabled = index >= 0 && index < Count;
        }

        #endregion

        /// <summary>
        /// Same rule as the idle handler's move-up button: true only when the selected index is 1
        /// or higher.
        /// </summary>
        internal bool CanMoveUpAction
        {
            get
            {
                int index = m_action_list.HasSelection ? m_action_list.SelectedIndex : -1;
                return index >= 1;
            }
        }

        /// <summary>
        /// Same rule as the move-down button: the selected index must be valid and not the last
        /// one.
        /// </summary>
        internal bool CanMoveDownAction
        {
            get
            {
                int index = m_action_list.HasSelection ? m_action_list.SelectedIndex : -1;
                return index >= 0 && index < Count - 1;
            }
        }

        LogListBox m_action_list;
        ActionsToolbar m_action_tools;
        /// <summary>
        /// Index saved by HideSelection. A value of -1 means nothing is saved.
        /// </summary>
        int m_old_selection = -1;
        /// <summary>
        /// Cleared only briefly inside OnSelectionChanged, to keep focus changes from restoring a
        /// stale selection.
        /// </summary>
        bool m_restore_selection = true;
    }
}
