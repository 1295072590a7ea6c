// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReEnvironmentManager, the renderer's environment:
// the sun and sky shown or not, and the geographic location (latitude, longitude in degrees, time
// zone offset in hours, north angle). Plain: what is set is kept and read back (all zero at first,
// the environment hidden).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcReEnvironmentManager
    {
        private static readonly LcReEnvironmentManager s_instance = new LcReEnvironmentManager();

        private bool m_shown;
        private double m_latitude;
        private double m_longitude;
        private double m_time_zone_offset;
        private double m_north_angle;

        private LcReEnvironmentManager()
        {
        }

        public static LcReEnvironmentManager Instance()
        {
            return s_instance;
        }

        public bool IsProteinEnvironmentShown() { return m_shown; }
        public void ShowProteinEnvironment(bool show, bool redraw) { m_shown = show; }

        public double GetLatitude() { return m_latitude; }
        public void SetLatitude(double value) { m_latitude = value; }

        public double GetLongitude() { return m_longitude; }
        public void SetLongitude(double value) { m_longitude = value; }

        public double GetTimeZoneOffSet() { return m_time_zone_offset; }
        public void SetTimeZoneOffSet(double hours) { m_time_zone_offset = hours; }

        public double GetNorthAngle() { return m_north_angle; }
        public void SetNorthAngle(double value) { m_north_angle = value; }
    }
}
