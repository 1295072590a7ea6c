// Engine stand-in: Autodesk.Pelvotor.Api.Document: its active sheet (the current sheet; a 3D model sheet when it has none)
// and its views (the windows showing it; none without a main window).
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private readonly SheetInfo m_active_sheet = new SheetInfo(SheetType.StandardView);
        private readonly Collection<View> m_views = new Collection<View>();

        public SheetInfo ActiveSheet { get { return DocumentInfo.CurrentSheet ?? m_active_sheet; } }

        public Collection<View> Views { get { return m_views; } }
    }
}
