// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ModelRefreshPropertyStatus, how one variable of a takeoff
// row stands against the model (flags: its value and/or its units differ from the model's).
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    [Flags]
    public enum ModelRefreshPropertyStatus
    {
        Same = 0,
        None = Same,
        Normal = Same,
        PropertyStatus_None = Same,
        Value = 1,
        PropValueChanged = Value,
        ValueChangedFromModel = Value,
        Unit = 2,
        UnitsChanged = Unit,
        ValueFromModelDifferent_UnitsButNotValue = Unit,
        Changed = Value | Unit,
        New = 4
    }
}
