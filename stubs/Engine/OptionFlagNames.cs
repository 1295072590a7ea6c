// Engine stand-in: the engine's option flag names that 018's options editor reads an option set's
// flags through (LcUOptionStreamFlags, LcUOptionSetFlags, LcEOptionsFlags, OptionSetFlags, LcoptFlags,
// LcUOptionUserFlags, LcUOptionFlags). No file holds them; the editor tests them against both an
// option's flags (GetFlags, GetUserFlags) and a set's own flags (GetMyFlags), so each is a flag value
// that combines with either. Where a PelvoTor.clr flag means the same, it has that flag's value.
using ClrOptionSet = PelvoTor.clr.LcUOptionSet;

namespace Autodesk.Pelvotor.Api.Interop
{
    public struct EngineOptionFlag
    {
        private readonly int m_value;

        internal EngineOptionFlag(int value)
        {
            m_value = value;
        }

        public static implicit operator int(EngineOptionFlag flag) { return flag.m_value; }
        public static EngineOptionFlag operator |(EngineOptionFlag a, EngineOptionFlag b) { return new EngineOptionFlag(a.m_value | b.m_value); }
        public static EngineOptionFlag operator &(ClrOptionSet.Flag a, EngineOptionFlag b) { return new EngineOptionFlag((int)a & b.m_value); }
        public static EngineOptionFlag operator &(ClrOptionSet.MyFlag a, EngineOptionFlag b) { return new EngineOptionFlag((int)a & b.m_value); }
        public static EngineOptionFlag operator &(ClrOptionSet.UserFlag a, EngineOptionFlag b) { return new EngineOptionFlag((int)a & b.m_value); }
    }

    public static class LcUOptionStreamFlags
    {
        public static readonly EngineOptionFlag eFLAGS_STR_ORDERED_FLAG = new EngineOptionFlag((int)ClrOptionSet.MyFlag.eFLAG_ORDERED);
        public static readonly EngineOptionFlag eFLAGS_STR_CUSTOM_UI_BIT = new EngineOptionFlag((int)ClrOptionSet.MyFlag.eFLAG_CUSTOM_OPTION);
        public static readonly EngineOptionFlag eFLAGS_STR_HIDE_PATHS = new EngineOptionFlag(0x4000);
    }

    public static class LcUOptionSetFlags
    {
        public static readonly EngineOptionFlag eNone = new EngineOptionFlag(0);
        public static readonly EngineOptionFlag eArray = new EngineOptionFlag((int)ClrOptionSet.MyFlag.eFLAG_ARRAY);
        public static readonly EngineOptionFlag eLCO_OPTIONSET_ARRAY_PREF = eArray;
        public static readonly EngineOptionFlag eRestart = new EngineOptionFlag((int)ClrOptionSet.Flag.eFLAG_RESTART_NEEDED);
    }

    public static class LcEOptionsFlags
    {
        public static readonly EngineOptionFlag Lock = new EngineOptionFlag((int)ClrOptionSet.MyFlag.eLOCKED);
        public static readonly EngineOptionFlag PartiallySelected = new EngineOptionFlag(0x2000);
    }

    public static class OptionSetFlags
    {
        public static readonly EngineOptionFlag IsLookUpTable = new EngineOptionFlag(0x8000);
        public static readonly EngineOptionFlag CantHaveInstances = new EngineOptionFlag((int)ClrOptionSet.MyFlag.eFLAG_NO_SERIALIZE);
    }

    public static class LcoptFlags
    {
        public static readonly EngineOptionFlag OPTFLAG_KEEPORDER = new EngineOptionFlag((int)ClrOptionSet.MyFlag.eFLAG_ORDERED);
        public static readonly EngineOptionFlag OPTFLAG_PANE_OPTION = new EngineOptionFlag(0x800);
    }

    public static class LcUOptionUserFlags
    {
        public static readonly EngineOptionFlag eLCO_USEROPTION_LOCKED = new EngineOptionFlag((int)ClrOptionSet.UserFlag.eFLAG_LOCKED);
    }

    public static class LcUOptionFlags
    {
        public static readonly EngineOptionFlag eOPTF_PARENT_PROV_LABEL = new EngineOptionFlag(0x1000);
    }
}
