// Stand-in for the Autodesk.Windows ribbon library (not served by any registry): the ribbon's item
// model (items, buttons, lists, combos, spinners, sliders, tabs, panels), the quick access toolbar
// and the component manager that holds them, written from the program's calls. A plain working
// model: the items keep what is set on them, collections hold their items, property changes are
// announced; the drawing of the ribbon is not part of it (WPF does not run here).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Autodesk.Windows
{
    /// <summary>Size an item is shown at.</summary>
    public enum RibbonItemSize
    {
        Standard,
        Large,
    }

    /// <summary>Standard commands the quick access toolbar adds by itself.</summary>
    [Flags]
    public enum QuickAccessStandardCommands
    {
        None = 0,
        Undo = 1,
        Redo = 2,
    }

    /// <summary>Help requests from the ribbon go to the host through this service.</summary>
    public interface IComponentHostService
    {
        void InvokeHelp(object sender);
    }

    /// <summary>Makes the cookie a ribbon object is saved and found again by.</summary>
    public interface ICookieGenerator
    {
        string GenerateCookie(object obj);
    }

    /// <summary>Finds saved objects again by their cookie.</summary>
    public interface IPersistentObjectSource
    {
        object GetObjectFromCookie(string cookie);
        string GetCookieForObject(object obj);
    }

    /// <summary>Base of everything the ribbon shows.</summary>
    public class RibbonItem : INotifyPropertyChanged, ISupportInitialize
    {
        private static long s_next_uid;

        // WPF-typed values are kept as object so that the item model loads where WPF does not.
        private object m_image;
        private object m_large_image;
        private object m_tooltip;
        private string m_id;
        private string m_text;
        private bool m_is_enabled = true;
        private bool m_is_visible = true;
        private bool m_is_initialized;

        public RibbonItem()
        {
            UID = "UID_" + System.Threading.Interlocked.Increment(ref s_next_uid);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised once the item is set up (after its properties are loaded).</summary>
        public event EventHandler Initialized;

        public string Id { get => m_id; set { m_id = value; NotifyPropertyChanged("Id"); } }

        public string UID { get; set; }

        public string Name { get; set; }

        public string Text { get => m_text; set { m_text = value; NotifyPropertyChanged("Text"); } }

        /// <summary>Text shown instead of Text where set.</summary>
        public string TextOverride { get; set; }

        public string Description { get; set; }

        public object Tag { get; set; }

        /// <summary>The cookie the item is saved under: set, or made by the component manager's
        /// cookie generator, or else the item's id.</summary>
        public string Cookie
        {
            get => m_cookie ?? ComponentManager.CookieGenerator?.GenerateCookie(this) ?? Id;
            set => m_cookie = value;
        }
        private string m_cookie;

        public bool IsEnabled { get => m_is_enabled; set { if (m_is_enabled != value) { m_is_enabled = value; NotifyPropertyChanged("IsEnabled"); } } }

        public bool IsVisible { get => m_is_visible; set { if (m_is_visible != value) { m_is_visible = value; NotifyPropertyChanged("IsVisible"); } } }

        public bool ShowText { get; set; } = true;

        public bool ShowImage { get; set; } = true;

        public RibbonItemSize Size { get; set; }

        public double MinWidth { get; set; }

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public System.Windows.Media.ImageSource Image
        {
            get => (System.Windows.Media.ImageSource)m_image;
            set { m_image = value; NotifyPropertyChanged("Image"); }
        }

        public System.Windows.Media.ImageSource LargeImage
        {
            get => (System.Windows.Media.ImageSource)m_large_image;
            set { m_large_image = value; NotifyPropertyChanged("LargeImage"); }
        }

        /// <summary>A RibbonToolTip, or plain text.</summary>
        public object ToolTip { get => m_tooltip; set { m_tooltip = value; NotifyPropertyChanged("ToolTip"); } }

        public bool IsInitialized => m_is_initialized;

        /// <summary>Copies the shown values of another item onto this one.</summary>
        public virtual void CopyFrom(RibbonItem other)
        {
            Id = other.Id;
            Name = other.Name;
            Text = other.Text;
            TextOverride = other.TextOverride;
            Description = other.Description;
            m_image = other.m_image;
            m_large_image = other.m_large_image;
            ToolTip = other.ToolTip;
            IsEnabled = other.IsEnabled;
            IsVisible = other.IsVisible;
            ShowText = other.ShowText;
            ShowImage = other.ShowImage;
            Size = other.Size;
            MinWidth = other.MinWidth;
            Width = other.Width;
            Tag = other.Tag;
        }

        public override string ToString()
        {
            return Text ?? Id ?? base.ToString();
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnInitialized(object sender, EventArgs e)
        {
            Initialized?.Invoke(sender, e);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            Initialize();
        }

        /// <summary>Ends the item's setup: raises Initialized once.</summary>
        public void Initialize()
        {
            if (m_is_initialized)
            {
                return;
            }

            m_is_initialized = true;
            OnInitialized(this, EventArgs.Empty);
        }
    }

    /// <summary>The items of a panel, row, list or toolbar.</summary>
    public class RibbonItemCollection : ObservableCollection<RibbonItem>
    {
        public RibbonItemCollection()
        {
        }

        public RibbonItemCollection(IEnumerable<RibbonItem> items) : base(items)
        {
        }
    }

    /// <summary>An item that runs a command when used.</summary>
    public class RibbonCommandItem : RibbonItem
    {
        private bool m_is_checked;
        private bool m_is_active;

        /// <summary>What runs the item: the item passes itself as the parameter.</summary>
        public ICommand CommandHandler { get; set; }

        public object CommandParameter { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsChecked { get => m_is_checked; set { if (m_is_checked != value) { m_is_checked = value; NotifyPropertyChanged("IsChecked"); } } }

        public bool IsActive { get => m_is_active; set { if (m_is_active != value) { m_is_active = value; NotifyPropertyChanged("IsActive"); } } }

        /// <summary>Runs the item's command the way a click does.</summary>
        public void Execute()
        {
            object parameter = CommandParameter ?? this;
            if (CommandHandler != null && CommandHandler.CanExecute(parameter))
            {
                CommandHandler.Execute(parameter);
            }
        }
    }

    public class RibbonButton : RibbonCommandItem
    {
    }

    public class RibbonToggleButton : RibbonButton
    {
    }

    public class RibbonLabel : RibbonItem
    {
    }

    public class RibbonSeparator : RibbonItem
    {
    }

    public class RibbonRowBreak : RibbonItem
    {
    }

    public class RibbonPanelBreak : RibbonItem
    {
    }

    public class RibbonMenuItem : RibbonCommandItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    /// <summary>A row of items inside a panel.</summary>
    public class RibbonRowPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    /// <summary>A button with a list of items under it; Current is the one shown.</summary>
    public class RibbonListButton : RibbonButton
    {
        private RibbonItem m_current;

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public RibbonItem Current { get => m_current; set { m_current = value; NotifyPropertyChanged("Current"); } }
    }

    public class RibbonSplitButton : RibbonListButton
    {
        public bool IsSplit { get; set; } = true;

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
    }

    public class RibbonMenuButton : RibbonListButton
    {
        public System.Windows.Style MenuItemStyle
        {
            get => (System.Windows.Style)m_menu_item_style;
            set => m_menu_item_style = value;
        }
        private object m_menu_item_style;
    }

    public class RibbonChecklistButton : RibbonListButton
    {
    }

    /// <summary>A drop-down list of items; Current is the chosen one.</summary>
    public class RibbonList : RibbonItem
    {
        private RibbonItem m_current;
        private object m_item_template;
        private object m_selection_box_item_template;

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public RibbonItem Current { get => m_current; set { m_current = value; NotifyPropertyChanged("Current"); } }

        public System.Windows.DataTemplate ItemTemplate
        {
            get => (System.Windows.DataTemplate)m_item_template;
            set => m_item_template = value;
        }

        public System.Windows.DataTemplate SelectionBoxItemTemplate
        {
            get => (System.Windows.DataTemplate)m_selection_box_item_template;
            set => m_selection_box_item_template = value;
        }
    }

    public class RibbonCombo : RibbonList
    {
        public bool IsEditable { get; set; }

        public ICommand CommandHandler { get; set; }
    }

    public class RibbonGallery : RibbonCombo
    {
        public bool IsVirtualizing { get; set; } = true;
    }

    /// <summary>A text box; the text is shown through ConvertToString and read through ConvertFromString.</summary>
    public class RibbonTextBox : RibbonItem
    {
        public string Value
        {
            get => Text;
            set => Text = value;
        }

        public ICommand CommandHandler { get; set; }

        protected virtual string ConvertToString(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        protected virtual object ConvertFromString(string source)
        {
            return source;
        }
    }

    /// <summary>A number box with up and down arrows; Value moves by Change within Minimum..Maximum.</summary>
    public class RibbonSpinner : RibbonItem
    {
        private object m_value;

        /// <summary>Raised with the name "Value" when the value changes.</summary>
        public event PropertyChangedEventHandler ValueChanged;

        public object Value
        {
            get => m_value;
            set
            {
                if (!Equals(m_value, value))
                {
                    m_value = value;
                    NotifyPropertyChanged("Value");
                    ValueChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
                }
            }
        }

        public object Minimum { get; set; }

        public object Maximum { get; set; }

        public object Change { get; set; }

        /// <summary>The value as the box shows it.</summary>
        public string ValueText => ConvertToString(Value, System.Globalization.CultureInfo.CurrentCulture);

        /// <summary>Sets the value from what was typed into the box; text that reads as no value is ignored.</summary>
        public void SetValueFromText(string text)
        {
            object value = ConvertFromString(text, System.Globalization.CultureInfo.CurrentCulture);
            if (value != null)
            {
                Value = value;
            }
        }

        protected virtual string ConvertToString(object value, System.Globalization.CultureInfo info)
        {
            return value == null ? string.Empty : Convert.ToString(value, info);
        }

        protected virtual object ConvertFromString(string stringValue, System.Globalization.CultureInfo info)
        {
            return double.TryParse(stringValue, System.Globalization.NumberStyles.Float, info, out double d) ? (object)d : null;
        }
    }

    /// <summary>A slider with an optional text box beside it.</summary>
    public class RibbonSlider : RibbonItem
    {
        private double m_value;
        private string m_text_box1_text;

        public double Value { get => m_value; set { if (m_value != value) { m_value = Math.Max(Minimum, Math.Min(Maximum, value)); NotifyPropertyChanged("Value"); } } }

        public double Minimum { get; set; }

        public double Maximum { get; set; } = 100.0;

        public System.Windows.Visibility TextBox1Visibility
        {
            get => m_text_box1_visibility is System.Windows.Visibility v ? v : System.Windows.Visibility.Collapsed;
            set => m_text_box1_visibility = value;
        }
        private object m_text_box1_visibility;

        public string TextBox1Text { get => m_text_box1_text; set { if (m_text_box1_text != value) { m_text_box1_text = value; NotifyPropertyChanged("TextBox1Text"); } } }
    }

    /// <summary>The control that shows one ribbon item; its DataContext is the item.</summary>
    public class RibbonItemControl : System.Windows.Controls.ContentControl
    {
    }

    /// <summary>The control a RibbonSlider is drawn with.</summary>
    public class SliderControl : System.Windows.Controls.Control
    {
    }

    /// <summary>The items of one panel.</summary>
    public class RibbonPanelSource : INotifyPropertyChanged
    {
        private static long s_next_uid;

        public RibbonPanelSource()
        {
            UID = "UID_PanelSource_" + System.Threading.Interlocked.Increment(ref s_next_uid);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public string UID { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonPanel : INotifyPropertyChanged
    {
        private bool m_is_visible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public RibbonPanelSource Source { get; set; }

        public bool IsVisible
        {
            get => m_is_visible;
            set
            {
                if (m_is_visible != value)
                {
                    m_is_visible = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsVisible"));
                }
            }
        }

        public bool IsEnabled { get; set; } = true;

        public RibbonTab Tab { get; internal set; }
    }

    public class RibbonPanelCollection : ObservableCollection<RibbonPanel>
    {
    }

    /// <summary>A ribbon tab and its panels.</summary>
    public class RibbonTab : INotifyPropertyChanged
    {
        private static long s_next_uid;
        private bool m_is_visible = true;
        private bool m_is_active;

        public RibbonTab()
        {
            UID = "UID_Tab_" + System.Threading.Interlocked.Increment(ref s_next_uid);
            Panels.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (RibbonPanel panel in e.NewItems)
                    {
                        panel.Tab = this;
                    }
                }
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public string UID { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsContextualTab { get; set; }

        public bool IsMergedContextualTab { get; set; }

        public object Tag { get; set; }

        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();

        public bool IsVisible
        {
            get => m_is_visible;
            set { if (m_is_visible != value) { m_is_visible = value; Notify("IsVisible"); } }
        }

        public bool IsActive
        {
            get => m_is_active;
            set { if (m_is_active != value) { m_is_active = value; Notify("IsActive"); } }
        }

        public bool IsEnabled { get; set; } = true;

        private void Notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class RibbonTabCollection : ObservableCollection<RibbonTab>
    {
    }

    /// <summary>The ribbon: its tabs and the active one.</summary>
    public class RibbonControl : INotifyPropertyChanged
    {
        private RibbonTab m_active_tab;

        public event PropertyChangedEventHandler PropertyChanged;

        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();

        public RibbonTab ActiveTab
        {
            get => m_active_tab;
            set
            {
                if (m_active_tab == value)
                {
                    return;
                }

                if (m_active_tab != null)
                {
                    m_active_tab.IsActive = false;
                }

                m_active_tab = value;
                if (m_active_tab != null)
                {
                    m_active_tab.IsActive = true;
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ActiveTab"));
            }
        }

        public bool IsVisible { get; set; } = true;

        /// <summary>The first item with the given id in the tabs' panels (rows and lists included).</summary>
        public RibbonItem FindItem(string id, bool searchInQuickAccessToolBar)
        {
            foreach (RibbonTab tab in Tabs)
            {
                foreach (RibbonPanel panel in tab.Panels)
                {
                    RibbonItem found = panel.Source == null ? null : FindIn(panel.Source.Items, id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            if (searchInQuickAccessToolBar)
            {
                return FindIn(ComponentManager.QuickAccessToolBar.Items, id);
            }

            return null;
        }

        public RibbonTab FindTab(string id)
        {
            return Tabs.FirstOrDefault(t => t.Id == id);
        }

        private static RibbonItem FindIn(IEnumerable<RibbonItem> items, string id)
        {
            foreach (RibbonItem item in items)
            {
                if (item.Id == id)
                {
                    return item;
                }

                IEnumerable<RibbonItem> children =
                    (item as RibbonRowPanel)?.Items ?? (item as RibbonListButton)?.Items ?? (item as RibbonList)?.Items ?? (IEnumerable<RibbonItem>)(item as RibbonMenuItem)?.Items;
                if (children != null)
                {
                    RibbonItem found = FindIn(children, id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }
    }

    /// <summary>Holds the application's ribbon, quick access toolbar and host services.</summary>
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; set; }

        public static ToolBars.QuickAccessToolBarSource QuickAccessToolBar { get; } = new ToolBars.QuickAccessToolBarSource();

        public static IComponentHostService HostService { get; set; }

        public static ICookieGenerator CookieGenerator { get; set; }
    }
}

namespace Autodesk.Windows.ToolBars
{
    /// <summary>The quick access toolbar: its items and its customise menu.</summary>
    public class QuickAccessToolBarSource
    {
        public Autodesk.Windows.RibbonItemCollection Items { get; } = new Autodesk.Windows.RibbonItemCollection();

        /// <summary>Entries of the toolbar's customise menu.</summary>
        public Autodesk.Windows.RibbonItemCollection CustomizeCommands { get; } = new Autodesk.Windows.RibbonItemCollection();

        /// <summary>The show/hide entries of the customise menu.</summary>
        public Autodesk.Windows.RibbonItemCollection CustomizeVisibilityItems { get; } = new Autodesk.Windows.RibbonItemCollection();

        public Autodesk.Windows.QuickAccessStandardCommands DefaultCommands { get; set; }

        public double MinimumWidth { get; set; }

        public bool IsShowMenuBarCommandVisible { get; set; } = true;

        public bool IsVisible { get; set; } = true;
    }
}

namespace Autodesk.Windows.Configuration
{
    /// <summary>Reads and writes the ribbon's saved layout (tabs, panels, toolbar) as XML.</summary>
    public static class RibbonStateSerializer
    {
    }
}

namespace Autodesk.Internal.Windows
{
    /// <summary>The tooltip window the ribbon shows; its DataContext is the item it describes.</summary>
    public class ToolTip : System.Windows.Controls.ToolTip
    {
    }
}
