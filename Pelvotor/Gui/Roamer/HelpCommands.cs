/*
 * Handles the help-related commands of the main window. The CanExecute methods set each command's
 * enabled state or text, and the OnExecute methods open help files, web pages or dialogs, or hand
 * the request to the native Bridge. Most CanExecute handlers enable their command only while
 * DarkSkyUI.AllowDownloads_NoWait() returns true. The owner window is kept so that the Help and
 * context-help commands can reach its active dock window and its context-help mode. A single flag
 * makes sure the About text is formatted only once.
 */
using System;
using System.Diagnostics;
using System.IO;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer.UI;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    internal class HelpCommands : NWCommandHandler
    {
        #region Constants and Fields

        /// <summary>
        /// Stays true until the About command's display text has been built; after that CanExecute
        /// skips the resource lookup and the formatting.
        /// </summary>
        private bool m_setAboutString = true;

        private MainWindow m_win;

        #endregion

        #region Constructors and Destructors

        public HelpCommands(MainWindow owner)
        {
            this.m_win = owner;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Lets the native side update the command state first. On the first call it then uses
        /// command.Text as a format string whose first argument is the full product name, or an
        /// empty string when that resource is missing.
        /// </summary>
        public void RoamerGUI_APP_ABOUT_CanExecute(ToggleCommand command)
        {
            Bridge.DoUpdateCmdUI(Bridge.ECmdId.appAbout, command);

            if (this.m_setAboutString)
            {
                String productName = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("productfull");
                if (string.IsNullOrEmpty(productName))
                {
                    command.DisplayText = string.Format(command.Text, string.Empty);
                }
                else
                {
                    command.DisplayText = string.Format(command.Text, productName);
                }
                // Cleared only after DisplayText is set. command.Text itself is never changed, so
                // it stays the format source.
                this.m_setAboutString = false;
            }
        }

        public void RoamerGUI_APP_ABOUT_OnExecute(ToggleCommand command)
        {
            var about = new AboutBoxDialog();
            DialogHelper.ShowModal(about);
        }

        public void RoamerGUI_CONTEXT_HELP_CanExecute(ToggleCommand command)
        {
            // Enabled only while context-help mode is off and downloads are allowed; the
            // native side is told the mode on every update.
            command.Enabled = !NWForm.InContextHelpMode && DarkSkyUI.AllowDownloads_NoWait();
            Bridge.SetContextHelpMode(NWForm.InContextHelpMode);
        }

        public void RoamerGUI_CONTEXT_HELP_OnExecute(ToggleCommand command)
        {
            // Puts the main window into context-help mode. If Shift is held while the command
            // runs, NWHelp.IgnoreHelpRequest is also set.
            this.m_win.ActivateContextHelp(true);

            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
            {
                NWHelp.IgnoreHelpRequest = true;
            }
        }

        /// <summary>
        /// Builds the workshop file name from a session string plus ".chm". If NWHelp.GetLocaleHelp
        /// resolves a localized command line, it tries to run hh.exe from the system folder with
        /// that command line as its arguments. If hh.exe is missing, or nothing was resolved, it
        /// falls back to NWHelp.ShowHelp.
        /// </summary>
        public void RoamerGUI_NEW_FEATURE_WORKSHOP_OnExecute(ToggleCommand command)
        {
            string file = LcUSession.GetWideString("help.newfeaturesworkshop") + ".chm";
            string cmdLine = string.Empty;

            if (NWHelp.GetLocaleHelp(file, ref cmdLine))
            {
                // From here on the fallback ShowHelp call gets the resolved command line instead
                // of the bare file name.
                file = cmdLine;

                // instead of invoking the shell with the 'open' verb, we want to invoke the 'hh.exe' executable located in System32.

                string system32Path = Environment.GetFolderPath(Environment.SpecialFolder.System);
                string hhFilePath = Path.Combine(system32Path, "hh.exe");

                if (File.Exists(hhFilePath))
                {
                    Process hhProcess = new Process();
                    hhProcess.StartInfo.FileName = hhFilePath;

                    // the command line is expected to be any args that you would pass to the hh.exe executable.
                    // eg hh.exe c:\path\to\file.chm
                    hhProcess.StartInfo.Arguments = cmdLine;
                    hhProcess.Start();

                    // Returning here skips the ShowHelp fallback, so the help is not opened a
                    // second time.
                    return;
                }
            }

            NWHelp.ShowHelp(file);
        }

        public void RoamerGUI_KNOWLEDGE_SUPPORT_OnExecute(ToggleCommand command)
        {
            // A missing or empty setting leaves the command doing nothing. Otherwise Process.Start
            // gives the URL to the shell.
            string url = LcUSession.GetWideString("url.support");
            if (!string.IsNullOrEmpty(url))
            {
                Process.Start(url);
            }
        }

        public void RoamerGUI_KNOWLEDGE_SUPPORT_CanExecute(ToggleCommand command)
        {
            // The online help commands below share this rule: they are enabled only while
            // downloads are allowed, and this is checked again on every UI update.
            command.Enabled = DarkSkyUI.AllowDownloads_NoWait();
        }

        public void RoamerGUI_HELP_CanExecute(ToggleCommand command)
        {
            command.Enabled = DarkSkyUI.AllowDownloads_NoWait();
        }

        public void RoamerGUI_HELP_FINDER_CanExecute(ToggleCommand command)
        {
            command.Enabled = DarkSkyUI.AllowDownloads_NoWait();
        }

        public void RoamerGUI_HELP_FINDER_OnExecute(ToggleCommand command)
        {
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile);
        }

        /// <summary>
        /// With a dock window active, that window shows its own help, and the direct cast requires
        /// it to implement IHelp. With no dock window active, the request goes to the native help
        /// command.
        /// </summary>
        public void RoamerGUI_HELP_OnExecute(ToggleCommand command)
        {
            if (this.m_win.ActiveDockWindow != null)
            {
                ((IHelp)this.m_win.ActiveDockWindow).ShowHelp();
            }
            else
            {
                Bridge.DoCmd(Bridge.ECmdId.appHelp);
            }
        }

        public void RoamerGUI_HELP_WEB_CanExecute(ToggleCommand command)
        {
            command.Enabled = DarkSkyUI.AllowDownloads_NoWait();
        }

        public void RoamerGUI_HelpDA_OnExecute(ToggleCommand command)
        {
            Bridge.DisplayDADialog();
        }

        public void RoamerGUI_THIRD_PARTY_LEARNING_CONTENT_OnExecute(ToggleCommand command)
        {
            NWHelp.ShowUrl("https://learning.example/free-learning-resources");
        }

        public void RoamerGUI_THIRD_PARTY_LEARNING_CONTENT_CanExecute(ToggleCommand command)
        {
            command.Enabled = DarkSkyUI.AllowDownloads_NoWait();
        }
        #endregion
    }
}
