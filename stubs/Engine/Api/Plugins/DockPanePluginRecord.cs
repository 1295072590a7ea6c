// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.DockPanePluginRecord, the record of a DockPanePlugin
// with its [DockPanePlugin] sizes, for the window that hosts the pane.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class DockPanePluginRecord : PluginRecord
    {
        private readonly DockPanePluginAttribute m_pane;

        internal DockPanePluginRecord(Type type) : base(type)
        {
            m_pane = GetAttribute<DockPanePluginAttribute>() ?? new DockPanePluginAttribute(0, 0);
        }

        public int PreferredWidth { get { return m_pane.PreferredWidth; } }

        public int PreferredHeight { get { return m_pane.PreferredHeight; } }

        public int MinimumWidth { get { return m_pane.MinimumWidth; } }

        public int MinimumHeight { get { return m_pane.MinimumHeight; } }

        public bool FixedSize { get { return m_pane.FixedSize; } }

        public bool AutoScroll { get { return m_pane.AutoScroll; } }
    }
}
