/*
 * Keeps the main window's color theme in step with the user-interface options. The constructor
 * subscribes to the global-options change event and ties unsubscribing to the main window closing.
 * Each change notification re-reads the theme type and assigns it to the main window only when it
 * differs, so an unrelated option change doesn't trigger a repaint. Two more public methods pass
 * through to the same options object.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Runtime;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.OdViewDll;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    public class NWAIRLookGlobalOptions
    {
        public NWAIRLookGlobalOptions()
        {
            // Register for notification of global option changes
            InteropHelper.MainDocumentInteropExtensions.GlobalOptionsChanged += OnGlobalOptionsChanged;

            // Unregister for notification on MainWindow close.
            ((System.Windows.Forms.Form)NWForm.ApplicationMainWnd).Closed += MainWindowClosed;
        }

        /// <summary>
        /// Runs for every global option change, not just theme changes; UpdateColorTheme filters
        /// out the ones that leave the theme as it was.
        /// </summary>
        private void OnGlobalOptionsChanged(object sender, EventArgs e)
        {
            UpdateColorTheme();
        }

        private void UpdateColorTheme()
        {
            AppFrameBridge.ColorTheme new_theme = GetThemeType();

            // Update the color theme - potentially repaints the main window.
            if (new_theme != MainWindow.AIRLookColorTheme)
                MainWindow.AIRLookColorTheme = new_theme;
        }

        public void MainWindowClosed(object sender, EventArgs e)
        {
            InteropHelper.MainDocumentInteropExtensions.GlobalOptionsChanged -= OnGlobalOptionsChanged;
        }

        /// <summary>
        /// Only an explicit Light gives light; Dark, and any other or newly added theme type, falls
        /// to dark.
        /// </summary>
        public AppFrameBridge.ColorTheme GetThemeType()
        {
            switch (LcOwUserInterfaceOptions.GetThemeType())
            {
                case LcOwUserInterfaceOptions.ThemeType.Dark:
                    return AppFrameBridge.ColorTheme.dark;
                case LcOwUserInterfaceOptions.ThemeType.Light:
                    return AppFrameBridge.ColorTheme.light;
                default:
                    return AppFrameBridge.ColorTheme.dark;
            }
        }

        public bool InfoCenterEnabled()
        {
            return LcOwUserInterfaceOptions.InfoCenterEnabled();
        }

        public bool ShowAppHomeOnStartup()
        {
            return LcOwUserInterfaceOptions.ShowAppHomeOnStartup();
        }
    }
}
