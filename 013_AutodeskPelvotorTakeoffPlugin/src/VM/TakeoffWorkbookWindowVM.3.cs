// Written from its callers: the third part of TakeoffWorkbookWindowVM (the objects and details panes, the marked
// cells, and the handlers the other two parts subscribe to the takeoff events).
#if TAKEOFF_CYCLE // in the build with the takeoff workbook cycle only (see the csproj 013 section)
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public partial class TakeoffWorkbookWindowVM
    {
        /// <summary> The details pane of the current session; null between sessions. */
        public WorkbookGridPaneBaseVM DetailsPane
        {
            get { return m_details_pane; }
            private set
            {
                if (value != m_details_pane)
                {
                    m_details_pane = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => DetailsPane));
                }
            }
        }

        /// <summary> The objects pane of the current session; null between sessions. */
        public WorkbookObjectsPaneVM ObjectsPane
        {
            get { return m_objects_pane; }
            private set
            {
                if (value != m_objects_pane)
                {
                    m_objects_pane = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => ObjectsPane));
                }
            }
        }

        /// <summary> The cells marked by the last copy or cut, shared by both panes. */
        public MarkedCellsInfo MarkedCells
        {
            get
            {
                if (m_marked_cells == null)
                    m_marked_cells = new MarkedCellsInfo();
                return m_marked_cells;
            }
        }
    }
}
#endif
