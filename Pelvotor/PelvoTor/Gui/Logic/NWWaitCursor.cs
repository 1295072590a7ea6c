/*
 * Swaps in a busy cursor on construction and restores the previous cursor on Dispose, so a using
 * block shows the wait state while it runs; passing true picks AppStarting instead of WaitCursor.
 */
using System;
using System.Windows.Forms;

namespace PelvoTor.Gui.Logic {
    public class NWWaitCursor : IDisposable {
        Cursor m_prev_cursor;

        #region Public Constructor...
        public NWWaitCursor()
            : this( false ) {
        }

        public NWWaitCursor( bool canStillSelect ) {
            m_prev_cursor = Cursor.Current;
            Cursor.Current = canStillSelect ? Cursors.AppStarting : Cursors.WaitCursor;
        }
        #endregion

        #region IDisposable Members
        public void Dispose() {
            Cursor.Current = m_prev_cursor;
        }
        #endregion
    }
}
