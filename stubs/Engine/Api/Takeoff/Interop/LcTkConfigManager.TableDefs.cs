// Engine stand-in: LcTkConfigManager (partial), the definition of a takeoff table as the configuration gives it
// (null for kinds that are no table of the document) and the unit system the project's units are offered in
// (metric: nothing here stores the project's system).
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        public LcTkTableDef GetTableDef(LcTkTableEnum table)
        {
            TakeoffTable t = DocTakeoff.GetTakeoffTable(table);
            return t == null ? null : new LcTkTableDef(t);
        }

        public TakeoffUnitSystem UnitsSystem { get; } = TakeoffUnitSystem.Metric;
    }
}
