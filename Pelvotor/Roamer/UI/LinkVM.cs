using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// View model for a single hyperlink shown in the EditLinks dialog.
    /// Exposes the Hyperlink's data as bindable properties.
    /// </summary>
    internal class LinkVM : BaseVM
    {
        /// <summary>
        /// The wrapped link is read directly on each access, so properties reflect the live object
        /// and raise no change notifications.
        /// </summary>
        private Hyperlink m_link;

        public Hyperlink Link
        {
            get { return m_link; }
        }

        public string Name
        {
            get { return m_link.Name; }
        }

        public string URL
        {
            get { return m_link.URL; }
        }

        public NamedConstant Category
        {
            // Computed per read; each call goes back to Links rather than caching.
            get { return Links.GetCategory(m_link); }
        }

        /// <summary>
        /// The number of attachment points.
        /// </summary>
        public int AttachmentPoints
        {
            get { return Links.GetNumberAttachmentPoints(m_link); }
        }

        internal LinkVM(Hyperlink link) :
            base("LinkVM")
        {
            m_link = link;
        }
    }
}
