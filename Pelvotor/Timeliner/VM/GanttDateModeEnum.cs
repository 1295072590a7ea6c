using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Determines whether the timeline should be committing planned or actual or both dates when timeline changes during editing
    /// </summary>
    public enum GanttDateModeEnum
    {
        /// <summary>
        /// Names are resolved through NameFileDescription keys for display; the numeric values
        /// follow declaration order starting at 0.
        /// </summary>
        [NameFileDescription("DATE_MODE_PLANNED", Plugin = typeof(TimelinerDockPanePlugin))]
        DisplayPlanned = 0,

        [NameFileDescription("DATE_MODE_ACTUAL", Plugin = typeof(TimelinerDockPanePlugin))]
        DisplayActual,

        [NameFileDescription("DATE_MODE_PVA", Plugin = typeof(TimelinerDockPanePlugin))]
        DisplayPlannedVsActual
    }
}
