// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffTableType, the takeoff tables a selection change touches (flags).
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    [Flags]
    public enum TakeoffTableType
    {
        None = 0,
        ItemGroups = 1,
        Items = 2,
        Steps = 4,
        StepResources = 8,
        ResourceGroups = 16,
        Resources = 32,
        Objects = 64,
        ObjectSteps = 128,
        ObjectResources = 256,
        Planning = 512,
        Cutting = 1024,
        All = ItemGroups | Items | Steps | StepResources | ResourceGroups | Resources | Objects | ObjectSteps | ObjectResources
    }
}
