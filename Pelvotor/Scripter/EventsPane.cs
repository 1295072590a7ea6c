
namespace Autodesk.Pelvotor.Scripter
{
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using LcOpBoolLineItem = PelvoTor.clr.LcOpBoolLineItem;
using LcOpGroupItem = PelvoTor.clr.LcOpGroupItem;
using LcOpSavedItem = PelvoTor.clr.LcOpSavedItem;
using LcUInt32Vector = PelvoTor.clr.LcUInt32Vector;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Common.LogicGrid;
    /// <summary>
    /// Class for managing the event tab in the scripter window.
    /// </summary>
    public class EventsPane : LogGroupBox, LogicGrid<LcOpBoolLineItem>.ILogicGridBinding
    {
        // The grid of events.
        private EventsGrid m_event_grid;
        /// <summary>
        /// The move and delete buttons are enabled from OnIdle rather than on each selection
        /// change.
        /// </summary>
        private EventsToolbar m_event_tools;
        /// <summary>
        /// True while this pane itself writes rows into the grid, so CellChanged does not push
        /// those writes back into the script data.
        /// </summary>
        private bool m_updating_grid;
        /// <summary>
        /// Path from the root folder to the shown script; each row lookup resolves the script again
        /// from this path instead of holding the script object. UpdateAll fills it through
        /// MakePath.
        /// </summary>
        private LcUInt32Vector m_script_path = new LcUInt32Vector();
        
        // Remember the previous selection when the focus is lost.
        private int m_old_selection = -1;
        /// <summary>
        /// Cleared briefly by OnSelectionChanged so the focus change it causes does not put an
        /// older selection back over the new one.
        /// </summary>
        private bool m_restore_selection = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public EventsPane(string caption) : base(caption)
        {
            Init();
        }
        
        /// <summary>
        /// Initialiise the events pane.
        /// </summary>
        private void Init()
        {
            // The event log grid.
            m_event_grid = new EventsGrid();

            // Bind to the grid to handle the data transfer.
            m_event_grid.DataBinding = this;
            m_event_grid.Name = "m_event_grid";
            m_event_grid.Size = new Size(m_event_grid.Size.Width, 25);
            this.Contents.AddControl(m_event_grid);
            
            m_event_tools = new EventsToolbar();
            m_event_tools.Name = "eventsToolbar";
            this.Contents.AddControl(m_event_tools);
            
            // The grid goes in cell (0, 0), flowing down, and the toolbar in cell (0, 1), flowing
            // across. Both were added to Contents above and are placed by this layout.
            IGridLayout grid_layout = this.Contents.Layout.AddGridPanel();
            grid_layout.LayoutProperties.Dock = DockPosition.Left;
            grid_layout.AddControl(m_event_grid).CellProperties = new CellProperties(0, 0, NWDirection.Vertical);
            grid_layout.AddControl(m_event_tools).CellProperties = new CellProperties(0, 1, NWDirection.Horizontal);

            // The inout event handlers.
            m_event_grid.SelectionChanged += new EventHandler(OnSelectionChanged);
            m_event_grid.BeforeContextMenu += new EventHandler(OnBeforeContextMenu);

            m_event_tools.OnStartClicked += new EventHandler(this.OnAddEvent_OnStart);
            m_event_tools.OnTimerClicked += new EventHandler(this.OnAddEvent_OnTimer);
            m_event_tools.OnKeyPressClicked += new EventHandler(this.OnAddEvent_OnKeyPress);
            m_event_tools.OnCollisionClicked += new EventHandler(this.OnAddEvent_OnCollision);
            m_event_tools.OnHotspotClicked += new EventHandler(this.OnAddEvent_OnHotspot);
            m_event_tools.OnVariableClicked += new EventHandler(this.OnAddEvent_OnVariable);
            m_event_tools.OnAnimationClicked += new EventHandler(this.OnAddEvent_OnAnimation);
            m_event_tools.OnScriptClicked += new EventHandler(this.OnAddEvent_OnScript);
            m_event_tools.MoveUpClicked += new EventHandler(this.OnMoveUpEvent);
            m_event_tools.MoveDownClicked += new EventHandler(this.OnMoveDownEvent);
            m_event_tools.DeleteClicked += new EventHandler(this.OnDeleteEvent);
            // Button enabling is worked out again on every idle pass, so it follows the selection
            // and row count without more handlers.
            this.Contents.Idle += new EventHandler(OnIdle);
            this.Contents.FocusChanged += new EventHandler(OnFocusChanged);
        }
        
        /// <summary>
        /// Close off any pending cell edits before a context menu appears.
        /// Otherwise SelectedIndex may be wrong as the grid is not updated, when
        /// a cell edit is done.
        /// </summary>
        private void OnBeforeContextMenu(object sender, EventArgs e)
        {
            // The pending cell edit is dropped before focus moves, so SelectedIndex matches the
            // grid when the menu reads it.
            m_event_grid.CancelEdit();
            // Taking focus here also raises OnFocusChanged, which may restore a hidden selection.
            this.SetFocus();
        }

        /// <summary>
        /// The number of actions
        /// </summary>
        public int Count
        {
            get { return m_event_grid.Count; }
        }

        /// <summary>
        /// The selected action 
        /// </summary>
        public LcOpBoolLineItem SelectedItem
        {
            get { return m_event_grid.SelectedItem; }
        }
        
        /// <summary>
        /// The index of the selected action
        /// </summary>
        public int SelectedIndex
        {
            get { return m_event_grid.SelectedIndex; }
            set { m_event_grid.SelectedIndex = value; }
        }
        
         /// <summary>
        /// Called when line item in the grid is changed.
        /// </summary>
        internal void UpdateRow(int row)
        {
            // When the data is being updated do not send back the events.
            // This would cause an infinite loop.
            m_updating_grid = true;

            if (m_script_path != null)
            {
                // The script is found again from the root folder each time, so the row shows the
                // line item stored now at that index.
                LcAnScript current_script = LcOpGroupItem.GetChild(
                    LcAnScriptGUI.Instance().GetRootFolder(), 
                    m_script_path) as LcAnScript;
                LcOpBoolLineItem line_item = current_script.GetLineItem(row);

                m_event_grid.UpdateItem(row, line_item);
            }

            // Updated the flag.
            m_updating_grid = false;
        }

       /// <summary>
        /// Update all rows in the grid
        /// </summary>
        public void UpdateAll(SavedItem currentScriptItem)
        {
            m_updating_grid = true;
            // A remembered selection refers to the old rows, so it goes with them.
            m_event_grid.Clear();
            m_old_selection = -1;

            LcAnScript current_script = currentScriptItem as LcAnScript;
            // With no script, or a saved item that is not an LcAnScript, the pane is disabled and
            // left empty.
            this.Contents.Enabled = current_script != null;

            if (current_script != null)
            {
                // Stores the path that later row updates and grid callbacks use to find this
                // script.
                LcOpSavedItem.MakePath(current_script, m_script_path);
                int numLineItems = current_script.NumEvents();
                // Rows are added in script order, so grid row n is script event n. UpdateRow,
                // UpdateFrom and CellChanged rely on this match.
                for (int row = 0; row < numLineItems; ++row)
                {
                    LcOpBoolLineItem lineItem = current_script.GetLineItem(row);
                    m_event_grid.AddItem(lineItem);
                }
            }

            m_updating_grid = false;
        }
       
        /// <summary>
        /// Called when the selected row is changed. Relays this event later.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Listeners hear of the change before the grid takes focus below.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }

            // Keep the selection highlighted when focus is moved back to
            // the 3D view. Restoring the focus again will hide the selection.
            m_restore_selection = false;
            m_event_grid.SetFocus();
            // Set back at once, so only the focus change from this SetFocus call skips
            // RestoreSelection.
            m_restore_selection = true;
        }

        /// <summary>
        /// Hide the selection
        /// </summary>
        internal void HideSelection()
        {
            // Keep note of which row was the active one so the highlight can
            // be restored later.
            if (m_event_grid.SelectedIndex >= 0)
            {
                // Only a real selection is remembered; with nothing selected the earlier
                // remembered index stays.
                m_old_selection = m_event_grid.SelectedIndex;
            }
            m_event_grid.ClearSelection();
        }

        /// <summary>
        /// Restore the selected highlight (if any)
        /// </summary>
        internal void RestoreSelection()
        {
            // Skipped while OnSelectionChanged moves the focus itself.
            if (!m_restore_selection)
            {
                return;
            }

            // The row count may have dropped since the selection was hidden. An index out of range
            // is ignored and kept.
            if (m_old_selection < 0 || m_old_selection >= this.Count)
            {
                return;
            }

            m_event_grid.SelectedIndex = m_old_selection;
            // Reset so a later focus change does not select this row again after the user has
            // moved on.
            m_old_selection = -1;
        }
        
        /// <summary>
        /// When the focus is set - restore the selection highlight.
        /// </summary>
        private void OnFocusChanged(object sender, EventArgs e)
        {
            // Only gaining focus restores; losing focus does nothing here.
            if (this.Contents.HasFocus() && m_restore_selection)
            {
                RestoreSelection();
            }
        }
        
        /// <summary>
        /// Called to enable or disable buttons.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            int index = m_event_grid.SelectedIndex;
            // With SelectedIndex -1 all three are disabled. Example: with 3 rows and row 2
            // selected, up is enabled, down is disabled and delete is enabled.
            m_event_tools.MoveUpButton.Enabled = index >= 1;
            m_event_tools.MoveDownButton.Enabled = index >= 0 && index < this.Count - 1; ;
            m_event_tools.DeleteButton.Enabled = index >= 0 && index < this.Count;
        }
        
        /// <summary>
        /// Return true when the selected item can be moved up.
        /// </summary>
        internal bool CanMoveUpEvent
        {
            // Same rule as the move up button in OnIdle.
            get { return m_event_grid.SelectedIndex >= 1; }
        }

        /// <summary>
        /// Return true when the selected item can be moved down.
        /// </summary>
        internal bool CanMoveDownEvent
        {
            // Same rule as the move down button in OnIdle: false with no selection and on the last
            // row.
            get { return m_event_grid.SelectedIndex >= 0 && 
                    m_event_grid.SelectedIndex < this.Count - 1;
            }
        }

        /// <summary>
        /// Called when the user adds an OnStart event
        /// </summary>
        internal event EventHandler AddEvent_OnStart;
        /// <summary>
        /// Each add handler passes the toolbar click on with this pane as sender and the toolbar's
        /// EventArgs unchanged.
        /// </summary>
        internal void OnAddEvent_OnStart(object sender, EventArgs e)
        {
            if (AddEvent_OnStart != null)
            {
                AddEvent_OnStart(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnTimer event
        /// </summary>
        internal event EventHandler AddEvent_OnTimer;
        internal void OnAddEvent_OnTimer(object sender, EventArgs e)
        {
            if (AddEvent_OnTimer != null)
            {
                AddEvent_OnTimer(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnKeyPress event
        /// </summary>
        internal event EventHandler AddEvent_OnKeyPress;
        internal void OnAddEvent_OnKeyPress(object sender, EventArgs e)
        {
            if (AddEvent_OnKeyPress != null)
            {
                AddEvent_OnKeyPress(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnCollision event
        /// </summary>
        internal event EventHandler AddEvent_OnCollision;
        internal void OnAddEvent_OnCollision(object sender, EventArgs e)
        {
            if (AddEvent_OnCollision != null)
            {
                AddEvent_OnCollision(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnHotspot event
        /// </summary>
        internal event EventHandler AddEvent_OnHotspot;
        internal void OnAddEvent_OnHotspot(object sender, EventArgs e)
        {
            if (AddEvent_OnHotspot != null)
            {
                AddEvent_OnHotspot(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnVariable event
        /// </summary>
        internal event EventHandler AddEvent_OnVariable;
        internal void OnAddEvent_OnVariable(object sender, EventArgs e)
        {
            if (AddEvent_OnVariable != null)
            {
                AddEvent_OnVariable(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnAnimation event
        /// </summary>
        internal event EventHandler AddEvent_OnAnimation;
        internal void OnAddEvent_OnAnimation(object sender, EventArgs e)
        {
            if (AddEvent_OnAnimation != null)
            {
                AddEvent_OnAnimation(this, e);
            }
        }

        /// <summary>
        /// Called when the user adds an OnScript event
        /// </summary>
        internal event EventHandler AddEvent_OnScript;
        internal void OnAddEvent_OnScript(object sender, EventArgs e)
        {
            if (AddEvent_OnScript != null)
            {
                AddEvent_OnScript(this, e);
            }
        }

        /// <summary>
        /// Called when an item in the grid is deleted via the grid.
        /// </summary>
        public delegate void ListEventHandler(object sender, ListControlArgs e);
        internal event ListEventHandler EventDeleted;

        /// <summary>
        /// Called when the event is to be deleted.
        /// </summary>
        internal void OnDeleteEvent(object sender, EventArgs e)
        {
            this.DeleteEvent(m_event_grid.SelectedIndex);
        }

        /// <summary>
        /// Called when an item is to be deleted through the grid.
        /// </summary>
        public void DeleteEvent(int index)
        {
            m_event_grid.DeleteItem(index);
        }

        /// <summary>
        /// Called when an item in the grid is moved.
        /// </summary>
        internal event ListEventHandler EventMoved;

        /// <summary>
        /// Called when the event is to be moved up.
        /// </summary>
        internal void OnMoveUpEvent(object sender, EventArgs e)
        {
            // Cannot be moved!
            if (m_event_grid.SelectedIndex == 0)
            {
                // Row 0 has nothing above it.
                return;
            }
            // Moves the selected row one place up, e.g. from row 3 to row 2.
            this.MoveEvent(m_event_grid.SelectedIndex, m_event_grid.SelectedIndex - 1);
        }

        /// <summary>
        /// Called when the action is to be moved down.
        /// </summary>
        internal void OnMoveDownEvent(object sender, EventArgs e)
        {
            // Cannot be moved!
            if (m_event_grid.SelectedIndex == m_event_grid.Count - 1)
            {
                // The last row has nothing below it.
                return;
            }
            this.MoveEvent(m_event_grid.SelectedIndex, m_event_grid.SelectedIndex + 1);
        }

        /// <summary>
        /// Move an event between two index points in the grid.
        /// </summary>
        /// <param name="oldIndex">The index to move from.</param>
        /// <param name="newIndex">The index to move to.</param>
        public void MoveEvent(int oldIndex, int newIndex)
        {
            m_event_grid.MoveItem(oldIndex, newIndex);
        }
      
        /// <summary>
        /// Called when the user wants to add an open bracket.
        /// </summary>
        internal event EventHandler AddOpenBracket;
        /// <summary>
        /// These bracket and logic methods take no arguments and raise their event with this pane
        /// as sender and a new EventArgs.
        /// </summary>
        internal void OnBracket_Open()
        {
            if (AddOpenBracket != null)
            {
                AddOpenBracket(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when the user wants to add an close bracket.
        /// </summary>
        internal event EventHandler AddCloseBracket;
        internal void OnBracket_Close()
        {
            if (AddCloseBracket != null)
            {
                AddCloseBracket(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when the user wants to add try to remove a bracket.
        /// </summary>
        internal event EventHandler RemoveBracket;
        internal void OnBracket_None()
        {
            if (RemoveBracket != null)
            {
                RemoveBracket(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when the user wants to add a logical AND.
        /// </summary>
        internal event EventHandler AddLogicalAnd;
        internal void OnLogic_And()
        {
            if (AddLogicalAnd != null)
            {
                AddLogicalAnd(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when the user wants to add a logical OR.
        /// </summary>
        internal event EventHandler AddLogicalOr;
        internal void OnLogic_Or()
        {
            if (AddLogicalOr != null)
            {
                AddLogicalOr(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when the user wants to remove a logical operator.
        /// </summary>
        internal event EventHandler RemoveLogicalOperator;
        internal void OnLogic_None()
        {
            if (RemoveLogicalOperator != null)
            {
                RemoveLogicalOperator(this, new EventArgs());
            }
        }
        
        #region Implementation of ILogicGridBinding

        /// <summary>
        /// The selection changed in the grid. Relay this message on.
        /// </summary>
        internal event EventHandler SelectionChanged;

        /// <summary>
        /// Update this row of the list from the name string in the action.
        /// </summary>
        void LogicGrid<LcOpBoolLineItem>.ILogicGridBinding.UpdateFrom(LcOpBoolLineItem item, int row)
        {
            if (m_script_path == null)
            {
                return;
            }

            // Same lookup as in UpdateRow; row indexes match script events as filled in UpdateAll.
            LcAnScript current_script = LcOpGroupItem.GetChild(
                    LcAnScriptGUI.Instance().GetRootFolder(),
                    m_script_path) as LcAnScript;
            LcAnEvent action = current_script.GetEvent(row);

            // When there is no event for the row, the name cell keeps its value.
            if (action != null)
            {
                // Only the name column is rewritten; other cells keep what the grid holds.
                m_event_grid.Rows[row].Cells[m_event_grid.NameColumn].Value =
                    action.GetLocalisedName();
            }
        }

        /// <summary>
        /// Called when the grid has changed  a cell value. Get the view to update the 
        /// scripter data.
        /// </summary>
        void LogicGrid<LcOpBoolLineItem>.ILogicGridBinding.CellChanged(LcOpBoolLineItem item, int row, int column)
        {
            if (m_script_path == null)
            {
                return;
            }

            LcAnScript current_script = LcOpGroupItem.GetChild(
                    LcAnScriptGUI.Instance().GetRootFolder(),
                    m_script_path) as LcAnScript;
            // Changes made while this pane fills or refreshes the grid are not written back; only
            // user edits reach SetItemData.
            if (!m_updating_grid)
            {
                LcAnScriptGUI.Instance().SetItemData(
                    false,
                    current_script,
                    row, 
                    item);
            }
        }

        /// <summary>
        /// Let this class know the grid has moved one row to the other.
        /// </summary>
        void LogicGrid<LcOpBoolLineItem>.ILogicGridBinding.ItemMoved(int oldRow, int newRow)
        {
            if (EventMoved != null)
            {
                // The rows go on as the grid gave them, e.g. (3, 2) for a move up from row 3.
                EventMoved(this, new ListControlArgs(ListControlArgs.EventType.MoveItem, oldRow, newRow));
            }
        }

        /// <summary>
        /// A row has been deleted from the grid. We need to update the sequence of actions.
        /// </summary>
        void LogicGrid<LcOpBoolLineItem>.ILogicGridBinding.ItemDeleted(int row)
        {
            if (EventDeleted != null)
            {
                // A delete carries no item, only the index of the removed row.
                EventDeleted(this, new ListControlArgs(ListControlArgs.EventType.RemoveItem, null, row));
            }
        }

        #endregion // ILogicGridBinding implementation.
    }
}
