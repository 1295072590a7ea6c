// Engine stand-in: Autodesk.Pelvotor.OdViewDll.StatsCollector, the viewer's performance statistics. Nothing
// is drawn or loaded here, so no statistic has a value and none changes.
using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.OdViewDll
{
    public static class StatsCollector
    {
        public static event EventHandler StatsChanged;

        public static StatsValue? GetValue(Statistic statistic)
        {
            return null;
        }
    }
}
