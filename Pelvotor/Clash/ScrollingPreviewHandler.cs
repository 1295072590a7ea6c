// The program's own ScrollingPreviewHandler (no file held it), written from its caller (the results
// tab) and ScrollingPreviewData: while the user drags a vertical scroll bar of the grid, the popup
// shows the preview data of the scroll position (source, offset, viewport, extent); it closes when the
// drag ends.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autodesk.Pelvotor.Clash
{
    public static class ScrollingPreviewHandler
    {
        public static void AttachToScrollEvents(FrameworkElement grid, Popup popup, IClashService service)
        {
            var data = new ScrollingPreviewData(service);
            popup.DataContext = data;
            popup.PlacementTarget = grid;
            grid.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler((s, e) =>
            {
                var bar = (e.OriginalSource as FrameworkElement)?.TemplatedParent as Track;
                var scrollBar = bar?.TemplatedParent as ScrollBar;
                if (scrollBar == null || scrollBar.Orientation != Orientation.Vertical)
                    return;
                data.UpdateScrollingValues(grid, scrollBar);
                popup.IsOpen = true;
            }));
            grid.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler((s, e) => popup.IsOpen = false));
        }
    }
}
