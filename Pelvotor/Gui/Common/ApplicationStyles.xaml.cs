using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Interaction logic for ApplicationStyles.xaml
    /// </summary>
    public partial class ApplicationStyles : ResourceDictionary
    {
        /// <summary>
        /// Holds the last expanded state seen while the expander was enabled, so a disabled
        /// expander can restore it.
        /// </summary>
        private static DependencyProperty RememberExpandedProperty =
            DependencyProperty.RegisterAttached("RememberExpanded",
                                                typeof(Boolean),
                                                typeof(ApplicationStyles),
                                                new FrameworkPropertyMetadata());

        /// <summary>
        /// Raises the value-changed handler when an expander's IsExpanded changes.
        /// </summary>
        private static readonly System.ComponentModel.DependencyPropertyDescriptor s_is_expanded_descriptor =
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(Expander.IsExpandedProperty, typeof(Expander));

        private void Expander_Loaded(object sender, EventArgs e)
        {
            var expander = sender as Expander;

            if (expander != null)
            {
                // The value-changed handler is re-added on every Loaded event, and Loaded can fire
                // more than once, for example after re-parenting, so any earlier one is removed first.
                s_is_expanded_descriptor.RemoveValueChanged(expander, Expander_IsExpandedChanged);
                s_is_expanded_descriptor.AddValueChanged(expander, Expander_IsExpandedChanged);
                expander.Unloaded -= Expander_Unloaded;
                expander.Unloaded += Expander_Unloaded;
                expander.SetValue(RememberExpandedProperty, expander.IsExpanded);
            }
        }

        private void Expander_Unloaded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander != null)
            {
                s_is_expanded_descriptor.RemoveValueChanged(expander, Expander_IsExpandedChanged);
            }
        }

        private void Expander_IsExpandedChanged(object sender, EventArgs e)
        {
            var expander = sender as Expander;
            if (expander != null)
            {
                // While enabled, every change is accepted and recorded as the state to keep.
                if (expander.IsEnabled)
                {
                    expander.SetValue(RememberExpandedProperty, expander.IsExpanded);
                    return;
                }

                // When disabled, the recorded state is left unchanged, so the state from before
                // disabling is kept.
                bool wasExpanded = (bool)expander.GetValue(RememberExpandedProperty);

                if (!expander.IsExpanded)
                {
                    if (wasExpanded)
                    {
                        // This allows us to regain the expanded state after collapsing, instead of having
                        // to wait until the control is re-enabled
                        Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                        {
                            expander.IsExpanded = true;
                        }), DispatcherPriority.Input);
                    }
                }

                return;
            }
        }
    }
}
