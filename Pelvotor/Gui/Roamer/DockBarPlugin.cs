/*
 * Holds a dockable toolbar panel's identity: a display name, a toolbar enum id and a layout Guid.
 * The constructor sets all three, and read-only properties expose them.
 */
using System;

using Autodesk.Pelvotor.OdViewDll;

using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class DockBarPlugin
    {    
        protected ToolbarEnum        MFC_Id;
        protected Guid               dockWndID;        
        /// <summary>
        /// The constructor always overwrites this default, so a null name argument leaves Name
        /// null.
        /// </summary>
        protected string             pluginName = String.Empty;

        public DockBarPlugin( string name, ToolbarEnum id, Guid layoutID )
        {
            pluginName = name;
            MFC_Id     = id;
            dockWndID  = layoutID;
        }

        public ToolbarEnum ID
        {
            get { return MFC_Id; } 
        }

        public string Name
        {
            get { return pluginName; } 
        }

        public Guid DockWindowID
        {
            get { return dockWndID; } 
        }

    }
}
