using System;

namespace Autodesk.Pelvotor.Gui.Logic
{  
  /// <summary>
	/// A utility class to make this system more similar to the unmanaged version (see NWWaitCursor.h)
	/// </summary>
	public class NWWaitCursor : IDisposable
	{
    public NWWaitCursor()
      : this(false)
    {
    }
    
    public NWWaitCursor(bool canStillSelect)
		{
			// The previous cursor is restored in Dispose, so instances should be used in a using
			// block, nested in LIFO order.
			m_prev_cursor = System.Windows.Forms.Cursor.Current;
			// The AppStarting cursor shows the application is busy while the user can still
			// interact with it.
			System.Windows.Forms.Cursor.Current = canStillSelect ?
			  System.Windows.Forms.Cursors.AppStarting : 
			  System.Windows.Forms.Cursors.WaitCursor;
		}

		/// <summary>
    /// Non-destructor iDispose(). Required
		/// </summary>
		public void Dispose()
		{
			System.Windows.Forms.Cursor.Current = m_prev_cursor;
		}

		private System.Windows.Forms.Cursor m_prev_cursor; 
  }
}
