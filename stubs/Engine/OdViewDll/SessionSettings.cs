// Engine stand-in: Autodesk.Pelvotor.OdViewDll.SessionSettings, the session's developer features (stats
// graphs, status display, speed benchmark and timing). No part holds it; each is off unless set.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static class SessionSettings
    {
        public static bool StatsGraphs { get; set; }
        public static bool DisplayStatus { get; set; }
        public static bool SpeedBench { get; set; }
        public static bool SpeedTime { get; set; }

        public static bool FeatureStatsGraphs() { return StatsGraphs; }
        public static bool FeatureDisplayStatus() { return DisplayStatus; }
        public static bool FeatureSpeedBench() { return SpeedBench; }
        public static bool FeatureSpeedTime() { return SpeedTime; }
    }
}
