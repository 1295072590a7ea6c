/*
 * Shows a PointInfo through a view model. Setting the Info dependency property goes through
 * InfoChanged to DoInfoChanged, which makes the new value the data context of the inner u_main
 * element, or clears that context when the value is null. PointInfoExtraVM wraps the PointInfo and
 * adds a toggle for its long information, with HideLongInfo always the negation of ShowLongInfo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public partial class PointInfoView : UserControl
    {
        public static readonly DependencyProperty InfoProperty = DependencyProperty.Register(
            "Info",
            typeof(PointInfoExtraVM), typeof(PointInfoView),
            new PropertyMetadata(null, InfoChanged));

        /// <summary>
        /// Static change callback registered in the property metadata; it only forwards to the
        /// instance whose value changed.
        /// </summary>
        private static void InfoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PointInfoView self = (PointInfoView)obj;
            self.DoInfoChanged();
        }

        /// <summary>
        ///	Gets or sets the point information shown
        /// </summary>
        public PointInfoExtraVM Info
        {
            get { return GetValue(InfoProperty) as PointInfoExtraVM; }
            set { SetValue(InfoProperty, value); }
        }

        public PointInfoView()
        {
            InitializeComponent();
        }

        private void DoInfoChanged()
        {
            if (Info != null)
            {
                u_main.DataContext = Info;
            }
            else
            {
                u_main.DataContext = null;
            }
        }
    }

    public class PointInfoExtraVM : Common.VM.BaseVM
    {
        public PointInfo Info { get; private set; }

        public bool HasLongInfo
        {
            // False when Info is null; otherwise true only if LongInfo yields at least one
            // element.
            get { return Info != null && Info.LongInfo.Any(); }
        }

        private bool m_show_long_info = false;
        public bool ShowLongInfo
        {
            get { return m_show_long_info; }
            set
            {
                // Notifications are raised only on an actual change. HideLongInfo is raised as
                // well because it is computed from this field and has no setter of its own.
                if (m_show_long_info != value)
                {
                    m_show_long_info = value;
                    OnPropertyChanged(nameof(ShowLongInfo));
                    OnPropertyChanged(nameof(HideLongInfo));
                }
            }
        }

        public bool HideLongInfo
        {
            get { return !ShowLongInfo; }
        }


        public PointInfoExtraVM(PointInfo info) : base(nameof(PointInfoExtraVM))
        {
            Info = info;
        }
    }
}
