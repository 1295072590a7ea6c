// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkPropertiesFile, the takeoff properties file (the
// property groups and properties a new takeoff project offers). The engine's file is not in the tree: it
// loads with no groups.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcTkPropertiesFileLoadResult
    {
        cTkProperiesFileLoadOK,
        cTkProperiesFileLoadFailed,
    }

    public class LcTkPropertiesFile
    {
        private readonly List<LcTkPropertyGroup> m_groups = new List<LcTkPropertyGroup>();

        public LcTkPropertiesFileLoadResult Load(out string error_message)
        {
            error_message = string.Empty;
            m_groups.Clear();
            return LcTkPropertiesFileLoadResult.cTkProperiesFileLoadOK;
        }

        public int PropertyGroupNum { get { return m_groups.Count; } }

        public LcTkPropertyGroup GetPropertyGroup(int i) { return m_groups[i]; }
    }

    public class LcTkPropertyGroup
    {
        internal readonly List<LcTkProperty> Properties = new List<LcTkProperty>();

        public string Name { get; internal set; }

        public int PropertyNum { get { return Properties.Count; } }

        public LcTkProperty GetProperty(int j) { return Properties[j]; }
    }

    public class LcTkProperty
    {
        public string Name { get; internal set; }
        public TakeoffUnits ImperialUnits { get; internal set; }
        public TakeoffUnits MetricUnits { get; internal set; }
        public TakeoffUnitGroup UnitsGroup { get; internal set; }
        public bool Selected { get; internal set; }
    }
}
