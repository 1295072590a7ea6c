/*
 * Walks the direct children of the scripter's root folder as SavedItem values. The root is fetched
 * again from LcAnScriptGUI on every MoveNext and Current. The only state is m_pos, which starts at
 * -1, so the first MoveNext lands on child 0.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Save Item enumerator class.
    /// </summary>
    public class ScriptEnumerator : IEnumerator<SavedItem>
    {
        #region Member vars

        private int m_pos = -1;

        #endregion
        #region Constructors

        public ScriptEnumerator()
        {
        }
        #endregion
        #region IEnumerator methods

        SavedItem IEnumerator<SavedItem>.Current { get => CurrentI; }
        void IDisposable.Dispose()
        {
        }
        object IEnumerator.Current { get => CurrentI; }
        bool IEnumerator.MoveNext()
        {
            m_pos++;
            FolderItem item = Root;

            // If there is no root folder, the walk ends at once.
            if (item == null)
            {
                return false;
            }

            int size = item.Children.Count;

            // With three children, MoveNext returns true at positions 0, 1 and 2 and false at 3.
            // Later calls keep raising m_pos until Reset sets it back to -1.
            if (m_pos >= size)
            {
                return false;
            }

            return true;
        }
        void IEnumerator.Reset()
        {
            m_pos = -1;
        }
        #endregion
        #region Properties
        public static FolderItem Root => LcAnScriptGUI.Instance().GetRootFolder();
        private SavedItem CurrentI => Root.Children[m_pos];
        #endregion
    }
}
