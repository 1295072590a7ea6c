// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.DockPanePlugin, a plug-in that gives the main
// window a pane (CreateControlPane / DestroyControlPane). Showing or hiding it (Visible), activating it and
// giving it the keyboard go to the window that hosts the panes through ApplicationPlugins'
// DockPaneVisibleChanged and DockPaneActivateRequested.
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class DockPanePlugin : Plugin
    {
        private bool m_visible;

        /// <summary>The control the main window puts in the pane; called when the pane is first shown.</summary>
        public abstract Control CreateControlPane();

        /// <summary>Called by the main window when it drops the pane's control.</summary>
        public virtual void DestroyControlPane(Control pane)
        {
            pane.Dispose();
        }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible == value)
                    return;
                m_visible = value;
                Application.Plugins.RaiseDockPaneVisibleChanged(this);
                OnVisibleChanged();
            }
        }

        /// <summary>Shows the pane and asks the hosting window to make it the active one.</summary>
        public void ActivatePane()
        {
            Visible = true;
            Application.Plugins.RaiseDockPaneActivateRequested(this);
        }

        /// <summary>Asks the hosting window to give the pane the keyboard (it activates the pane).</summary>
        public void KeyboardFocus()
        {
            Application.Plugins.RaiseDockPaneActivateRequested(this);
        }

        public virtual void OnVisibleChanged()
        {
        }

        /// <summary>Called by the hosting window when the pane becomes, or stops being, the active one.</summary>
        public virtual void OnActivePaneChanged(bool isActive)
        {
        }
    }
}
