/*
 * Routes four allow-download and allow-upload queries, each in a wait and a no-wait form, to
 * callbacks that Init stores in static fields. A query whose callback is null answers false, so
 * any query made before Init denies.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
    public class DarkSkyUI
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static members.
        /// </summary>
        private DarkSkyUI()
        {
        }

        /// <summary>
        /// Each call replaces all four callbacks, and passing null turns that query into a constant
        /// false.
        /// </summary>
        public static void Init( Func<bool> allow_downloads_wait_fn, Func<bool> allow_uploads_wait_fn,
                                 Func<bool> allow_downloads_nowait_fn, Func<bool> allow_uploads_nowait_fn )
        {
            m_allow_downloads_wait_fn = allow_downloads_wait_fn;
            m_allow_uploads_wait_fn = allow_uploads_wait_fn;
            m_allow_downloads_nowait_fn = allow_downloads_nowait_fn;
            m_allow_uploads_nowait_fn = allow_uploads_nowait_fn;
        }

        public static bool AllowDownloads_Wait()
        {
            return Exec( m_allow_downloads_wait_fn );
        }
        public static bool AllowUploads_Wait()
        {
            return Exec( m_allow_uploads_wait_fn );
        }
        public static bool AllowDownloads_NoWait()
        {
            return Exec( m_allow_downloads_nowait_fn );
        }
        public static bool AllowUploads_NoWait()
        {
            return Exec( m_allow_uploads_nowait_fn );
        }

        /// <summary>
        /// Null guard shared by the four queries: a missing callback counts as not allowed.
        /// </summary>
        private static bool Exec(Func<bool> fn)
        {
            if( fn == null )
                return false;
            return fn();
        }

        /// <summary>
        /// Static fields, so one Init call configures every caller in the process.
        /// </summary>
        private static Func<bool> m_allow_downloads_wait_fn;
        private static Func<bool> m_allow_uploads_wait_fn;
        private static Func<bool> m_allow_downloads_nowait_fn;
        private static Func<bool> m_allow_uploads_nowait_fn;
    }
}
