using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Interface.Native;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui
{
    /// <summary>
    /// Class representing a Message Box
    /// </summary>
    public class NWMessageBox
    {
        //Set Default Message Box Caption
        private static string s_caption = "Pelvotor";
        /// <summary>
        /// Set only by Initialise; while false, every Show overload uses the standard Windows Forms
        /// message box instead of NWExtendingMessageBox.
        /// </summary>
        private static bool s_initialised = false;

        /// <summary>
        /// The icon types that can be displayed in a Message Box.
        /// </summary>
        public enum Icon
        {
            /// <summary>
            /// Warning icon.
            /// </summary>
            Warning = 0,

            /// <summary>
            /// Information icon.
            /// </summary>
            Information = 1,

            /// <summary>
            /// Question icon.
            /// </summary>
            Question = 2,

            /// <summary>
            /// Error icon.
            /// </summary>
            Error = 3,
        }

        #region Initialisation
        /// <summary>
        /// Initialise the Message Box environment.
        /// </summary>
        /// <remarks>Since the behaviour and appearance of modal dialog boxes can be changed
        /// using this class this needs to be called by the application before using it.</remarks>
        public static void Initialise()
        {
            // There is no way to clear this flag, so once set, every later call that reaches the
            // full Show overloads builds an NWExtendingMessageBox.
            s_initialised = true;
        }

        /// <summary>
        /// Gets True if the Message Box wrapper is initialised, False otherwise.
        /// </summary>
        /// <remarks>Since the behaviour and appearance of modal dialog boxes can be changed
        /// using this class this needs to be called by the application before using it.</remarks>
        public static bool Initialised
        {
            get { return s_initialised; }
        }

        /// <summary>
        /// Default Message Box Caption
        /// </summary>
        public static string DefaultCaption
        {
            get { return s_caption; }
            // A null or empty value is stored as is, so callers that rely on the default caption
            // get whatever was last set here.
            set { s_caption = value; }
        }

        #endregion

        #region Show
        /// <summary>
        /// Displays a message box with specified message
        /// </summary>
        /// <param name="msg">Status message to be shown in Message Box</param>
        public static NWDialogResult Show(string msg)
        {
            // All the short overloads funnel down through DefaultCaption, Ok, Warning and Button1
            // as their defaults until one of the full overloads does the work.
            return Show(msg, DefaultCaption);
        }

        /// <summary>
        /// Display a message box with specified message and the specified caption
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox</param>
        public static NWDialogResult Show(string msg, String caption)
        {
            return Show(msg, caption, DialogButtons.OK);
        }

        /// <summary>
        /// Display a message box with specified message and caption, and allow
        /// the user to provide additional, more detailed text in an extension, though
        /// the only way for the user to access it is by pressing the 'Show Details' button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, string caption, string extensionText)
        {
            // Passing string.Empty as the extension button text keeps the localized 'Show Details'
            // label, and the extension overload always shows that button.
            return Show(msg, caption, DialogButtons.OK, NWMessageBox.Icon.Warning, DialogButtonID.Button1, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message and icon, and the default caption.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="icon">The icon type to display.</param>
        public static NWDialogResult Show(string msg, NWMessageBox.Icon icon)
        {
            return Show(msg, DefaultCaption, DialogButtons.OK, icon);
        }

        /// <summary>
        /// Display a message box with specified message and default caption, and allow
        /// the user to provide additional, more detailed text in an extension, though
        /// the only way for the user to access it is by pressing the 'Show Details' button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, NWMessageBox.Icon icon, string extensionText)
        {
            return Show(msg, DefaultCaption, DialogButtons.OK, icon, DialogButtonID.Button1, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message, caption and icon.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="icon">The icon type to display.</param>
        public static NWDialogResult Show(string msg, string caption, NWMessageBox.Icon icon)
        {
            return Show(msg, caption, DialogButtons.OK, icon);
        }

        /// <summary>
        /// Display a message box with specified message, caption and icon, and allow
        /// the user to access additional details through the 'Show Details' button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, string caption, NWMessageBox.Icon icon, string extensionText)
        {
            return Show(msg, caption, DialogButtons.OK, icon, DialogButtonID.Button1, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message, buttons and default caption,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        public static NWDialogResult Show(string msg, DialogButtons buttons)
        {
            // Overloads that take buttons but no icon default to Warning, while the message-only
            // overload reaches the same Warning icon through the icon-taking path.
            return Show(msg, DefaultCaption, buttons, NWMessageBox.Icon.Warning);
        }

        /// <summary>
        /// Display a message box with specified message, buttons and default caption,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        public static NWDialogResult Show(string msg, DialogButtons buttons, DialogButtonID defaultButton)
        {
            return Show(msg, DefaultCaption, buttons, NWMessageBox.Icon.Warning, defaultButton);
        }

        /// <summary>
        /// Display a message box with specified message, buttons and default caption,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, DialogButtons buttons, string extensionText)
        {
            return Show(msg, DefaultCaption, buttons, NWMessageBox.Icon.Warning, DialogButtonID.Button1, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message, buttons and default caption,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, DialogButtons buttons, DialogButtonID defaultButton, string extensionText)
        {
            return Show(msg, DefaultCaption, buttons, NWMessageBox.Icon.Warning, defaultButton, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message, caption and buttons,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons)
        {
            return Show(msg, caption, buttons, NWMessageBox.Icon.Warning);
        }

        /// <summary>
        /// Display a message box with specified message, caption and buttons,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, DialogButtonID defaultButton)
        {
            return Show(msg, caption, buttons, NWMessageBox.Icon.Warning, defaultButton);
        }

        /// <summary>
        /// Display a message box with specified message, caption and buttons,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, string extensionText)
        {
            return Show(msg, caption, buttons, NWMessageBox.Icon.Warning, DialogButtonID.Button1, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message, caption and buttons,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, DialogButtonID defaultButton, string extensionText)
        {
            return Show(msg, caption, buttons, NWMessageBox.Icon.Warning, defaultButton, string.Empty, extensionText);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and icon,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon)
        {
            // Button1 becomes the default focus whenever the caller does not choose one.
            return Show(msg, caption, buttons, icon, DialogButtonID.Button1);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons, icon and default button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, DialogButtonID defaultButton)
        {
            // The six standard button sets map directly to Windows Forms buttons, so they skip the
            // custom dialog even after Initialise and never get custom button text or the
            // PreMessageBox-through-DialogOpening route.
            switch (buttons)
            {
                case DialogButtons.OK:
                case DialogButtons.OKCancel:
                case DialogButtons.YesNo:
                case DialogButtons.YesNoCancel:
                case DialogButtons.RetryCancel:
                case DialogButtons.AbortRetryIgnore:
                    // Help is not passed here, so standard sets shown through this overload have
                    // no Help button.
                    return ShowStandardMessageBox(msg, caption, buttons, icon, defaultButton, string.Empty, string.Empty);
            }

            // Any other button set needs the custom dialog, which the three-text overload reaches
            // with default button texts.
            return Show(msg, caption, buttons, icon, defaultButton, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and icon,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="button1Text">The text to be displayed on Button 1, or String.Empty for the default text.</param>
        /// <param name="button2Text">The text to be displayed on Button 2, or String.Empty for the default text.</param>
        /// <param name="button3Text">The text to be displayed on Button 3, or String.Empty for the default text.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, string button1Text, string button2Text, string button3Text)
        {
            return Show(msg, caption, buttons, icon, DialogButtonID.Button1, button1Text, button2Text, button3Text);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and help topic,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="helpFile">The help file to use, or String.Empty for the default help file.</param>
        /// <param name="helpTopic">Help topic (an html filename) to be displayed when user presses the Help button.</param>
        /// <param name="button1Text">The text to be displayed on Button 1, or String.Empty for the default text.</param>
        /// <param name="button2Text">The text to be displayed on Button 2, or String.Empty for the default text.</param>
        /// <param name="button3Text">The text to be displayed on Button 3, or String.Empty for the default text.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, string helpFile, string helpTopic, string button1Text, string button2Text, string button3Text)
        {
            return Show(msg, caption, buttons, icon, DialogButtonID.Button1, helpFile, helpTopic, button1Text, button2Text, button3Text);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and icon,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="button1Text">The text to be displayed on Button 1, or String.Empty for the default text.</param>
        /// <param name="button2Text">The text to be displayed on Button 2, or String.Empty for the default text.</param>
        /// <param name="button3Text">The text to be displayed on Button 3, or String.Empty for the default text.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, DialogButtonID defaultButton, string button1Text, string button2Text, string button3Text)
        {
            return Show(msg, caption, buttons, icon, defaultButton, string.Empty, string.Empty, button1Text, button2Text, button3Text);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and help topic,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="helpFile">The help file to use, or String.Empty for the default help file.</param>
        /// <param name="helpTopic">Help topic (an html filename) to be displayed when user presses the Help button.</param>
        /// <param name="button1Text">The text to be displayed on Button 1, or String.Empty for the default text.</param>
        /// <param name="button2Text">The text to be displayed on Button 2, or String.Empty for the default text.</param>
        /// <param name="button3Text">The text to be displayed on Button 3, or String.Empty for the default text.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, DialogButtonID defaultButton, string helpFile, string helpTopic, string button1Text, string button2Text, string button3Text)
        {
            // Before Initialise the custom button texts are dropped, because the standard message
            // box cannot relabel its buttons (nor show the Yes To All and caller-labelled sets).
            if (!Initialised && buttons != DialogButtons.YesNoToAllNo && buttons != DialogButtons.ThreeCustom)
            {
                return ShowStandardMessageBox(msg, caption, buttons, icon, defaultButton, helpFile, helpTopic);
            }
            NWExtendingMessageBox dlg = NWExtendingMessageBox.Create(msg, caption, buttons, icon, null);
            // This path has no extension text, so the 'Show Details' button is hidden.
            dlg.ExtensionButtonVisible = false;
            // The ButtonSet indexer maps the logical DialogButtonID to the actual button, so Enter
            // activates the chosen default.
            dlg.AcceptButton = dlg.ButtonSet[defaultButton];
            // The Help button appears when either a file or a topic is given, so a file alone
            // still shows Help.
            if (!string.IsNullOrEmpty(helpFile) || !string.IsNullOrEmpty(helpTopic))
            {
                dlg.ShowHelpButton = true;
            }
            // This runs after the visibility test, so the default file alone never turns the Help
            // button on.
            if (string.IsNullOrEmpty(helpFile))
            {
                helpFile = NWHelp.DefaultHelpFile;
            }
            dlg.HelpFile = helpFile;
            dlg.HelpID = helpTopic;
            // Empty texts leave the labels the dialog chose for the button set, so callers can
            // override just one button.
            if (!string.IsNullOrEmpty(button1Text))
            {
                dlg.ButtonSet.SetText(DialogButtonID.Button1, button1Text);
            }
            if (!string.IsNullOrEmpty(button2Text))
            {
                dlg.ButtonSet.SetText(DialogButtonID.Button2, button2Text);
            }
            if (!string.IsNullOrEmpty(button3Text))
            {
                dlg.ButtonSet.SetText(DialogButtonID.Button3, button3Text);
            }

            return ShowDialog(dlg);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and icon,
        /// with additional details behind the 'Show Details' button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="extensionButtonText">Text label displayed above the auto-generated 'Show Details' button,
        /// or String.Empty for the localized default text.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, string extensionButtonText, string extensionText)
        {
            // All help and button-text arguments are empty, giving the default help file, no Help
            // button and standard button labels.
            return Show(msg, caption, buttons, icon, DialogButtonID.Button1, extensionButtonText, extensionText, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and icon,
        /// with additional details behind the 'Show Details' button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="extensionButtonText">Text label displayed above the auto-generated 'Show Details' button,
        /// or String.Empty for the localized default text.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, DialogButtonID defaultButton, string extensionButtonText, string extensionText)
        {
            return Show(msg, caption, buttons, icon, defaultButton, extensionButtonText, extensionText, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and help topic,
        /// with additional details behind the 'Show Details' button.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="extensionButtonText">Text label displayed above the auto-generated 'Show Details' button,
        /// or String.Empty for the localized default text.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.</param>
        /// <param name="helpFile">The help file to use, or String.Empty for the default help file.</param>
        /// <param name="helpTopic">Help topic (an html filename) to be displayed when user presses the Help button.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, DialogButtonID defaultButton, string extensionButtonText, string extensionText, string helpFile, string helpTopic)
        {
            return Show(msg, caption, buttons, icon, defaultButton, extensionButtonText, extensionText, helpFile, helpTopic, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Display a message box with specified message, caption, buttons and help topic,
        /// in which people can be asked for confirmation.
        /// </summary>
        /// <param name="msg">Status message to be shown in Messagebox.</param>
        /// <param name="caption">Specifies the title text to be used on the MsgBox.</param>
        /// <param name="buttons">The specific set of buttons to display.</param>
        /// <param name="icon">The icon type to display.</param>
        /// <param name="defaultButton">The button that will have the focus when the dialog opens.</param>
        /// <param name="extensionButtonText">Text label displayed above the auto-generated 'Show Details' button,
        /// or String.Empty for the localized default text.</param>
        /// <param name="extensionText">Additional details to be displayed in a label under the 'Show Details' button.
        /// This extension is hidden unless the 'Show Details' is actuated by the user.</param>
        /// <param name="helpFile">The help file to use, or String.Empty for the default help file.</param>
        /// <param name="helpTopic">Help topic (an html filename) to be displayed when user presses the Help button, or String.Empty for no help.</param>
        /// <param name="button1Text">The text to be displayed on Button 1, or String.Empty for the default text.</param>
        /// <param name="button2Text">The text to be displayed on Button 2, or String.Empty for the default text.</param>
        /// <param name="button3Text">The text to be displayed on Button 3, or String.Empty for the default text.</param>
        public static NWDialogResult Show(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon, DialogButtonID defaultButton, string extensionButtonText, string extensionText, string helpFile, string helpTopic, string button1Text, string button2Text, string button3Text)
        {
            // Before Initialise the extension text and custom button texts are lost, and only the
            // message, buttons, icon and help reach the user.
            if (!Initialised)
            {
                return ShowStandardMessageBox(msg, caption, buttons, icon, defaultButton, helpFile, helpTopic);
            }
            NWExtendingMessageBox dlg = NWExtendingMessageBox.Create(msg, caption, buttons, icon, null);
            dlg.AcceptButton = dlg.ButtonSet[defaultButton];
            // Always visible on this path, even when extensionText is empty.
            dlg.ExtensionButtonVisible = true;
            // An empty label keeps the dialog's localized default instead of blanking the button.
            if (!string.IsNullOrEmpty(extensionButtonText))
            {
                dlg.ExtensionButtonText = extensionButtonText;
            }
            dlg.ExtensionText = extensionText;
            if (!string.IsNullOrEmpty(helpFile) || !string.IsNullOrEmpty(helpTopic))
            {
                dlg.ShowHelpButton = true;
            }
            if (string.IsNullOrEmpty(helpFile))
            {
                helpFile = NWHelp.DefaultHelpFile;
            }
            dlg.HelpFile = helpFile;
            dlg.HelpID = helpTopic;
            if (!string.IsNullOrEmpty(button1Text))
            {
                dlg.ButtonSet.SetText(DialogButtonID.Button1, button1Text);
            }
            if (!string.IsNullOrEmpty(button2Text))
            {
                dlg.ButtonSet.SetText(DialogButtonID.Button2, button2Text);
            }
            if (!string.IsNullOrEmpty(button3Text))
            {
                dlg.ButtonSet.SetText(DialogButtonID.Button3, button3Text);
            }

            return ShowDialog(dlg);
        }

        /// <summary>
        /// Shows the dialog to the user.
        /// </summary>
        /// <param name="dlg">The object that represents the dialog.</param>
        private static NWDialogResult ShowDialog(NWExtendingMessageBox dlg)
        {
            // The handler lets PreMessageBox subscribers cancel the dialog before it opens; it is
            // attached to this dialog instance only.
            dlg.DialogOpening += OnDialogOpening;

            NWDialogResult result = dlg.ShowModal();
            // Raised after ShowModal returns whatever the result, including a cancelled open, so
            // timing code can always pair it with the opening.
            OnPostMessageBox(dlg, new EventArgs());

            return result;
        }
        #endregion

        #region Events
        /// <summary>
        /// The message box preview event handler.
        /// </summary>
        /// <remarks>You can use this event to examin the message and either allow the message box to be displayed.
        /// This event may or may not be raised before displaying the message box to the user, this depends on the display
        /// systems and various user preferences.
        /// For instance when running in Batch Utility mode the user will not be prompted for a response (the mode in which 
        /// seed-file creation is done) so this event will not be raised.</remarks>
        public static event System.ComponentModel.CancelEventHandler PreMessageBox;

        /// <summary>
        /// Called if a callback is registered before the message box is shown.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">Event arguments for the message box pre-render event. This can be used 
        /// to indicate whether the message box should be rendered or not.</param>
        private static void OnDialogOpening(object sender, CancelEventArgs e)
        {
            // The null check guards against no subscribers; the same args object is passed so a
            // handler's Cancel reaches the caller.
            if (PreMessageBox != null)
            {
                PreMessageBox(sender, e);
            }
        }

        /// <summary>
        /// The message box post event handler.
        /// </summary>
        /// <remarks>This event may or may not be raised after displaying the message box to the user, this depends on the display
        /// systems and various user preferences.</remarks>
        public static event EventHandler PostMessageBox;

        /// <summary>
        /// Called after a message box has been displayed so that the time spent waiting for the user to respond can be excluded
        /// from any calculations of time spent doing work.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">Event data relating to the post message box event.</param>
        private static void OnPostMessageBox(object sender, EventArgs e)
        {
            // Raised with the dialog as sender on the custom path and with null on the standard
            // path.
            if (PostMessageBox != null)
            {
                PostMessageBox(sender, e);
            }
        }

        #endregion

        #region MessageBox
        /// <summary>
        /// This path raises the same pre and post events as the custom dialog so subscribers see
        /// every message box either way.
        /// </summary>
        private static NWDialogResult ShowStandardMessageBox(string msg, string caption, DialogButtons buttons, Icon icon, DialogButtonID defaultButton, string helpFile, string helpTopic)
        {
            CancelEventArgs evt = new CancelEventArgs();
            // A null sender tells PreMessageBox handlers this is the standard box, not a custom
            // dialog instance.
            OnDialogOpening(null, evt);
            // A cancelled box returns NotInvoked and never raises PostMessageBox, unlike the
            // custom dialog path.
            if (evt.Cancel == true)
                return NWDialogResult.None;

            MessageBoxButtons wfbuttons = WinformsWrappers.WinformsBridge.GetMessageBoxButtons(buttons);
            MessageBoxIcon wfIcon = WinformsWrappers.WinformsBridge.GetMessageBoxIcon(icon);
            MessageBoxDefaultButton wfDefButton = WinformsWrappers.WinformsBridge.GetMessageBoxDefaultButton(defaultButton);

            // The owner fallback keeps the box modal to an application window even when no form is
            // active, for example while focus is elsewhere.
            Form form = System.Windows.Forms.Form.ActiveForm;
            if (form == null) form = NWForm.DeactivatedActiveForm;
            // If all three are null, MessageBox.Show runs without an owner window.
            if (form == null) form = NWForm.ApplicationMainWnd;

            DialogResult wfResult = DialogResult.Cancel;

            // A help file with no topic shows no Help button on this path, unlike the custom
            // dialog, which shows one for either.
            if (!string.IsNullOrEmpty(helpTopic))
            {
                if (string.IsNullOrEmpty(helpFile))
                {
                    helpFile = NWHelp.DefaultHelpFile;
                }

                // Retrieve the documentation suffix from the help file prefice.
                string helpDir = string.Empty;
                // GetLocaleHelp fills helpDir by reference; it becomes both the help file argument
                // and the prefix of the topic key.
                NWHelp.GetLocaleHelp(helpFile, ref helpDir);

                // Builds a compiled-help style key, for example helpDir "x.chm" and topic "intro"
                // give "x.chm::/intro.htm".
                string helpKey = helpDir + "::/" + helpTopic;
                // The check is case-sensitive and only for ".htm", so a topic already ending
                // ".html" or ".HTM" gets ".htm" appended.
                if (!helpTopic.EndsWith(".htm"))
                {
                    helpKey += ".htm";
                }

                // Passing the help arguments adds a Help button that opens the topic without
                // closing the box.
                wfResult = MessageBox.Show(form, msg, caption, wfbuttons, wfIcon, wfDefButton, default(MessageBoxOptions), helpDir, HelpNavigator.Topic, helpKey);
            }
            else
            {
                wfResult = MessageBox.Show(form, msg, caption, wfbuttons, wfIcon, wfDefButton);
            }
            NWDialogResult result = WinformsBridge.GetMessageBoxResult(wfResult);
            OnPostMessageBox(null, new EventArgs());
            return result;
        }
        #endregion
    }
}
