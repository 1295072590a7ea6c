/*
 * Adds page validation and dialog closing to a Syncfusion WizardControl. Next runs the current
 * page's validation delegate and stores the result as the page's IsValid flag. A page change
 * caused by a navigation button is cancelled while the old page's flag is false. Finish closes the
 * parent Window with DialogResult true only when the current page validates, and Cancel asks for
 * confirmation before closing it with false. On load, the first enabled page is selected. The
 * delegates and flags live on the pages through WizardPageAttachedProperty.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Tools.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public class WizardControlAttachedProperty
    {
        #region EnableValidationProperty
        public static readonly DependencyProperty EnableValidationProperty =
                DependencyProperty.RegisterAttached("EnableValidation", typeof(bool), typeof(WizardControlAttachedProperty), new PropertyMetadata(false, OnEnableValidationPropertyChanged));

        /// <summary>
        /// True subscribes all five handlers and false removes all five; targets other than a
        /// WizardControl are ignored.
        /// </summary>
        private static void OnEnableValidationPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            WizardControl control = sender as WizardControl;
            if (control == null)
            {
                return;
            }

            if ((bool)args.NewValue == true)
            {
                control.Next += control_Next;
                control.SelectedPageChanging += control_SelectedPageChanging;
                control.Finish += control_Finish;
                control.Cancel += control_Cancel;
                control.Loaded += control_Loaded;
            }
            else
            {
                control.Next -= control_Next;
                control.SelectedPageChanging -= control_SelectedPageChanging;
                control.Finish -= control_Finish;
                control.Cancel -= control_Cancel;
                control.Loaded -= control_Loaded;
            }
        }

        /// <summary>
        /// Selects the first page in item order whose IsEnabled is true; if no page is enabled, the
        /// selection is left unchanged.
        /// </summary>
        private static void control_Loaded(object sender, RoutedEventArgs e)
        {
            var control = sender as WizardControl;
            if (control == null)
            {
                return;
            }
            foreach (var item in control.Items)
            {
                var page = item as WizardPage;
                if (page.IsEnabled == true)
                {
                    control.SelectedWizardPage = page;
                    break;
                }
            }
        }

        /// <summary>
        /// A page without a validation delegate keeps whatever IsValid value it already had.
        /// </summary>
        private static void control_Next(object sender, RoutedEventArgs e)
        {
            var control = sender as WizardControl;
            if (control == null)
            {
                return;
            }
            if(control.SelectedWizardPage != null)
            {
                WizardValidationDelegate validateData = WizardPageAttachedProperty.GetValidateData(control.SelectedWizardPage);
                if (validateData != null)
                {
                    WizardPageAttachedProperty.SetIsValid(control.SelectedWizardPage, validateData());
                }
            }           
        }

        /// <summary>
        /// Shows the resource warning with OK and Cancel. Only OK closes the window; otherwise the
        /// wizard stays open.
        /// </summary>
        private static void control_Cancel(object sender, RoutedEventArgs e)
        {
            var control = sender as WizardControl;
            if (control == null)
            {
                return;
            }
            string setup_not_complete_warning = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Setup_Not_Complete_Warning");
            var choice = NWMessageBox.Show(setup_not_complete_warning, DialogButtons.OKCancel);
            if (choice == NWDialogResult.OK)
            {
                //Different from <Window.DialogResult>, you can't set the DialogResult of a WizardControl, here we get it's parent window and set the value.
                var window = control.FindParentElementOfType<Window>();
                if (window != null)
                {
                    window.DialogResult = false;
                    window.Close();
                }
            }
        }

        /// <summary>
        /// Closes only when the selected page has a delegate that returns true, so a page without a
        /// delegate can never finish here.
        /// </summary>
        private static void control_Finish(object sender, RoutedEventArgs e)
        {
            var control = sender as WizardControl;
            if (control == null)
            {
                return;
            }           
            WizardValidationDelegate validateData = WizardPageAttachedProperty.GetValidateData(control.SelectedWizardPage);
            if (validateData != null && validateData() == true)
            {
                var window = control.FindParentElementOfType<Window>();
                if (window != null)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
        }

        /// <summary>
        /// Only changes caused by the navigation buttons are gated; changes from any other cause go
        /// through regardless of IsValid.
        /// </summary>
        private static void control_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
        {
            if (e.Cause == WizardPageSelectionChangeCause.NavigationButton)
            {
                //Stop switch to next page if the current page is invalid. 
                e.Cancel = !WizardPageAttachedProperty.GetIsValid(e.OldPage);
            }
        }

        public static bool GetEnableValidation(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableValidationProperty);
        }

        public static void SetEnableValidation(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableValidationProperty, value);
        }
        #endregion
    }
}
