/*
 * Holds a snapshot of a scroll bar as bindable properties: the source object, the offset, the
 * viewport size and the scroll range, each raising PropertyChanged when set. UpdateScrollingValues
 * fills all four from a ScrollBar; the setters are internal, so only this assembly writes them.
 * The clash service passed to the constructor is exposed read-only beside them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Clash
{
    public class ScrollingPreviewData : INotifyPropertyChanged
    {
        public ScrollingPreviewData(IClashService service)
        {
            _service = service;
        }

        public object Source
        {
            get { return _source; }
            // The notification is raised on every set, even when the value is unchanged.
            internal set
            {
                _source = value;
                OnPropertyChanged("Source");
            }
        }

        public double Offset
        {
            get { return _offset; }
            internal set
            {
                _offset = value;
                OnPropertyChanged("Offset");
            }
        }

        public double Viewport
        {
            get { return _viewport; }
            internal set
            {
                _viewport = value;
                OnPropertyChanged("Viewport");
            }
        }

        public double Extent
        {
            get { return _extent; }
            internal set
            {
                _extent = value;
                OnPropertyChanged("Extent");
            }
        }

        public IClashService Service
        {
            get { return _service; }
        }

        internal void UpdateScrollingValues(object source, ScrollBar scrollBar)
        {
            // Each assignment raises its own notification in this order, so listeners see Source
            // change before the numbers.
            Source = source;
            Offset = scrollBar.Value;
            Viewport = scrollBar.ViewportSize;
            // The range between the bar's limits, e.g. Minimum 0 and Maximum 400 give an Extent of
            // 400.
            Extent = scrollBar.Maximum - scrollBar.Minimum;
        }

        /// <summary>
        /// Walks up the visual tree starting at v's parent and returns the first ancestor of type
        /// T, or null at the root; v itself is never returned, and a parent that is not a Visual
        /// ends the walk.
        /// </summary>
        private static T FindParent<T>(Visual v) where T : Visual
        {
            v = VisualTreeHelper.GetParent(v) as Visual;

            while (v != null)
            {
                T t = v as T;
                if (t != null)
                    return t;

                v = VisualTreeHelper.GetParent(v) as Visual;
            }

            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local makes the null check and the call use the same
            // subscriber list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private IClashService _service;
        private object _source;
        private double _offset;
        private double _viewport;
        private double _extent;
    }
}
