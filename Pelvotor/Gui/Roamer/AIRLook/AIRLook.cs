/*
 * Ribbon controls that bind to the application's command registry. Each control looks up a command
 * by its own Id through CommandManager.FindCommand, pushes user input into it with Execute, and
 * pulls enabled, checked and value state back through its CanExecute, which IdleUpdate calls where
 * it is shown. The value controls clear a flag around their own programmatic writes so that a
 * refresh is not echoed back to the command as a new Execute. Numeric text is parsed and formatted
 * according to a UnitType taken from the command, and NaN or infinite results are rejected. The
 * other types route ribbon help requests to a command's help, toggle a dock window, and gate
 * download and upload buttons through DarkSkyUI checks.
 */
using System;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    #region Commands
    /// <summary>
    /// Handles ribbon help requests by mapping the item behind the request to a registered command
    /// and asking that command to show its own help.
    /// </summary>
    public class NWComponentHostService : Autodesk.Windows.IComponentHostService
    {
        #region Properties
        #endregion

        #region Event
        /// <summary>
        /// The sender is either a tooltip, whose DataContext carries the ribbon item, or the ribbon
        /// item itself. Any other sender yields no item and the request is dropped. With an item,
        /// its Id is looked up as a command and that command's help is shown. Only when no command
        /// matches and the Id is exactly "ID_Help" is the default help file opened, so other
        /// unknown Ids do nothing.
        /// </summary>
        public void InvokeHelp(Object sender)
        {
            // Returns before any lookup while NWHelp.IgnoreHelpRequest is set.
            if (NWHelp.IgnoreHelpRequest) { return; }

            Autodesk.Windows.RibbonItem item = null;
            Autodesk.Internal.Windows.ToolTip tip = sender as Autodesk.Internal.Windows.ToolTip;
            if (tip != null)
            {
                item = tip.DataContext as Autodesk.Windows.RibbonItem;
            }
            else
            {
                item = sender as Autodesk.Windows.RibbonItem;
            }

            if (item != null)
            {
                string nwcmdid = item.Id;
                Autodesk.Pelvotor.Gui.Interface.IBaseCommand cmd
                  = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(nwcmdid);
                if (cmd != null)
                {
                    cmd.ShowHelp();
                }
                else
                {
                    if (item.Id == "ID_Help")
                    {
                        // show default help
                        NWHelp.ShowHelp(NWHelp.DefaultHelpFile);
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Combo whose enabled state and shown selection come from an IComboCommand registered under
    /// the combo's Id. CanExecute maps the command's current index onto Items and writes the text
    /// to show on the chosen item's DisplayText.
    /// </summary>
    public class NWRibbonCommandCombo : NWRibbonCombo, IIdleUpdate
    {
        /// <summary>
        /// Hidden item that becomes Current when the command's index matches no entry, so Current
        /// and the DisplayText write always have a target.
        /// </summary>
        private NWRibbonCommandComboItem m_dummy_item;

        /// <summary>
        /// When true, the closed combo shows the command's own DisplayText, or the item's default
        /// text, instead of the selected item's Text. Initialization then also swaps in a selection
        /// box template for that text.
        /// </summary>
        public bool UseCommandDisplayTextWhenClosed { get; set; }

        public NWRibbonCommandCombo()
        {
            // The template is read from application resources by key; if the key is missing, the
            // as-cast leaves ItemTemplate null.
            this.ItemTemplate = System.Windows.Application.Current.Resources["AIRLook_NWRibbonCommandComboItemTemplate"]
              as System.Windows.DataTemplate;

            // A dummy item when the combo is closed.
            this.m_dummy_item = new NWRibbonCommandComboItem();
            this.m_dummy_item.IsVisible = false; // hide it on ribbon
        }

        /// <summary>
        /// Re-reads the command on every call. A missing or non-combo command disables the combo
        /// and leaves Current untouched. Otherwise the out index picks the item. For example, with
        /// three items an index of 1 selects Items[1], while -1 or 3 falls to the hidden item, as
        /// does any index when Items is empty.
        /// </summary>
        protected override void CanExecute()
        {
            NWRibbonCommandComboItem selected_item = null;
            Autodesk.Pelvotor.Gui.Interface.IComboCommand combocmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IComboCommand;
            if (combocmd == null)
            {
                this.IsEnabled = false;
                return;
            }
            int currentIndex;
            int configId;
            bool enabled = combocmd.CanExecute(this, out currentIndex, out configId);
            this.IsEnabled = enabled;

            if (this.Items.Count > 0)
            {
                if (currentIndex >= 0 && currentIndex < this.Items.Count)
                {
                    selected_item = this.Items[currentIndex] as NWRibbonCommandComboItem;
                }
                else
                {
                    // Null candidate index is given a dummy item when closed.
                    selected_item = this.m_dummy_item;
                }
            }
            else
            {
                selected_item = this.m_dummy_item;
            }

            if (this.UseCommandDisplayTextWhenClosed)
            {
                // The command's DisplayText wins when it is non-empty; otherwise NWRibbonUtil
                // supplies the item's default text. Accelerator markers are stripped by
                // RemoveAccelerator before the text is shown.
                string dspText = !String.IsNullOrEmpty(combocmd.DisplayText) ?
                  combocmd.DisplayText : NWRibbonUtil.GetItemDefaultText(selected_item);
                selected_item.DisplayText = Autodesk.Pelvotor.Gui.Command.CommandManager.RemoveAccelerator(dspText);
            }
            else
            {
                // Without that option, the closed combo mirrors the selected item's Text.
                selected_item.DisplayText = selected_item.Text;
            }

            // Current is assigned only after DisplayText is set, so the item that becomes current
            // already carries its final text.
            this.Current = selected_item;
        }

        /// <summary>
        /// Runs the base initialization first. The selection box template is switched only if
        /// UseCommandDisplayTextWhenClosed is already true at this point; setting the flag later
        /// does not swap the template.
        /// </summary>
        protected override void NWRibbonCombo_Initialized(object sender, EventArgs e)
        {
            base.NWRibbonCombo_Initialized(sender, e);

            if (this.UseCommandDisplayTextWhenClosed)
            {
                this.SelectionBoxItemTemplate = System.Windows.Application.Current.Resources["AIRLook_NWRibbonGenericComboSelectionBoxItemTemplate"]
                  as System.Windows.DataTemplate;
            }
        }
    }

    /// <summary>
    /// Entry of an NWRibbonCommandCombo that is backed by its own IToggleCommand, found through the
    /// item's Id. A click runs that command, and the can-execute query refreshes the item's enabled
    /// and checked state from it.
    /// </summary>
    public class NWRibbonCommandComboItem : NWRibbonComboItem
    {
        /// <summary>
        /// One RoutedCommand shared by every item, created and bound once in the static
        /// constructor.
        /// </summary>
        private static System.Windows.Input.RoutedCommand m_itemclick;

        #region Properties
        /// <summary>
        /// Text shown for this item while it is the combo's Current;
        /// NWRibbonCommandCombo.CanExecute writes it.
        /// </summary>
        public string DisplayText { get; set; }

        public static System.Windows.Input.RoutedCommand CustomComboItemClick
        {
            get { return m_itemclick; }
        }
        #endregion

        /// <summary>
        /// Registers a class-level binding on RibbonItemControl, so every instance of that control
        /// type handles CustomComboItemClick through OnClickItem and CanClickItem without
        /// per-instance bindings. The item itself is found from the event's source at run time.
        /// </summary>
        static NWRibbonCommandComboItem()
        {
            m_itemclick = new System.Windows.Input.RoutedCommand();
            System.Windows.Input.CommandManager.RegisterClassCommandBinding(
              typeof(Autodesk.Windows.RibbonItemControl),
              new System.Windows.Input.CommandBinding(CustomComboItemClick,
                OnClickItem,
                CanClickItem));
        }

        public NWRibbonCommandComboItem()
        {
            this.Initialized += new EventHandler(NWRibbonCommandComboItem_Initialized);
        }

        private void NWRibbonCommandComboItem_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        #region Events
        /// <summary>
        /// Recovers the item from the DataContext of the element that raised the command. Sources
        /// bound to anything else are ignored.
        /// </summary>
        private static void OnClickItem(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
        {
            NWRibbonCommandComboItem item = (args.OriginalSource as System.Windows.FrameworkElement).DataContext
              as NWRibbonCommandComboItem;
            if (item != null)
            {
                item.OnExecute();
            }
        }

        /// <summary>
        /// Refreshes the item's enabled and checked state from its command as a side effect, but
        /// always reports the routed command as executable. Whether a click does anything is
        /// decided by OnExecute finding the command.
        /// </summary>
        private static void CanClickItem(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            NWRibbonCommandComboItem item = (e.OriginalSource as System.Windows.FrameworkElement).DataContext
              as NWRibbonCommandComboItem;
            if (item != null)
            {
                item.CanExecute();
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// A missing or non-toggle command disables the item. Otherwise IsEnabled and IsChecked are
        /// written only when they differ from the command's answer. The configId out value is not
        /// used here.
        /// </summary>
        private void CanExecute()
        {
            Autodesk.Pelvotor.Gui.Interface.IToggleCommand nwcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IToggleCommand;
            if (nwcmd == null)
            {
                this.IsEnabled = false;
                return;
            }
            bool ischecked;
            int configId;
            bool enabled = nwcmd.CanExecute(this, out ischecked, out configId);
            if (enabled != this.IsEnabled)
            {
                this.IsEnabled = enabled;
            }
            if (ischecked != this.IsChecked)
            {
                this.IsChecked = ischecked;
            }

        }

        /// <summary>
        /// Runs the toggle command in the UI execution context. Does nothing when no IToggleCommand
        /// is registered under the item's Id.
        /// </summary>
        private void OnExecute()
        {
            Autodesk.Pelvotor.Gui.Interface.IToggleCommand nwcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IToggleCommand;
            if (nwcmd == null) { return; }
            nwcmd.Execute(this,
              Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextUi);
        }
        #endregion

    }

    /// <summary>
    /// Ribbon button that acts as its own ICommand handler and shows or hides the NWDockWindow
    /// assigned to DockWindow. IsChecked mirrors whether that window is open.
    /// </summary>
    public class NWRibbonDockWindowCommandItem : Autodesk.Windows.RibbonCommandItem,
      System.Windows.Input.ICommand, IIdleUpdate
    {
        private string m_dockWindowName;
        private Autodesk.Pelvotor.Gui.ToolkitWrappers.NWDockWindow m_dockWindow;

        public NWRibbonDockWindowCommandItem()
          : base()
        {
            // Setting CommandHandler to this routes the ribbon's CanExecute and Execute calls to
            // the ICommand members below.
            this.CommandHandler = this;
            // Every instance shares this fixed Id; DockWindow, not the Id, decides which window
            // the item controls.
            this.Id = "RoamerGUI_DynamicDockWindow";
            this.Initialized += new EventHandler(NWRibbonDockWindowCommandItem_Initialized);
        }

        #region Methods Idle
        /// <summary>
        /// Passes itself as the parameter because CanExecute treats a null parameter as a read-only
        /// query.
        /// </summary>
        public void IdleUpdate()
        {
            this.CanExecute(this);
        }
        #endregion

        #region Methods System.Windows.Input.ICommand

        /// <summary>
        /// A null parameter returns the current IsEnabled unchanged. Any other parameter refreshes
        /// state: with a window assigned, IsChecked becomes the inverse of Closed and the item is
        /// enabled; without one, the item is disabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (parameter == null) { return this.IsEnabled; }
            if (this.DockWindow != null)
            {
                // Simply set the IsChecked.
                this.IsChecked = !this.DockWindow.Closed;
                this.IsEnabled = true;
            }
            else
            {
                this.IsEnabled = false;
            }
            return this.IsEnabled;
        }

        /// <summary>
        /// A null parameter is ignored. Any other value flips the window's Closed flag, and the
        /// next refresh reflects that in IsChecked.
        /// </summary>
        public void Execute(object parameter)
        {
            if (parameter == null) { return; }
            // Simply toggle the window state.
            this.ToggleWindow();

        }

        /// <summary>
        /// Raised only through RaiseCanExecuteChanged, so listeners re-query CanExecute only when
        /// that method is called.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Events
        private void NWRibbonDockWindowCommandItem_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing until DockWindow is assigned.
        /// </summary>
        private void ToggleWindow()
        {
            if (this.DockWindow != null)
            {
                // invert here
                this.DockWindow.Closed = !this.DockWindow.Closed;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Window toggled by this item; while it is null, the item stays disabled.
        /// </summary>
        public Autodesk.Pelvotor.Gui.ToolkitWrappers.NWDockWindow DockWindow
        {
            get { return m_dockWindow; }
            set
            {
                if (this.m_dockWindow != value)
                {
                    this.m_dockWindow = value;
                }
            }
        }

        public string DockWindowName
        {
            get { return m_dockWindowName; }
            set
            {
                if (this.m_dockWindowName != value)
                {
                    this.m_dockWindowName = value;
                }
            }
        }
        #endregion
    }
    #endregion

    #region Slider Control

    /// <summary>
    /// Slider visual that turns mouse presses and releases into BeginChange and EndChange calls on
    /// the NWRibbonFloatSlider in its DataContext.
    /// </summary>
    public class NWRibbonSliderControl : Autodesk.Windows.SliderControl
    {
        /// <summary>
        /// True from the start of a drag until the release. Either the capture handler or the
        /// button-down handler may run first for a press; whichever does starts the drag, and this
        /// flag stops the other from sending a second BeginChange.
        /// </summary>
        private bool m_drag_started;
        public NWRibbonSliderControl()
        {
            this.GotMouseCapture += new System.Windows.Input.MouseEventHandler(NWRibbonSliderControl_GotMouseCapture);
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(NWRibbonSliderControl_MouseLeftButtonDown);
            this.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(NWRibbonSliderControl_MouseLeftButtonUp);
        }

        /// <summary>
        /// Starts the drag when capture arrives first, guarded by the same flag as the button-down
        /// handler.
        /// </summary>
        private void NWRibbonSliderControl_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!this.m_drag_started)
            {
                NWRibbonFloatSlider slider = this.DataContext as NWRibbonFloatSlider;
                if (slider != null)
                {
                    slider.OnMouseLeftButtonDown();
                    this.m_drag_started = true;
                }
            }
        }

        /// <summary>
        /// Sends EndChange with the slider's current Value, then records this control on the slider
        /// so its CanExecute can reach the TextBox1 template part. The flag is cleared only when a
        /// slider is found in DataContext.
        /// </summary>
        private void NWRibbonSliderControl_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NWRibbonFloatSlider slider = this.DataContext as NWRibbonFloatSlider;
            if (slider != null)
            {
                slider.OnMouseLeftButtonUp();
                slider.SliderControl = this;
                this.m_drag_started = false;
            }
        }

        /// <summary>
        /// Same start-of-drag step as the capture handler, sharing its flag.
        /// </summary>
        private void NWRibbonSliderControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!this.m_drag_started)
            {
                NWRibbonFloatSlider slider = this.DataContext as NWRibbonFloatSlider;
                if (slider != null)
                {
                    slider.OnMouseLeftButtonDown();
                    this.m_drag_started = true;
                }
            }
        }
    }

    /// <summary>
    /// Slider bound to an IFloatCommand by Id. Value changes made by the user send Change, the
    /// slider control's mouse handlers send BeginChange and EndChange, and CanExecute pulls the
    /// command's value, range and display text back into the slider.
    /// </summary>
    public class NWRibbonFloatSlider : Autodesk.Windows.RibbonSlider, IIdleUpdate
    {
        /// <summary>
        /// Last configuration id seen from the command. It starts at 0, so a command that first
        /// reports 0 never triggers RebuildGUI, and the slider keeps its initial range until the id
        /// changes.
        /// </summary>
        private int m_configId = 0;
        /// <summary>
        /// Unit mode used to parse typed text. The constructor sets it to None, and it changes only
        /// through Mode.
        /// </summary>
        private Autodesk.Pelvotor.Gui.Interface.UnitType m_mode;
        private NWRibbonSliderControl m_slidercontrol;
        /// <summary>
        /// Cleared while CanExecute writes TextBox1Text, so the PropertyChanged handler does not
        /// parse text that came from the command.
        /// </summary>
        private bool m_need_update_value = true;
        /// <summary>
        /// Cleared while CanExecute writes Value, so the PropertyChanged handler does not send the
        /// command's own value back to it as a Change.
        /// </summary>
        private bool m_value_change_by_UI = true;

        public NWRibbonFloatSlider()
        {
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(NWRibbonFloatSlider_PropertyChanged);
            this.Initialized += new EventHandler(NWRibbonFloatSlider_Initialized);
            this.Mode = Autodesk.Pelvotor.Gui.Interface.UnitType.None;
        }

        /// <summary>
        /// Set by NWRibbonSliderControl on mouse-up. Until then it is null, and CanExecute skips
        /// the template text box step.
        /// </summary>
        public NWRibbonSliderControl SliderControl
        {
            get { return m_slidercontrol; }
            set
            {
                if (this.m_slidercontrol != value)
                {
                    this.m_slidercontrol = value;
                }
            }
        }

        public void IdleUpdate()
        {
            this.CanExecute();
        }

        /// <summary>
        /// Sends a Change event in the UI execution context. It is used for every Value change that
        /// did not come from CanExecute.
        /// </summary>
        public void OnExecute(double newValue)
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd == null) { return; }
            floatcmd.Execute(this,
              newValue,
              Autodesk.Pelvotor.Gui.Interface.NumericCommandEventType.Change,
              Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextUi);
        }

        /// <summary>
        /// When the config id changed, the range is rebuilt before Value is written, so the value
        /// is set against the new Minimum and Maximum. IsEnabled is assigned last, after the value
        /// and text updates.
        /// </summary>
        public void CanExecute()
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand fltcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (fltcmd == null)
            {
                this.IsEnabled = false;
                return;
            }
            double newValue;
            int configid;
            bool enabled = fltcmd.CanExecute(this, out newValue, out configid);
            if (configid != m_configId)
            {
                this.RebuildGUI(fltcmd);
                m_configId = configid;
            }
            bool need_update_textbox = false;
            // Exact comparison: any difference rewrites Value and marks the text box for refresh.
            if (this.Value != newValue)
            {
                m_value_change_by_UI = false;
                this.Value = newValue;
                m_value_change_by_UI = true;
                need_update_textbox = true;
            }

            // Textbox for text entry
            string txt = !String.IsNullOrEmpty(fltcmd.DisplayText) ?
              fltcmd.DisplayText : NWRibbonUtil.GetItemDefaultText(this);
            // txt holds the command's DisplayText, or the default item text when that is empty,
            // with accelerator markers removed before it is compared with TextBox1Text.
            txt = Autodesk.Pelvotor.Gui.Command.CommandManager.RemoveAccelerator(txt);
            // Only a visible text box is updated, and only when its text differs.
            // m_need_update_value is cleared around the write so the text is not parsed back into
            // Value.
            if (this.TextBox1Visibility == System.Windows.Visibility.Visible && this.TextBox1Text != txt)
            {
                need_update_textbox = true;
                this.m_need_update_value = false;
                this.TextBox1Text = txt;
                this.m_need_update_value = true;
            }
            // Must SelectAll. This notifies the track bar to move 
            // accordingly. This is bizarre, but it works.
            if (need_update_textbox && this.SliderControl != null)
            {
                // Looks up the TextBox named TextBox1 in the slider control's template; a template
                // without that part skips the step.
                System.Windows.Controls.TextBox tbox
                  = this.SliderControl.Template.FindName("TextBox1", this.SliderControl) as System.Windows.Controls.TextBox;
                if (tbox != null)
                {
                    tbox.SelectAll();
                    tbox.Text = this.TextBox1Text;
                }
            }
            this.IsEnabled = enabled;
        }

        /// <summary>
        /// Sends EndChange with the current Value; NWRibbonSliderControl calls this when the left
        /// button is released.
        /// </summary>
        public void OnMouseLeftButtonUp()
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd != null)
            {
                floatcmd.Execute(this,
                  this.Value,
                  Autodesk.Pelvotor.Gui.Interface.NumericCommandEventType.EndChange,
                  Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextUi);
            }
        }

        /// <summary>
        /// Sends BeginChange with the value at the start of the drag; the control's flag keeps this
        /// to one call per press.
        /// </summary>
        public void OnMouseLeftButtonDown()
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd != null)
            {
                floatcmd.Execute(this,
                  this.Value,
                  Autodesk.Pelvotor.Gui.Interface.NumericCommandEventType.BeginChange,
                  Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextUi);
            }
        }

        /// <summary>
        /// Unit mode for text entry. The setter only stores a different value and raises no
        /// notification.
        /// </summary>
        public Autodesk.Pelvotor.Gui.Interface.UnitType Mode
        {
            get { return m_mode; }
            set
            {
                if (this.m_mode != value)
                {
                    this.m_mode = value;
                }
            }
        }

        #region Events
        /// <summary>
        /// Applied to a parsed text value before it becomes Value. The base returns it unchanged,
        /// and a subclass can override it.
        /// </summary>
        protected virtual double ValueConversion(double val)
        {
            return val;
        }

        private void NWRibbonFloatSlider_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        /// <summary>
        /// Applies the command's display range, using Double.MinValue or Double.MaxValue for an
        /// open end. The write order keeps Minimum at or below Maximum between the two writes. For
        /// example, going from 0..10 to 20..30, the new minimum 20 exceeds the old maximum 10, so
        /// Maximum is raised to 30 first. Going from 20..30 to 0..10 takes the else branch, which
        /// lowers Minimum to 0 before Maximum drops to 10.
        /// </summary>
        private void RebuildGUI(Autodesk.Pelvotor.Gui.Interface.IFloatCommand cmd)
        {
            // Update float values
            if (cmd == null) { return; }
            if (cmd.DisplayMinRange > this.Maximum)
            {
                this.Maximum = (cmd.HasMaxRange) ?
                  cmd.DisplayMaxRange : Double.MaxValue;
                this.Minimum = (cmd.HasMinRange) ?
                  cmd.DisplayMinRange : Double.MinValue;
            }
            else
            {
                this.Minimum = (cmd.HasMinRange) ?
                  cmd.DisplayMinRange : Double.MinValue;
                this.Maximum = (cmd.HasMaxRange) ?
                  cmd.DisplayMaxRange : Double.MaxValue;
            }
        }

        /// <summary>
        /// Handles two sources of change. A Value change made by the UI is forwarded as Change. A
        /// typed TextBox1Text change is parsed by Mode and written to Value, which raises the Value
        /// branch and executes the command.
        /// </summary>
        private void NWRibbonFloatSlider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" && this.m_value_change_by_UI == true)
            {
                this.OnExecute(this.Value);
            }
            else if (e.PropertyName == "TextBox1Text")
            {
                if (this.m_need_update_value == false) { return; } // Source change programmatically

                double val = 0;
                bool success = false;
                string textVal = this.TextBox1Text;
                if (!String.IsNullOrEmpty(this.TextBox1Text))
                {
                    // None parses with Double.TryParse and fails quietly on bad text. Linear and
                    // Angular hand the text to UnitWatcher and are always counted as parsed, so a
                    // NaN from them is caught below. Any other Mode leaves success false and Value
                    // untouched.
                    switch (this.Mode)
                    {
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.None:
                            double tmp;
                            if (Double.TryParse(this.TextBox1Text, out tmp))
                            {
                                val = tmp;
                                success = true;
                            }
                            break;
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.Linear:
                            val = UnitWatcher.StringToLinearDisplayValue(this.TextBox1Text);
                            success = true;
                            break;
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.Angular:
                            val = UnitWatcher.StringToAngularDisplayValue(this.TextBox1Text);
                            success = true;
                            break;
                    }
                }
                if (success)
                {
                    // A NaN result is dropped, and Value keeps its old value.
                    if (Double.IsNaN(val)) { return; }
                    val = this.ValueConversion(val);
                    // An equal value is not written, so no extra Change is sent.
                    if (val != this.Value)
                    {
                        this.Value = val;
                    }
                }
            }
        }

        private void onMouseLeftUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void onMouseLeftDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        #endregion
    }

    #region Spinner
    /// <summary>
    /// Spinner bound to an IFloatCommand by Id. It formats and parses its text through the
    /// command's unit mode and forwards user changes as Change events.
    /// </summary>
    public class NWRibbonFloatSpinner : Autodesk.Windows.RibbonSpinner, IIdleUpdate
    {
        /// <summary>
        /// Last configuration id. It starts at 0, so a first report of 0 does not rebuild, and
        /// mode, step and range keep their defaults until the id changes.
        /// </summary>
        private int m_configId = 0;
        /// <summary>
        /// Unit mode used by ConvertToString and ConvertFromString; RebuildGUI copies it from the
        /// command.
        /// </summary>
        private Autodesk.Pelvotor.Gui.Interface.UnitType m_mode;
        /// <summary>
        /// False while the code itself writes Value, step or range, so the ValueChanged handler
        /// does not send those changes to the command.
        /// </summary>
        private bool m_update_by_UI = true;
        public NWRibbonFloatSpinner()
        {
            this.ValueChanged += new System.ComponentModel.PropertyChangedEventHandler(NWRibbonFloatSpinner_PropertyChanged);
            this.Initialized += new EventHandler(NWRibbonFloatSpinner_Initialized);

        }

        #region IIdleUpdate
        public void IdleUpdate()
        {
            this.CanExecute();
        }
        #endregion

        public void OnExecute(double newValue)
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd == null) { return; }
            floatcmd.Execute(this,
              newValue,
              Autodesk.Pelvotor.Gui.Interface.NumericCommandEventType.Change,
              Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextUi);
        }

        /// <summary>
        /// After a config change, the range is rebuilt and Value is rewritten even if the number is
        /// unchanged. Otherwise Value is written only when it differs. Enabled state and visibility
        /// are taken from the command on every call.
        /// </summary>
        public void CanExecute()
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd == null)
            {
                this.IsEnabled = false;
                return;
            }
            double newValue;
            int configid;
            bool enabled = floatcmd.CanExecute(this, out newValue, out configid);
            if (configid != m_configId)
            {
                this.RebuildGUI(floatcmd);
                m_configId = configid;

                this.UpdateValue(newValue, true);
            }
            else
            {
                this.UpdateValue(newValue, false);
            }

            this.IsEnabled = enabled;
            this.IsVisible = floatcmd.Visible;
        }

        /// <summary>
        /// Does nothing while Value is null. Otherwise it writes newVal when it differs or when
        /// forced, with the UI flag cleared so the write does not return through the ValueChanged
        /// handler as a Change.
        /// </summary>
        private void UpdateValue(double newVal, bool forceUpdate)
        {
            if (this.Value != null)
            {
                double oVal = (double)this.Value;
                if (oVal != newVal || forceUpdate)
                {
                    m_update_by_UI = false;
                    this.Value = newVal;
                    m_update_by_UI = true;
                }
            }
        }


        public Autodesk.Pelvotor.Gui.Interface.UnitType Mode
        {
            get { return m_mode; }
            set
            {
                if (this.m_mode != value)
                {
                    this.m_mode = value;
                }
            }
        }

        #region event

        /// <summary>
        /// Formats Int32 and Double values by mode; for example, a Double in None mode goes through
        /// UnitWatcher.ValueToString. A NaN, a null or any other type falls through to the base
        /// conversion. A mode outside the three cases returns an empty string.
        /// </summary>
        protected override string ConvertToString(object value, System.Globalization.CultureInfo info)
        {
            double val = Double.NaN;
            if (value is Int32)
            {
                val = (Int32)value;
            }
            else if (value is Double)
            {
                val = (Double)value;
            }
            if (!Double.IsNaN(val))
            {
                string stringValue = String.Empty;
                switch (this.m_mode)
                {
                    case Autodesk.Pelvotor.Gui.Interface.UnitType.None:
                        stringValue = UnitWatcher.ValueToString(val);
                        break;
                    case Autodesk.Pelvotor.Gui.Interface.UnitType.Linear:
                        stringValue = UnitWatcher.LinearDisplayValueToString(val);
                        break;
                    case Autodesk.Pelvotor.Gui.Interface.UnitType.Angular:
                        stringValue = UnitWatcher.AngularDisplayValueToString(val);
                        break;
                }
                return stringValue;
            }
            return base.ConvertToString(value, info);
        }

        /// <summary>
        /// Parses by mode and returns a boxed double or null. Empty text and a lone "-", as while a
        /// negative number is being typed, give null. In None mode, for instance, "-2.5" gives -2.5
        /// and "abc" gives null. NaN and infinite results are also turned into null.
        /// </summary>
        protected override object ConvertFromString(string stringValue, System.Globalization.CultureInfo info)
        {
            object possibleDoubleValue = null;
            if (!String.IsNullOrEmpty(stringValue))
            {
                // Equivalent to stringValue != "-": a one-character string passes unless it is the
                // minus sign.
                if (stringValue.Length != 1 || stringValue != "-")
                {
                    switch (this.m_mode)
                    {
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.None:
                            double newVal;
                            if (Double.TryParse(stringValue, out newVal))
                            {
                                possibleDoubleValue = newVal;
                            }
                            break;
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.Linear:
                            possibleDoubleValue = UnitWatcher.StringToLinearDisplayValue(stringValue);
                            break;
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.Angular:
                            possibleDoubleValue = UnitWatcher.StringToAngularDisplayValue(stringValue);
                            break;
                    }
                }
            }
            if (possibleDoubleValue != null)
            {
                if (Double.IsNaN((double)possibleDoubleValue) || Double.IsInfinity((double)possibleDoubleValue))
                {
                    possibleDoubleValue = null;
                }
            }
            return possibleDoubleValue;
        }

        private void NWRibbonFloatSpinner_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        /// <summary>
        /// Forwards only Value changes made by the UI; writes from UpdateValue and RebuildGUI are
        /// filtered out by the flag.
        /// </summary>
        private void NWRibbonFloatSpinner_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" && this.m_update_by_UI)
            {
                this.OnExecute((double)this.Value);
            }
        }

        /// <summary>
        /// Copies unit mode and step from the command and sets the range, with the UI flag cleared
        /// throughout. When either bound is still null, both are set with Minimum first. Otherwise
        /// the same ordering as the slider keeps Minimum at or below Maximum; for example, going
        /// from 0..10 to 20..30 raises Maximum first.
        /// </summary>
        private void RebuildGUI(Autodesk.Pelvotor.Gui.Interface.IFloatCommand cmd)
        {
            if (cmd == null) { return; }
            // change mode on GUI
            this.m_mode = cmd.UnitMode;
            this.m_update_by_UI = false;
            this.Change = cmd.DisplayStep;
            if (this.Maximum == null || this.Minimum == null)
            {
                this.Minimum = (cmd.HasMinRange) ?
                  cmd.DisplayMinRange : Double.MinValue;
                this.Maximum = (cmd.HasMaxRange) ?
                  cmd.DisplayMaxRange : Double.MaxValue;
            }
            else
            {
                if (cmd.DisplayMinRange > (double)this.Maximum)
                {
                    this.Maximum = (cmd.HasMaxRange) ?
                      cmd.DisplayMaxRange : Double.MaxValue;
                    this.Minimum = (cmd.HasMinRange) ?
                      cmd.DisplayMinRange : Double.MinValue;
                }
                else
                {
                    this.Minimum = (cmd.HasMinRange) ?
                      cmd.DisplayMinRange : Double.MinValue;
                    this.Maximum = (cmd.HasMaxRange) ?
                      cmd.DisplayMaxRange : Double.MaxValue;
                }
            }
            this.m_update_by_UI = true;
        }

        #endregion
    }
    #endregion
    #endregion

    /// <summary>
    /// Text box that commits the text of its inner template part, named mFloatTextBox, to the
    /// NWRibbonFloatTextBox in DataContext on Enter and on loss of focus.
    /// </summary>
    public class NWFloatTextBox : System.Windows.Controls.TextBox
    {
        private System.Windows.Controls.TextBox mTextBox;

        /// <summary>
        /// Finds the inner part after the template is applied. If the part is missing, Enter still
        /// commits, but no selection changes happen and loss of focus is not hooked.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.mTextBox = NWRibbonUtil.GetDescendantByName(this, "mFloatTextBox") as System.Windows.Controls.TextBox;
            if (this.mTextBox != null)
            {
                this.mTextBox.LostFocus += new System.Windows.RoutedEventHandler(mTextBox_LostFocus);
            }
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                    {
                        this.UpdateSourceText();
                        // Selects the whole text so that subsequent editing makes more sense.
                        if (this.mTextBox != null)
                        {
                            this.mTextBox.SelectAll();
                        }
                        break;
                    }
                // Escape only moves the caret to the end of the inner text; it neither commits nor
                // restores earlier text.
                case System.Windows.Input.Key.Escape:
                    {
                        if (this.mTextBox != null)
                        {
                            this.mTextBox.SelectionStart = this.mTextBox.Text.Length;
                        }
                        break;
                    }
            }
        }

        private void mTextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.UpdateSourceText();
        }

        /// <summary>
        /// Update the source text.
        /// </summary>
        private void UpdateSourceText()
        {
            // Does nothing when DataContext is not an NWRibbonFloatTextBox.
            NWRibbonFloatTextBox combo = this.DataContext as NWRibbonFloatTextBox;
            if (combo != null)
            {
                combo.OnExecute(this.Text);
            }
        }
    }

    /// <summary>
    /// Ribbon text box bound to an IFloatCommand by Id. Typed text is parsed with the command's
    /// unit mode and sent as a Change, and CanExecute writes the command's value back as formatted
    /// text.
    /// </summary>
    public class NWRibbonFloatTextBox : Autodesk.Windows.RibbonTextBox, IIdleUpdate
    {
        private int m_configId = 0;
        /// <summary>
        /// Unit mode for parsing and formatting, copied from the command in RebuildGUI; until then
        /// it holds the enum's default.
        /// </summary>
        private Autodesk.Pelvotor.Gui.Interface.UnitType m_mode;

        public NWRibbonFloatTextBox()
        {
            this.Initialized += new EventHandler(NWRibbonFloatTextBox_Initialized);
        }

        /// <summary>
        /// String view of Text, so the command's value is held here only as formatted text.
        /// </summary>
        public string Value
        {
            get { return this.Text; }
            set
            {
                this.Text = value;
            }
        }

        #region IIdleUpdate
        public void IdleUpdate()
        {
            this.CanExecute();
        }
        #endregion

        /// <summary>
        /// Text that does not convert, such as empty text or a lone "-", is written to Value and at
        /// once replaced by CanExecute with the command's formatted value, so the entry reverts.
        /// Convertible text is sent as a Change, and the box is not refreshed here after the
        /// command runs.
        /// </summary>
        public void OnExecute(String newText)
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd == null) { return; }

            object possibleDoubleValue = this.ConvertFromString(newText);
            if (possibleDoubleValue == null || Double.IsNaN((double)possibleDoubleValue))
            {
                this.Value = newText;
                // Refresh UI then be done.
                this.CanExecute();
            }
            else
            {
                floatcmd.Execute(this,
                  (double)possibleDoubleValue,
                  Autodesk.Pelvotor.Gui.Interface.NumericCommandEventType.Change,
                  Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextUi);
            }
        }

        /// <summary>
        /// When the config id changes, the unit mode is picked up before formatting, so the value
        /// is written in the new mode. Value is overwritten on every call, replacing any text in
        /// the box, and IsEnabled is set last.
        /// </summary>
        public void CanExecute()
        {
            Autodesk.Pelvotor.Gui.Interface.IFloatCommand floatcmd
              = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id)
              as Autodesk.Pelvotor.Gui.Interface.IFloatCommand;
            if (floatcmd == null)
            {
                this.IsEnabled = false;
                return;
            }
            double val;
            int configid;
            bool enabled = floatcmd.CanExecute(this, out val, out configid);
            if (configid != m_configId)
            {
                this.RebuildGUI(floatcmd);
                m_configId = configid;
            }
            this.Value = this.ConvertToString(val);
            this.IsEnabled = enabled;
        }

        #region event
        protected override string ConvertToString(object value)
        {
            double val = double.NaN;
            if (value is Int32)
            {
                val = (Int32)value;
            }
            else if (value is Double)
            {
                val = (Double)value;
            }
            if (!Double.IsNaN(val))
            {
                string stringValue = String.Empty;
                switch (this.m_mode)
                {
                    case Autodesk.Pelvotor.Gui.Interface.UnitType.None:
                        stringValue = UnitWatcher.ValueToString(val);
                        break;
                    case Autodesk.Pelvotor.Gui.Interface.UnitType.Linear:
                        stringValue = UnitWatcher.LinearDisplayValueToString(val);
                        break;
                    case Autodesk.Pelvotor.Gui.Interface.UnitType.Angular:
                        stringValue = UnitWatcher.AngularDisplayValueToString(val);
                        break;
                }
                return stringValue;
            }
            return base.ConvertToString(value);
        }

        /// <summary>
        /// Same rules as the spinner's parser: empty text or a lone "-" gives null, and NaN or
        /// infinite results become null. The caller treats null as text to discard.
        /// </summary>
        protected override object ConvertFromString(string source)
        {
            object possibleDoubleValue = null;
            if (!String.IsNullOrEmpty(source))
            {
                if (source.Length != 1 || source != "-")
                {
                    switch (this.m_mode)
                    {
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.None:
                            double newVal;
                            if (Double.TryParse(source, out newVal))
                            {
                                possibleDoubleValue = newVal;
                            }
                            break;
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.Linear:
                            possibleDoubleValue = UnitWatcher.StringToLinearDisplayValue(source);
                            break;
                        case Autodesk.Pelvotor.Gui.Interface.UnitType.Angular:
                            possibleDoubleValue = UnitWatcher.StringToAngularDisplayValue(source);
                            break;
                    }
                }
            }
            if (possibleDoubleValue != null)
            {
                if (Double.IsNaN((double)possibleDoubleValue) || Double.IsInfinity((double)possibleDoubleValue))
                {
                    possibleDoubleValue = null;
                }
            }
            return possibleDoubleValue;
        }


        private void NWRibbonFloatTextBox_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        /// <summary>
        /// Only the unit mode is taken from the command; range and step are not applied to this
        /// control.
        /// </summary>
        private void RebuildGUI(Autodesk.Pelvotor.Gui.Interface.IFloatCommand cmd)
        {
            if (cmd == null) { return; }
            // change mode on GUI
            this.m_mode = cmd.UnitMode;
        }

        #endregion
    }

    #region Items in Ribbon Control

    /// <summary>
    /// Button that can execute only while DarkSkyUI allows downloads and the base button also
    /// allows it. The permission is checked again through AllowDownloads_Wait before the click
    /// runs.
    /// </summary>
    public class NWRibbonInternetDownloadButton : NWRibbonButton
    {
        public NWRibbonInternetDownloadButton() : base() { }
        public override bool CanExecute(object parameter)
        {
            // && short-circuits, so base.CanExecute is not consulted once downloads are
            // disallowed.
            return Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowDownloads_NoWait() && base.CanExecute(parameter);
        }

        /// <summary>
        /// If AllowDownloads_Wait returns false, the click does nothing.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowDownloads_Wait())
            {
                base.Execute(parameter);
            }
        }
    }

    /// <summary>
    /// Upload counterpart of the download button: AllowUploads_NoWait gates CanExecute, and
    /// AllowUploads_Wait gates Execute.
    /// </summary>
    public class NWRibbonInternetUploadButton : NWRibbonButton
    {
        public NWRibbonInternetUploadButton() : base() { }
        public override bool CanExecute(object parameter)
        {
            return Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowUploads_NoWait() && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            // If AllowUploads_Wait returns false, the click does nothing.
            if (Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowUploads_Wait())
            {
                base.Execute(parameter);
            }
        }
    }

    /// <summary>
    /// Toggle form of the download button, with the same two DarkSkyUI checks in front of the base
    /// toggle behaviour.
    /// </summary>
    public class NWRibbonInternetDownloadToggleButton : NWRibbonToggleButton
    {
        public NWRibbonInternetDownloadToggleButton() : base() { }
        public override bool CanExecute(object parameter)
        {
            return Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowDownloads_NoWait() && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowDownloads_Wait())
            {
                base.Execute(parameter);
            }
        }
    }

    /// <summary>
    /// Toggle form of the upload button; both upload checks must pass before the base toggle runs.
    /// </summary>
    public class NWRibbonInternetUploadToggleButton : NWRibbonToggleButton
    {
        public NWRibbonInternetUploadToggleButton() : base() { }

        public override bool CanExecute(object parameter)
        {
            return Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowUploads_NoWait() && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (Autodesk.Pelvotor.Gui.Interface.DarkSkyUI.AllowUploads_Wait())
            {
                base.Execute(parameter);
            }
        }
    }
    #endregion
}
