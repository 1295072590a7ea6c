using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Extended ComboBox with additional features
    /// </summary>
    public static class ComboBoxEx
    {
        /// <summary>
        /// Initializes static members of the <see cref="ComboBoxEx"/> class.
        /// </summary>
        static ComboBoxEx()
        {
            AutoSizeProperty = DependencyProperty.RegisterAttached("AutoSize", typeof(bool), typeof(ComboBoxEx),
                new PropertyMetadata(AutoSizeChanged));

            // Holds the empty combo box width measured in OnLoaded; it reads 0 until then.
            AutoSizeCachedWidthProperty = DependencyProperty.RegisterAttached("AutoSizeCachedWidth", typeof(double), typeof(ComboBoxEx));
        }

        /// <summary>
        /// Handler for the AutoSize attached property being changed.
        /// </summary>
        /// <param name="sender">The element with the property</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing the event data.</param>
        private static void AutoSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Hook up PropertyChanged callback on the combo box control
            ComboBox cmb = (ComboBox)sender;
            if (cmb != null)
            {
                // Events are hooked when AutoSize turns on and unhooked when it turns off. The
                // callback runs only on a real change, so both branches never apply together.
                if ((bool)e.NewValue)
                {
                    cmb.Loaded += OnLoaded;
                    // SourceUpdated is raised only by bindings that set NotifyOnSourceUpdated.
                    // Without that, sizing happens only on Loaded.
                    cmb.SourceUpdated += OnSourceUpdated;
                }

                if ((bool)e.OldValue)
                {
                    cmb.Loaded -= OnLoaded;
                    cmb.SourceUpdated -= OnSourceUpdated;
                }
            }
        }

        /// <summary>
        /// Handler for the combo box being loaded.
        /// </summary>
        /// <param name="sender">The element with the property</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> containing the event data.</param>
        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only the combo box's own event is handled.
            if (e.OriginalSource != sender)
            {
                return;
            }

            ComboBox cmb = (ComboBox)sender;

            // Select nothing (the control width will remain unchanged after this). 
            // That said, the control width changes for a second, and it is pretty annoying, but seems impossible to prevent (at least at this stage).
            int oldSelIndex = cmb.SelectedIndex;
            // Clearing the selection raises SelectionChanged, and so does restoring it below,
            // unless nothing was selected to begin with.
            cmb.SelectedIndex = -1;
            // Drop the MinWidth set by an earlier load so it does not inflate the measured width.
            cmb.ClearValue(FrameworkElement.MinWidthProperty);
            // This forces layout now, so ActualWidth is that of the empty combo box rather than
            // the last arranged width.
            cmb.UpdateLayout();

            // Store the automatic width to be added to the evetual min width of the combo. 
            //The extra width allows room for the scroll bars to show.
            SetAutoSizeCachedWidth(cmb, cmb.ActualWidth);

            // This must follow the cached width store, because SetMinWidth reads that width.
            SetMinWidth(cmb);

            // Restore old value. 
            cmb.SelectedIndex = oldSelIndex;
        }

        /// <summary>
        /// Handler called whenever the combo box property has been updated from the property it is bound to.
        /// </summary>
        /// <param name="sender">The element with the property</param>
        /// <param name="e">The <see cref="DataTransferEventArgs"/> containing the event data.</param>
        private static void OnSourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (e.OriginalSource != sender)
            {
                return;
            }

            ComboBox cmb = (ComboBox)sender;

            // This can get called before the item loads and if we make the below call, 
            // sometimes it results in an image panel overflow with our combo box control.
            if (cmb.IsLoaded)
            {
                // Before load, the template may not be applied and no cached width is stored yet.
                SetMinWidth(cmb);
            }
        }

        /// <summary>
        /// Recalculate the minimum width of the combobox, based on the size of the drop down window.
        /// </summary>
        /// <param name="cmb">The <see cref="ComboBox"/> control to update</param>
        private static void SetMinWidth(ComboBox cmb)
        {
            // Requires a template with a Popup named PART_Popup whose Child is a FrameworkElement;
            // any other template throws here.
            Popup pop1 = (Popup)cmb.Template.FindName("PART_Popup", cmb);
            FrameworkElement fe1 = (FrameworkElement)pop1.Child;
            // Measuring with unbounded size gives the natural width of the drop-down content, even
            // while the popup is closed.
            fe1.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Example: drop-down content 120 wide and empty combo box 28 wide give a MinWidth of
            // 153. Only MinWidth is set, so a larger explicit Width still applies.
            cmb.MinWidth = fe1.DesiredSize.Width + GetAutoSizeCachedWidth(cmb) + 5; // Extra width for the scroll bars to show
        }

        #region AutoSize Attached Property

        /// <summary>
        /// Gets the attached AutoSize property
        /// </summary>
        /// <param name="obj">The object to retrieve the AutoSize property.</param>
        /// <returns>true if the property is to be applied; otherwise false</returns>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        public static bool GetAutoSize(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoSizeProperty);
        }

        /// <summary>
        /// Sets the attached AutoSize property
        /// </summary>
        public static void SetAutoSize(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoSizeProperty, value);
        }

        /// <summary>
        /// DependencyProperty for the attached AutoSize
        /// </summary>
        public static DependencyProperty AutoSizeProperty { get; private set; }

        #endregion AutoSize Attached Property

        #region AutoSizeCachedWidth Attached Property

        /// <summary>
        /// DependencyProperty for the attached AutoSizeCachedWidth
        /// </summary>
        private static DependencyProperty AutoSizeCachedWidthProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the attached AutoSizeCachedWidth property
        /// </summary>
        /// <param name="obj">The object to retrieve the AutoSizeCachedWidth property.</param>
        /// <returns>The AutoSizeCachedWidth value</returns>
        private static double GetAutoSizeCachedWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(AutoSizeCachedWidthProperty);
        }

        /// <summary>
        /// Sets the attached AutoSizeCachedWidth property
        /// </summary>
        /// <param name="obj">The dependency object to apply the property</param>
        /// <param name="value">The value of the AutoSizeCachedWidth property</param>
        private static void SetAutoSizeCachedWidth(DependencyObject obj, double value)
        {
            obj.SetValue(AutoSizeCachedWidthProperty, value);
        }

        #endregion AutoSizeCachedWidth Attached Property
    }
}
