using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Security;
using Microsoft.Win32;

using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

using Autodesk.Pelvotor.Gui.Interface;
using PelvoTor.clr;
using System.Xml;

using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    /// <summary>
    /// Wraps a Janus UICommandManager for one form. It builds commands, popups and bars from
    /// ICommandLayout definitions, and routes click, popup and update events to per-command
    /// handlers or to the ICommandLinker.
    /// </summary>
    public sealed class NWCommandManager : ICommandManager, ICommandCreator, IDisposable
    {
        public NWCommandManager(Form commandContainer)
        {
            m_parent_form = commandContainer;
            // The form may not implement ICommandLinker, so Linker can be null here.
            // InitBaseLayout does nothing until Linker is set, but CreateCommand, OnCmd and the
            // layout loaders dereference it without a check.
            Linker = commandContainer as ICommandLinker;
        }

        public ICommandLinker Linker
        {
            get { return m_command_link; }
            set { m_command_link = value; }
        }

        #region IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Application.Idle and SystemEvents.UserPreferenceChanged are static events. While
        /// subscribed, they keep this manager and its form reachable, so both handlers must be
        /// removed here. Removal is a no-op if InitBaseLayout never subscribed.
        /// </summary>
        private void Dispose( bool disposing )
        {
            if ( disposing )
            {
                Application.Idle -= new System.EventHandler(this.OnIdle);
                SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(this.OnUserPreferenceChanged);
            }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Created lazily on first access. While there is no parent form, this returns null, and
        /// every member that uses it will throw.
        /// </summary>
        private UICommandManager JanusCommandManager
        {
            get
            {

                // The field is assigned before SetCustomText runs. SetCustomText reads this
                // property again, and with the field already set that nested read returns the same
                // instance instead of building a second manager.
                if (m_command_manager == null && m_parent_form != null)
                {
                    // Components are registered in the form's designer container so that they are
                    // disposed along with the form.
                    m_command_manager = new UICommandManager(m_parent_form.Container);
                    ((System.ComponentModel.ISupportInitialize)(this.m_command_manager)).BeginInit();
                    //	
                    //	_commandManager
                    //
                    this.m_command_manager.ContainerControl = m_parent_form;
                    // Every manager gets a fresh Id, so saved Janus state is never tied to an Id
                    // from an earlier run.
                    this.m_command_manager.Id = Guid.NewGuid();
                    this.m_command_manager.UseThemes = true;
                    this.m_command_manager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
                    this.m_command_manager.CommandsStyle = CommandStyle.ImageOnly;
                    this.m_command_manager.CommandMouseHover += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnCommandMouseHover);
                    this.m_command_manager.CommandMouseLeave += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnCommandMouseLeave);
                    this.m_command_manager.ShowingCustomizeDialog += new Janus.Windows.UI.CommandBars.CancelDialogEventHandler(this.OnShowingCustomizeDialog);
                    //
                    // LeftRebar
                    //
                    Janus.Windows.UI.CommandBars.UIRebar left_rebar = new UIRebar();
                    Janus.Windows.UI.CommandBars.UIRebar right_rebar = new UIRebar();
                    Janus.Windows.UI.CommandBars.UIRebar top_rebar = new UIRebar();
                    // All four rebars are created and attached before EndInit. Docked bars are
                    // later added to them by LoadCommandBar and AddToolbar, which assume none of
                    // them is null.
                    Janus.Windows.UI.CommandBars.UIRebar bottom_rebar = new UIRebar();
                    ((System.ComponentModel.ISupportInitialize)left_rebar).BeginInit();
                    ((System.ComponentModel.ISupportInitialize)right_rebar).BeginInit();
                    ((System.ComponentModel.ISupportInitialize)top_rebar).BeginInit();
                    ((System.ComponentModel.ISupportInitialize)bottom_rebar).BeginInit();
                    left_rebar.SuspendLayout();
                    right_rebar.SuspendLayout();
                    top_rebar.SuspendLayout();
                    bottom_rebar.SuspendLayout();

                    //
                    // Left rebar
                    //
                    m_command_manager.LeftRebar = left_rebar;
                    left_rebar.CommandManager = m_command_manager;
                    left_rebar.Dock = System.Windows.Forms.DockStyle.Left;
                    left_rebar.Name = "LeftRebar";
                    // The rebars are added to the form's controls in the order left, right, top,
                    // bottom. WinForms docks the last-added control first, so this order decides
                    // which edges win at the corners.
                    m_parent_form.Controls.Add(left_rebar);

                    //
                    // Right rebar
                    //

                    m_command_manager.RightRebar = right_rebar;
                    right_rebar.CommandManager = m_command_manager;
                    right_rebar.Dock = System.Windows.Forms.DockStyle.Right;
                    right_rebar.Name = "RightRebar";
                    m_parent_form.Controls.Add(right_rebar);

                    //
                    // TopRebar
                    //
                    m_command_manager.TopRebar = top_rebar;
                    top_rebar.CommandManager = m_command_manager;
                    top_rebar.Dock = System.Windows.Forms.DockStyle.Top;
                    top_rebar.Name = "TopRebar";
                    m_parent_form.Controls.Add(top_rebar);

                    //
                    // BottomRebar
                    //
                    m_command_manager.BottomRebar = bottom_rebar;
                    bottom_rebar.CommandManager = m_command_manager;
                    bottom_rebar.Dock = System.Windows.Forms.DockStyle.Bottom;
                    bottom_rebar.Name = "BottomRebar";
                    m_parent_form.Controls.Add(bottom_rebar);

                    // end of rebars
                    ((System.ComponentModel.ISupportInitialize)left_rebar).EndInit();
                    ((System.ComponentModel.ISupportInitialize)right_rebar).EndInit();
                    ((System.ComponentModel.ISupportInitialize)top_rebar).EndInit();
                    ((System.ComponentModel.ISupportInitialize)bottom_rebar).EndInit();
                    left_rebar.ResumeLayout();
                    right_rebar.ResumeLayout();
                    top_rebar.ResumeLayout();
                    bottom_rebar.ResumeLayout();
                    ((System.ComponentModel.ISupportInitialize)(m_command_manager)).EndInit();

                    // This runs once per manager, right after creation, so the built-in dialog and
                    // menu texts are localized before any bar is shown.
                    SetCustomText();
                }

                return m_command_manager;
            }
        }
        #endregion

        /// <summary>
        /// Replaces the Janus built-in customize, keyboard and toolbar-naming dialogs with the
        /// application's own. Any other dialog type keeps the Janus default.
        /// </summary>
        private void OnShowingCustomizeDialog(object sender, CancelDialogEventArgs e)
        {
            switch (e.DialogType)
            {
                case DialogType.CustomizeButton:
                    NWCustomizeDialog custom;
                    custom = new NWCustomizeDialog();
                    e.Dialog = custom;
                    break;
                case DialogType.Keyboard:
                    NWCustomizeKeyboard key;
                    key = new NWCustomizeKeyboard();
                    e.Dialog = key;
                    break;
                case DialogType.CreateNewToolbar:
                    NWNameToolbar name = new NWNameToolbar(NWNameToolbar.DialogType.NewToolbar);
                    e.Dialog = name;
                    break;
                case DialogType.RenameToolbar:
                    NWNameToolbar rename = new NWNameToolbar(NWNameToolbar.DialogType.RenameToolbar);
                    e.Dialog = rename;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Override the default text so that we may localize the text based on resource strings.
        /// </summary>
        private void SetCustomText()
        {
            // Each entry is looked up under the key "JanusCommands_" followed by the enum member
            // name. The resource file must contain a string for each of these keys.
            BuiltInTextList built_in = JanusCommandManager.BuiltInTexts;
            built_in[CommandsBuiltInText.AddRemoveButtons] = NWString.GetResString("JanusCommands_AddRemoveButtons");
            built_in[CommandsBuiltInText.BeginGroup] = NWString.GetResString("JanusCommands_BeginGroup");
            built_in[CommandsBuiltInText.Close] = NWString.GetResString("JanusCommands_Close");
            built_in[CommandsBuiltInText.CopyText] = NWString.GetResString("JanusCommands_CopyText");
            built_in[CommandsBuiltInText.Customize] = NWString.GetResString("JanusCommands_Customize");
            built_in[CommandsBuiltInText.CustomizeButtonToolTip] = NWString.GetResString("JanusCommands_CustomizeButtonToolTip");
            built_in[CommandsBuiltInText.CutText] = NWString.GetResString("JanusCommands_CutText");
            built_in[CommandsBuiltInText.DefaultStyle] = NWString.GetResString("JanusCommands_DefaultStyle");
            built_in[CommandsBuiltInText.Delete] = NWString.GetResString("JanusCommands_Delete");
            built_in[CommandsBuiltInText.DuplicatedNameErrorMessage] = NWString.GetResString("JanusCommands_DuplicatedNameErrorMessage");
            built_in[CommandsBuiltInText.EmptyNameErrorMessage] = NWString.GetResString("JanusCommands_EmptyNameErrorMessage");
            built_in[CommandsBuiltInText.ExpandToolTipText] = NWString.GetResString("JanusCommands_ExpandToolTipText");
            built_in[CommandsBuiltInText.ImageAndText] = NWString.GetResString("JanusCommands_ImageAndText");
            built_in[CommandsBuiltInText.Maximize] = NWString.GetResString("JanusCommands_Maximize");
            built_in[CommandsBuiltInText.Minimize] = NWString.GetResString("JanusCommands_Minimize");
            built_in[CommandsBuiltInText.Move] = NWString.GetResString("JanusCommands_Move");
            built_in[CommandsBuiltInText.Name] = NWString.GetResString("JanusCommands_Name");
            built_in[CommandsBuiltInText.Next] = NWString.GetResString("JanusCommands_Next");
            built_in[CommandsBuiltInText.NoDescriptionAvailable] = NWString.GetResString("JanusCommands_NoDescriptionAvailable");
            built_in[CommandsBuiltInText.PasteText] = NWString.GetResString("JanusCommands_PasteText");
            built_in[CommandsBuiltInText.Reset] = NWString.GetResString("JanusCommands_Reset");
            built_in[CommandsBuiltInText.ResetToolBarWarning] = NWString.GetResString("JanusCommands_ResetToolBarWarning");
            built_in[CommandsBuiltInText.ResetUsageDataMessage] = NWString.GetResString("JanusCommands_ResetUsageDataMessage");
            built_in[CommandsBuiltInText.Restore] = NWString.GetResString("JanusCommands_Restore");
            built_in[CommandsBuiltInText.SelectAllText] = NWString.GetResString("JanusCommands_SelectAllText");
            built_in[CommandsBuiltInText.Size] = NWString.GetResString("JanusCommands_Size");
            built_in[CommandsBuiltInText.TextAlways] = NWString.GetResString("JanusCommands_TextAlways");
            built_in[CommandsBuiltInText.UndoText] = NWString.GetResString("JanusCommands_UndoText");
        }

        /// <summary>
        /// Copies the theme colours of the current visual style into NWDockWindow, so that windows
        /// drawn to look like toolbars match the real ones. It runs again on every user-preference
        /// change.
        /// </summary>
        public void UpdateFakeToolbars()
        {
            NWDockWindow.ToolbarColor =
                JanusCommandManager.GetDefaultColor(Janus.Windows.UI.CommandBars.CommandColors.Background, JanusCommandManager.VisualStyle, true);
            NWDockWindow.ToolbarGradientColor =
                JanusCommandManager.GetDefaultColor(Janus.Windows.UI.CommandBars.CommandColors.BottomGradient, JanusCommandManager.VisualStyle, true);
            NWDockWindow.ToolbarFloatingColor =
                JanusCommandManager.GetDefaultColor(Janus.Windows.UI.CommandBars.CommandColors.CaptionBackGround, JanusCommandManager.VisualStyle, true);
            NWDockWindow.ToolbarFloatingCaptionColor =
                JanusCommandManager.GetDefaultColor(Janus.Windows.UI.CommandBars.CommandColors.CaptionBarInnerText, JanusCommandManager.VisualStyle, true);
        }

        private void OnCommandMouseHover(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            // Commands that are not NWCommand instances never raise the hover or leave events.
            NWCommand cmd = e.Command as NWCommand;
            if (cmd != null && CommandMouseHover != null)
            {
                CommandMouseHover(cmd);
            }
        }
        
        private void OnCommandMouseLeave(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            NWCommand cmd = e.Command as NWCommand;
            if (cmd != null && CommandMouseLeave != null)
            {
                CommandMouseLeave(cmd);
            }
        }
        #region Commands
        #region Event handlers for CommandContainer objects

        /// <summary>
        /// Converts the Janus dock styles into DockPosition values before raising CommandBarMoved.
        /// Listeners never see Janus types.
        /// </summary>
        private void OnCommandBarMoved(object sender, DockStyleEventArgs e)
        {
            DockPosition currentPos = GetDockPos(e.DockStyle);
            DockPosition previousPos = GetDockPos(e.PreviousDockStyle);
            ICommandContainer contain = sender as ICommandContainer;
            if (contain != null && CommandBarMoved != null)
            {
                CommandBarMoved(contain, new NWCommandBarEventArgs(NWCommandBarEventType.Positioned,
                    currentPos, previousPos));
            }
        }

        /// <summary>
        /// Any unlisted style, including Floating, maps to Floating.
        /// </summary>
        public static DockPosition GetDockPos(BarsDockStyle barsDockStyle)
        {
            switch (barsDockStyle)
            {
                case BarsDockStyle.DockedTop:
                    return DockPosition.Top;

                case BarsDockStyle.DockedBottom:
                    return DockPosition.Bottom;

                case BarsDockStyle.DockedLeft:
                    return DockPosition.Left;

                case BarsDockStyle.DockedRight:
                    return DockPosition.Right;

                case BarsDockStyle.Floating:
                default:
                    return DockPosition.Floating;
            }
        }
        /// <summary>
        /// This is the inverse of GetDockPos. Unknown positions fall back to Floating.
        /// </summary>
        public static BarsDockStyle GetDockStyle(DockPosition dockPos)
        {
            switch (dockPos)
            {
                case DockPosition.Left:
                    return BarsDockStyle.DockedLeft;
                case DockPosition.Right:
                    return BarsDockStyle.DockedRight;
                case DockPosition.Top:
                    return BarsDockStyle.DockedTop;
                case DockPosition.Bottom:
                    return BarsDockStyle.DockedBottom;
                case DockPosition.Floating:
                default:
                    return BarsDockStyle.Floating;
            }
        }
        #endregion

        #region Properties of the manager container

        public bool AllowCustomizeCommands
        {
            get 
            {
                // Janus Default counts as allowed, so this returns false only when customizing was
                // explicitly set to False.
                if (JanusCommandManager.AllowCustomize == InheritableBoolean.True ||
                    JanusCommandManager.AllowCustomize == InheritableBoolean.Default)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Allowing full customizing hides the quick-customize button and menu, and
                // disallowing it shows them. The two options are always set opposite to each
                // other.
                if (value)
                {
                    JanusCommandManager.AllowCustomize = InheritableBoolean.True;
                    JanusCommandManager.ShowCustomizeButton = InheritableBoolean.False;
                    JanusCommandManager.ShowQuickCustomizeMenu = false;
                }
                else
                {
                    JanusCommandManager.AllowCustomize = InheritableBoolean.False;
                    JanusCommandManager.ShowCustomizeButton = InheritableBoolean.True;
                    JanusCommandManager.ShowQuickCustomizeMenu = true;
                }
            }
        }

        public bool LockCommandBars
        {
            get 
            {
                return JanusCommandManager.LockCommandBars;
            }
            set
            {
                JanusCommandManager.LockCommandBars = value;
            }
        }

        public int CommandCount
        {
            get { return JanusCommandManager.Commands.Count; }
        }

        public ICommand GetCommand(int index)
        {
            // Out-of-range indexes return null instead of throwing. The result is also null when
            // the entry at that index is not an NWCommand.
            if (index >= 0 && index < JanusCommandManager.Commands.Count)
            {
                return JanusCommandManager.Commands[index] as NWCommand;
            }
            return null;
        }

        public ICommand GetCommand(string uniqueName)
        {
            // Returns null both for unknown names and for commands that are not NWCommand.
            if (JanusCommandManager.Commands.Contains(uniqueName))
            {
                return JanusCommandManager.Commands[uniqueName] as NWCommand;
            }
            return null;
        }

        public void ShowCommand(string commandId, bool show)
        {
            ICommand xCommand = GetCommand(commandId);
            if (xCommand != null)
            {
                xCommand.Visible = show;
            }
        }

        /// <summary>
        /// Each call builds a new snapshot. A bar that does not implement ICommandContainer appears
        /// in the list as a null entry.
        /// </summary>
        public ReadOnlyCollection<ICommandContainer> CommandBars
        {
            get 
            {
                UICommandBarCollection barCol = JanusCommandManager.CommandBars;
                List<ICommandContainer> realCol = new List<ICommandContainer>();
                foreach (UICommandBar bar in barCol)
                {
                    realCol.Add(bar as ICommandContainer);
                }
                return new ReadOnlyCollection<ICommandContainer>(realCol);
            }
        }

        public ReadOnlyCollection<IMenu> MenuBars
        {
            get 
            {
                UICommandBarCollection barCol = JanusCommandManager.CommandBars;
                List<IMenu> realCol = new List<IMenu>();
                foreach (UICommandBar bar in barCol)
                {
                    if (bar.CommandBarType == CommandBarType.Menu)
                    {
                        realCol.Add(bar as IMenu);
                    }
                }
                return new ReadOnlyCollection<IMenu>(realCol);
            }
        }

        public ReadOnlyCollection<IToolbar> Toolbars
        {
            get 
            {
                UICommandBarCollection barCol = JanusCommandManager.CommandBars;
                List<IToolbar> realCol = new List<IToolbar>();
                foreach (UICommandBar bar in barCol)
                {
                    if (bar.CommandBarType == CommandBarType.Toolbar)
                    {
                        realCol.Add(bar as IToolbar);
                    }
                }
                return new ReadOnlyCollection<IToolbar>(realCol);
            }
        }

        /// <summary>
        /// Command bars are searched first, then commands. Popup menus live in the Commands
        /// collection, so a menu bar and a popup with the same id resolve to the bar.
        /// </summary>
        public IMenu GetMenu(string uniqueName)
        {
            if (JanusCommandManager.CommandBars.Contains(uniqueName) &&
                JanusCommandManager.CommandBars[uniqueName].GetType().GetInterface("IMenu") != null)
            {
                return JanusCommandManager.CommandBars[uniqueName] as IMenu;
            }
            else if (JanusCommandManager.Commands.Contains(uniqueName) &&
                JanusCommandManager.Commands[uniqueName].GetType().GetInterface("IMenu") != null)
            {
                return JanusCommandManager.Commands[uniqueName] as IMenu;
            }
            return null;
        }
        
        public IToolbar GetToolbar(string uniqueName)
        {
            if (JanusCommandManager.CommandBars.Contains(uniqueName) &&
                JanusCommandManager.CommandBars[uniqueName].GetType().GetInterface("IToolbar") != null)
            {
                return JanusCommandManager.CommandBars[uniqueName] as IToolbar;
            }
            return null;
        }
        #endregion

        #region Create new commands, menus and toolbars from scratch
        /// <summary>
        /// For an unknown id, the command is built by the linker's creator if there is one,
        /// otherwise as a plain NWCommand, and it is then registered. For a known id, the existing
        /// instance is returned unchanged.
        /// </summary>
        public ICommand CreateCommand(string uniqueName)
        {
            ICommand cmd = null;
            if (!JanusCommandManager.Commands.Contains(uniqueName))
            {
                // Linker must not be null at this point.
                if (Linker.CommandCreator != null)
                {
                    cmd = Linker.CommandCreator.CreateCommand(uniqueName);
                }
                else
                {
                    cmd = new NWCommand(uniqueName);
                }
                InitializeCommand(cmd);
            }
            else
            {
                cmd = JanusCommandManager.Commands[uniqueName] as NWCommand;
            }
            // The accelerator is taken from the first character of the resource string "<id>_acc".
            // It is reapplied even to an existing command, so it overwrites accelerators that were
            // assigned later.
            string ac = NWString.TryGetResString(cmd.Id + "_acc");
            if (!String.IsNullOrEmpty(ac))
            {
                cmd.Accelerator = ac.ToCharArray()[0];
            }
            return cmd;
        }

        /// <summary>
        /// Only NWCommand instances are registered. Any other ICommand is silently ignored and
        /// never gets event wiring.
        /// </summary>
        public void InitializeCommand(ICommand command)
        {
            NWCommand cmd = command as NWCommand;
            if (cmd == null)
            {
                return;
            }
            JanusCommandManager.Commands.Add(cmd);
            cmd.Activated += new NWCommandEventHandler(this.OnCmd);
            cmd.BeforePopup += new NWCommandEventHandler(this.OnPopup);
            cmd.PopupClosed += new NWCommandEventHandler(this.OnPopupClosed);
            // Resource text and status info are looked up under the command id and "<id>_info".
            // SetCommandProperties later fills in the text only if this lookup left it empty.
            cmd.Text = NWString.TryGetResString(cmd.Id);
            cmd.StatusBarInfo = NWString.TryGetResString(cmd.Id + "_info");
        }

        /// <summary>
        /// The given text replaces any resource text for the command.
        /// </summary>
        public ICommand CreateCommand(string text, string uniqueName)
        {
            ICommand cmd = CreateCommand(uniqueName);
            cmd.Text = text;
            return cmd;
        }

        /// <summary>
        /// Returns the existing command under this id when there is one. If that command is not an
        /// NWPopupMenu, the result is null.
        /// </summary>
        private NWPopupMenu CreatePopupMenu(string popupId)
        {
            NWPopupMenu cmd = null;
            if (!JanusCommandManager.Commands.Contains(popupId))
            {
                cmd = new NWPopupMenu(popupId);
                InitializePopup(cmd);
            }
            else
            {
                cmd = JanusCommandManager.Commands[popupId] as NWPopupMenu;
            }
            return cmd;
        }

        private void InitializePopup(NWPopupMenu popup)
        {
            JanusCommandManager.Commands.Add(popup);
            popup.Activated += new NWCommandEventHandler(this.OnCmd);
            popup.BeforePopup += new NWCommandEventHandler(this.OnPopup);
            popup.PopupClosed += new NWCommandEventHandler(this.OnPopupClosed);
            string id = popup.Id;
            popup.Text = NWString.TryGetResString(id);
            string ac = NWString.TryGetResString(id + "_acc");
            if (!String.IsNullOrEmpty(ac))
            {
                popup.Accelerator = ac.ToCharArray()[0];
            }
        }

        /// <summary>
        /// Non-NWToolbar arguments are ignored.
        /// </summary>
        private void AddToolbar(IToolbar toolbar, DockPosition dockPos, int row)
        {
            NWToolbar tb = toolbar as NWToolbar;
            if (tb == null)
            {
                return;
            }
            tb.SuspendLayout();
            JanusCommandManager.CommandBars.Add(tb);
            tb.CommandManager = JanusCommandManager;
            tb.Dock = dockPos;
            // Row indexes below 1 are raised to 1. For example, 0 or -3 both place the bar on row
            // 1.
            if (row <= 0)
            {
                tb.RowIndex = 1;
            }
            else
            {
                tb.RowIndex = row;
            }
            switch (dockPos)
            {
                case DockPosition.Top:
                    JanusCommandManager.TopRebar.Controls.Add(tb);
                    break;

                case DockPosition.Bottom:
                    JanusCommandManager.BottomRebar.Controls.Add(tb);
                    break;

                case DockPosition.Left:
                    JanusCommandManager.LeftRebar.Controls.Add(tb);
                    break;

                case DockPosition.Right:
                    JanusCommandManager.RightRebar.Controls.Add(tb);
                    break;

                // A floating toolbar is parented to the form itself rather than to a rebar.
                case DockPosition.Floating:
                    m_parent_form.Controls.Add(tb);
                    break;
            }
            tb.ResumeLayout();
        }

        private IToolbar AddToolbar(string title, DockPosition dockPos, int row)
        {
            NWToolbar tb = new NWToolbar(title);
            AddToolbar(tb, dockPos, row);
            return tb;
        }

        /// <summary>
        /// Each container is cleared before the collection is emptied, so no bar keeps its old
        /// items. The row counters are reset because LoadCommandBar counts the rows again from
        /// zero.
        /// </summary>
        private void ClearCommandBars()
        {
            for (int i = 0; i < JanusCommandManager.CommandBars.Count; i++)
            {
                ICommandContainer container = JanusCommandManager.CommandBars[i] as ICommandContainer;
                if (container != null)
                {
                    container.Clear();
                }
            }
            JanusCommandManager.CommandBars.Clear();
            m_top_rowcount = 0;
            m_bottom_rowcount = 0;
            m_left_rowcount = 0;
            m_right_rowcount = 0;
        }
        #endregion

        #region Base command layout functionality
        public ICommandLayout BaseCommandLayout
        {
            get 
            {
                return m_base_layout;
            }
            set
            {
                m_base_layout = value;
            }
        }

        /// <summary>
        /// The load order matters. Commands must exist before popups reference them, and popups
        /// must exist before bars reference them.
        /// </summary>
        public void InitBaseLayout()
        {
            if (BaseCommandLayout != null && Linker != null)
            {
                // While this flag is set, LoadCommandBar removes empty bars and remembers their
                // ids in m_hidden_bars.
                m_initialising = true;
                LoadCommands(BaseCommandLayout, Linker.CommandHandlers);
                LoadPopups(BaseCommandLayout, Linker.CommandHandlers);
                LoadCommandBars(BaseCommandLayout);
                // This timestamp is compared with a saved layout's date in LoadCommandLayout to
                // decide whether the base layout must be merged into that custom layout.
                m_baseline_date = DateTime.Now;
                // After this point UpdateCommands runs every time the message loop goes idle.
                Application.Idle += new EventHandler(OnIdle);
                UpdateFakeToolbars();
                SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
                m_initialising = false;
                if (CommandLayoutLoaded != null)
                {
                    CommandLayoutLoaded(this, new EventArgs());
                }
            }
        }

        private void OnIdle(object sender, EventArgs e)
        {
            UpdateCommands();
        }

        private void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            UpdateFakeToolbars();
        }
        #endregion

        #region Customizing command layout
        public void CustomizeCommands()
        {
            JanusCommandManager.ShowCustomizeDialog();
        }

        /// <summary>
        /// Restores the base layout. Shortcuts are reset first, then the bars are cleared and
        /// rebuilt. Commands are not reloaded, so the commands created by InitBaseLayout stay
        /// registered.
        /// </summary>
        public void ResetLayout()
        {
            // don't update the layout until we are finished
            JanusCommandManager.TopRebar.SuspendLayout();
            JanusCommandManager.LeftRebar.SuspendLayout();
            JanusCommandManager.RightRebar.SuspendLayout();
            JanusCommandManager.BottomRebar.SuspendLayout();

            ResetCommandProperties();

            // With no base layout, only the shortcuts are reset and the bars are left as they are.
            if (m_base_layout != null)
            {
                ClearCommandBars();
                UpdateCommandOptions(m_base_layout);
                LoadPopups(m_base_layout, Linker.CommandHandlers);
                LoadCommandBars(m_base_layout);
            }

            JanusCommandManager.TopRebar.ResumeLayout();
            JanusCommandManager.LeftRebar.ResumeLayout();
            JanusCommandManager.RightRebar.ResumeLayout();
            JanusCommandManager.BottomRebar.ResumeLayout();

            if (CommandLayoutLoaded != null)
            {
                CommandLayoutLoaded(this, new EventArgs());
            }
        }

        public void AddCommandLayout(ICommandLayout addCommands)
        {
            m_base_layout.Add(ref addCommands);
        }
        #endregion

        /// <summary>
        /// Applies a saved custom layout. A custom layout dated at or before the baseline of this
        /// run has the current base layout merged into it, and layoutUpdated then reports true so
        /// the caller can save the merged result.
        /// </summary>
        public void LoadCommandLayout(ICommandLayout commandLayout, DateTime layoutDate, out bool layoutUpdated)
        {
            layoutUpdated = false;
            if ((layoutDate <= m_baseline_date) && (m_base_layout != null))
            {
                ICommandLayout layout = m_base_layout;
                commandLayout.UpdateCustomLayout(ref layout);
                layoutUpdated = true;
            }
            // reset the command shortcuts and add in any new keyboard shortcuts
            UpdateCommandProperties(commandLayout);
            ClearCommandBars();

            UpdateCommandOptions(commandLayout);
            LoadPopups(commandLayout, Linker.CommandHandlers);
            LoadCommandBars(commandLayout);

            if (CommandLayoutLoaded != null)
            {
                CommandLayoutLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns null when the writer reports nothing to write or when writing throws. The
        /// exception is logged, not rethrown. The stream is consumed by NWCommandDocument before it
        /// is closed.
        /// </summary>
        public XmlDocument SaveCustomLayout()
        {
            NWCommandDocument doc = null;
            MemoryStream opStream = new MemoryStream();
            NWCommandDocWriter writer = null;
            try
            {
                // Create new document
                writer = new NWCommandDocWriter(opStream, JanusCommandManager);
                bool written = writer.WriteCustomDocument(BaseCommandLayout);
                if (written)
                {
                    writer.Flush();
                    opStream.Position = 0;
                    doc = new NWCommandDocument(opStream);
                }
            }
            catch (Exception ee)
            {
                string logstr = "Unhandled exception {0} - Failed to save custom command layout";
                LcUError.LogWideString(String.Format(logstr, ee.ToString()));
                doc = null;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
                opStream.Close();
            }

            return doc;
        }
        #region Custom layout functions
        /// <summary>
        /// Every command in a permitted category has its shortcut set to the base layout value, or
        /// to Shortcut.None when the base gives none. The shortcut strings must be Shortcut enum
        /// names, because Enum.Parse throws on anything else.
        /// </summary>
        private void ResetCommandProperties()
        {
            foreach (ICommandCategory category in m_base_layout.CategoryList)
            {
                // Categories are filtered by the permission "commands.<category id>", so commands
                // in denied categories are never created or touched.
                if (LcOpSecurity.Check("commands." + category.Id))
                {
                    foreach (IBaseCommandLayout installed in category.CommandList)
                    {
                        string id = installed.Id;
                        // get the existing command
                        ICommand command = GetCommand(id);
                        Shortcut key = Shortcut.None;
                        if (!String.IsNullOrEmpty(installed.Shortcut))
                        {
                            key = (Shortcut)Enum.Parse(typeof(Shortcut), installed.Shortcut);
                        }
                        if (command.Shortcut != key)
                        {
                            command.Shortcut = key;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the reset, this only sets shortcuts that the custom layout names. Empty entries
        /// keep the base value that was just restored.
        /// </summary>
        private void UpdateCommandProperties(ICommandLayout customLayout)
        {
            ResetCommandProperties();
            foreach (ICommandCategory category in customLayout.CategoryList)
            {
                if (LcOpSecurity.Check("commands." + category.Id))
                {
                    foreach (IBaseCommandLayout installed in category.CommandList)
                    {
                        string id = installed.Id;
                        // get the existing command
                        ICommand command = GetCommand(id);
                        if (!String.IsNullOrEmpty(installed.Shortcut))
                        {
                            command.Shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), installed.Shortcut);
                        }
                    }
                }
            }
        }

        private void UpdateCommandOptions(ICommandLayout commandLayout)
        {
            JanusCommandManager.View = commandLayout.Options.LargeIcons ? View.LargeIcons : View.Standard;
            JanusCommandManager.AlwaysShowFullMenus = commandLayout.Options.FullMenus;
            // FullMenuDelay switches the full-menu delay between 5000 ms and -1.
            JanusCommandManager.ShowFullMenuDelay = commandLayout.Options.FullMenuDelay ? 5000 : -1;
            JanusCommandManager.ShowToolTips = commandLayout.Options.ShowTooltips;
            JanusCommandManager.ShowShortcutInToolTips = commandLayout.Options.ShortcutsInTooltips;
            JanusCommandManager.MenuAnimation = ToolkitBridge.GetDropDownAnimation(commandLayout.Options.MenuAnimation);
        }

        /// <summary>
        /// The display category name is the resource string for the category id, or the id itself
        /// when there is no resource.
        /// </summary>
        private void LoadCommands(ICommandLayout commandLayout, ICommandHandler container)
        {
            foreach (ICommandCategory category in commandLayout.CategoryList)
            {
                if (LcOpSecurity.Check("commands." + category.Id))
                {
                    string categoryName = NWString.TryGetResString(category.Id);
                    if (String.IsNullOrEmpty(categoryName))
                    {
                        categoryName = category.Id;
                    }
                    // The empty flag is set only for a newly created category. A category with the
                    // same display name that already existed is never removed.
                    bool empty = true;
                    if (!CommandCategoryExists(categoryName))
                    {
                        UICommandCategory commandCategory = new UICommandCategory(categoryName);
                        commandCategory.Tag = category.Id;
                        JanusCommandManager.Categories.Add(commandCategory);
                    }
                    else
                    {
                        empty = false;
                    }
                    foreach (IBaseCommandLayout installed in category.CommandList)
                    {
                        string id = installed.Id;

                        // create the command if we need to
                        NWCommand newCommand = CreateCommand(id) as NWCommand;
                        // set the custom commands
                        SetEventHandlers(newCommand, container);

                        // fill in other parameters
                        newCommand.Category = categoryName;
                        SetCommandProperties(newCommand, installed);
                        empty = false;
                        // Extended commands also get an "<id>_Extension" drop-down twin, which
                        // toolbars show instead of the plain command.
                        if (newCommand.Extended)
                        {
                            CreateDropDownButtonCommand(newCommand, installed, container);
                        }
                    }
                    // A new category that received no commands is removed again.
                    if (empty)
                    {
                        // Category is empty, remove it
                        UICommandCategory emptyCategory = JanusCommandManager.Categories[categoryName];
                        JanusCommandManager.Categories.Remove(emptyCategory);
                    }
                }
            }
        }

        /// <summary>
        /// Resource text already set by CreateCommand wins. Otherwise the layout text is used, and
        /// the command id is the last fallback.
        /// </summary>
        private void SetCommandProperties(NWCommand newCommand, IBaseCommandLayout cmdLayout)
        {
            if (String.IsNullOrEmpty(newCommand.Text))
            {
                // prefer the texts in the layout over the resource strings
                if (!String.IsNullOrEmpty(cmdLayout.Text))
                {
                    newCommand.Text = cmdLayout.Text;
                }
                else
                {
                    newCommand.Text = cmdLayout.Id;
                }
            }
            SetAccelerator(newCommand, cmdLayout.Accelerator);
            if (!String.IsNullOrEmpty(cmdLayout.Icon))
            {
                string path = String.Empty;
                // only apply the icon if we can find it
                if (File.Exists(cmdLayout.Icon))
                {
                    newCommand.Icon = cmdLayout.Icon;
                }
                else if (LcUResource.FindDataFile(DisplaySettings.ImageSubDir,
                    cmdLayout.Icon, out path, 60u))
                {
                    newCommand.Icon = path;
                }
				else
				{
					// Write the name of the missing icon to a log file in the current user's profile
					DisplaySettings.LogMissingImage(cmdLayout.Icon);
				}
            }
            if (!String.IsNullOrEmpty(cmdLayout.Shortcut))
            {
                newCommand.Shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), cmdLayout.Shortcut);
            }
            // A toggle is applied only to Instance commands. Control commands get their type from
            // the lines below.
            if (newCommand.CommandType == CommandType.Instance)
            {
                newCommand.Toggle = cmdLayout.Toggle;
            }
            newCommand.HelpFile = cmdLayout.HelpFile;
			// Linker must not be null here.
			newCommand.HelpID = this.Linker.TranslateHelpId(cmdLayout.HelpID);
            newCommand.ControlClass = cmdLayout.ControlClass;
            newCommand.ControlType = cmdLayout.ControlType;
            // The control is built only after HelpFile and HelpID are set, because
            // LoadControlCommand passes both on to the created control.
            if (!String.IsNullOrEmpty(newCommand.ControlClass))
            {
                LoadControlCommand(newCommand);
            }
            if (!String.IsNullOrEmpty(newCommand.ControlClass))
            {
                // Commands with a control class become either StandAlone or Control. Commands
                // without one keep their existing type.
                if (newCommand.ControlType == ControlCommandType.Standalone)
                {
                    newCommand.CommandType = CommandType.StandAlone;
                }
                else
                {
                    newCommand.CommandType = CommandType.Control;
                }
            }
            newCommand.Extended = cmdLayout.Extended;
        }

        /// <summary>
        /// The twin command copies the handlers and looks of the source command. Its children are
        /// the extension commands, each created if needed and wired to the handler container.
        /// </summary>
        private void CreateDropDownButtonCommand(NWCommand command, IBaseCommandLayout cmdLayout, ICommandHandler container)
        {
            if (cmdLayout.ExtensionCommands.Count > 0)
            {
                NWCommand extCommand = CreateCommand(command.Id + "_Extension") as NWCommand;
                // sourceCommand must be of type NWCommand to use this!
                // so assume whatever is passed in to this function is correct
                extCommand.CustomizeContent = false;
                CopyCommandProperties(extCommand, command);

                // have to customise all the command children too
                foreach (ICommandRef extCmd in cmdLayout.ExtensionCommands)
                {
                    NWCommand subCommand = CreateCommand(extCmd.Id) as NWCommand;
                    SetEventHandlers(subCommand, container);
                    extCommand.Commands.Add(subCommand);
                }
            }
        }

        private void CopyCommandProperties(NWCommand toCmd, NWCommand fromCmd)
        {
            toCmd.ClickHandler = fromCmd.ClickHandler;
            toCmd.InitHandler = fromCmd.InitHandler;
            toCmd.PopupHandler = fromCmd.PopupHandler;
            toCmd.PopupClosedHandler = fromCmd.PopupClosedHandler;
            toCmd.UpdateHandler = fromCmd.UpdateHandler;
            // The twin joins the update list, so its enabled state is refreshed on idle like its
            // source.
            updateCommandList.Add(toCmd);
            if (string.IsNullOrEmpty(toCmd.Text))
            {
                toCmd.Text = fromCmd.Text;
            }
            if (string.IsNullOrEmpty(toCmd.StatusBarInfo))
            {
                toCmd.StatusBarInfo = fromCmd.StatusBarInfo;
            }
            toCmd.Accelerator = fromCmd.Accelerator;
            toCmd.Icon = fromCmd.Icon;
            toCmd.Toggle = fromCmd.Toggle;
            toCmd.HelpFile = fromCmd.HelpFile;
            toCmd.HelpID = fromCmd.HelpID;
        }

        /// <summary>
        /// Under an English culture, the layout's accelerator is used only if the command has none
        /// yet. Under Chinese or Japanese, the layout value always overwrites it, even with '\0'.
        /// Under other cultures, it is never applied.
        /// </summary>
        private void SetAccelerator(ICommand command, char defaultAccel)
        {
            if ((command.Accelerator.Equals('\0') &&
                 System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("en", StringComparison.OrdinalIgnoreCase)) ||
                System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("zh", StringComparison.OrdinalIgnoreCase) ||
                System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("ja", StringComparison.OrdinalIgnoreCase))
            {
                command.Accelerator = defaultAccel;
            }
        }

        /// <summary>
        /// With no handler container, a command keeps its handlers and is not added to the update
        /// list.
        /// </summary>
        private void SetEventHandlers(ICommand command, ICommandHandler container)
        {
            if (container == null)
            {
                return;
            }
            command.ClickHandler = container.FindClickHandler(command);
            command.InitHandler = container.FindInitHandler(command);
            command.PopupHandler = container.FindPopupHandler(command);
            command.PopupClosedHandler = container.FindPopupClosedHandler(command);
            command.UpdateHandler = container.FindUpdateHandler(command);
            // A command wired more than once appears in the update list more than once, and its
            // update handler then runs once per entry on every idle pass.
            updateCommandList.Add(command);
        }

        /// <summary>
        /// All popups are created first, so that a popup can refer to another popup defined later
        /// in the list. Accelerators are assigned only afterwards, when every menu's items are
        /// known.
        /// </summary>
        private void LoadPopups(ICommandLayout layout, ICommandHandler container)
        {
            // First go through all the commands and create menus,
            // to resolve dependencies
            foreach (IPopupMenuLayout popup in layout.PopupList)
            {
                AddPopup(popup, layout, container);
            }
            // Now go about ascertaining the Accelerators for the
            // popupmenus, if they didn't get one
            foreach (IPopupMenuLayout popup in layout.PopupList)
            {
                NWPopupMenu popupMenu = JanusCommandManager.Commands[popup.Id] as NWPopupMenu;
                if (popupMenu != null)
                {
                    DefineCommandAccelerators(popupMenu as IMenu);
                }
            }
        }

        private NWPopupMenu AddPopup(IPopupMenuLayout popupLayout, ICommandLayout cmdLayout, ICommandHandler container)
        {
            NWPopupMenu popupMenu = GetMenu(popupLayout.Id) as NWPopupMenu;
            if (popupMenu == null)
            {
                popupMenu = CreatePopupMenu(popupLayout.Id);
                SetEventHandlers(popupMenu, container);
            }
            // The popup is emptied before it is refilled, so reloading a layout does not duplicate
            // its items.
            popupMenu.Clear();

            // Text might come from an external definition
            if (String.IsNullOrEmpty(popupMenu.Text))
            {
                popupMenu.Text = popupLayout.Text;
            }
            if (!String.IsNullOrEmpty(popupLayout.Icon))
            {
                string path = String.Empty;
                // only apply the icon if we can find it
                if (File.Exists(popupLayout.Icon))
                {
                    popupMenu.Icon = popupLayout.Icon;
                }
                else if (LcUResource.FindDataFile(DisplaySettings.ImageSubDir,
                    popupLayout.Icon, out path, 60u))
                {
                    popupMenu.Icon = path;
                }
				else
				{
					// Write the name of the missing icon to a log file in the current user's profile
					DisplaySettings.LogMissingImage(popupLayout.Icon);
				}
            }
            // This must come before AddCommandList. DefineCommandAccelerators later fills in only
            // the items that still have no accelerator.
            SetAccelerator(popupMenu, popupLayout.Accelerator);

            AddCommandList(popupMenu, popupLayout.Commands, cmdLayout, container);
            return popupMenu;
        }

        private void AddCommandList(ICommandContainer parent, CommandRefCollection commandList, 
            ICommandLayout cmdLayout, ICommandHandler container)
        {
            foreach (ICommandRef command in commandList)
            {
                ICommandRef customizedCommand = null;
                
                switch (command.CommandType)
                {
                    case NWCommandType.Separator:
                        // A separator is never the first item of a container.
                        if (parent.Count > 0)
                        {
                            parent.AddSeparator();
                        }
                        break;
                        
                    case NWCommandType.Placeholder:
                    case NWCommandType.Custom:
                        // Custom entries reserve a slot just like placeholders.
                        parent.AddPlaceholder();
                        break;
                        
                    // An Undefined reference takes its definition from the layout, first as a
                    // command and then as a popup. If neither exists, the reference is skipped,
                    // but its custom style and text still override the definition.
                    case NWCommandType.Undefined: // defined only in current commands
                        IBaseCommandLayout cmdInfo = cmdLayout.GetCommand(command.Id);
                        if (cmdInfo != null)
                        {
                            customizedCommand = new NWCommandRef(cmdInfo);
                        }
                        else if (cmdLayout.PopupList.Contains(command.Id))
                        {
                            customizedCommand = new NWCommandRef(cmdLayout.PopupList[command.Id]);
                        }
                        if (customizedCommand != null)
                        {
                            customizedCommand.CustomStyle = command.CustomStyle;
                            customizedCommand.CustomText = command.CustomText;
                        }
                        break;
                        
                    case NWCommandType.Command:
                    case NWCommandType.Popup:
                        customizedCommand = command;
                        break;
                }
                if (customizedCommand != null)
                {
                    switch (customizedCommand.CommandType)
                    {
                        case NWCommandType.Popup:
                            NWPopupMenu pmenu = GetMenu(customizedCommand.Id) as NWPopupMenu;
                            if (pmenu == null)
                            {
                                pmenu = this.CreatePopupMenu(customizedCommand.Id);
                                if (container != null)
                                {
                                    SetEventHandlers(pmenu, container);
                                }
                            }
                            NWCommand refCommand = null;
                            IMenu parentMenu = parent as IMenu;
                            if (parentMenu != null)
                            {
                                refCommand = parentMenu.AddPopupMenu(pmenu) as NWCommand;
                            }
                            else
                            {
                                parent.AddItem(pmenu);
                                refCommand = parent.GetCommand(pmenu.Id) as NWCommand;
                            }
                            if (!String.IsNullOrEmpty(customizedCommand.CustomText))
                            {
                                // Custom text with no '&' mnemonic clears the accelerator, so the
                                // user's text does not get an accelerator it never marked.
                                if (!customizedCommand.CustomText.Contains("&"))
                                {
                                    refCommand.Accelerator = (char)0;
                                }
                                refCommand.Text = customizedCommand.CustomText;
                            }
                            if (customizedCommand.CustomStyle != NWCommandStyle.Unspecified)
                            {
                                switch (customizedCommand.CustomStyle)
                                {
                                    case NWCommandStyle.ImageOnly:
                                        refCommand.CommandStyle = CommandStyle.ImageOnly;
                                        break;
                                    case NWCommandStyle.TextOnly:
                                        refCommand.CommandStyle = CommandStyle.TextOnlyInMenus;
                                        break;
                                    case NWCommandStyle.ImageAndText:
                                        refCommand.CommandStyle = CommandStyle.ImageAndText;
                                        break;
                                }
                            }
                            break;

                        case NWCommandType.Command:
                            string customID = customizedCommand.Id;
                            // Toolbars show the "<id>_Extension" drop-down twin when there is one.
                            // Menus show the plain command, with the extension items flattened in
                            // after it.
                            IToolbar tb = parent as IToolbar;
                            if (tb != null && GetCommand(customizedCommand.Id + "_Extension") != null)
                            {
                                customID = customizedCommand.Id + "_Extension";
                            }

                            if (String.IsNullOrEmpty(customizedCommand.CustomText))
                            {
                                parent.AddItem(customID);
                            }
                            else
                            {
                                parent.AddItem(customID, customizedCommand.CustomText);
                                if (!customizedCommand.CustomText.Contains("&"))
                                {
                                    parent.GetCommand(customID).Accelerator = (char)0;
                                }
                            }
                            NWCommand cmd = parent.GetCommand(customID) as NWCommand;
                            if (customizedCommand.CustomStyle != NWCommandStyle.Unspecified)
                            {
                                switch (customizedCommand.CustomStyle)
                                {
                                    case NWCommandStyle.ImageOnly:
                                        cmd.CommandStyle = CommandStyle.ImageOnly;
                                        break;
                                    case NWCommandStyle.TextOnly:
                                        cmd.CommandStyle = CommandStyle.TextOnlyInMenus;
                                        break;
                                    case NWCommandStyle.ImageAndText:
                                        cmd.CommandStyle = CommandStyle.ImageAndText;
                                        break;
                                }
                            }

                            IMenu menu = parent as IMenu;
                            if (menu != null && GetCommand(customizedCommand.Id + "_Extension") != null)
                            {
                                // ExtendMenuItem returns the number of items it added, including
                                // its leading separator. For example, 3 extension commands give 4.
                                int extCommands = ExtendMenuItem(menu, customizedCommand);
                                // Check if we need a separator after this
                                // is always added for the extended commands
                                if (extCommands > 0 && (menu.Count - extCommands) < commandList.Count)
                                {
                                    menu.AddSeparator();
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The extension commands are added as direct items of the menu rather than as a submenu.
        /// Entries that are not NWCommand are resolved through their BaseCommand.
        /// </summary>
        private int ExtendMenuItem(IMenu menu, ICommandRef cmdRef)
        {
            NWCommand cmd = GetCommand(cmdRef.Id + "_Extension") as NWCommand;
            int extCommands = cmd.Commands.Count;
            if (extCommands > 0)
            {
                menu.AddSeparator(); 
                // add this item directly to avoid extra menu levels
                for (int cc = 0; cc < extCommands; cc++)
                {
                    NWCommand cc_cmd = cmd.Commands[cc] as NWCommand;
                    if(cc_cmd ==null)
                    {
                        cc_cmd = cmd.Commands[cc].BaseCommand as NWCommand;
                    }
                    if (cc_cmd != null)
                    {
                        menu.AddItem(cc_cmd.Id);
                    }
                }
                return extCommands + 1;
            }
            return 0;
        }

        /// <summary>
        /// Fills in accelerators for menu items that have none, choosing characters not yet used in
        /// the menu. Lookups test both cases. It is skipped for Chinese and Japanese cultures, and
        /// for menu types other than NWPopupMenu and NWMenuBar.
        /// </summary>
        private void DefineCommandAccelerators(IMenu menu)
        {
            // CHECK CULTURE INFO
            if (System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("zh", StringComparison.OrdinalIgnoreCase) ||
                System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("ja", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            UICommandCollection commandList = null;
            if (menu.GetType().Equals(typeof(NWPopupMenu)))
            {
                commandList = ((NWPopupMenu)menu).Commands;
            }
            else if (menu.GetType().Equals(typeof(NWMenuBar)))
            {
                commandList = ((NWMenuBar)menu).Commands;
            }
            if (commandList == null)
            {
                return;
            }
            SortedList<char, ICommand> slAccels = new SortedList<char, ICommand>();
            List<ICommand> commands = new List<ICommand>();
            for (int i = 0; i < commandList.Count; i++)
            {
                UICommand command = commandList[i];
                ICommand c = command as ICommand;
                if (c != null)
                {
                    if (!c.Accelerator.Equals('\0'))
                    {
                        // When two items already share an accelerator, only the first one is
                        // recorded. The second keeps its accelerator anyway.
                        if (!slAccels.Keys.Contains(c.Accelerator))
                        {
                            slAccels[c.Accelerator] = c;
                        }
                    }
                    else
                    {
                        commands.Add(c);
                    }
                }
            }
            string noAccel = "aeiouAEIOU";
            for (int i = 0; i < commands.Count; i++)
            {
                ICommand c = commands[i];
                // Ellipses, '+', '-' and '_' are removed before splitting into words. For example,
                // "Save-As..." becomes the single word "SaveAs".
                string tt = c.Text.Replace("...", String.Empty);
                tt = tt.Replace("+", String.Empty);
                tt = tt.Replace("-", String.Empty);
                tt = tt.Replace("_", String.Empty);
                // Empty words are dropped, so cs[0] always exists. A text that yields no words
                // leaves the accelerator at '\0'.
                string[] words = tt.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string word in words)
                {
                    char[] cs = word.ToCharArray();
                    // Pass 1 tries the first letter of each word. For example, with 'F' taken,
                    // "Find Next" gets 'N'.
                    if (!slAccels.ContainsKey(Char.ToUpper(cs[0])) && !(slAccels.ContainsKey(Char.ToLower(cs[0]))))
                    {
                        c.Accelerator = cs[0];
                        slAccels[c.Accelerator] = c;
                        break;
                    }
                }
                if (c.Accelerator.Equals('\0'))
                {
                    foreach (string word in words)
                    {
                        char[] cs = word.ToCharArray();
                        // Pass 2 tries the last letter of each word, skipping vowels.
                        if ((!noAccel.Contains(cs[cs.Length - 1].ToString())) &&
                            !slAccels.ContainsKey(Char.ToUpper(cs[cs.Length - 1])) && !(slAccels.ContainsKey(Char.ToLower(cs[cs.Length - 1]))))
                        {
                            c.Accelerator = cs[cs.Length - 1];
                            slAccels[c.Accelerator] = c;
                            break;
                        }
                    }
                }
                if (c.Accelerator.Equals('\0'))
                {
                    foreach (string word in words)
                    {
                        char[] cs = word.ToCharArray();
                        // Pass 3 tries the inner letters of each word, skipping vowels. The break
                        // below stops the search at the first word that supplies one.
                        for (int j = 1; j < cs.Length - 1; j++)
                        {
                            if ((!noAccel.Contains(cs[j].ToString())) &&
                                !slAccels.ContainsKey(Char.ToUpper(cs[j])) && !(slAccels.ContainsKey(Char.ToLower(cs[j]))))
                            {
                                c.Accelerator = cs[j];
                                slAccels[c.Accelerator] = c;
                                break;
                            }
                        }
                        if (!c.Accelerator.Equals('\0'))
                        {
                            break;
                        }
                    }
                }
                if (c.Accelerator.Equals('\0'))
                {
                    foreach (string word in words)
                    {
                        char[] cs = word.ToCharArray();
                        // Pass 4 tries any letter after the first, vowels included. If every pass
                        // fails, the item keeps '\0'.
                        for (int j = 1; j < cs.Length; j++)
                        {
                            if (!slAccels.ContainsKey(Char.ToUpper(cs[j])) && !(slAccels.ContainsKey(Char.ToLower(cs[j]))))
                            {
                                c.Accelerator = cs[j];
                                slAccels[c.Accelerator] = c;
                                break;
                            }
                        }
                        if (!c.Accelerator.Equals('\0'))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares display names, not ids, so two category ids that resolve to the same text share
        /// one category.
        /// </summary>
        private bool CommandCategoryExists(string categoryName)
        {
            for (int i = 0; i < JanusCommandManager.Categories.Count; i++)
            {
                if (JanusCommandManager.Categories[i].CategoryName == categoryName)
                {
                    return true;
                }
            }
            return false;
        }

        private void LoadCommandBars(ICommandLayout layout)
        {
            foreach (ICommandBarLayout bar in layout.CommandBarList)
            {
                LoadCommandBar(bar, layout);
            }
        }

        private void LoadCommandBar(ICommandBarLayout barLayout, ICommandLayout cmdLayout)
        {
            // do we expect the user to specify their own command bars?
            if (!String.IsNullOrEmpty(barLayout.Id))
            {
                NWCommandContainer xCommandBar = null;
                if (JanusCommandManager.CommandBars.Contains(barLayout.Id))
                {
                    xCommandBar = JanusCommandManager.CommandBars[barLayout.Id] as NWCommandContainer;
                    xCommandBar.Commands.Clear();
                }
                else
                {
                    // The bar type must be Menu or Toolbar, because with any other type
                    // xCommandBar stays null when it is added.
                    switch (barLayout.BarType)
                    {
                        case NWCommandType.Menu:
                            xCommandBar = new NWMenuBar(barLayout.Id);
                            break;

                        case NWCommandType.Toolbar:
                            xCommandBar = new NWToolbar(barLayout.Id);
                            break;

                    }
                    JanusCommandManager.CommandBars.Add(xCommandBar);
                    xCommandBar.CommandManager = JanusCommandManager;
                    xCommandBar.DockStyleChanged +=new DockStyleEventHandler(this.OnCommandBarMoved);
                }
                if (xCommandBar != null)
                {
                    AddCommandList(xCommandBar, barLayout.Commands, cmdLayout, null);
                    // post process some of the (menu) bar commands to remove empty popupmenus
                    NWMenuBar commandMenu = xCommandBar as NWMenuBar;
                    if (commandMenu != null)
                    {
                        commandMenu.RemoveEmptyPopupMenus();
                    }
                    // A bar left empty after filtering, for example by permission checks, is
                    // dropped during initial loading and its id remembered. Later loads drop those
                    // remembered bars again and only hide other empty bars.
                    if (xCommandBar.Commands.Count == 0)
                    {
                        if (m_initialising)
                        {
                            JanusCommandManager.CommandBars.Remove(xCommandBar);
                            m_hidden_bars.Add(xCommandBar.Id);
                            return;
                        }
                        else if (m_hidden_bars.Contains(xCommandBar.Id))
                        {
                            JanusCommandManager.CommandBars.Remove(xCommandBar);
                            return;
                        }
                        else
                        {
                            xCommandBar.Hide();
                        }
                    }

                    // set up text, if we have an external resource for this then
                    // use it instead of the text in the XML file
                    string resText = NWString.TryGetResString(barLayout.Id);
                    if (!String.IsNullOrEmpty(resText))
                    {
                        xCommandBar.Text = resText;
                    }
                    else
                    {
                        xCommandBar.Text = barLayout.Title;
                    }

                    // setup the dock position and size of floating toolbars
                    if (barLayout.Dock == DockPosition.Floating)
                    {
                        xCommandBar.DockStyle = BarsDockStyle.Floating;
                        xCommandBar.FloatingLocation = barLayout.Position;
                        xCommandBar.FloatingSize = barLayout.FloatSize;
                    }
                    else
                    {
                        switch (barLayout.Dock)
                        {
                            case DockPosition.Left:
                                xCommandBar.DockStyle = BarsDockStyle.DockedLeft;
                                JanusCommandManager.LeftRebar.Controls.Add(xCommandBar);
                                break;
                            case DockPosition.Right:
                                xCommandBar.DockStyle = BarsDockStyle.DockedRight;
                                JanusCommandManager.RightRebar.Controls.Add(xCommandBar);
                                break;
                            case DockPosition.Bottom:
                                xCommandBar.DockStyle = BarsDockStyle.DockedBottom;
                                JanusCommandManager.BottomRebar.Controls.Add(xCommandBar);
                                break;
                            case DockPosition.Top:
                            default:
                                xCommandBar.DockStyle = BarsDockStyle.DockedTop;
                                JanusCommandManager.TopRebar.Controls.Add(xCommandBar);
                                break;
                        }
                        // Reset the row index, keep track of the rows in each rebar
                        xCommandBar.RowIndex = barLayout.Row;
                        switch (barLayout.Dock)
                        {
                            case DockPosition.Left:
                                if (xCommandBar.RowIndex > (m_left_rowcount - 1))
                                {
                                    m_left_rowcount++;
                                    xCommandBar.Location = new Point(xCommandBar.Location.X, 0);
                                }
                                break;
                            case DockPosition.Right:
                                if (xCommandBar.RowIndex > (m_right_rowcount - 1))
                                {
                                    m_right_rowcount++;
                                    xCommandBar.Location = new Point(xCommandBar.Location.X, 0);
                                }
                                break;
                            case DockPosition.Bottom:
                                if (xCommandBar.RowIndex > (m_bottom_rowcount - 1))
                                {
                                    m_bottom_rowcount++;
                                    xCommandBar.Location = new Point(0, xCommandBar.Location.Y);
                                }
                                break;
                            case DockPosition.Top:
                            default:
                                if (xCommandBar.RowIndex > (m_top_rowcount - 1))
                                {
                                    m_top_rowcount++;
                                    xCommandBar.Location = new Point(0, xCommandBar.Location.Y);
                                }
                                break;
                        }
                    }
                    
                    if (!barLayout.Visible)
                    {
                        xCommandBar.Hide();
                    }

                    // Menu bars get implicit accelerators and are always locked in place and not
                    // closable.
                    if (barLayout.BarType == NWCommandType.Menu)
                    {
                        // Define any Accelerators implicitly
                        DefineCommandAccelerators(xCommandBar as IMenu);

                        xCommandBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
                        xCommandBar.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the hosted control for a control command once. Later calls return at once while
        /// InputControl is set.
        /// </summary>
        private NWCommand LoadControlCommand(NWCommand controlCmd)
        {
            if (controlCmd == null || string.IsNullOrEmpty(controlCmd.ControlClass))
            {
                return controlCmd;
            }
            if (controlCmd.InputControl != null)
            {
                return controlCmd;
            }

            // Type.GetType finds only types in mscorlib or the calling assembly unless the name is
            // assembly-qualified. The fallback searches every loaded assembly, and the first match
            // wins.
            Type controlType = Type.GetType(controlCmd.ControlClass);
            if (controlType == null)
            {
                AppDomain domain = AppDomain.CurrentDomain;
                Assembly[] assemblies = domain.GetAssemblies();
                for (int i = 0; controlType == null && i < assemblies.Length; i++)
                {
                    Assembly w = assemblies[i];
                    controlType = w.GetType(controlCmd.ControlClass);
                }
            }
            if (controlType != null)
            {
                Control inputControl = null;
                // IControlCreator types may have a non-public parameterless constructor. Other
                // types need a public one, and they are used only if they derive from Control.
                if (controlType.GetInterface("IControlCreator") != null)
                {
                    Type[] cSig = new Type[0];
                    ConstructorInfo svControlCtor = controlType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                        null, cSig, null);
                    object[] argValues = new object[0];
                    if (svControlCtor != null)
                    {
                        IControlCreator creator = svControlCtor.Invoke(argValues) as IControlCreator;
                        controlCmd.InputControl = creator;
                        // Always let the client handle initialisation first
                        if (controlCmd.InitHandler != null)
                        {
                            controlCmd.InitHandler(controlCmd);
                        }
                        // only initialize the control if it wasnt done so already
                        if (creator.Initialized)
                        {
                            inputControl = creator.Control;
                        }
                        else
                        {
                            inputControl = creator.InitializeControl();
                        }

                        // hard coded style:
                        if (inputControl != null)
                        {
                            inputControl.Padding = new Padding(0);
                            // The minimum size is pinned to the current or preferred size, so the
                            // bar never shrinks the control below it.
                            if (!inputControl.AutoSize)
                            {
                                inputControl.MinimumSize = inputControl.Size;
                            }
                            else
                            {
                                inputControl.MinimumSize = inputControl.PreferredSize;
                            }
                        }

                        IHelp help = creator as IHelp;
                        if (help != null)
                        {
                            help.HelpFile = controlCmd.HelpFile;
                            help.HelpID = controlCmd.HelpID;
                        }
                    }
                }
                else
                {
                    Type[] cSig = new Type[0];
                    ConstructorInfo svControlCtor = controlType.GetConstructor(cSig);
                    object[] argValues = new object[0];
                    if (svControlCtor != null)
                    {
                        inputControl = svControlCtor.Invoke(argValues) as Control;
                        controlCmd.InputControl = inputControl;
                        // Always let the client handle initialisation first
                        if (controlCmd.InitHandler != null)
                        {
                            controlCmd.InitHandler(controlCmd);
                        }
                    }
                }
                if (inputControl != null)
                {
                    // The command's width is the control's width at the moment it is created.
                    controlCmd.ControlWidth = inputControl.Size.Width;
                    controlCmd.Control = inputControl;
                }
            }
            return controlCmd;
        }

        public void InvokeCommand(ICommand cmd)
        {
            OnCmd(cmd);
        }

        /// <summary>
        /// A command without its own click handler is passed to the linker's DoCmd.
        /// </summary>
        private void OnCmd(ICommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.ClickHandler == null)
            {
                Linker.DoCmd(command);
                return;
            }
            command.ClickHandler(command);
        }
        #endregion
        #endregion

        #region Update commands
        /// <summary>
        /// This runs on every idle pass. An override replaces all handler and linker updates.
        /// </summary>
        public void UpdateCommands()
        {
            if (OverrideUpdates != null)
            {
                OverrideUpdates.UpdateCommands(updateCommandList);
                return;
            }
            foreach (ICommand command in updateCommandList)
            {
                if (command.UpdateHandler == null)
                {
                    Linker.DoUpdateCmd(command);
                }
                else
                {
                    command.UpdateHandler(command);
                }
                // if the manager is disabled, we need to disable all the commands
                if (!Enabled)
                {
                    command.Enabled = false;
                }
            }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            // Setting this only enables or disables the bars now. The commands themselves are
            // disabled on the next UpdateCommands pass.
            set
            {
                m_enabled = value;
                // need to loop through the child commandbars as well
                foreach (UICommandBar bar in JanusCommandManager.CommandBars)
                {
                    bar.Enabled = value;
                }
            }
        }
        #endregion

        #region Override external/default command update behaviour
        public IOverrideCommandUpdate OverrideUpdates
        {
            get { return m_override_updates; }
            // Clearing the override re-enables every listed command before updating. Any update
            // handler can then disable them again.
            set
            {
                m_override_updates = value;
                if (value == null)
                {
                    // re-enable all the commands
                    foreach (ICommand command in updateCommandList)
                    {
                        command.Enabled = true;
                    }
                }
                // Force an update on all commands
                UpdateCommands();
            }
        }
        #endregion

        /// <summary>
        /// A popup without its own handler is passed to the linker's DoCmdPopup.
        /// </summary>
        private void OnPopup(ICommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.PopupHandler == null)
            {
                Linker.DoCmdPopup(command);
                return;
            }
            command.PopupHandler(command);
        }

        /// <summary>
        /// A popup without its own close handler is passed to the linker's DoPopupClosed.
        /// </summary>
        private void OnPopupClosed(ICommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.PopupClosedHandler == null)
            {
                Linker.DoPopupClosed(command);
                return;
            }
            command.PopupClosedHandler(command);
        }

        #region Event definitions
        public event NWCommandEventHandler CommandMouseHover;
        public event NWCommandEventHandler CommandMouseLeave;
        // Raised when the user moves a command bar
        public event NWCommandBarEventHandler CommandBarMoved;
        // Sent after the commandmanager has reloaded the command layout
        // This means that all custom commands are valid at this point
        public event EventHandler CommandLayoutLoaded;
        #endregion

        #region Local declarations
        private UICommandManager m_command_manager;
        private Form m_parent_form;
        private ICommandLinker m_command_link;
        private DateTime m_baseline_date;
        private bool m_initialising;
        /// <summary>
        /// Holds every command wired by SetEventHandlers or CopyCommandProperties. Nothing removes
        /// entries, so commands remain listed after their bars are cleared.
        /// </summary>
        private List<ICommand> updateCommandList = new List<ICommand>();
        private ICommandLayout m_base_layout;
        private int m_top_rowcount;
        private int m_bottom_rowcount;
        private int m_left_rowcount;
        private int m_right_rowcount;
        private bool m_enabled = true;
        /// <summary>
        /// Ids of bars removed as empty during initial loading. Later loads remove those bars again
        /// instead of hiding them.
        /// </summary>
        private List<string> m_hidden_bars = new List<string>();
        private IOverrideCommandUpdate m_override_updates;
        #endregion
    }
}
