/*
 * Adapts a SelectionSetsPane to the LcOpPresenterDropZoneInterface base so callers of that
 * interface reach the pane: it reports the pane's window handle and forwards cursor selection and
 * presenter state calls to the pane's methods.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View
{
    class MyDropZoneInterface : LcOpPresenterDropZoneInterface
    {
        readonly SelectionSetsPane m_pane;

        public MyDropZoneInterface(SelectionSetsPane pane)
        {
            m_pane = pane;
        }

        public override IntPtr GetSelectionSetsHWND()
        {
            // FromVisual yields null when the pane isn't connected to a presentation source, and
            // then a zero handle is returned.
            var source = (HwndSource)PresentationSource.FromVisual(m_pane);
            if (source != null)
            {
                return source.Handle;
            }

            return IntPtr.Zero;
        }

        public override bool SelectItemUnderCursor(long x, long y)
        {
            return m_pane.SelectItemUnderCursor(x, y);
        }

        public override void SetState()
        {
            m_pane.SetPresenterState();
        }

        public override void ClearState()
        {
            m_pane.ClearPresenterState();
        }

        public override void RestoreState()
        {
            m_pane.RestorePresenterState();
        }
    }
}
