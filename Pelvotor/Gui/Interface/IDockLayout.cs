/*
 * Contract for a container of child window layouts, searchable by window id.
 */
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Gui.Interface
{
    public interface IDockLayout
    {
        void Add(IDockWindowLayout childLayout);
        IDockWindowLayout Add(IDockWindow childWnd);
        /// <summary>
        /// The returned group layout is itself an IDockLayout, so more children can be added
        /// beneath it.
        /// </summary>
        IDockGroupLayout Add(IDockGroup childGroup);
        IDockGroupLayout CreateGroup(DockGroupType style);
        ReadOnlyCollection<IDockWindowLayout> ChildWindows { get; }
        IDockWindowLayout FindWindow(string wndId);
    }
}
