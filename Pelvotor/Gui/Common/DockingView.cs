using System;
using Autodesk.Pelvotor.CoreExtensionApi;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Factory class to allow creation of a IViewer which uses a DockingView control to host
    /// the object.
    /// </summary>
    public class DockingView
    {
        /// <summary>
        /// Create a new IViewer object using a SplitViewer control as the viewport
        /// </summary>
        /// <returns>
        /// An IViewer object
        /// </returns>
        public static IViewer Create()
        {
            // Every view is created by SplitViewer, so this factory adds no state of its own.
            return SplitViewer.Create();
        }

        /// <summary>
        /// Gets/sets the ActiveView
        /// </summary>
        public static IViewer ActiveView
        {
            get
            {
                // Reads and writes pass straight to SplitViewer, so both classes always report the
                // same active view.
                return SplitViewer.ActiveView;
            }
            set
            {
                SplitViewer.ActiveView = value;
            }
        }

        /// <summary>
        /// Registers the DockingView controls 
        /// </summary>
        public static void RegisterDockingViews()
        {
            // Each id becomes its own dock window entry, all backed by the SplitViewer type.
            Guid[] dockingViewGuids = SplitViewer.DockingViewIDs;
            foreach (Guid guid in dockingViewGuids)
            {
                // Requires the main window to exist; calling again registers the same ids a second
                // time.
                NWForm.ApplicationMainWnd.RegisterDockWindow(guid.ToString(),
                    typeof(SplitViewer));
            }
        }

        /// <summary>
        /// Gets/sets the HelpId for any DockingView creation
        /// </summary>
        public static string HelpId
        {
            get
            {
                // Shared static value, so a change affects every DockingView created afterwards.
                return SplitViewer.DefaultHelpId;
            }
            set
            {
                SplitViewer.DefaultHelpId = value;
            }
        }
    }
}
