// The program's own ribbon items that no file holds, written from their callers (the AIRLook items
// beside this file, the QAT bar, the customise dialog and the command handlers): buttons, toggle
// buttons, split buttons, command items, menu items, the QAT button, the application menu, the ribbon
// control and the tree combo's drop-down. Each ribbon item runs the program command of its Id, the
// way the other AIRLook items here do (IToggleCommand through CommandManager), and takes its text and
// tooltip from that command when initialised.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Windows;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;
using WpfCommand = System.Windows.Input.ICommand;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// Runs the toggle command of an item's Id for the item and reads its state back; shared by the
    /// command-bound items below.
    /// </summary>
    internal static class NWRibbonCommandLink
    {
        public static bool CanExecute(RibbonCommandItem item, object parameter)
        {
            // A null parameter only reports the current state, as the other AIRLook items do.
            if (parameter == null)
            {
                return item.IsEnabled;
            }

            if (!(CommandManager.FindCommand(item.Id) is IToggleCommand cmd))
            {
                item.IsEnabled = false;
                return false;
            }

            bool enabled = cmd.CanExecute(item, out bool toggled_on, out int _);
            item.IsEnabled = enabled;
            item.IsChecked = toggled_on;
            item.IsVisible = cmd.Visible;
            return enabled;
        }

        public static void Execute(RibbonCommandItem item, object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            if (CommandManager.FindCommand(item.Id) is IToggleCommand cmd)
            {
                cmd.Execute(item, LcUCIPExecutionContext.EU_UCIP_CONTEXT_RIBBON);
            }
        }
    }

    /// <summary>
    /// Ribbon button bound to the command of its Id.
    /// </summary>
    public class NWRibbonButton : RibbonButton, WpfCommand, IIdleUpdate
    {
        public NWRibbonButton()
        {
            CommandHandler = this;
            Initialized += (sender, e) => NWRibbonUtil.InitializeRibbonItem(this);
        }

        /// <summary>True when the button is a child of a split button (its cookie says so).</summary>
        public bool IsSplitChild { get; set; }

        public event EventHandler CanExecuteChanged;

        public void IdleUpdate()
        {
            CanExecute(this);
        }

        public virtual bool CanExecute(object parameter)
        {
            return NWRibbonCommandLink.CanExecute(this, parameter);
        }

        public virtual void Execute(object parameter)
        {
            NWRibbonCommandLink.Execute(this, parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Toggle button bound to the command of its Id; IsChecked follows the command's state.
    /// </summary>
    public class NWRibbonToggleButton : NWRibbonButton
    {
        public NWRibbonToggleButton()
        {
            IsCheckable = true;
        }
    }

    /// <summary>
    /// Button drawn as a text box (a value shown as text that opens the command when clicked).
    /// </summary>
    public class NWRibbonTextBoxStyleButton : NWRibbonButton
    {
    }

    /// <summary>
    /// Button shown on the quick access toolbar: a copy of a ribbon item, running the same command.
    /// </summary>
    public class NWQATButton : NWRibbonButton
    {
        /// <summary>True when the button stands for a ribbon command item (a split button's child).</summary>
        public bool IsCommandItem { get; set; }

        public override void CopyFrom(RibbonItem other)
        {
            base.CopyFrom(other);
            if (other is NWRibbonButton button)
            {
                IsSplitChild = button.IsSplitChild;
            }
        }
    }

    /// <summary>
    /// Split button: its children are the commands; the one last chosen is shown.
    /// </summary>
    public class NWRibbonSplitButton : RibbonSplitButton, WpfCommand, IIdleUpdate
    {
        public NWRibbonSplitButton()
        {
            CommandHandler = this;
            Initialized += (sender, e) => NWRibbonUtil.InitializeRibbonItem(this);
            Items.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems == null)
                {
                    return;
                }

                foreach (object child in e.NewItems)
                {
                    if (child is NWRibbonButton button)
                    {
                        button.IsSplitChild = true;
                    }
                }
            };
        }

        public event EventHandler CanExecuteChanged;

        public void IdleUpdate()
        {
            CanExecute(this);
        }

        public bool CanExecute(object parameter)
        {
            if (parameter == null)
            {
                return IsEnabled;
            }

            bool enabled = false;
            foreach (RibbonItem child in Items)
            {
                if (child is RibbonCommandItem cmd_item)
                {
                    enabled |= NWRibbonCommandLink.CanExecute(cmd_item, cmd_item);
                    // The checked child is the one shown.
                    if (cmd_item.IsChecked || Current == null)
                    {
                        Current = cmd_item;
                    }
                }
            }

            IsEnabled = enabled;
            return enabled;
        }

        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            // The button runs its shown child; a child passed in runs itself.
            RibbonCommandItem target = parameter as RibbonCommandItem;
            if (target == null || target == this)
            {
                target = Current as RibbonCommandItem;
            }

            if (target != null)
            {
                NWRibbonCommandLink.Execute(target, target);
                Current = target;
            }
        }
    }

    /// <summary>
    /// Command item (a split button's or menu's child) bound to the command of its Id.
    /// </summary>
    public class NWRibbonCommandItem : RibbonCommandItem, WpfCommand, IIdleUpdate
    {
        public NWRibbonCommandItem()
        {
            CommandHandler = this;
            Initialized += OnItemInitialized;
        }

        public event EventHandler CanExecuteChanged;

        public void IdleUpdate()
        {
            CanExecute(this);
        }

        public virtual bool CanExecute(object parameter)
        {
            return NWRibbonCommandLink.CanExecute(this, parameter);
        }

        public virtual void Execute(object parameter)
        {
            NWRibbonCommandLink.Execute(this, parameter);
        }

        protected virtual void OnItemInitialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }
    }

    /// <summary>
    /// Menu item of a ribbon drop-down bound to the command of its Id.
    /// </summary>
    public class NWRibbonMenuItem : RibbonMenuItem, WpfCommand, IIdleUpdate
    {
        public NWRibbonMenuItem()
        {
            CommandHandler = this;
            Initialized += (sender, e) => NWRibbonUtil.InitializeRibbonItem(this);
        }

        public event EventHandler CanExecuteChanged;

        public void IdleUpdate()
        {
            CanExecute(this);
        }

        public virtual bool CanExecute(object parameter)
        {
            return NWRibbonCommandLink.CanExecute(this, parameter);
        }

        public virtual void Execute(object parameter)
        {
            NWRibbonCommandLink.Execute(this, parameter);
        }
    }

    /// <summary>
    /// Entry of the application menu bound to the command of its Id.
    /// </summary>
    public class NWApplicationMenuItem : NWRibbonMenuItem
    {
    }

    /// <summary>
    /// The application menu: its entries and the recent files it lists.
    /// </summary>
    public class NWAppMenu
    {
        public NWAppMenu()
        {
            Instance = this;
        }

        public static NWAppMenu Instance { get; private set; }

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        /// <summary>
        /// Shows each entry as its command says, and a sub-menu only while one of its entries shows.
        /// </summary>
        public void UpdateMenuVisibility()
        {
            foreach (RibbonItem item in Items)
            {
                if (CommandManager.FindCommand(item.Id) is IBaseCommand cmd)
                {
                    item.IsVisible = cmd.Visible;
                }

                if (item is RibbonMenuItem menu && menu.Items.Count > 0)
                {
                    foreach (RibbonItem child in menu.Items)
                    {
                        if (CommandManager.FindCommand(child.Id) is IBaseCommand child_cmd)
                        {
                            child.IsVisible = child_cmd.Visible;
                        }
                    }

                    item.IsVisible = menu.Items.Any(child => child.IsVisible);
                }
            }
        }

        /// <summary>
        /// The icon of a recent file: the shell's icon for the file's type, or none.
        /// </summary>
        public static ImageSource GetMRUItemIcon(string path, bool large)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                {
                    return null;
                }

                using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
                {
                    if (icon == null)
                    {
                        return null;
                    }

                    int size = large ? 32 : 16;
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                        icon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(size, size));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The program's ribbon: the tabs from its ribbon definition, the add-in tabs the plug-ins bring.
    /// </summary>
    public class NWRibbonControl : RibbonControl
    {
        public NWRibbonControl()
        {
            Instance = this;
            ComponentManager.Ribbon = this;
        }

        public static NWRibbonControl Instance { get; private set; }

        /// <summary>The add-in tabs by their cookie ("RoamerGUI_AddIns…").</summary>
        public Dictionary<string, RibbonTab> AllAddInsTabs { get; } = new Dictionary<string, RibbonTab>();

        /// <summary>Adds an add-in tab under its cookie.</summary>
        public void AddAddInsTab(RibbonTab tab)
        {
            AllAddInsTabs[NWRibbonCookieGenerator.GenerateObjectCookie(tab) ?? tab.Id] = tab;
            if (!Tabs.Contains(tab))
            {
                Tabs.Add(tab);
            }
        }

        public bool IsPluginTab(RibbonTab tab)
        {
            return tab != null && AllAddInsTabs.ContainsValue(tab);
        }

        /// <summary>A plug-in tab shows while one of its panels does.</summary>
        public bool UpdatePluginTab(RibbonTab tab)
        {
            return tab.Panels.Any(panel => panel.IsVisible);
        }

        /// <summary>Adds a panel to a tab, its items wrapped in a row panel.</summary>
        public RibbonPanel AddRibbonPanel(RibbonTab tab, string id, string title, IEnumerable<RibbonItem> items)
        {
            var row = new RibbonRowPanel();
            foreach (RibbonItem item in items)
            {
                row.Items.Add(item);
            }

            var source = new RibbonPanelSource { Id = id, Title = title };
            source.Items.Add(row);
            var panel = new RibbonPanel { Source = source };
            tab.Panels.Add(panel);
            return panel;
        }
    }

    /// <summary>
    /// The drop-down of a NWRibbonTreeCombo: a combo box whose list is the combo's tree. It attaches
    /// itself to the NWRibbonTreeCombo it shows (its DataContext) and passes on the tree's mouse and
    /// selection events.
    /// </summary>
    internal class NWTreeComboControl : ComboBox
    {
        public NWTreeComboControl()
        {
            DataContextChanged += (sender, e) =>
            {
                if (e.OldValue is NWRibbonTreeCombo old_combo && old_combo.TreeComboControl == this)
                {
                    old_combo.TreeComboControl = null;
                }

                if (e.NewValue is NWRibbonTreeCombo combo)
                {
                    combo.TreeComboControl = this;
                }
            };
        }

        public event MouseButtonEventHandler TreeItemMouseDown;

        public event MouseButtonEventHandler TreeItemMouseUp;

        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged;

        public event EventHandler PopupOpened;

        /// <summary>The tree item shown as chosen (kept apart from the tree's own selection).</summary>
        public object InternalSelectedItem
        {
            get => SelectedItem;
            set => SelectedItem = value;
        }

        /// <summary>Called by the tree's items when pressed.</summary>
        public void OnTreeItemMouseDown(object item, MouseButtonEventArgs e)
        {
            TreeItemMouseDown?.Invoke(item, e);
        }

        /// <summary>Called by the tree's items when released.</summary>
        public void OnTreeItemMouseUp(object item, MouseButtonEventArgs e)
        {
            TreeItemMouseUp?.Invoke(item, e);
        }

        /// <summary>Called by the tree when its selection changes.</summary>
        public void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedItemChanged?.Invoke(sender, e);
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            PopupOpened?.Invoke(this, e);
        }
    }
}
