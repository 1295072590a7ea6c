using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Holds access to the Document Control, creating it and making it the main document
    /// on first use.
    /// </summary>
    public static class NWDocument
    {
        /// <summary>
        /// Gets an instance of the Document Control (the same object for each call).
        /// </summary>
        public static DocumentControl DocumentControl
        {
            get
            {
                // Created lazily and made the main document on first access. The check has no
                // locking, so the first access should come from one thread.
                if (roamerDoc == null)
                {
                    roamerDoc = new DocumentControl();
                    roamerDoc.SetAsMainDocument();
                }
                return roamerDoc;
            }
        }
        static DocumentControl roamerDoc = null;
    }
}
