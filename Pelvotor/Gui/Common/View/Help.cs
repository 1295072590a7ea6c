/*
 * Attached properties for context help. Help.ID names a topic on an element. The inheritable
 * ShowHelpOnHighlight marks elements, and their descendants, whose help may be shown for whatever
 * is under the mouse. The static constructor registers both properties and a class command
 * binding, so ApplicationCommands.Help on a FrameworkElement reaches CanExecute and Execute here.
 * TryShowHelpForHighlight raises that command on Mouse.DirectlyOver and learns whether Execute ran
 * from the shared s_executed_wpf_help flag.
 */
using Autodesk.Pelvotor.Gui.Interface;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public static class Help
    {
        #region Public Properties, Indexers

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetID(DependencyObject obj)
        {
            return (string) obj.GetValue(s_help_id_property);
        }

        public static void SetID(DependencyObject obj, string value)
        {
            obj.SetValue(s_help_id_property, value);
        }

        public static DependencyProperty IDProperty => s_help_id_property;

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetShowHelpOnHighlight(DependencyObject obj)
        {
            return (bool) obj.GetValue(s_show_help_on_highlight_property);
        }

        public static void SetShowHelpOnHighlight(DependencyObject obj, bool value)
        {
            obj.SetValue(s_show_help_on_highlight_property, value);
        }

        public static DependencyProperty ShowHelpOnHighlightProperty => s_show_help_on_highlight_property;

        #endregion

        #region Public Methods

        /// <summary>
        ///     Shows the help for whatever <see cref="DependencyObject" /> has <see cref="ShowHelpOnHighlightProperty" />
        ///     attached property set to TRUE and is currently under a mouse (i.e. <see cref="Mouse.DirectlyOver" />); shows
        ///     no help otherwise.
        /// </summary>
        /// <returns>True if help was shown, False otherwise.</returns>
        public static bool TryShowHelpForHighlight()
        {
            IInputElement element = Mouse.DirectlyOver;
            var dependency = element as DependencyObject;
            // The flag is cleared before raising the command, so a true result can only come from
            // Execute running during this call.
            s_executed_wpf_help = false;

            try
            {
                // Because the property inherits, setting it on a container covers every element
                // inside it. Anything under the mouse that is not a DependencyObject gets no help.
                if (dependency == null || !GetShowHelpOnHighlight(dependency))
                {
                    return false; //Give up, no help for this dependency.
                }

                // The command is raised on the element under the mouse and routes from there,
                // where the class binding on FrameworkElement can handle it.
                ApplicationCommands.Help.Execute(null, element);

                return s_executed_wpf_help;
            }
            finally
            {
                // Reset on every exit, including exceptions, so no later call sees a stale true.
                s_executed_wpf_help = false;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        ///     Tracks the result of user help using the ApplicationCommands.Help to replace WindowsForms style help using
        ///     the NWHelp.ShowHelp hack.
        /// </summary>
        private static bool s_executed_wpf_help = false;

        private static readonly DependencyProperty s_help_id_property;

        private static readonly DependencyProperty s_show_help_on_highlight_property;

        #endregion

        #region Event Handling

        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // The command is only available on an element with a non-empty ID; availability then
            // depends on DarkSkyUI.AllowDownloads_NoWait().
            if (element != null && !string.IsNullOrEmpty(GetID(element)))
            {
                e.CanExecute = DarkSkyUI.AllowDownloads_NoWait();
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private static void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The cast holds because the binding is registered only for the FrameworkElement
            // class.
            var id = GetID((FrameworkElement) sender);
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile, id);

            // Marks success for TryShowHelpForHighlight, which reads this flag right after raising
            // the command.
            s_executed_wpf_help = true;
        }

        static Help()
        {
            // Registered with no metadata, so the ID defaults to null and is not inherited.
            s_help_id_property = DependencyProperty.RegisterAttached("ID", typeof(string), typeof(Help));

            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement),
                                                       new CommandBinding(ApplicationCommands.Help, Execute,
                                                                          CanExecute));

            s_show_help_on_highlight_property =
                DependencyProperty.RegisterAttached("ShowHelpOnHighlight", typeof(bool), typeof(Help),
                                                    new FrameworkPropertyMetadata(false,
                                                                                  FrameworkPropertyMetadataOptions
                                                                                      .Inherits));
        }

        #endregion
    }
}
