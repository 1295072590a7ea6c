/*
 * View model for choosing a server region. ServerRegion raises a change notification only when a
 * different value is assigned, so assigning the same region again does not refresh bindings.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using System.Windows;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    public class GlueServerRegionDlgVM : BaseVM
    {
        private LcGrInterfaceServerGeo m_server_geo;

        /// <summary>
        /// Outcomes the region dialog can end with.
        /// </summary>
        public enum ExitStatus
        {
            OK,
            Cancel
        }

        public GlueServerRegionDlgVM() : base("GlueServerRegionDlgVM")
        { }

        public LcGrInterfaceServerGeo ServerRegion
        {
            get => m_server_geo;
            set
            {
                if (m_server_geo != value)
                {
                    m_server_geo = value;
                    OnPropertyChanged(() => ServerRegion);
                }
            }
        }
    }
}
