// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ModelRefreshStatus, how a takeoff row stands against the
// model after a model refresh (flags; 0 = the model has not changed it).
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    [Flags]
    public enum ModelRefreshStatus
    {
        Same = 0,
        Ok = Same,
        ModelHasntChanged = Same,
        Changed = 1,
        Deleted = 2,
        Modified = 4,
        Overridden = 8,
        Erroneous = 16,
        OnlyModelChanged = 32
    }
}
