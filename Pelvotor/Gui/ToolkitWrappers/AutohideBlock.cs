/*
 * Keeps an autohide dock window's active state from changing for as long as this object lives, and
 * is meant for a using block. The constructor records whether autohide was active and cancels
 * every AutohideActiveChanging request. Dispose removes that handler and activates the window
 * again if it was active at the start. A null window, or one not in autohide mode, makes both
 * steps do nothing.
 */
using System;
using System.ComponentModel;

using Janus.Windows.UI;
using Janus.Windows.UI.Dock;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    public class AutohideBlock : IDisposable
    {
        private IDockWindow m_window;
        private bool        m_autohide_active;
        public AutohideBlock(IDockWindow window)
		{
            if (null == window)
                return;
            
            m_window = window;
            if(m_window.Autohide)
            {
                m_autohide_active = m_window.AutohideActive;
                m_window.AutohideActiveChanging += new CancelEventHandler(OnAutohideActiveChanging);
            }
        }

        void OnAutohideActiveChanging(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        public void Dispose()
        {
            if(null != m_window && m_window.Autohide)
            {
                m_window.AutohideActiveChanging -= new CancelEventHandler(OnAutohideActiveChanging);

                if(m_autohide_active)
                {
                    m_window.Activate();
                }
            }
        }
    }
}
