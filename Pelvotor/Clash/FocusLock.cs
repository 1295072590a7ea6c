/*
 * Remembers the UIElement that has keyboard focus when constructed and focuses it again on
 * Dispose, so a using block restores focus afterwards.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Clash
{
    public class FocusLock : IDisposable
    {
        public FocusLock()
        {
            m_element_with_focus = System.Windows.Input.Keyboard.FocusedElement as UIElement;
        }

        public void Dispose()
        {
            if (m_element_with_focus != null)
                m_element_with_focus.Focus();
        }

        UIElement m_element_with_focus;
    }
}
