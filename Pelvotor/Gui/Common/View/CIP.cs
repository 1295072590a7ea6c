/*
 * Adds an attached string property, ID, to WPF controls so that a click, selection, or
 * expand/collapse can run a named action. Setting ID from null to a value subscribes one shared
 * handler to the event that fits the control's type, and clearing it back to null unsubscribes it.
 * When the event fires, OnRoutedEvent reads the current ID. For an Expander it adds a state
 * suffix. It then hands the string to RunAction, which brackets it with LcUCIP.BeginAction and
 * LcUCIP.EndAction.
 */
using Autodesk.Pelvotor.Api.Interop;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    using PelvoTor.clr;
    /// <summary>
    /// Class to attach commands id to elements and fire them freely
    /// </summary>
    public static class CIP
    {
        /// <summary>
        /// Initializes static members of the <see cref="CIP"/> class.
        /// </summary>
        static CIP()
        {
            // The property is registered with a null default, so the first non-null ID counts as a
            // change from null, which is what IDChanged looks for before subscribing.
            IDProperty = DependencyProperty.RegisterAttached("ID", typeof(string), typeof(CIP), new PropertyMetadata(IDChanged));
        }

        #region IDProperty

        /// <summary>
        /// Execute a ID action.
        /// </summary>
        private static void RunAction(string action)
        {
            // A null or empty action is skipped, so an event on an element with no ID runs
            // nothing.
            if (!string.IsNullOrEmpty(action))
            {
                // EndAction is called right after BeginAction with the same string, so each
                // handled event gives one complete begin/end pair tagged with eCIPCtxFromUI.
                LcUCIP.BeginAction(action, LcUCIPExecutionContext.eCIPCtxFromUI); 
                LcUCIP.EndAction(action);
            }
        }

        /// <summary>
        /// Hook up the click/select event depending on the type of control.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing the event data</param>
        private static void IDChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The type tests run in this order and each matching branch returns, so a control that
            // matches an earlier type is handled only by that branch.
            ButtonBase button = sender as ButtonBase;
            if (button != null)
            {
                // Subscribing only on null to non-null and unsubscribing only on non-null to null
                // keeps at most one subscription per element; changing one ID to another leaves
                // the handler attached, which is enough because the ID is read when the event
                // fires.
                if (e.OldValue == null && e.NewValue != null)
                {
                    button.Click += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    button.Click -= OnRoutedEvent;
                }

                return;
            }

            ListBoxItem listBoxItem = sender as ListBoxItem;
            if (listBoxItem != null)
            {
                if (e.OldValue == null && e.NewValue != null)
                {
                    listBoxItem.Selected += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    listBoxItem.Selected -= OnRoutedEvent;
                }

                return;
            }

            ComboBoxItem comboBoxItem = sender as ComboBoxItem;
            if (comboBoxItem != null)
            {
                if (e.OldValue == null && e.NewValue != null)
                {
                    comboBoxItem.Selected += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    comboBoxItem.Selected -= OnRoutedEvent;
                }

                return;
            }

            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                if (e.OldValue == null && e.NewValue != null)
                {
                    menuItem.Click += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    menuItem.Click -= OnRoutedEvent;
                }

                return;
            }

            // Covers controls derived from Selector, such as list and combo boxes, when the ID is
            // on the control itself rather than on its items.
            Selector selector = sender as Selector;
            if (selector != null)
            {
                if (e.OldValue == null && e.NewValue != null)
                {
                    selector.SelectionChanged += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    selector.SelectionChanged -= OnRoutedEvent;
                }

                return;
            }

            // Both events use the same handler, which tells them apart by IsExpanded.
            Expander expander = sender as Expander;
            if (expander != null)
            {
                if (e.OldValue == null && e.NewValue != null)
                {
                    expander.Expanded += OnRoutedEvent;
                    expander.Collapsed += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    expander.Expanded -= OnRoutedEvent;
                    expander.Collapsed -= OnRoutedEvent;
                }

                return;
            }

            // SelectedItemChanged takes a RoutedPropertyChangedEventHandler, and OnRoutedEvent
            // fits it because those event args derive from RoutedEventArgs.
            TreeView treeView = sender as TreeView;
            if (treeView != null)
            {
                if (e.OldValue == null && e.NewValue != null)
                {
                    treeView.SelectedItemChanged += OnRoutedEvent;
                }
                if (e.OldValue != null && e.NewValue == null)
                {
                    treeView.SelectedItemChanged -= OnRoutedEvent;
                }

                return;
            }
        }

        /// <summary>
        /// Execute the associated command
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">A <see cref="RoutedEventArgs"/> containing the event data</param>
        private static void OnRoutedEvent(object sender, RoutedEventArgs e)
        {
            // These events bubble, so a descendant's event also reaches this handler on an
            // ancestor with its own ID; comparing OriginalSource with sender keeps only events
            // raised by the element itself, so one user action runs one action.
            if (e.OriginalSource != sender)
            {
                return;
            }

            DependencyObject dependencyObject = (DependencyObject)sender;
            string action = GetID(dependencyObject);

            Expander expander = dependencyObject as Expander;
            if (expander != null)
            {
                // IsExpanded already holds the new state when Expanded or Collapsed is raised, so
                // an Expander with ID "Details" runs "Details_Expand" when opened and
                // "Details_Collapse" when closed.
                action += expander.IsExpanded ? "_Expand" : "_Collapse";
            }

            RunAction(action);
        }

        /// <summary>
        /// DependencyProperty for attached ID
        /// </summary>
        public static DependencyProperty IDProperty { get; private set; }

        /// <summary>
        /// Gets the attached ID property
        /// </summary>
        /// <param name="obj">The object to retrieve the ID from</param>
        /// <returns>The ID of the element</returns>
        [AttachedPropertyBrowsableForType(typeof(ButtonBase))]
        [AttachedPropertyBrowsableForType(typeof(ListBoxItem))]
        [AttachedPropertyBrowsableForType(typeof(ComboBoxItem))]
        [AttachedPropertyBrowsableForType(typeof(MenuItem))]
        [AttachedPropertyBrowsableForType(typeof(Selector))]
        [AttachedPropertyBrowsableForType(typeof(Expander))]
        public static string GetID(DependencyObject obj)
        {
            // Returns null when no ID has been set on obj.
            return (string)obj.GetValue(IDProperty);
        }


        /// <summary>
        /// Sets the ID on the attached element.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetID(DependencyObject obj, string value)
        {
            obj.SetValue(IDProperty, value);
        }

        #endregion IDProperty
    }
}
