// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.DockPanePluginAttribute, a dock pane's preferred
// and minimum size.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DockPanePluginAttribute : Attribute
    {
        public DockPanePluginAttribute(int preferredWidth, int preferredHeight)
        {
            PreferredWidth = preferredWidth;
            PreferredHeight = preferredHeight;
        }

        public int PreferredWidth { get; private set; }

        public int PreferredHeight { get; private set; }

        public int MinimumWidth { get; set; }

        public int MinimumHeight { get; set; }

        public bool FixedSize { get; set; }

        public bool AutoScroll { get; set; }
    }
}
