// Stand-in for Janus.Windows.UI.CommandBars (command manager, commands, command bars, rebars,
// customize dialogs): a working WinForms replacement built on ToolStrip, holding only the members
// the program calls. A command in the manager's Commands is a master; bars hold instances of it
// (UICommand(baseCommand)), which show the master's state and click through to it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.CommandBars
{
    public enum CommandType { Command, ToggleButton, Separator, Menu, UIButton, Instance, StandAlone, Control, BaseCommand }

    public enum CommandStyle { Default, Image, Text, TextImage, ImageOnly = Image, TextOnlyInMenus = Text, ImageAndText = TextImage }

    public enum BarsDockStyle { Top, Bottom, Left, Right, Floating, DockedTop = Top, DockedBottom = Bottom, DockedLeft = Left, DockedRight = Right }

    public enum CommandBarType { Toolbar, Menu }

    public enum View { Standard, LargeIcons, Large = LargeIcons }

    public enum CommandColors { Background, BottomGradient, CaptionBackGround, CaptionBarInnerText }

    public enum DialogType { CustomizeButton, Keyboard, CreateNewToolbar, RenameToolbar }

    public enum CommandsBuiltInText
    {
        AddRemoveButtons, BeginGroup, Close, CopyText, Customize, CustomizeButtonToolTip, CutText, DefaultStyle,
        Delete, DuplicatedNameErrorMessage, EmptyNameErrorMessage, ExpandToolTipText, ImageAndText, Maximize,
        Minimize, Move, Name, Next, NoDescriptionAvailable, PasteText, Reset, ResetToolBarWarning,
        ResetUsageDataMessage, Restore, SelectAllText, Size, TextAlways, UndoText
    }

    /// <summary>Localisable texts of the built-in menus and dialogs.</summary>
    public class BuiltInTextList
    {
        private readonly Dictionary<CommandsBuiltInText, string> m_texts = new Dictionary<CommandsBuiltInText, string>();

        public string this[CommandsBuiltInText key]
        {
            get { string s; return m_texts.TryGetValue(key, out s) ? s : key.ToString(); }
            set { m_texts[key] = value; }
        }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command) { Command = command; }
        public UICommand Command { get; private set; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class CancelDialogEventArgs : CancelEventArgs
    {
        public CancelDialogEventArgs(DialogType dialogType) { DialogType = dialogType; }
        public DialogType DialogType { get; private set; }
        /// <summary>A handler may set its own form to be shown in place of the built-in one.</summary>
        public Form Dialog { get; set; }
    }

    public delegate void CancelDialogEventHandler(object sender, CancelDialogEventArgs e);

    public class DockStyleEventArgs : EventArgs
    {
        public DockStyleEventArgs(BarsDockStyle dockStyle, BarsDockStyle previousDockStyle)
        {
            DockStyle = dockStyle;
            PreviousDockStyle = previousDockStyle;
        }
        public BarsDockStyle DockStyle { get; private set; }
        public BarsDockStyle PreviousDockStyle { get; private set; }
    }

    public delegate void DockStyleEventHandler(object sender, DockStyleEventArgs e);

    public class UICommandCategory
    {
        public UICommandCategory() { }
        public UICommandCategory(string categoryName) { CategoryName = categoryName; }
        public string CategoryName { get; set; }
        public object Tag { get; set; }
    }

    public class UICommandCategoryCollection : Collection<UICommandCategory>
    {
        public UICommandCategory this[string categoryName]
        {
            get { return this.FirstOrDefault(c => c.CategoryName == categoryName); }
        }
    }

    /// <summary>Commands keyed by Key; raises Changed whenever its content changes.</summary>
    public class UICommandCollection : Collection<UICommand>
    {
        private readonly UICommand m_owner_command;
        private readonly UICommandBar m_owner_bar;
        private readonly UICommandManager m_owner_manager;

        internal UICommandCollection(UICommand owner) { m_owner_command = owner; }
        internal UICommandCollection(UICommandBar owner) { m_owner_bar = owner; }
        internal UICommandCollection(UICommandManager owner) { m_owner_manager = owner; }

        internal event EventHandler Changed;

        public bool Contains(string key)
        {
            return IndexOf(key) >= 0;
        }

        public int IndexOf(string key)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Key == key)
                    return i;
            }
            return -1;
        }

        public UICommand this[string key]
        {
            get { int i = IndexOf(key); return i >= 0 ? this[i] : null; }
        }

        public void AddRange(UICommand[] commands)
        {
            foreach (UICommand c in commands)
                Add(c);
        }

        public UICommand[] GetCommandsByCategory(UICommandCategory category)
        {
            return this.Where(c => category != null && c.CategoryName == category.CategoryName).ToArray();
        }

        protected override void InsertItem(int index, UICommand item)
        {
            base.InsertItem(index, item);
            Adopt(item);
            OnChanged();
        }

        protected override void SetItem(int index, UICommand item)
        {
            base.SetItem(index, item);
            Adopt(item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        private void Adopt(UICommand item)
        {
            if (item == null)
                return;
            UICommandManager manager = m_owner_manager
                ?? (m_owner_bar != null ? m_owner_bar.CommandManager : null)
                ?? (m_owner_command != null ? m_owner_command.CommandManager : null);
            if (item.CommandManager == null && manager != null)
                item.CommandManager = manager;
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
            if (m_owner_command != null)
                m_owner_command.RaiseChanged();
        }
    }

    /// <summary>
    /// A command. A master lives in the manager's Commands; an instance (made with the copy
    /// constructor) sits in a bar or popup and shows its master's state.
    /// </summary>
    [DesignTimeVisible(false)]
    public class UICommand : Component
    {
        private string m_text;
        private Image m_image;
        private Icon m_icon;
        private InheritableBoolean m_enabled = InheritableBoolean.Default;
        private InheritableBoolean m_visible = InheritableBoolean.Default;
        private bool m_checked;
        private CommandType m_type = CommandType.Command;
        private Shortcut m_shortcut = Shortcut.None;

        public UICommand() : this(string.Empty) { }

        public UICommand(string key)
        {
            Key = key;
            Commands = new UICommandCollection(this);
            ShowInCustomizeDialog = true;
        }

        public UICommand(string key, string text) : this(key) { m_text = text; }

        public UICommand(string key, string text, CommandType commandType) : this(key, text) { m_type = commandType; }

        /// <summary>Creates an instance of a master command.</summary>
        public UICommand(UICommand baseCommand) : this(baseCommand == null ? string.Empty : baseCommand.Key)
        {
            BaseCommand = baseCommand;
            if (baseCommand != null)
            {
                CommandManager = baseCommand.CommandManager;
                m_type = baseCommand.m_type;
                Name = baseCommand.Name;
                foreach (UICommand child in baseCommand.Commands)
                    Commands.Add(new UICommand(child.BaseCommand ?? child));
            }
        }

        internal event EventHandler Changed;

        internal void RaiseChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public string Key { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public UICommand BaseCommand { get; private set; }
        public UICommandManager CommandManager { get; set; }
        public UICommandCollection Commands { get; private set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
        public Cursor Cursor { get; set; }
        public bool ShowInCustomizeDialog { get; set; }
        public CommandStyle CommandStyle { get; set; }
        public InheritableBoolean AllowFloatingChildren { get; set; }
        public Control Control { get; set; }
        public int ControlWidth { get; set; }

        /// <summary>The master at the root of the instance chain (this command if it is one).</summary>
        internal UICommand Root
        {
            get
            {
                UICommand c = this;
                while (c.BaseCommand != null)
                    c = c.BaseCommand;
                return c;
            }
        }

        public string Text
        {
            get { return m_text ?? (BaseCommand != null ? BaseCommand.Text : string.Empty); }
            set { m_text = value; RaiseChanged(); }
        }

        public string ToolTipText { get; set; }

        public Image Image
        {
            get { return m_image ?? (m_icon != null ? m_icon.ToBitmap() : (BaseCommand != null ? BaseCommand.Image : null)); }
            set { m_image = value; RaiseChanged(); }
        }

        public Icon Icon
        {
            get { return m_icon; }
            set { m_icon = value; RaiseChanged(); }
        }

        public Shortcut Shortcut
        {
            get { return m_shortcut; }
            set { m_shortcut = value; RaiseChanged(); }
        }

        public CommandType CommandType
        {
            get { return m_type; }
            set { m_type = value; RaiseChanged(); }
        }

        public InheritableBoolean Enabled
        {
            get { return m_enabled; }
            set { if (m_enabled != value) { m_enabled = value; RaiseChanged(); } }
        }

        public InheritableBoolean Visible
        {
            get { return m_visible; }
            set { if (m_visible != value) { m_visible = value; RaiseChanged(); } }
        }

        public bool IsChecked
        {
            get { return BaseCommand != null ? Root.IsChecked : m_checked; }
            set
            {
                if (BaseCommand != null)
                {
                    Root.IsChecked = value;
                }
                else if (m_checked != value)
                {
                    m_checked = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>Shown, enabled state as the user sees it: both the instance and its master must allow it.</summary>
        internal bool EffectiveEnabled
        {
            get { return Inheritable.Resolve(m_enabled, true) && (BaseCommand == null || BaseCommand.EffectiveEnabled); }
        }

        internal bool EffectiveVisible
        {
            get { return Inheritable.Resolve(m_visible, true) && (BaseCommand == null || BaseCommand.EffectiveVisible); }
        }

        public event CommandEventHandler Click;
        public event CommandEventHandler Popup;
        public event CommandEventHandler CloseUp;

        /// <summary>Clicks the command: its own handlers run, then its master's.</summary>
        public void PerformClick()
        {
            if (!EffectiveEnabled)
                return;
            OnClick(new CommandEventArgs(this));
            if (BaseCommand != null)
                BaseCommand.PerformClick();
            else if (CommandManager != null)
                CommandManager.RaiseCommandClick(this);
        }

        protected virtual void OnClick(CommandEventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        internal void RaisePopup()
        {
            OnPopup(new CommandEventArgs(this));
            if (BaseCommand != null)
                BaseCommand.RaisePopup();
        }

        protected virtual void OnPopup(CommandEventArgs e)
        {
            if (Popup != null)
                Popup(this, e);
        }

        internal void RaiseCloseUp()
        {
            OnCloseUp(new CommandEventArgs(this));
            if (BaseCommand != null)
                BaseCommand.RaiseCloseUp();
        }

        protected virtual void OnCloseUp(CommandEventArgs e)
        {
            if (CloseUp != null)
                CloseUp(this, e);
        }

        /// <summary>Closes the drop down this command has open, if any.</summary>
        public void Collapse()
        {
            if (DropDownItem != null && DropDownItem.IsOnDropDown == false)
                DropDownItem.HideDropDown();
            else if (DropDownItem != null)
                DropDownItem.HideDropDown();
        }

        /// <summary>Opens this command's drop down, if it is shown on a bar.</summary>
        public void Expand()
        {
            if (DropDownItem != null)
                DropDownItem.ShowDropDown();
        }

        /// <summary>The item currently drawing this command, set by the bar that shows it.</summary>
        internal ToolStripDropDownItem DropDownItem { get; set; }

        public override string ToString()
        {
            return Key;
        }
    }

    public class UICommandBarCollection : Collection<UICommandBar>
    {
        private readonly UICommandManager m_manager;

        public UICommandBarCollection() { }

        internal UICommandBarCollection(UICommandManager manager) { m_manager = manager; }

        public bool Contains(string key)
        {
            return this.Any(b => b.Key == key);
        }

        public UICommandBar this[string key]
        {
            get { return this.FirstOrDefault(b => b.Key == key); }
        }

        protected override void InsertItem(int index, UICommandBar item)
        {
            base.InsertItem(index, item);
            if (m_manager != null && item.CommandManager == null)
                item.CommandManager = m_manager;
        }

        protected override void RemoveItem(int index)
        {
            UICommandBar bar = this[index];
            base.RemoveItem(index);
            if (m_manager != null && bar.Parent != null)
                bar.Parent.Controls.Remove(bar);
        }

        protected override void ClearItems()
        {
            if (m_manager != null)
            {
                foreach (UICommandBar bar in this.ToList())
                {
                    if (bar.Parent != null)
                        bar.Parent.Controls.Remove(bar);
                }
            }
            base.ClearItems();
        }
    }

    /// <summary>A menu bar or toolbar: a ToolStrip that draws its Commands.</summary>
    public class UICommandBar : ToolStrip, ISupportInitialize
    {
        private BarsDockStyle m_dock_style = BarsDockStyle.Top;
        private CommandBarType m_bar_type = CommandBarType.Toolbar;
        private bool m_rebuild_pending;

        public UICommandBar() : this(string.Empty) { }

        public UICommandBar(string key)
        {
            Key = key;
            Commands = new UICommandCollection(this);
            Commands.Changed += (s, e) => Rebuild();
            GripStyle = ToolStripGripStyle.Visible;
            LockCommandBar = InheritableBoolean.Default;
            AllowClose = InheritableBoolean.Default;
            Application.Idle += OnIdle;
        }

        public string Key { get; set; }
        public UICommandCollection Commands { get; private set; }
        public UICommandManager CommandManager { get; set; }
        public CommandStyle CommandsStyle { get; set; }
        public int RowIndex { get; set; }
        public InheritableBoolean LockCommandBar { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public Size FloatingSize { get; set; }
        public Point FloatingLocation { get; set; }

        /// <summary>The command under the mouse or keyboard focus, or null.</summary>
        public UICommand FocusedCommand
        {
            get
            {
                foreach (ToolStripItem item in Items)
                {
                    if (item.Selected)
                        return item.Tag as UICommand;
                }
                return null;
            }
        }

        public CommandBarType CommandBarType
        {
            get { return m_bar_type; }
            set { m_bar_type = value; Rebuild(); }
        }

        public BarsDockStyle DockStyle
        {
            get { return m_dock_style; }
            set
            {
                BarsDockStyle previous = m_dock_style;
                m_dock_style = value;
                switch (value)
                {
                    case BarsDockStyle.Left:
                    case BarsDockStyle.Right:
                        LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                        break;
                    default:
                        LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                        break;
                }
                if (previous != value && DockStyleChanged != null)
                    DockStyleChanged(this, new DockStyleEventArgs(value, previous));
            }
        }

        public event DockStyleEventHandler DockStyleChanged;
        public event CommandEventHandler CommandPopup;
        public event CommandEventHandler CommandCloseUp;

        public UICommand GetCommandAt(Point clientPoint)
        {
            ToolStripItem item = GetItemAt(clientPoint);
            return item == null ? null : item.Tag as UICommand;
        }

        protected virtual void OnCommandPopup(CommandEventArgs e)
        {
            if (CommandPopup != null)
                CommandPopup(this, e);
        }

        protected virtual void OnCommandCloseUp(CommandEventArgs e)
        {
            if (CommandCloseUp != null)
                CommandCloseUp(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        private void OnIdle(object sender, EventArgs e)
        {
            if (m_rebuild_pending)
            {
                m_rebuild_pending = false;
                BuildItems();
            }
            else
            {
                Refresh(Items);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }

        /// <summary>Items are rebuilt at the next idle, so a batch of edits rebuilds once.</summary>
        private void Rebuild()
        {
            m_rebuild_pending = true;
        }

        internal void BuildItems()
        {
            SuspendLayout();
            Items.Clear();
            foreach (UICommand command in Commands)
                Items.Add(CreateItem(command, CommandBarType == CommandBarType.Menu, false));
            ResumeLayout();
        }

        /// <summary>Brings shown items in line with their commands' state.</summary>
        private static void Refresh(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                UICommand command = item.Tag as UICommand;
                if (command == null)
                    continue;
                item.Enabled = command.EffectiveEnabled;
                item.Visible = command.EffectiveVisible;
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                    menuItem.Checked = command.IsChecked;
                ToolStripButton button = item as ToolStripButton;
                if (button != null)
                    button.Checked = command.IsChecked;
            }
        }

        internal ToolStripItem CreateItem(UICommand command, bool inMenu, bool onDropDown)
        {
            if (command.CommandType == CommandType.Separator)
                return new ToolStripSeparator { Tag = command };

            ToolStripItem item;
            if (command.Commands.Count > 0 || command.Root.Commands.Count > 0 || command.CommandType == CommandType.Menu)
            {
                ToolStripDropDownItem dropDown = (inMenu || onDropDown)
                    ? (ToolStripDropDownItem)new ToolStripMenuItem()
                    : new ToolStripDropDownButton();
                dropDown.DropDownItems.Add(new ToolStripSeparator());
                dropDown.DropDownOpening += (s, e) =>
                {
                    dropDown.DropDownItems.Clear();
                    command.RaisePopup();
                    OnCommandPopup(new CommandEventArgs(command));
                    UICommandCollection children = command.Commands.Count > 0 ? command.Commands : command.Root.Commands;
                    foreach (UICommand child in children)
                        dropDown.DropDownItems.Add(CreateItem(child, true, true));
                    Refresh(dropDown.DropDownItems);
                };
                dropDown.DropDownClosed += (s, e) =>
                {
                    command.RaiseCloseUp();
                    OnCommandCloseUp(new CommandEventArgs(command));
                };
                command.DropDownItem = dropDown;
                item = dropDown;
            }
            else if (inMenu || onDropDown)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.ShortcutKeys = ToKeys(command.Root.Shortcut);
                item = menuItem;
            }
            else
            {
                item = new ToolStripButton();
            }

            item.Tag = command;
            item.Name = command.Key;
            item.Text = command.Text;
            item.ToolTipText = string.IsNullOrEmpty(command.ToolTipText) ? command.Text : command.ToolTipText;
            item.Image = command.Image;
            CommandStyle style = command.CommandStyle != CommandStyle.Default ? command.CommandStyle : CommandsStyle;
            if (!inMenu && !onDropDown)
            {
                item.DisplayStyle = style == CommandStyle.Text ? ToolStripItemDisplayStyle.Text
                    : style == CommandStyle.TextImage ? ToolStripItemDisplayStyle.ImageAndText
                    : (item.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text);
            }
            item.Enabled = command.EffectiveEnabled;
            item.Visible = command.EffectiveVisible;
            if (!(item is ToolStripDropDownItem) || item is ToolStripMenuItem && command.Commands.Count == 0)
                item.Click += (s, e) => command.PerformClick();
            item.MouseEnter += (s, e) => { if (CommandManager != null) CommandManager.RaiseMouseHover(command); };
            item.MouseLeave += (s, e) => { if (CommandManager != null) CommandManager.RaiseMouseLeave(command); };
            return item;
        }

        private static Keys ToKeys(Shortcut shortcut)
        {
            Keys keys = (Keys)shortcut;
            return shortcut != Shortcut.None && ToolStripManager.IsValidShortcut(keys) ? keys : Keys.None;
        }
    }

    /// <summary>The strip of docked bars along one side of the form.</summary>
    public class UIRebar : Panel, ISupportInitialize
    {
        public UIRebar()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public UICommandManager CommandManager { get; set; }

        /// <summary>The bars this rebar holds.</summary>
        public UICommandBarCollection CommandBars
        {
            get
            {
                UICommandBarCollection bars = new UICommandBarCollection();
                foreach (Control c in Controls)
                {
                    UICommandBar bar = c as UICommandBar;
                    if (bar != null)
                        bars.Add(bar);
                }
                return bars;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            switch (Dock)
            {
                case System.Windows.Forms.DockStyle.Left: e.Control.Dock = System.Windows.Forms.DockStyle.Left; break;
                case System.Windows.Forms.DockStyle.Right: e.Control.Dock = System.Windows.Forms.DockStyle.Right; break;
                case System.Windows.Forms.DockStyle.Bottom: e.Control.Dock = System.Windows.Forms.DockStyle.Bottom; break;
                default: e.Control.Dock = System.Windows.Forms.DockStyle.Top; break;
            }
            UICommandBar bar = e.Control as UICommandBar;
            if (bar != null)
                bar.BuildItems();
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Owns the commands, categories and bars of one form.</summary>
    public class UICommandManager : Component, ISupportInitialize
    {
        private readonly BuiltInTextList m_builtin = new BuiltInTextList();

        public UICommandManager()
        {
            Commands = new UICommandCollection(this);
            CommandBars = new UICommandBarCollection(this);
            Categories = new UICommandCategoryCollection();
            AllowCustomize = InheritableBoolean.Default;
            ShowCustomizeButton = InheritableBoolean.Default;
            ShowToolTips = true;
        }

        public UICommandManager(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        public Control ContainerControl { get; set; }
        public Guid Id { get; set; }
        public bool UseThemes { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public CommandStyle CommandsStyle { get; set; }
        public UIRebar LeftRebar { get; set; }
        public UIRebar RightRebar { get; set; }
        public UIRebar TopRebar { get; set; }
        public UIRebar BottomRebar { get; set; }
        public BuiltInTextList BuiltInTexts { get { return m_builtin; } }
        public InheritableBoolean AllowCustomize { get; set; }
        public InheritableBoolean ShowCustomizeButton { get; set; }
        public bool ShowQuickCustomizeMenu { get; set; }
        public bool LockCommandBars { get; set; }
        public UICommandCollection Commands { get; private set; }
        public UICommandBarCollection CommandBars { get; private set; }
        public UICommandCategoryCollection Categories { get; private set; }
        public View View { get; set; }
        public bool AlwaysShowFullMenus { get; set; }
        public int ShowFullMenuDelay { get; set; }
        public bool ShowToolTips { get; set; }
        public bool ShowShortcutInToolTips { get; set; }
        public DropDownAnimation MenuAnimation { get; set; }

        public event CommandEventHandler CommandClick;
        public event CommandEventHandler CommandMouseHover;
        public event CommandEventHandler CommandMouseLeave;
        public event CancelDialogEventHandler ShowingCustomizeDialog;

        internal void RaiseCommandClick(UICommand command)
        {
            if (CommandClick != null)
                CommandClick(this, new CommandEventArgs(command));
        }

        internal void RaiseMouseHover(UICommand command)
        {
            if (CommandMouseHover != null)
                CommandMouseHover(this, new CommandEventArgs(command.Root));
        }

        internal void RaiseMouseLeave(UICommand command)
        {
            if (CommandMouseLeave != null)
                CommandMouseLeave(this, new CommandEventArgs(command.Root));
        }

        /// <summary>The theme colours the bars are drawn with.</summary>
        public Color GetDefaultColor(CommandColors color, VisualStyle style, bool useThemes)
        {
            switch (color)
            {
                case CommandColors.Background: return SystemColors.Control;
                case CommandColors.BottomGradient: return SystemColors.ControlDark;
                case CommandColors.CaptionBackGround: return SystemColors.ActiveCaption;
                default: return SystemColors.ActiveCaptionText;
            }
        }

        /// <summary>Shows the customize dialog: a handler of ShowingCustomizeDialog may supply its own.</summary>
        public void ShowCustomizeDialog()
        {
            CancelDialogEventArgs e = new CancelDialogEventArgs(DialogType.CustomizeButton);
            if (ShowingCustomizeDialog != null)
                ShowingCustomizeDialog(this, e);
            if (e.Cancel)
                return;
            using (Form dialog = e.Dialog ?? new CustomizeForm())
            {
                dialog.ShowDialog(ContainerControl as IWin32Window);
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A tab control the customize dialogs lay out their pages on.</summary>
    public class UITab : TabControl, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>The customize dialog: toolbars, commands and options pages.</summary>
    public class CustomizeForm : Form
    {
        protected IContainer components = new Container();
        protected UITab janusTab = new UITab();
        protected TabPage jtpToolbars = new TabPage();
        protected TabPage jtpCommands = new TabPage();
        protected TabPage jtpOptions = new TabPage();
        protected Button btnClose = new Button();
        protected Button btnKeyboard = new Button();
        protected Button btnNew = new Button();
        protected Button btnRename = new Button();
        protected Button btnDelete = new Button();
        protected Button btnReset = new Button();
        protected Button btnResetUsageData = new Button();
        protected Button btnModifySelection = new Button();
        protected Button btnDescription = new Button();
        protected Label lblToolbars = new Label();
        protected Label lblPersonalize = new Label();
        protected Label lblOther = new Label();
        protected Label lblAnimation = new Label();
        protected Label lblInfo1 = new Label();
        protected Label lblCategories = new Label();
        protected Label lblCommands = new Label();
        protected Label lblSelected = new Label();
        protected ComboBox jcboAnimation = new ComboBox();
        protected ListView lvwToolbars = new ListView();
        protected ListBox lbCategories = new ListBox();
        protected ListBox lbCommands = new ListBox();
        protected CheckBox chkAlwaysShow = new CheckBox();
        protected CheckBox chkShowAfterDelay = new CheckBox();
        protected CheckBox chkLargeIcons = new CheckBox();
        protected CheckBox chkFontName = new CheckBox();
        protected CheckBox chkScreenTips = new CheckBox();
        protected CheckBox chkShortcutTips = new CheckBox();

        /// <summary>The names the dialog shows for the "all commands" category and the menu animations.</summary>
        protected string AllCommandsText { get; set; }
        protected string AnimationTextFade { get; set; }
        protected string AnimationTextNone { get; set; }
        protected string AnimationTextRandom { get; set; }
        protected string AnimationTextSlide { get; set; }
        protected string AnimationTextSystem { get; set; }
        protected string AnimationTextUnfold { get; set; }

        public CustomizeForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(476, 346);
            janusTab.TabPages.AddRange(new[] { jtpToolbars, jtpCommands, jtpOptions });
            jtpToolbars.Controls.AddRange(new Control[] { lblToolbars, lvwToolbars, btnNew, btnRename, btnDelete, btnReset });
            jtpCommands.Controls.AddRange(new Control[] { lblInfo1, lblCategories, lbCategories, lblCommands, lbCommands, lblSelected, btnDescription, btnModifySelection });
            jtpOptions.Controls.AddRange(new Control[] { lblPersonalize, chkAlwaysShow, chkShowAfterDelay, btnResetUsageData, lblOther, chkLargeIcons, chkFontName, chkScreenTips, chkShortcutTips, lblAnimation, jcboAnimation });
            Controls.AddRange(new Control[] { janusTab, btnKeyboard, btnClose });
            btnClose.DialogResult = DialogResult.Cancel;
            CancelButton = btnClose;
        }
    }

    /// <summary>The keyboard customize dialog.</summary>
    public class CustomizeKeyboardForm : Form
    {
        protected IContainer components = new Container();
        protected Label lblCategories = new Label();
        protected Label lblCommands = new Label();
        protected Label lblCurrentShortcut = new Label();
        protected Label lblNewShortcut = new Label();
        protected Label lblAssigned = new Label();
        protected Label lblInfo1 = new Label();
        protected Label lblInfo2 = new Label();
        protected Janus.Windows.EditControls.UIGroupBox grpDescription = new Janus.Windows.EditControls.UIGroupBox();
        protected ListBox lbCategories = new ListBox();
        protected ListBox lbCommands = new ListBox();
        protected ListBox lbCurrentShortcuts = new ListBox();
        protected TextBox txtNewShortcut = new TextBox();
        protected Button btnAssign = new Button();
        protected Button btnRemove = new Button();
        protected Button btnReset = new Button();
        protected Button btnClose = new Button();
        protected ListBox lbCurrentShortcut = new ListBox();
        protected Label lblDescription = new Label();
        protected ComboBox cboShortcuts = new ComboBox();

        /// <summary>The name the dialog shows for the "all commands" category.</summary>
        protected string AllCommandsText { get; set; }

        public CustomizeKeyboardForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            grpDescription.Controls.Add(lblDescription);
            Controls.AddRange(new Control[] { lblCategories, lbCategories, lblCommands, lbCommands, lblCurrentShortcut, lbCurrentShortcuts, lbCurrentShortcut, lblNewShortcut, txtNewShortcut, cboShortcuts, lblAssigned, lblInfo1, lblInfo2, grpDescription, btnAssign, btnRemove, btnReset, btnClose });
            btnClose.DialogResult = DialogResult.Cancel;
            CancelButton = btnClose;
        }
    }

    /// <summary>The dialog that asks for a command bar's name.</summary>
    public class NameCommandBarForm : Form
    {
        protected Button btnOK = new Button();
        protected Button btnCancel = new Button();
        protected Label label1 = new Label();
        protected TextBox txtName = new TextBox();

        public NameCommandBarForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { label1, txtName, btnOK, btnCancel });
        }

        /// <summary>The name typed in.</summary>
        public string CommandBarName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }
    }
}
