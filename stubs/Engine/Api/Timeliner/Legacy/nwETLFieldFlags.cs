// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.nwETLFieldFlags, what the older TimeLiner is told of a plug-in's
// field (the same bits as Internal.Timeliner.Legacy_nwETLFieldFlags).
using System;

namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    [Flags]
    public enum nwETLFieldFlags
    {
        nwETLFlags_DisplayInTasks = 0x1,
        nwETLFlags_IsInternal = 0x2,
        nwETLFlags_IsEndDate = 0x4,
        nwETLFlags_IgnoredByAutomaticDateRecalculation = 0x8,
        nwETLFlags_IsPublishField = 0x10,
        FlagNwdateDay = 0x100,
        FlagNwdateYear = 0x200,
    }
}
