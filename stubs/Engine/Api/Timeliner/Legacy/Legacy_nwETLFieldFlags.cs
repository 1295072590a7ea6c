// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.Legacy_nwETLFieldFlags, a field's flags for the older TimeLiner
// (the bits of Api.Interop.Timeliner.nwETLFieldFlags).
using System;

namespace Autodesk.Pelvotor.Internal.Timeliner
{
    [Flags]
    public enum Legacy_nwETLFieldFlags
    {
        None = 0,
        nwETLFlags_DisplayInTasks = 0x1,
        nwETLFlags_IsInternal = 0x2,
        nwETLFlags_IsEndDate = 0x4,
        nwETLFlags_IgnoredByAutomaticDateRecalculation = 0x8,
        nwETLFlags_IsPublishField = 0x10,
        FlagNwdateDay = 0x100,
        FlagNwdateYear = 0x200,
    }
}
