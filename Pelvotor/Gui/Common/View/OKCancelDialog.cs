/*
 * Base window for OK/Cancel/Apply dialogs. Three shared routed commands are bound per instance to
 * handlers that call the virtual OnOK, OnCancel and OnApply hooks, which subclasses override. OK
 * and Cancel set DialogResult and then close the window. Dependency properties hold the dialog
 * settings: OKIsEnabled gates the OK command, and HelpID adds or removes a Help command binding.
 * The window also exposes its native handle through IWin32Window, so it can act as an owner for
 * Windows Forms calls.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    using PelvoTor.clr;
    public class OKCancelDialog : Window, System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// These commands are static and shared by every dialog. Each instance binds them in its
        /// own CommandBindings, so a command raised inside a given window reaches that window's
        /// handlers.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();

        public static RoutedCommand CancelCommand = new RoutedCommand();

        public static RoutedCommand ApplyCommand = new RoutedCommand();

        /// <summary>
        /// The PART_OK template part, found in OnApplyTemplate. It is null until the template is
        /// applied, or if the style has no such part.
        /// </summary>
        private FrameworkElement u_ok;

        public static readonly DependencyProperty WantApplyProperty = DependencyProperty.Register("WantApply", typeof(bool), typeof(OKCancelDialog), new FrameworkPropertyMetadata(false, OnWantApplyChanged));

        /// <summary>
        /// Cancel defaults to wanted (true), while Apply defaults to not wanted (false).
        /// </summary>
        public static readonly DependencyProperty WantCancelProperty = DependencyProperty.Register("WantCancel", typeof(bool), typeof(OKCancelDialog), new FrameworkPropertyMetadata(true, OnWantCancelChanged));

        public static readonly DependencyProperty HelpIDProperty = DependencyProperty.Register("HelpID", typeof(string), typeof(OKCancelDialog), new FrameworkPropertyMetadata(null, OnHelpIDChanged));

        public static readonly DependencyProperty OKTextProperty = DependencyProperty.Register("OKText", typeof(string), typeof(OKCancelDialog), new FrameworkPropertyMetadata(null, OnOKTextChanged));

        /// <summary>
        /// Read by IsOKEnabled whenever WPF queries whether OKCommand can execute.
        /// </summary>
        public static readonly DependencyProperty OKIsEnabledProperty = DependencyProperty.Register("OKIsEnabled", typeof(bool), typeof(OKCancelDialog), new FrameworkPropertyMetadata(true, OnOKIsEnabledChanged));

        public static readonly DependencyProperty FooterProperty = DependencyProperty.Register("Footer", typeof(UIElement), typeof(OKCancelDialog));

        public bool WantApply
        {
            get
            {
                return (bool)GetValue(WantApplyProperty);
            }
            set
            {
                SetValue(WantApplyProperty, value);
            }
        }

        public bool WantCancel
        {
            get
            {
                return (bool)GetValue(WantCancelProperty);
            }
            set
            {
                SetValue(WantCancelProperty, value);
            }
        }

        public string HelpID
        {
            get
            {
                return (string)GetValue(HelpIDProperty);
            }
            set
            {
                SetValue(HelpIDProperty, value);
            }
        }

        public string OKText
        {
            get
            {
                return (string)GetValue(OKTextProperty);
            }
            set
            {
                SetValue(OKTextProperty, value);
            }
        }

        public bool OKIsEnabled
        {
            get
            {
                return (bool)GetValue(OKIsEnabledProperty);
            }
            set
            {
                SetValue(OKIsEnabledProperty, value);
            }
        }

        public UIElement Footer
        {
            get
            {
                return (UIElement)GetValue(FooterProperty);
            }
            set
            {
                SetValue(FooterProperty, value);
            }
        }

        private static void OnWantApplyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnWantCancelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Of the property callbacks, only this one does work. It forwards to the instance so the
        /// Help binding follows the HelpID value.
        /// </summary>
        private static void OnHelpIDChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is OKCancelDialog oKCancelDialog)
            {
                oKCancelDialog.HelpIDChanged();
            }
        }

        private static void OnOKTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnOKIsEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        public OKCancelDialog()
        {
            // Takes the localized OK label, or "OK" if it is not found, and passes it through
            // RemoveAccelerator to form the default OKText. Callers may overwrite OKText after
            // construction.
            string text = LcUResource.FindString("GenericGUI_OK", "OK");
            OKText = Autodesk.Pelvotor.Gui.Command.CommandManager.RemoveAccelerator(text);
            // FindResource throws if OKCancelDialogStyle cannot be found. The as cast leaves Style
            // null only when the resource exists but is not a Style.
            base.Style = FindResource("OKCancelDialogStyle") as Style;
            base.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Only the OK binding has a CanExecute handler. The Cancel and Apply bindings have
            // only Executed handlers, so WPF treats them as executable whenever they reach this
            // window.
            base.CommandBindings.Add(new CommandBinding(OKCommand, OK, IsOKEnabled));
            base.CommandBindings.Add(new CommandBinding(CancelCommand, Cancel));
            base.CommandBindings.Add(new CommandBinding(ApplyCommand, Apply));
            // The title-bar changes need the native window, so they wait for SourceInitialized.
            base.SourceInitialized += OKCancelDialog_SourceInitialized;
            base.Closed += OKCancelDialog_Closed;
        }

        private void OKCancelDialog_SourceInitialized(object sender, EventArgs e)
        {
            // NoResize leaves the title bar as it is. CanMinimize hides only the maximize box.
            // CanResize and CanResizeWithGrip hide both the minimize and maximize boxes.
            if (base.ResizeMode != ResizeMode.NoResize)
            {
                if (base.ResizeMode == ResizeMode.CanMinimize)
                {
                    DialogHelper.HideMaximizeBox(this);
                }
                else
                {
                    DialogHelper.HideMinimizeAndMaximizeBoxes(this);
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            u_ok = (GetTemplateChild("PART_OK") as FrameworkElement);
        }

        private void OKCancelDialog_Closed(object sender, EventArgs e)
        {
            // Clearing the bindings on close means no command routed to the closed window still
            // reaches the OK, Cancel, Apply or Help handlers.
            base.CommandBindings.Clear();
        }

        private void HelpIDChanged()
        {
            // A non-empty HelpID adds a single Help binding; the Any check stops repeated HelpID
            // changes from adding duplicates. A null or empty HelpID removes the binding, so F1
            // and other Help sources no longer reach LaunchHelp.
            if (!string.IsNullOrEmpty(HelpID))
            {
                if (!base.CommandBindings.Cast<CommandBinding>().Any((CommandBinding c) => c.Command == ApplicationCommands.Help))
                {
                    base.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, LaunchHelp, LaunchHelpCanExecute));
                }
                return;
            }
            CommandBinding commandBinding = base.CommandBindings.Cast<CommandBinding>().FirstOrDefault((CommandBinding c) => c.Command == ApplicationCommands.Help);
            if (commandBinding != null)
            {
                base.CommandBindings.Remove(commandBinding);
            }
        }

        /// <summary>
        /// The base versions of these hooks do nothing, so a plain dialog simply closes with its
        /// result.
        /// </summary>
        protected virtual void OnOK()
        {
        }

        protected virtual void OnCancel()
        {
        }

        protected virtual void OnApply()
        {
        }

        private void Apply(object sender, RoutedEventArgs e)
        {
            OnApply();
        }

        private void OK(object sender, RoutedEventArgs e)
        {
            // Moving focus to the OK part first makes the previously focused control lose focus.
            // This lets bindings that update on LostFocus push their values before OnOK runs.
            FrameworkElement frameworkElement = u_ok;
            if (frameworkElement != null)
            {
                frameworkElement.Focus();
            }
            OnOK();
            try
            {
                // Setting DialogResult throws InvalidOperationException when the window was opened
                // with Show rather than ShowDialog. The catch lets such modeless dialogs still
                // close.
                DialogResult = true;
            }
            catch (InvalidOperationException)
            {
            }
            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            // Mirrors OK, but with a false result and no focus move.
            OnCancel();
            try
            {
                DialogResult = false;
            }
            catch (InvalidOperationException)
            {
            }
            Close();
        }

        private void IsOKEnabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = OKIsEnabled;
        }

        private void LaunchHelp(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(HelpID))
            {
                // The ignore flag is set to false on every request, whatever earlier code left it
                // as. The HelpID then selects the topic in the default help file.
                NWHelp.IgnoreHelpRequest = false;
                NWHelp.ShowHelp(NWHelp.DefaultHelpFile, HelpID);
                // e is null when the method is called directly. Marking the event handled stops
                // the Help command from routing further up the tree.
                if (e != null)
                {
                    e.Handled = true;
                }
            }
        }

        private void LaunchHelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Help stays disabled for this window, even when HelpID is set, while
            // AllowDownloads_NoWait returns false.
            e.CanExecute = DarkSkyUI.AllowDownloads_NoWait();
        }

        /// <summary>
        /// Returns IntPtr.Zero until the native window exists, which is before SourceInitialized.
        /// </summary>
        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }
    }
}
