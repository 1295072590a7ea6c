/*
 * Scopes progress reporting with using blocks. ProgressHelper begins document progress when built
 * and ends it on Dispose. ProgressSubOpHelper does the same for one sub-operation of a Progress,
 * such as the one ProgressHelper exposes. Sub-operation helpers should be disposed before the
 * outer helper.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    public class ProgressHelper : IDisposable
    {
        #region Construction / Destruction
        public ProgressHelper(Document doc)
        {
            m_document = doc;
            // Progress stays open until Dispose, and every Dispose call ends it again, so dispose
            // each helper once.
            m_progress = doc.State.BeginProgress();
        }

        public void Dispose()
        {
            m_document.State.EndProgress();
        }
        #endregion

        #region Public Properties
        public Progress Progress
        {
            get
            {
                return m_progress;
            }
        }
        #endregion

        #region Private Members
        private Document m_document;
        private Progress m_progress;
        #endregion
    }

    public class ProgressSubOpHelper : IDisposable
    {
        #region Construction / Destruction
        public ProgressSubOpHelper(Progress progress, double fraction, string message)
        {
            m_progress = progress;
            // The fraction and message are passed through unchecked, and the sub-operation stays
            // open until Dispose.
            m_progress.BeginSubOperation(fraction, message);
        }

        public void Dispose()
        {
            m_progress.EndSubOperation();
        }
        #endregion

        #region Private Members
        private Progress m_progress;
        #endregion
    }
}
