using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui
{
	/// <summary>
	/// Objects that derive from Disposing show a concrete implementation
	/// of the Disposable pattern.  This pattern is designed to handle
	/// problems that can arise when managed memory objects are not
	/// properly disposed before the GC gets them.
	/// </summary>
	public abstract class Disposing : IDisposable
	{
        #region Disposiable Methods
        /// <summary>
        /// Implementation of IDisposable.
        /// </summary>
        /// <lifecycle>Disposing</lifecycle>
        public void Dispose()
        {
            // This object will be cleaned up by the Dispose method. Therefore, 
            // you should call GC.SupressFinalize to take this object off the 
            // finalization queue and prevent finalization code for this object 
            // from executing a second time.
            Dispose( true );
            // Finalization would call Dispose(false) again and repeat unmanaged cleanup on an
            // object already cleaned up.
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Whether this object is currently marked as disposed.
        /// </summary>
        /// <lifecycle frequency=" < 1/sec, Persistent"/>
        public bool IsDisposed()
        {
            // Set at the start of disposal, so it is already true while the Dispose hooks are
            // still running.
            return (m_is_disposed);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Disposes of NWObject. Here, subclasses should dispose all managed
        /// objects and free all unmanaged object memory.  Objects are
        /// marked as disposed so they cannot be redisposed.
        /// </summary>
        /// <param name="disposing">Whether this method was called from
        /// Dispose().</param>
        /// <lifecycle frequency="Up to 1 time per object"/>
        private void Dispose( bool disposing )
        {
            // See http://msdn.microsoft.com/coding4fun/MiscGeek/AgileDispose/blogpost/Default.aspx
            // for more details on why we need the m_is_disposed flag and
            // what it is for
            if ( m_is_disposed )
                return;
            m_is_disposed = true;

            // If disposing equals true, dispose all managed resources.
            if ( disposing )
            {
                // Dispose managed resources
                DisposeManaged();
                // Checks run after the managed hook so they observe the state the subclass left
                // behind.
                DisposeManagedChecks();
            }

            // Call the appropriate methods to clean up unmanaged resources here.
            DisposeUnmanaged();
            // Runs on both paths, including the finalizer thread, where other managed objects may
            // already be finalized and must not be touched.
            DisposeUnmanagedChecks();
        }

        /// <summary>
        /// Here, subclasses should dispose all managed objects with the
        /// Dispose method.  For example:
        /// 
        /// m_object.Dispose();
        /// </summary>
        /// <lifecycle frequency="Up to 1 time per object"/>
        protected virtual void DisposeManaged()
        {}

        /// <summary>
        /// Here, subclasses can check incomplete disposal of managed objects
        /// from base classes. This is useful to debug situations in which
        /// DisposeManaged may be called but a derived class was not
        /// properly disposed.
        /// </summary>
        /// <lifecycle frequency="Up to 1 time per object"/>
        protected virtual void DisposeManagedChecks()
        {}


        /// <summary>
        /// Here, subclasses should free all unmanaged memory using the
        /// appropriate methods. For example:
        /// 
        /// NObject.FreeMemory( m_object.Handle );
        /// </summary>
        /// <lifecycle frequency="Up to 1 time per object"/>
        protected virtual void DisposeUnmanaged()
        {}

        /// <summary>
        /// Here, subclasses can check incomplete disposal of unmanaged objects
        /// from base classes. This is useful to debug situations in which
        /// DisposeUnmanaged may be called but a derived class was not
        /// properly disposed.
        /// </summary>
        /// <lifecycle frequency="Up to 1 time per object"/>
        protected virtual void DisposeUnmanagedChecks()
        {}

        /// <summary>
        /// Destructor. Called by GC so calling Dispose(false) to handle this.
        /// </summary>
        ~Disposing()
        {
            // Only unmanaged cleanup happens here; the managed hooks are skipped because disposing
            // is false.
            Dispose( false );
        }
        #endregion Private Methods

        /// <summary>
        /// Dispose(bool) reads this flag before disposing, so a second Dispose call runs no hook
        /// again.
        /// </summary>
        private bool m_is_disposed = false;
    }
}
