/*
 * Exposes static events for changes to the main document's global options, fragment transforms and
 * find cache, each backed by its own EventStateWatcher field. Every add accessor passes its field
 * by reference to EventStateWatcher.Add, along with the current Application.MainDocument, a state
 * part or element class to watch, and a flag. The flag is true for the Changing events and false
 * for the Changed and FindCacheInvalidated events. Each remove accessor passes the same field to
 * EventStateWatcher.Remove.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;

namespace Autodesk.Pelvotor.Gui.InteropHelper
{
    using PelvoTor.clr;
    public static class MainDocumentInteropExtensions
    {
        /// <summary>
        /// Each field is passed by ref to EventStateWatcher.Add and Remove, which may therefore
        /// assign or reset it. The Changing and Changed events for global options keep separate
        /// fields.
        /// </summary>
        private static EventStateWatcher m_global_options_changing_watcher;
        private static EventStateWatcher m_global_options_changed_watcher;
        
        #region Event GlobalOptionsChanging

        public static event EventHandler<EventArgs> GlobalOptionsChanging
        {
            // Application.MainDocument is read when the handler is added, so the watcher is given
            // whichever document is main at that moment.
            add => EventStateWatcher.Add(ref m_global_options_changing_watcher, value, Application.MainDocument, LcOpStatePart.ePART_GLOBAL_PROPS, true);
            remove => EventStateWatcher.Remove(ref m_global_options_changing_watcher, value);
        }
        #endregion

        #region Event GlobalOptionsChanged

        public static event EventHandler<EventArgs> GlobalOptionsChanged
        {
            add => EventStateWatcher.Add(ref m_global_options_changed_watcher, value, Application.MainDocument, LcOpStatePart.ePART_GLOBAL_PROPS, false);
            remove => EventStateWatcher.Remove(ref m_global_options_changed_watcher, value);
        }

        #endregion


        private static EventStateWatcher m_frag_part_changing_watcher;
        private static EventStateWatcher m_frag_element_changing_watcher;

        #region Event FragTransformChanging

        public static event EventHandler<EventArgs> FragTransformChanging
        {
            add
            {
                // One handler is registered on two watchers, one for the whole fragment state part
                // and one for the fragment-transform element class. Either watcher may therefore
                // invoke it.
                EventStateWatcher.Add(ref m_frag_part_changing_watcher, value, Application.MainDocument, LcOpStatePart.ePART_FRAG_ALL, true);
                EventStateWatcher.Add(ref m_frag_element_changing_watcher, value, Application.MainDocument, LcOpShadFragTransformElement.GetClass(), true);
            }
            remove
            {
                // Removal runs in the reverse order of registration, element watcher first.
                EventStateWatcher.Remove(ref m_frag_element_changing_watcher, value);
                EventStateWatcher.Remove(ref m_frag_part_changing_watcher, value);
            }
        }
        #endregion

        private static EventStateWatcher m_frag_part_changed_watcher;
        private static EventStateWatcher m_frag_element_changed_watcher;

        #region Event FragTransformChanged

        public static event EventHandler<EventArgs> FragTransformChanged
        {
            add
            {
                EventStateWatcher.Add(ref m_frag_part_changed_watcher, value, Application.MainDocument, LcOpStatePart.ePART_FRAG_ALL, false);
                EventStateWatcher.Add(ref m_frag_element_changed_watcher, value, Application.MainDocument, LcOpShadFragTransformElement.GetClass(), false);
            }
            remove
            {
                EventStateWatcher.Remove(ref m_frag_element_changed_watcher, value);
                EventStateWatcher.Remove(ref m_frag_part_changed_watcher, value);
            }
        }
        #endregion


        private static EventStateWatcher m_find_cache_invalid_watcher;

        #region FindCacheInvalidated

        public static event EventHandler<EventArgs> FindCacheInvalidated
        {
            // Watches the find-cache element class with the flag false, the same value the Changed
            // events pass.
            add => EventStateWatcher.Add(ref m_find_cache_invalid_watcher, value, Application.MainDocument, LcOpFindCacheApi.GetElementClass(), false);
            remove => EventStateWatcher.Remove(ref m_find_cache_invalid_watcher, value);
        }
        #endregion
    }
}
