/*
 * Builds and drives the application's menus and toolbars on a UICommandManager that is created on
 * first use for the owning form, with one docking rebar per edge. InitBaseLayout loads the base
 * IToolbarLayout in a fixed order: logical commands from CommandManager.Commands become
 * ToolbarCommand objects, then popup menus are filled with them, then command bars are built and
 * docked. LoadToolbarLayout and ResetLayout later clear the bars and rebuild them from a custom or
 * the base layout, and SaveCustomLayout writes the current state out as XML. Clicks, popup
 * openings and idle-time updates of wired commands pass through OnCmd, OnPopup and UpdateCommands,
 * which use the logical command of the same id when the command carries no handler of its own. The
 * update list, the per-rebar row counters and the list of hidden bar ids are the state shared
 * across these passes.
 */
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
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    using LcUError = PelvoTor.clr.LcUError;
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;

    /// <summary>
    /// Implements IToolbarManager over the toolkit command manager. InitBaseLayout subscribes to
    /// Application.Idle and to the static SystemEvents.UserPreferenceChanged event, which keeps
    /// this object reachable until Dispose removes both handlers.
    /// </summary>
    public sealed class ToolbarManager : IToolbarManager, IDisposable
    {
        /// <summary>
        /// Linker is taken from the form only when the form itself implements ICommandLinker;
        /// otherwise it is null until assigned, and OnCmd and UpdateFromLogicalCommand then skip
        /// the linker for logical commands that are not toggles. No toolkit object is created here;
        /// the command manager is built on the first read of JanusCommandManager.
        /// </summary>
        public ToolbarManager(Form commandContainer)
        {
            m_parent_form = commandContainer;
            Linker = commandContainer as ICommandLinker;
        }

        /// <summary>
        /// Used only for logical commands that are not IToggleCommand: DoCmd runs them when clicked
        /// and DoUpdateCmd refreshes them on each idle update. A null value makes both paths do
        /// nothing for such commands.
        /// </summary>
        public ICommandLinker Linker
        {
            get { return m_command_link; }
            set { m_command_link = value; }
        }

        #region IDisposable implementation
        /// <summary>
        /// Removes the two handlers InitBaseLayout adds. Removing a handler that was never added
        /// has no effect on .NET events, so calling this before InitBaseLayout ran does not throw.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed event subscriptions are released, and only when called with disposing true.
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
        /// Builds the command manager on first access and returns the same instance afterwards.
        /// With no parent form it returns null and every member that reads it would then fail. The
        /// manager and all four rebars are set up between BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout, so they are configured as a batch before any layout happens.
        /// </summary>
        private UICommandManager JanusCommandManager
        {
            get
            {

                if (m_command_manager == null && m_parent_form != null)
                {
                    m_command_manager = new UICommandManager(m_parent_form.Container);
                    ((System.ComponentModel.ISupportInitialize)(this.m_command_manager)).BeginInit();
                    //	
                    //	_commandManager
                    //
                    this.m_command_manager.ContainerControl = m_parent_form;
                    this.m_command_manager.Id = Guid.NewGuid();
                    this.m_command_manager.UseThemes = true;
                    this.m_command_manager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
                    // ImageOnly is the default style for every command; AddCommandList overrides
                    // it per item when a layout reference carries a custom style.
                    this.m_command_manager.CommandsStyle = CommandStyle.ImageOnly;
                    // These toolkit events are turned into this class's CommandMouseHover and
                    // CommandMouseLeave events, with the ToolbarCommand as argument.
                    this.m_command_manager.CommandMouseHover += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnCommandMouseHover);
                    this.m_command_manager.CommandMouseLeave += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnCommandMouseLeave);
                    // Lets OnShowingCustomizeDialog hand the toolkit the application's own
                    // customize, keyboard and toolbar-name dialogs.
                    this.m_command_manager.ShowingCustomizeDialog += new Janus.Windows.UI.CommandBars.CancelDialogEventHandler(this.OnShowingCustomizeDialog);
                    //
                    // LeftRebar
                    //
                    Janus.Windows.UI.CommandBars.UIRebar left_rebar = new UIRebar();
                    // One rebar per form edge; AddToolbar and LoadCommandBar later put each docked
                    // bar into the rebar for its side, and ResetLayout suspends all four while it
                    // rebuilds.
                    Janus.Windows.UI.CommandBars.UIRebar right_rebar = new UIRebar();
                    Janus.Windows.UI.CommandBars.UIRebar top_rebar = new UIRebar();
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
                    // Each rebar becomes a child control of the form so it docks along that edge
                    // of the form.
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

                    // SetCustomText reads JanusCommandManager again; the field is already set at
                    // this point, so that read returns it without building a second manager.
                    SetCustomText();
                }

                return m_command_manager;
            }
        }
        #endregion

        /// <summary>
        /// Substitutes application dialogs by setting e.Dialog for four dialog types; for any other
        /// type e.Dialog is left as it came in.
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
                    // One dialog class serves both creating and renaming a toolbar, told apart by
                    // the mode passed to its constructor.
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
            // Every resource key is JanusCommands_ followed by the enum member's name, so
            // CommandsBuiltInText.Close reads JanusCommands_Close; adding a new built-in text
            // needs a matching resource under that pattern.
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
        /// Copies four of the toolkit's default colours for the current visual style (background,
        /// bottom gradient, caption background and caption text) into NWDockWindow's static toolbar
        /// colour properties. It runs from InitBaseLayout and again on every user-preference
        /// change, so those properties follow theme changes.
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

        /// <summary>
        /// Turns the toolkit's hover event into this class's CommandMouseHover event.
        /// </summary>
        private void OnCommandMouseHover(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            // Commands that are not ToolbarCommand instances never raise the hover or leave events.
            ToolbarCommand cmd = e.Command as ToolbarCommand;
            if (cmd != null && CommandMouseHover != null)
            {
                CommandMouseHover(cmd);
            }
        }
        
        /// <summary>
        /// Same filter as OnCommandMouseHover: only ToolbarCommand instances reach
        /// CommandMouseLeave subscribers, and nothing is raised when there are none.
        /// </summary>
        private void OnCommandMouseLeave(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            ToolbarCommand cmd = e.Command as ToolbarCommand;
            if (cmd != null && CommandMouseLeave != null)
            {
                CommandMouseLeave(cmd);
            }
        }
        #region Commands
        #region Event handlers for CommandContainer objects

        /// <summary>
        /// Attached to every bar that LoadCommandBar creates. Both the new and the previous dock
        /// styles are converted with GetDockPos, and CommandBarMoved is raised with the bar as
        /// sender; a sender that is not an ICommandContainer is not reported.
        /// </summary>
        private void OnCommandBarMoved(object sender, DockStyleEventArgs e)
        {
            DockPosition currentPos = GetDockPos(e.DockStyle);
            DockPosition previousPos = GetDockPos(e.PreviousDockStyle);
            ICommandContainer contain = sender as ICommandContainer;
            if (contain != null && CommandBarMoved != null)
            {
                CommandBarMoved(contain, new NWCommandBarEventArgs(NWCommandBarEventType.DockPosition,
                    currentPos, previousPos));
            }
        }

        /// <summary>
        /// Floating and any style not listed map to Floating, so the conversion never throws; for
        /// example DockedLeft gives Left and an unknown value gives Floating.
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
        /// Inverse of GetDockPos for the five positions; unknown values map to Floating. Top
        /// converts to DockedTop and back to Top, so docked positions survive a round trip.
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

        /// <summary>
        /// The getter treats Default as allowed, so only an explicit False yields false. The setter
        /// couples three toolkit flags: allowing customization sets AllowCustomize True while
        /// hiding the customize button and quick-customize menu, and disallowing does the reverse,
        /// so those two flags always end up opposite to AllowCustomize.
        /// </summary>
        public bool AllowCustomizeCommands
        {
            get 
            {
                if (JanusCommandManager.AllowCustomize == InheritableBoolean.True ||
                    JanusCommandManager.AllowCustomize == InheritableBoolean.Default)
                {
                    return true;
                }
                return false;
            }
            set
            {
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

        /// <summary>
        /// Passes straight through to the toolkit; LoadCommandBar additionally locks each menu bar
        /// on its own.
        /// </summary>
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

        /// <summary>
        /// Counts every entry of the toolkit command collection whatever its type, so
        /// GetToolbarCommand(index) can return null for an index below this count.
        /// </summary>
        public int CommandCount
        {
            get { return JanusCommandManager.Commands.Count; }
        }

        public IToolbarCommand GetToolbarCommand(int index)
        {
            // Out-of-range indexes return null instead of throwing. The result is also null when
            // the entry at that index is not an ToolbarCommand.
            if (index >= 0 && index < JanusCommandManager.Commands.Count)
            {
                return JanusCommandManager.Commands[index] as ToolbarCommand;
            }
            return null;
        }

        public IToolbarCommand GetToolbarCommand(string uniqueName)
        {
            // Returns null both for unknown names and for commands that are not ToolbarCommand.
            if (JanusCommandManager.Commands.Contains(uniqueName))
            {
                return JanusCommandManager.Commands[uniqueName] as ToolbarCommand;
            }
            return null;
        }

        /// <summary>
        /// An unknown id, or an entry that is not a ToolbarCommand, is ignored without error.
        /// </summary>
        public void ShowCommand(string commandId, bool show)
        {
            IToolbarCommand xCommand = GetToolbarCommand(commandId);
            if (xCommand != null)
            {
                xCommand.Visible = show;
            }
        }

        /// <summary>
        /// Builds a new snapshot list on each read, so later changes to the toolkit collection are
        /// not reflected in it. A bar that does not implement ICommandContainer appears as a null
        /// entry rather than being skipped, keeping the count equal to the toolkit's.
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

        /// <summary>
        /// Filters by the toolkit bar type, not by interface; a bar of type Menu that is not IMenu
        /// would appear as a null entry.
        /// </summary>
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

        /// <summary>
        /// Same snapshot approach filtered to bars of type Toolbar; ShowToolbars iterates this
        /// list, so menu bars are never hidden by it.
        /// </summary>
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
        /// Looks the name up first among command bars and then among commands, checking by
        /// reflection that the runtime type implements an interface named IMenu before casting. A
        /// MenuBar and a ToolbarPopupMenu can both be found this way; null when neither collection
        /// holds a matching entry.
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
        
        /// <summary>
        /// Searches only the command bars, unlike GetMenu, so a command is never returned as a
        /// toolbar.
        /// </summary>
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
        /// otherwise as a plain ToolbarCommand, and it is then registered. For a known id, the existing
        /// instance is returned unchanged.
        /// </summary>
        public ToolbarCommand CreateCommand(string uniqueName)
        {
            ToolbarCommand cmd = null;
            if (!JanusCommandManager.Commands.Contains(uniqueName))
            {
                cmd = new ToolbarCommand(uniqueName);
                InitializeCommand(cmd, null);
            }
            else
            {
                cmd = JanusCommandManager.Commands[uniqueName] as ToolbarCommand;
            }
            // The accelerator is reapplied on every call, also for an existing command, from the
            // resource keyed by id plus "_acc"; only its first character is used, so a resource
            // "Fx" under "FileOpen_acc" gives 'F'. An empty or missing resource leaves the
            // accelerator as it was.
            string ac = NWString.TryGetResString(cmd.Id + "_acc");
            if (!String.IsNullOrEmpty(ac))
            {
                cmd.Accelerator = ac.ToCharArray()[0];
            }
            return cmd;
        }

        /// <summary>
        /// Only ToolbarCommand instances are registered. Any other ICommand is silently ignored and
        /// never gets event wiring.
        /// </summary>
        public void InitializeCommand(ToolbarCommand command, IBaseCommand logicalCommand)
        {
            ToolbarCommand cmd = command;
            // A null command returns before anything is registered or wired.
            if (cmd == null)
            {
                return;
            }
            // Adding the command first makes it findable by id. Nothing here checks for an
            // existing entry of the same id, so callers such as CreateCommand test Contains before
            // calling.
            JanusCommandManager.Commands.Add(cmd);
            cmd.ToolbarManager = this;
            // These subscriptions send clicks, popup openings and popup closings to OnCmd, OnPopup
            // and OnPopupClosed, which use the logical command when the command has no handler of
            // its own.
            cmd.Activated += new NWCommandEventHandler(this.OnCmd);
            cmd.BeforePopup += new NWCommandEventHandler(this.OnPopup);
            cmd.PopupClosed += new NWCommandEventHandler(this.OnPopupClosed);
            // Text and status-bar text come from resources keyed by the id and by the id plus
            // "_info"; SetCommandProperties later fills Text only when this left it empty.
            cmd.Text = NWString.TryGetResString(cmd.Id);
            cmd.StatusBarInfo = NWString.TryGetResString(cmd.Id + "_info");
            if (logicalCommand != null)
            {
                SetCommandProperties(cmd, logicalCommand);
            }
        }

        /// <summary>
        /// The given text overwrites whatever text the command had, including resource text and the
        /// text of an existing command.
        /// </summary>
        public ToolbarCommand CreateCommand(string text, string uniqueName)
        {
            ToolbarCommand cmd = CreateCommand(uniqueName);
            cmd.Text = text;
            return cmd;
        }

        /// <summary>
        /// Returns the existing command under this id when there is one. If that command is not an
        /// ToolbarPopupMenu, the result is null.
        /// </summary>
        private ToolbarPopupMenu CreatePopupMenu(string popupId)
        {
            ToolbarPopupMenu cmd = null;
            if (!JanusCommandManager.Commands.Contains(popupId))
            {
                // A new menu is registered through InitializePopup, which also applies its
                // resource text and accelerator.
                cmd = new ToolbarPopupMenu(popupId);
                InitializePopup(cmd);
            }
            else
            {
                cmd = JanusCommandManager.Commands[popupId] as ToolbarPopupMenu;
            }
            return cmd;
        }

        /// <summary>
        /// Registers a popup in the command collection and wires it the same way InitializeCommand
        /// wires a command. It applies the id plus "_acc" accelerator itself, because
        /// CreatePopupMenu does not go through CreateCommand. Being internal, it can also be used
        /// by other classes of the assembly for popups they construct.
        /// </summary>
        internal void InitializePopup(ToolbarPopupMenu popup)
        {
            JanusCommandManager.Commands.Add(popup);
            popup.ToolbarManager = this;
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
        /// Non-Toolbar arguments are ignored.
        /// </summary>
        private void AddToolbar(IToolbar toolbar, DockPosition dockPos, int row)
        {
            Toolbar tb = toolbar as Toolbar;
            if (tb == null)
            {
                return;
            }
            tb.SuspendLayout();
            JanusCommandManager.CommandBars.Add(tb);
            tb.CommandManager = JanusCommandManager;
            tb.Dock = dockPos;
            // Rows start at 1 here; zero or negative rows become 1, so row -2 gives RowIndex 1.
            // LoadCommandBar instead copies the layout row unchanged.
            if (row <= 0)
            {
                tb.RowIndex = 1;
            }
            else
            {
                tb.RowIndex = row;
            }
            // Floating bars are added to the form's controls rather than a rebar; a DockPosition
            // value outside the five cases adds the bar to no container.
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

                case DockPosition.Floating:
                    m_parent_form.Controls.Add(tb);
                    break;
            }
            tb.ResumeLayout();
        }

        /// <summary>
        /// The title is passed to the Toolbar constructor, the same argument LoadCommandBar passes
        /// as a bar's id.
        /// </summary>
        private IToolbar AddToolbar(string title, DockPosition dockPos, int row)
        {
            Toolbar tb = new Toolbar(title);
            AddToolbar(tb, dockPos, row);
            return tb;
        }

        /// <summary>
        /// Empties each bar's contents before removing all bars from the toolkit, then zeroes the
        /// per-rebar row counters so LoadCommandBar counts rows afresh. Registered commands,
        /// updateCommandList and m_hidden_bars are left as they are.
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
        /// <summary>
        /// Must be set before InitBaseLayout for anything to load. ResetLayout and SaveCustomLayout
        /// read it, and AddToolbarLayout calls a method on it directly, so that call needs a
        /// non-null value.
        /// </summary>
        public IToolbarLayout BaseToolbarLayout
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
        /// Does nothing when no base layout is set. The order matters: commands must exist before
        /// popups reference them, and popups before command bars add them as items. m_initialising
        /// is true only during this load, which makes LoadCommandBar remove empty bars entirely and
        /// record their ids in m_hidden_bars.
        /// </summary>
        public void InitBaseLayout()
        {
            if (BaseToolbarLayout != null)
            {
                m_initialising = true;
                LoadCommands(BaseToolbarLayout);
                LoadPopups(BaseToolbarLayout);
                LoadCommandBars(BaseToolbarLayout);
                // LoadToolbarLayout compares a saved layout's date with this time: a layout dated
                // at or before it is first updated from the base layout.
                m_baseline_date = DateTime.Now;
                // Idle-time command updates start only here, so before InitBaseLayout runs,
                // command state is not refreshed automatically.
                Application.Idle += new EventHandler(OnIdle);
                UpdateFakeToolbars();
                SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
                m_initialising = false;
                if (ToolbarLayoutLoaded != null)
                {
                    ToolbarLayoutLoaded(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Runs whenever the Windows Forms message queue becomes idle, so the whole update pass in
        /// UpdateCommands runs that often.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            UpdateCommands();
        }

        /// <summary>
        /// Any preference category triggers the recolour, since the event's category is not
        /// inspected.
        /// </summary>
        private void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            UpdateFakeToolbars();
        }
        #endregion

        #region Customizing command layout
        /// <summary>
        /// BeginCommandCustomize subscribers run before the dialog opens; the toolkit then raises
        /// ShowingCustomizeDialog, where OnShowingCustomizeDialog supplies the application's
        /// dialogs.
        /// </summary>
        public void CustomizeCommands()
        {
            if (BeginCommandCustomize != null)
            {
                BeginCommandCustomize(this, new EventArgs());
            }
            JanusCommandManager.ShowCustomizeDialog();
        }

        /// <summary>
        /// Restores shortcuts from the logical commands and, if a base layout exists, rebuilds
        /// every bar from it. LoadCommands is not rerun, so command objects and their update
        /// registration stay as they are. m_initialising is false here, so a bar that comes out
        /// empty is removed if its id was recorded during InitBaseLayout and otherwise kept but
        /// hidden.
        /// </summary>
        public void ResetLayout()
        {
            // don't update the layout until we are finished
            JanusCommandManager.TopRebar.SuspendLayout();
            JanusCommandManager.LeftRebar.SuspendLayout();
            JanusCommandManager.RightRebar.SuspendLayout();
            JanusCommandManager.BottomRebar.SuspendLayout();

            ResetCommandProperties();

            if (m_base_layout != null)
            {
                ClearCommandBars();
                UpdateCommandOptions(m_base_layout);
                LoadPopups(m_base_layout);
                LoadCommandBars(m_base_layout);
            }

            JanusCommandManager.TopRebar.ResumeLayout();
            JanusCommandManager.LeftRebar.ResumeLayout();
            JanusCommandManager.RightRebar.ResumeLayout();
            JanusCommandManager.BottomRebar.ResumeLayout();

            if (ToolbarLayoutLoaded != null)
            {
                ToolbarLayoutLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// The bars are not rebuilt here; they reflect the base layout's new content only after a
        /// later ResetLayout or LoadToolbarLayout.
        /// </summary>
        public void AddToolbarLayout(IToolbarLayout addCommands)
        {
            m_base_layout.Add(ref addCommands);
        }
        #endregion

        /// <summary>
        /// Applies a saved custom layout. When its date is not after the baseline from
        /// InitBaseLayout and a base layout exists, the custom layout is first updated from the
        /// base layout and layoutUpdated reports true; a layout saved an hour before InitBaseLayout
        /// ran is such a case. Then shortcuts are reset, all bars cleared, and options, popups and
        /// bars rebuilt from the custom layout.
        /// </summary>
        public void LoadToolbarLayout(IToolbarLayout commandLayout, DateTime layoutDate, out bool layoutUpdated)
        {
            layoutUpdated = false;
            if ((layoutDate <= m_baseline_date) && (m_base_layout != null))
            {
                IToolbarLayout layout = m_base_layout;
                commandLayout.UpdateCustomLayout(ref layout);
                layoutUpdated = true;
            }
            // reset the command shortcuts and add in any new keyboard shortcuts
            UpdateCommandProperties(commandLayout);
            // Commands are not reloaded; only bars and popups are rebuilt, so commands the custom
            // layout leaves out stay registered without a place on any bar.
            ClearCommandBars();

            UpdateCommandOptions(commandLayout);
            LoadPopups(commandLayout);
            LoadCommandBars(commandLayout);

            if (ToolbarLayoutLoaded != null)
            {
                ToolbarLayoutLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Writes the current command bars, together with the base layout, into an in-memory stream
        /// and parses that back as a LegacyToolbarDocument. Returns null when the writer reports
        /// nothing was written, or when any exception is thrown; the exception is logged and not
        /// rethrown.
        /// </summary>
        public XmlDocument SaveCustomLayout()
        {
            LegacyToolbarDocument doc = null;
            MemoryStream opStream = new MemoryStream();
            LegacyToolbarDocWriter writer = null;
            try
            {
                // Create new document
                writer = new LegacyToolbarDocWriter(opStream, JanusCommandManager);
                bool written = writer.WriteCustomDocument(BaseToolbarLayout);
                if (written)
                {
                    writer.Flush();
                    // Rewinds so the document reads what was just written from its start.
                    opStream.Position = 0;
                    doc = new LegacyToolbarDocument(opStream);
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
                // Writer and stream are closed on every path; on success the document has already
                // read the stream by then.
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
        /// For each logical BaseCommand that passes the category permission check and has a toolbar
        /// command of the same id, sets that command's shortcut back to the logical command's own.
        /// A command that is not an IToggleCommand, or has no shortcut, is set to Shortcut.None,
        /// replacing any other shortcut assigned to it.
        /// </summary>
        private void ResetCommandProperties()
        {
            foreach (IBaseCommand installed in CommandManager.Commands)
            {
                BaseCommand logical = installed as BaseCommand;
                // The permission key is "commands." followed by the raw category, so category
                // "View" checks "commands.View"; LoadCommands uses the same key, so commands that
                // fail it are never created and are skipped below as well.
                if (logical != null && LcOpSecurity.Check("commands." + logical.Category))
                {
                    string id = installed.CommandId;
                    IToolbarCommand command = GetToolbarCommand(id);
                    if (command == null)
                    {
                        continue;
                    }
                    Shortcut key = Shortcut.None;
                    IToggleCommand toggle = installed as IToggleCommand;
                    if (toggle != null && toggle.Shortcut != null)
                    {
                        key = toggle.Shortcut.ToWinFormsShortcut();
                    }
                    if (command.Shortcut != key)
                    {
                        command.Shortcut = key;
                    }
                }
            }
        }

        private void UpdateCommandProperties(IToolbarLayout customLayout)
        {
            // Shortcuts are the logical commands' own, so a custom layout keeps them as well.
            ResetCommandProperties();
        }

        /// <summary>
        /// Maps the layout's options onto the toolkit: LargeIcons chooses the view, and
        /// FullMenuDelay true gives ShowFullMenuDelay 5000 while false passes -1. The menu
        /// animation value goes through ToolkitBridge.GetDropDownAnimation.
        /// </summary>
        private void UpdateCommandOptions(IToolbarLayout commandLayout)
        {
            JanusCommandManager.View = commandLayout.Options.LargeIcons ? Janus.Windows.UI.CommandBars.View.LargeIcons : Janus.Windows.UI.CommandBars.View.Standard;
            JanusCommandManager.AlwaysShowFullMenus = commandLayout.Options.FullMenus;
            JanusCommandManager.ShowFullMenuDelay = commandLayout.Options.FullMenuDelay ? 5000 : -1;
            JanusCommandManager.ShowToolTips = commandLayout.Options.ShowTooltips;
            JanusCommandManager.ShowShortcutInToolTips = commandLayout.Options.ShortcutsInTooltips;
            JanusCommandManager.MenuAnimation = ToolkitBridge.GetDropDownAnimation(commandLayout.Options.MenuAnimation);
        }

        /// <summary>
        /// Creates one ToolbarCommand for each logical BaseCommand that passes the category
        /// permission check, skipping other entries and PopupMenu logical commands, which
        /// LoadPopups turns into popup menus. Each category is registered once with the toolkit
        /// under its localised name, with the raw category kept in the Tag.
        /// </summary>
        private void LoadCommands(IToolbarLayout commandLayout)
        {
            foreach (IBaseCommand installed in CommandManager.Commands)
            {
                BaseCommand logical = installed as BaseCommand;
                if (logical == null || installed is PopupMenu)
                {
                    continue;
                }
                if (LcOpSecurity.Check("commands." + logical.Category))
                {
                    // A category with no resource string keeps its raw name, so "Tools" with no
                    // resource is registered as "Tools".
                    string categoryName = NWString.TryGetResString(logical.Category);
                    if (String.IsNullOrEmpty(categoryName))
                    {
                        categoryName = logical.Category;
                    }
                    if (!CommandCategoryExists(categoryName))
                    {
                        UICommandCategory commandCategory = new UICommandCategory(categoryName);
                        commandCategory.Tag = logical.Category;
                        JanusCommandManager.Categories.Add(commandCategory);
                    }
                    string id = installed.CommandId;

                    // CreateCommand returns any existing command with this id, so a repeated load
                    // reuses it, while SetEventHandlers adds it to updateCommandList again.
                    ToolbarCommand newCommand = CreateCommand(id);
                    SetEventHandlers(newCommand);

                    newCommand.Category = categoryName;
                    SetCommandProperties(newCommand, installed);
                }
            }
        }

        /// <summary>
        /// Text is filled only if still empty: from the logical command's text, else from its id,
        /// so a command with an id never shows blank text. Only toggle commands contribute
        /// accelerator, icon, shortcut and toggle state; help file and help id are copied for every
        /// logical command.
        /// </summary>
        private void SetCommandProperties(ToolbarCommand newCommand, IBaseCommand cmdLayout)
        {
            if (String.IsNullOrEmpty(newCommand.Text))
            {
                if (!String.IsNullOrEmpty(cmdLayout.Text))
                {
                    newCommand.Text = cmdLayout.Text;
                }
                else
                {
                    newCommand.Text = cmdLayout.CommandId;
                }
            }
            ToggleCommand toggle = cmdLayout as ToggleCommand;
            if (toggle != null)
            {
                SetAccelerator(newCommand, toggle.Accelerator);
                // The icon is searched first as an existing file path, then in the image subfolder
                // through FindDataFile; when neither finds it the name is logged and the command
                // keeps the icon it had.
                string icon = toggle.Icon == null ? null : toggle.Icon.OriginalString;
                if (!String.IsNullOrEmpty(icon))
                {
                    string path = String.Empty;
                    // only apply the icon if we can find it
                    if (File.Exists(icon))
                    {
                        newCommand.Icon = icon;
                    }
                    else if (LcUResource.FindDataFile(DisplaySettings.ImageSubDir,
                        icon, out path, 60u))
                    {
                        newCommand.Icon = path;
                    }
                    else
                    {
                        // Write the name of the missing icon to a log file in the current user's profile
                        DisplaySettings.LogMissingImage(icon);
                    }
                }
                // A null shortcut leaves the command's current shortcut as it is, whereas
                // ResetCommandProperties would set it to None.
                if (toggle.Shortcut != null)
                {
                    newCommand.Shortcut = toggle.Shortcut.ToWinFormsShortcut();
                }
                newCommand.Toggle = toggle.Toggles;
            }
            newCommand.HelpFile = cmdLayout.HelpFile;
            newCommand.HelpID = cmdLayout.HelpID;
        }

        /// <summary>
        /// Builds a companion command whose id is the command's id plus "_Extension", holding the
        /// given extension commands as children and taking handlers and properties from the base
        /// command. AddCommandList later places this companion on toolbars instead of the base id,
        /// and ExtendMenuItem lists its children in menus. An empty sequence creates nothing.
        /// </summary>
        private void CreateDropDownButtonCommand(ToolbarCommand command, IEnumerable<string> extensionCommands)
        {
            List<string> extensions = new List<string>(extensionCommands);
            if (extensions.Count > 0)
            {
                ToolbarCommand extCommand = CreateCommand(command.Id + "_Extension");
                // sourceCommand must be of type ToolbarCommand to use this!
                // so assume whatever is passed in to this function is correct
                extCommand.CustomizeContent = false;
                CopyCommandProperties(extCommand, command);

                // have to customise all the command children too
                foreach (string extCmd in extensions)
                {
                    ToolbarCommand subCommand = CreateCommand(extCmd);
                    SetEventHandlers(subCommand);
                    extCommand.Commands.Add(subCommand);
                }
            }
        }

        /// <summary>
        /// Copies the handlers, then puts toCmd on the update list so the copied UpdateHandler runs
        /// for it on idle. Text and status-bar text are copied only when empty, so resource text of
        /// the companion wins; accelerator, icon, toggle and help values are always overwritten.
        /// </summary>
        private void CopyCommandProperties(ToolbarCommand toCmd, ToolbarCommand fromCmd)
        {
            toCmd.ClickHandler = fromCmd.ClickHandler;
            toCmd.InitHandler = fromCmd.InitHandler;
            toCmd.PopupHandler = fromCmd.PopupHandler;
            toCmd.PopupClosedHandler = fromCmd.PopupClosedHandler;
            toCmd.UpdateHandler = fromCmd.UpdateHandler;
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
        /// Applies the default accelerator when the command has none and the culture is English,
        /// and for Chinese or Japanese cultures even when one is already set. Under a German
        /// culture, for example, the default is never applied here.
        /// </summary>
        private void SetAccelerator(IToolbarCommand command, char defaultAccel)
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
        /// Only adds to updateCommandList; the event subscriptions are made in InitializeCommand
        /// and InitializePopup, and this list is what makes UpdateCommands refresh the command on
        /// idle.
        /// </summary>
        private void SetEventHandlers(IToolbarCommand command)
        {
            // A command wired more than once appears in the update list more than once, and its
            // update runs once per entry on every idle pass.
            updateCommandList.Add(command);
        }

        private void LoadPopups(IToolbarLayout layout)
        {
            // First go through all the commands and create menus,
            // to resolve dependencies
            foreach (IPopupMenuLayout popup in layout.PopupList)
            {
                AddPopup(popup, layout);
            }
            // Now go about ascertaining the Accelerators for the
            // popupmenus, if they didn't get one
            foreach (IPopupMenuLayout popup in layout.PopupList)
            {
                // Accelerators are derived only after every popup has been filled, so each menu
                // works on its final set of items.
                ToolbarPopupMenu popupMenu = JanusCommandManager.Commands[popup.Id] as ToolbarPopupMenu;
                if (popupMenu != null)
                {
                    DefineCommandAccelerators(popupMenu);
                }
            }
        }

        /// <summary>
        /// Reuses a popup already registered under the id, else creates and registers one; either
        /// way its items are cleared and rebuilt from the layout, so loading a layout twice does
        /// not duplicate entries. Resource text is used only when the popup has no text yet.
        /// </summary>
        private ToolbarPopupMenu AddPopup(IPopupMenuLayout popupLayout, IToolbarLayout cmdLayout)
        {
            ToolbarPopupMenu popupMenu = GetMenu(popupLayout.Id) as ToolbarPopupMenu;
            if (popupMenu == null)
            {
                popupMenu = CreatePopupMenu(popupLayout.Id);
                SetEventHandlers(popupMenu);
            }
            popupMenu.Clear();

            // Text might come from an external definition
            if (String.IsNullOrEmpty(popupMenu.Text))
            {
                popupMenu.Text = NWString.GetResString(popupLayout.Id);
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
            // See SetAccelerator for when the layout's accelerator replaces the one set from
            // resources.
            SetAccelerator(popupMenu, popupLayout.Accelerator);

            AddCommandList(popupMenu, popupLayout.Commands, cmdLayout);
            return popupMenu;
        }

        /// <summary>
        /// Adds each layout reference to the parent in order. commandCount is the one-based
        /// position of the current reference in the layout list, used after extended menu items to
        /// decide on an extra separator. A separator is added only once the parent holds something,
        /// so the list [separator, A] yields just A.
        /// </summary>
        private void AddCommandList(ICommandContainer parent, IEnumerable<ICommandRefDefinition> commandList, 
            IToolbarLayout cmdLayout)
        {
            int commandCount = 0;
            foreach (ICommandRefDefinition command in commandList)
            {
                commandCount++;
                ICommandRefDefinition customizedCommand = null;
                
                // RefType is used here to handle separators and placeholders and again below for
                // the same reference; nothing between the two calls changes the collections it
                // reads, so both give the same answer.
                switch (RefType(command, cmdLayout))
                {
                    case NWCommandType.Separator:
                        if (parent.Count > 0)
                        {
                            parent.AddSeparator();
                        }
                        break;
                        
                    case NWCommandType.Placeholder:
                        parent.AddPlaceholder();
                        break;
                        
                        
                    case NWCommandType.BaseCommand:
                    case NWCommandType.PopupMenu:
                        customizedCommand = command;
                        break;
                }
                if (customizedCommand != null)
                {
                    IToolbarCommandRef customizedRef = customizedCommand as IToolbarCommandRef;
                    // A reference that is not an IToolbarCommandRef carries no custom text or
                    // style, so its item keeps the command's own text and the default style.
                    string customText = customizedRef == null ? string.Empty : customizedRef.CustomText;
                    NWCommandStyle customStyle = customizedRef == null ? NWCommandStyle.Default : customizedRef.CustomStyle;
                    switch (RefType(customizedCommand, cmdLayout))
                    {
                        case NWCommandType.PopupMenu:
                            // A popup referenced from a bar need not be in the layout's popup
                            // list; it is then created and registered here, with no items, on its
                            // first reference.
                            ToolbarPopupMenu pmenu = GetMenu(customizedCommand.Id) as ToolbarPopupMenu;
                            if (pmenu == null)
                            {
                                pmenu = this.CreatePopupMenu(customizedCommand.Id);
                                SetEventHandlers(pmenu);
                            }
                            ToolbarCommand refCommand = null;
                            IMenu parentMenu = parent as IMenu;
                            // Inside a menu AddPopupMenu returns the new item; other containers
                            // get the popup added and then looked up again by its id.
                            if (parentMenu != null)
                            {
                                refCommand = parentMenu.AddPopupMenu(pmenu) as ToolbarCommand;
                            }
                            else
                            {
                                parent.AddItem(pmenu);
                                refCommand = parent.GetCommand(pmenu.Id) as ToolbarCommand;
                            }
                            // Custom text without an ampersand clears the item's accelerator, so
                            // DefineCommandAccelerators can later pick one from the new text; text
                            // with '&' keeps its own mnemonic. Custom text "Views", for example,
                            // leaves the item with '\0' until the menu's accelerators are derived.
                            if (!String.IsNullOrEmpty(customText))
                            {
                                if (!customText.Contains("&"))
                                {
                                    refCommand.Accelerator = (char)0;
                                }
                                refCommand.Text = customText;
                            }
                            if (customStyle != NWCommandStyle.Default)
                            {
                                // The three custom styles map onto toolkit styles; TextOnly
                                // becomes TextOnlyInMenus.
                                switch (customStyle)
                                {
                                    case NWCommandStyle.ImageOnly:
                                        refCommand.CommandStyle = CommandStyle.ImageOnly;
                                        break;
                                    case NWCommandStyle.TextOnly:
                                        refCommand.CommandStyle = CommandStyle.TextOnlyInMenus;
                                        break;
                                    case NWCommandStyle.TextImage:
                                        refCommand.CommandStyle = CommandStyle.ImageAndText;
                                        break;
                                }
                            }
                            break;

                        case NWCommandType.BaseCommand:
                            // The id to place is chosen in steps: the base id, replaced on
                            // toolbars by the id plus "_Extension" when that companion exists,
                            // then replaced by a control command's id when the reference names a
                            // control class, so the control choice wins over both.
                            string customID = customizedCommand.Id;
                            IToolbar tb = parent as IToolbar;
                            if (tb != null && GetToolbarCommand(customizedCommand.Id + "_Extension") != null)
                            {
                                customID = customizedCommand.Id + "_Extension";
                            }

                            if (customizedRef != null && !String.IsNullOrEmpty(customizedRef.ControlClass))
                            {
                                // LoadControlCommand finds or creates a separate command whose id
                                // joins the command id, ToolbarCommand.AppendedControl and the
                                // control class name.
                                customID = LoadControlCommand(customizedCommand.Id, customizedRef).Id;
                            }
                            if (String.IsNullOrEmpty(customText))
                            {
                                parent.AddItem(customID);
                            }
                            else
                            {
                                parent.AddItem(customID, customText);
                                // Same ampersand rule as for popup items above.
                                if (!customText.Contains("&"))
                                {
                                    parent.GetCommand(customID).Accelerator = (char)0;
                                }
                            }
                            // The custom style is set on the item the container returns for the
                            // chosen id.
                            ToolbarCommand cmd = parent.GetCommand(customID) as ToolbarCommand;
                            if (customStyle != NWCommandStyle.Default)
                            {
                                switch (customStyle)
                                {
                                    case NWCommandStyle.ImageOnly:
                                        cmd.CommandStyle = CommandStyle.ImageOnly;
                                        break;
                                    case NWCommandStyle.TextOnly:
                                        cmd.CommandStyle = CommandStyle.TextOnlyInMenus;
                                        break;
                                    case NWCommandStyle.TextImage:
                                        cmd.CommandStyle = CommandStyle.ImageAndText;
                                        break;
                                }
                            }

                            // In menus the companion's children are listed right after the item,
                            // behind a separator, instead of as a drop-down.
                            IMenu menu = parent as IMenu;
                            if (menu != null && GetToolbarCommand(customizedCommand.Id + "_Extension") != null)
                            {
                                int extCommands = ExtendMenuItem(menu, customizedCommand);
                                // Check if we need a separator after this
                                // is always added for the extended commands
                                if (extCommands > 0 && (menu.Count - extCommands) < commandCount)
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
        /// Entries that are not ToolbarCommand are resolved through their BaseCommand.
        /// </summary>
        /// <summary>
        /// What a command reference of a layout stands for: a separator, a placeholder, a popup
        /// menu of the layout or of the command manager, or a command.
        /// </summary>
        private static NWCommandType RefType(ICommandRefDefinition command, IToolbarLayout cmdLayout)
        {
            if (command is SeparatorRef)
            {
                return NWCommandType.Separator;
            }
            if (command is PlaceholderRef)
            {
                return NWCommandType.Placeholder;
            }
            // Three sources make a reference a popup: the reference's own type, the layout's popup
            // list and the logical command manager's menus; an id known only as a logical menu
            // still counts as a popup.
            if (command is IPopupMenuDefinition || cmdLayout.GetPopupMenu(command.Id) != null || CommandManager.FindMenu(command.Id) != null)
            {
                return NWCommandType.PopupMenu;
            }
            return NWCommandType.BaseCommand;
        }

        /// <summary>
        /// Returns the number of items added: the companion's child count plus one for the
        /// separator, so 3 for two children, or 0 when the companion has none. Children are added
        /// by id, so each item refers to the command already registered under that id.
        /// </summary>
        private int ExtendMenuItem(IMenu menu, ICommandRefDefinition cmdRef)
        {
            // Both callers in AddCommandList check that the companion exists before calling.
            ToolbarCommand cmd = GetToolbarCommand(cmdRef.Id + "_Extension") as ToolbarCommand;
            int extCommands = cmd.Commands.Count;
            if (extCommands > 0)
            {
                menu.AddSeparator(); 
                // add this item directly to avoid extra menu levels
                for (int cc = 0; cc < extCommands; cc++)
                {
                    ToolbarCommand cc_cmd = cmd.Commands[cc] as ToolbarCommand;
                    if(cc_cmd ==null)
                    {
                        cc_cmd = cmd.Commands[cc].BaseCommand as ToolbarCommand;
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
        /// for menu types other than ToolbarPopupMenu and NWMenuBar.
        /// </summary>
        private void DefineCommandAccelerators(IMenu menu)
        {
            // CHECK CULTURE INFO
            if (System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("zh", StringComparison.OrdinalIgnoreCase) ||
                System.Windows.Forms.Application.CurrentCulture.TwoLetterISOLanguageName.Equals("ja", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Only the exact types ToolbarPopupMenu and MenuBar are handled; a derived type fails
            // the equality test and reaches the early return.
            UICommandCollection commandList = null;
            if (menu.GetType().Equals(typeof(ToolbarPopupMenu)))
            {
                commandList = ((ToolbarPopupMenu)menu).Commands;
            }
            else if (menu.GetType().Equals(typeof(MenuBar)))
            {
                commandList = ((MenuBar)menu).Commands;
            }
            if (commandList == null)
            {
                return;
            }
            // slAccels holds the accelerators already taken in this menu. Items that already have
            // one claim it first; for a duplicate the first item is recorded and later ones keep
            // theirs unchanged. Lookups below try both upper and lower case, so 'F' and 'f' count
            // as the same character.
            SortedList<char, IToolbarCommand> slAccels = new SortedList<char, IToolbarCommand>();
            List<IToolbarCommand> commands = new List<IToolbarCommand>();
            for (int i = 0; i < commandList.Count; i++)
            {
                UICommand command = commandList[i];
                IToolbarCommand c = command as IToolbarCommand;
                if (c != null)
                {
                    if (!c.Accelerator.Equals('\0'))
                    {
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
            // Vowels, which the second and third passes never choose.
            string noAccel = "aeiouAEIOU";
            // Each item without an accelerator tries four passes in order: first letter of each
            // word, last letter of each word unless a vowel, inner letters that are not vowels,
            // then any letter after the first. With 'F' taken, "File Format" fails on both first
            // letters, skips the vowel 'e' ending "File", and gets 't' from "Format".
            for (int i = 0; i < commands.Count; i++)
            {
                IToolbarCommand c = commands[i];
                // The ellipsis and the characters '+', '-' and '_' are removed and the text split
                // on spaces; dropping empty entries ensures every word has a first character to
                // read.
                string plainText = c.Text.Replace("...", String.Empty);
                plainText = plainText.Replace("+", String.Empty);
                plainText = plainText.Replace("-", String.Empty);
                plainText = plainText.Replace("_", String.Empty);
                string[] words = plainText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string word in words)
                {
                    char[] cs = word.ToCharArray();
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
                        // The range leaves out the first and last letters already tried above, so
                        // a word of one or two letters adds nothing in this pass.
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
                        // The last pass allows vowels and the last letter; if it also finds
                        // nothing, the item is left without an accelerator.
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
        /// Linear, case-sensitive comparison against the localised names that LoadCommands
        /// registers.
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

        /// <summary>
        /// Bars load in layout order, and that order drives the per-rebar row counting in
        /// LoadCommandBar.
        /// </summary>
        private void LoadCommandBars(IToolbarLayout layout)
        {
            foreach (ICommandBarLayout bar in layout.CommandBarList)
            {
                LoadCommandBar(bar, layout);
            }
        }

        /// <summary>
        /// Bars with an empty id are ignored. An existing bar of the id is reused after its
        /// commands are emptied; otherwise a MenuBar or Toolbar is created, registered with the
        /// manager and given the dock-change handler.
        /// </summary>
        private void LoadCommandBar(ICommandBarLayout barLayout, IToolbarLayout cmdLayout)
        {
            // do we expect the user to specify their own command bars?
            if (!String.IsNullOrEmpty(barLayout.Id))
            {
                LegacyCommandContainer xCommandBar = null;
                if (JanusCommandManager.CommandBars.Contains(barLayout.Id))
                {
                    xCommandBar = JanusCommandManager.CommandBars[barLayout.Id] as LegacyCommandContainer;
                    xCommandBar.Commands.Clear();
                }
                else
                {
                    switch (barLayout.BarType)
                    {
                        case NWCommandType.Menu:
                            xCommandBar = new MenuBar(barLayout.Id);
                            break;

                        case NWCommandType.Toolbar:
                            xCommandBar = new Toolbar(barLayout.Id);
                            break;

                    }
                    JanusCommandManager.CommandBars.Add(xCommandBar);
                    xCommandBar.CommandManager = JanusCommandManager;
                    xCommandBar.ToolbarManager = this;
                    xCommandBar.DockStyleChanged +=new DockStyleEventHandler(this.OnCommandBarMoved);
                }
                if (xCommandBar != null)
                {
                    AddCommandList(xCommandBar, barLayout.Commands, cmdLayout);
                    // post process some of the (menu) bar commands to remove empty popupmenus
                    MenuBar commandMenu = xCommandBar as MenuBar;
                    if (commandMenu != null)
                    {
                        // RemoveEmptyPopupMenus runs before the empty check below, so that check
                        // sees the bar after this step.
                        commandMenu.RemoveEmptyPopupMenus();
                    }
                    // During InitBaseLayout an empty bar is removed and its id recorded; on later
                    // loads a recorded id is removed again, and any other empty bar stays
                    // registered but hidden. A recorded id matters only while the bar is empty: if
                    // a later layout gives it commands, it is kept.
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
                    
                    // Layout visibility is applied after docking, so a hidden bar keeps its dock
                    // position and row.
                    if (!barLayout.Visible)
                    {
                        xCommandBar.Hide();
                    }

                    // Menu bars get derived accelerators for their items and are locked in place
                    // with closing disallowed.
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
        /// Finds or creates the command that hosts a control for a layout reference. A new one
        /// takes the logical command's properties and joins the update list. Control class and type
        /// are set from the reference on every call, and then the control is created if it does not
        /// exist yet.
        /// </summary>
        private ToolbarCommand LoadControlCommand(string commandId, IToolbarCommandRef commandRef)
        {
            string controlId = commandId + ToolbarCommand.AppendedControl + commandRef.ControlClass;
            ToolbarCommand controlCmd = GetToolbarCommand(controlId) as ToolbarCommand;
            if (controlCmd == null)
            {
                controlCmd = CreateCommand(controlId);
                IBaseCommand logical = CommandManager.FindCommand(commandId);
                if (logical != null)
                {
                    SetCommandProperties(controlCmd, logical);
                }
                SetEventHandlers(controlCmd);
            }
            controlCmd.ControlClass = commandRef.ControlClass;
            controlCmd.ControlType = commandRef.ControlType;
            LoadControlCommand(controlCmd);
            // Commands with a control class become either StandAlone or Control.
            if (controlCmd.ControlType == ControlCommandType.Embedded)
            {
                controlCmd.CommandType = CommandType.StandAlone;
            }
            else
            {
                controlCmd.CommandType = CommandType.Control;
            }
            return controlCmd;
        }

        /// <summary>
        /// Creates the input control once per command: the command is returned unchanged when it
        /// names no class or already has an input control. The class name is resolved first with
        /// Type.GetType, which finds a type outside mscorlib and the calling assembly only by
        /// assembly-qualified name, then by searching every loaded assembly; an unresolved name
        /// leaves the command without a control.
        /// </summary>
        private ToolbarCommand LoadControlCommand(ToolbarCommand controlCmd)
        {
            if (controlCmd == null || string.IsNullOrEmpty(controlCmd.ControlClass))
            {
                return controlCmd;
            }
            if (controlCmd.InputControl != null)
            {
                return controlCmd;
            }

            Type controlType = Type.GetType(controlCmd.ControlClass);
            if (controlType == null)
            {
                AppDomain domain = AppDomain.CurrentDomain;
                Assembly[] assemblies = domain.GetAssemblies();
                for (int i = 0; controlType == null && i < assemblies.Length; i++)
                {
                    controlType = assemblies[i].GetType(controlCmd.ControlClass);
                }
            }
            if (controlType != null)
            {
                Control inputControl = null;
                // Types implementing an interface named IControlCreator are built through any
                // parameterless instance constructor, public or not, and supply the control
                // themselves; other types need a public parameterless constructor and must be a
                // Control.
                if (controlType.GetInterface("IControlCreator") != null)
                {
                    Type[] cSig = new Type[0];
                    ConstructorInfo svControlCtor = controlType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                        null, cSig, null);
                    object[] argValues = new object[0];
                    if (svControlCtor != null)
                    {
                        IControlCreator creator = svControlCtor.Invoke(argValues) as IControlCreator;
                        // In this branch InputControl holds the creator object; the Control
                        // property receives the actual control further down.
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
                            // Padding is zeroed, and the control's current size, or its preferred
                            // size when it sizes itself, becomes its minimum size, so layout does
                            // not shrink it below that.
                            inputControl.Padding = new Padding(0);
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
                        // A type that is not a Control gives null here, so no control is attached,
                        // although InputControl is still assigned and InitHandler still runs.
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
                    // The width is taken from the control's size after any init handler has run.
                    controlCmd.ControlWidth = inputControl.Size.Width;
                    controlCmd.Control = inputControl;
                }
            }
            return controlCmd;
        }

        /// <summary>
        /// Runs a command exactly as a click would, through OnCmd.
        /// </summary>
        public void InvokeCommand(IToolbarCommand cmd)
        {
            OnCmd(cmd);
        }

        /// <summary>
        /// A click handler on the command takes precedence. Otherwise the logical command found
        /// through ToolbarCommand.StripControlId runs, as a toggle's Execute with toolbar context
        /// or through the linker; with neither, the click does nothing.
        /// </summary>
        private void OnCmd(IToolbarCommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.ClickHandler == null)
            {
                // Without a click handler the logical command of the same id runs.
                IBaseCommand logical = CommandManager.FindCommand(ToolbarCommand.StripControlId(command.Id));
                IToggleCommand toggle = logical as IToggleCommand;
                if (toggle != null)
                {
                    toggle.Execute(command, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIP_EXECUTION_TOOLBAR);
                }
                else if (logical != null && Linker != null)
                {
                    Linker.DoCmd(logical);
                }
                return;
            }
            command.ClickHandler(command);
        }
        #endregion
        #endregion

        #region Update commands
        /// <summary>
        /// With an override set, it receives the whole update list and nothing else runs, including
        /// the disable step. Otherwise each entry updates through its own handler or its logical
        /// command, and when the manager is disabled the command is forced off after its update, so
        /// a handler cannot re-enable it.
        /// </summary>
        public void UpdateCommands()
        {
            if (OverrideUpdates != null)
            {
                OverrideUpdates.UpdateCommands(updateCommandList);
                return;
            }
            foreach (IToolbarCommand command in updateCommandList)
            {
                if (command.UpdateHandler == null)
                {
                    UpdateFromLogicalCommand(command);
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

        /// <summary>
        /// Brings a toolbar command in line with its logical command: its control through the
        /// control adapter, otherwise its enabled and checked state.
        /// </summary>
        private void UpdateFromLogicalCommand(IToolbarCommand command)
        {
            if (command.ControlAdapter != null)
            {
                command.ControlAdapter.Update();
                return;
            }
            // The lookup goes through ToolbarCommand.StripControlId, as in OnCmd, so clicks and
            // updates resolve to the same logical command.
            IBaseCommand logical = CommandManager.FindCommand(ToolbarCommand.StripControlId(command.Id));
            IToggleCommand toggle = logical as IToggleCommand;
            if (toggle != null)
            {
                bool on;
                int configId;
                // CanExecute decides the enabled state and reports the checked state through on.
                command.Enabled = toggle.CanExecute(command, out on, out configId);
                command.On = on;
            }
            else if (logical != null && Linker != null)
            {
                Linker.DoUpdateCmd(logical);
            }
        }

        /// <summary>
        /// Disabling sets every bar's Enabled and makes UpdateCommands force each command off after
        /// its update. Enabling sets the bars only; commands forced off stay off until their next
        /// update sets them again.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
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
        /// <summary>
        /// Setting null re-enables every listed command before the immediate update, undoing any
        /// disabled state left behind; a non-null override receives the list at once.
        /// </summary>
        public IOverrideCommandUpdate OverrideUpdates
        {
            get { return m_override_updates; }
            set
            {
                m_override_updates = value;
                if (value == null)
                {
                    // re-enable all the commands
                    foreach (IToolbarCommand command in updateCommandList)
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
        /// Before a popup opens, its own handler runs, or else the logical menu found by the
        /// command's id, used as is, is initialised.
        /// </summary>
        private void OnPopup(IToolbarCommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.PopupHandler == null)
            {
                PopupMenu logical = CommandManager.FindMenu(command.Id) as PopupMenu;
                if (logical != null)
                {
                    logical.Initialize();
                }
                return;
            }
            command.PopupHandler(command);
        }

        /// <summary>
        /// Closing is reported only to a handler set on the command; there is no logical fallback.
        /// </summary>
        private void OnPopupClosed(IToolbarCommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.PopupClosedHandler == null)
            {
                return;
            }
            command.PopupClosedHandler(command);
        }

        #region Handlers, colours and visibility

        /// <summary>
        /// Binds a click handler to a toolbar command; false when no command has the id.
        /// </summary>
        public bool AddCommandHandler(string commandId, NWCommandEventHandler clickHandler)
        {
            IToolbarCommand command = GetToolbarCommand(commandId);
            if (command == null)
            {
                return false;
            }
            // Replaces any earlier click handler; passing null brings back the logical-command
            // path in OnCmd.
            command.ClickHandler = clickHandler;
            return true;
        }

        /// <summary>
        /// Setting the update handler to null makes UpdateCommands use the logical command again
        /// for this command.
        /// </summary>
        public bool AddCommandHandlers(string commandId, NWCommandEventHandler clickHandler, NWCommandEventHandler updateHandler)
        {
            IToolbarCommand command = GetToolbarCommand(commandId);
            if (command == null)
            {
                return false;
            }
            command.ClickHandler = clickHandler;
            command.UpdateHandler = updateHandler;
            return true;
        }

        /// <summary>
        /// The click handler is left untouched, so the popup keeps whatever click routing it had.
        /// </summary>
        public bool AddPopupMenuHandlers(string commandId, NWCommandEventHandler updateHandler, NWCommandEventHandler popupHandler, NWCommandEventHandler popupClosedHandler)
        {
            IToolbarCommand command = GetToolbarCommand(commandId);
            if (command == null)
            {
                return false;
            }
            command.UpdateHandler = updateHandler;
            command.PopupHandler = popupHandler;
            command.PopupClosedHandler = popupClosedHandler;
            return true;
        }

        /// <summary>
        /// True while a menu of the menu bar is open.
        /// </summary>
        public bool MainMenuActive
        {
            get { return LegacyCommandContainer.ActiveCommandBar is MenuBar; }
        }

        /// <summary>
        /// Paints the rebars with the application's colours.
        /// </summary>
        public void SetToolbarColors(ApplicationColorPalette colors)
        {
            JanusCommandManager.LeftRebar.BackColor = colors.RebarLeftColor;
            // The top rebar shares the left colour and the bottom rebar the right colour.
            JanusCommandManager.TopRebar.BackColor = colors.RebarLeftColor;
            JanusCommandManager.RightRebar.BackColor = colors.RebarRightColor;
            JanusCommandManager.BottomRebar.BackColor = colors.RebarRightColor;
        }

        /// <summary>
        /// Only bars of type Toolbar change; menu bars stay visible. ToolbarsVisible reports the
        /// last value passed here.
        /// </summary>
        public void ShowToolbars(bool bShow)
        {
            m_toolbars_visible = bShow;
            foreach (IToolbar toolbar in Toolbars)
            {
                toolbar.Visible = bShow;
            }
        }

        public bool ToolbarsVisible
        {
            get { return m_toolbars_visible; }
        }

        #endregion

        #region Event definitions
        public event NWCommandEventHandler CommandMouseHover;
        public event NWCommandEventHandler CommandMouseLeave;
        // Raised when the user moves a command bar
        public event NWCommandBarEventHandler CommandBarMoved;
        // Sent after the commandmanager has reloaded the command layout
        // This means that all custom commands are valid at this point
        public event EventHandler ToolbarLayoutLoaded;
        // Sent when the user starts customizing the command bars
        public event EventHandler BeginCommandCustomize;
        #endregion

        #region Local declarations
        /// <summary>
        /// Created on first read of JanusCommandManager; other members go through that property
        /// rather than this field.
        /// </summary>
        private UICommandManager m_command_manager;
        private Form m_parent_form;
        private ICommandLinker m_command_link;
        /// <summary>
        /// Set by InitBaseLayout and DateTime.MinValue until then, so before initialisation
        /// LoadToolbarLayout updates only layouts dated exactly at MinValue.
        /// </summary>
        private DateTime m_baseline_date;
        /// <summary>
        /// True only while InitBaseLayout runs its three load steps.
        /// </summary>
        private bool m_initialising;
        /// <summary>
        /// Every command passed to SetEventHandlers or CopyCommandProperties; entries are never
        /// removed, so it can hold duplicates and commands whose bars were cleared.
        /// </summary>
        private List<IToolbarCommand> updateCommandList = new List<IToolbarCommand>();
        private IToolbarLayout m_base_layout;
        /// <summary>
        /// Rows seen so far in each rebar while LoadCommandBar runs; ClearCommandBars resets all
        /// four.
        /// </summary>
        private int m_top_rowcount;
        private int m_bottom_rowcount;
        private int m_left_rowcount;
        private int m_right_rowcount;
        private bool m_enabled = true;
        /// <summary>
        /// Ids of bars found empty during InitBaseLayout; kept across later loads so those bars are
        /// removed again while they stay empty.
        /// </summary>
        private List<string> m_hidden_bars = new List<string>();
        private IOverrideCommandUpdate m_override_updates;
        private bool m_toolbars_visible = true;
        #endregion
    }
}
