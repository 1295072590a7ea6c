/*
 * Code-behind for the alignment roaming panel. The constructor binds the view to the shared
 * CivilAlignmentVM instance and gives that same instance to the station label converter declared
 * in the XAML resources. The six click handlers move the current station to the start or the end,
 * by plus or minus 1.0, or by plus or minus the view model's MoveIncrement. Each handler does
 * nothing while no alignment is selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    /// <summary>
    /// Interaction logic for CivilAlignmentPanel.xaml
    /// </summary>
    public partial class CivilAlignmentPanel
    {
        private readonly CivilAlignmentVM m_data;

        public CivilAlignmentPanel()
        {
            m_data = CivilAlignmentVM.Instance;
            // InitializeComponent has to run before the resource lookup below, because the
            // converter is created from the XAML resources it loads.
            InitializeComponent();
            var conv = Resources["stationLabelConverter"] as DoubleToStationLabelConverter;
            conv.VM = m_data;

            DataContext = m_data;
        }

        private void StartStation(object sender, RoutedEventArgs e)
        {
            if (m_data.CurrentAlignment != null)
            {
                m_data.CurrentStation.ToStart();
            }
        }

        private void PrevMajorStation(object sender, RoutedEventArgs e)
        {
            if (m_data.CurrentAlignment != null)
            {
                // Major steps pass a fixed 1.0 to MoveForwards, while the incremental handlers
                // scale MoveIncrement; in both cases the sign alone sets the direction.
                m_data.CurrentStation.MoveForwards(-1.0);
            }
        }

        private void PrevIncStation(object sender, RoutedEventArgs e)
        {
            if (m_data.CurrentAlignment != null)
            {
                m_data.CurrentStation.MoveForwards(-1.0 * m_data.MoveIncrement);
            }
        }

        private void NextIncStation(object sender, RoutedEventArgs e)
        {
            if (m_data.CurrentAlignment != null)
            {
                m_data.CurrentStation.MoveForwards(m_data.MoveIncrement);
            }
        }

        private void NextMajorStation(object sender, RoutedEventArgs e)
        {
            if (m_data.CurrentAlignment != null)
            {
                m_data.CurrentStation.MoveForwards(1.0);
            }
        }

        private void EndStation(object sender, RoutedEventArgs e)
        {
            if (m_data.CurrentAlignment != null)
            {
                m_data.CurrentStation.ToEnd();
            }
        }
    }
}
