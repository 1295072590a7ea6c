// Engine stand-in: the native calls of 028's Glue descriptor wrappers (Api.Interop LcGrAccountDesc,
// LcGrAggregateDef, LcGrChangeDesc, LcGrDataLock call them as their own LcGrXxx_Yyy members). There
// is no Glue server: server data is empty; an aggregate keeps its world units, directions, sub-models
// (LcGr.Constructors.cs) and lock (EngineBag),
// assignment copies them, and value comparison compares them.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcGrAccountDesc
    {
        private static unsafe sbyte* LcGrAccountDesc_Name(global::LcGrAccountDesc* account) { return EngineBag.Ansi(EngineBag.Get(account, "name", "")); }
        private static unsafe sbyte* LcGrAccountDesc_Id(global::LcGrAccountDesc* account) { return EngineBag.Ansi(EngineBag.Get(account, "id", "")); }
        private static unsafe sbyte* LcGrAccountDesc_UserType(global::LcGrAccountDesc* account) { return EngineBag.Ansi(EngineBag.Get(account, "user_type", "")); }
        private static unsafe bool LcGrAccountDesc_ValueEquals(global::LcGrAccountDesc* account, global::LcGrAccountDesc* rhs) { return EngineBag.SameValues(account, rhs); }
    }

    public partial class LcGrAggregateDef
    {
        private static unsafe void LcGrAggregateDef_AssignFrom(global::LcGrAggregateDef* aggregate, global::LcGrAggregateDef* rhs) { EngineBag.CopyValues(rhs, aggregate); }
        private static unsafe bool LcGrAggregateDef_ValueEquals(global::LcGrAggregateDef* aggregate, global::LcGrAggregateDef* rhs) { return EngineBag.SameValues(aggregate, rhs); }
        private static unsafe void LcGrAggregateDef_Lock(global::LcGrAggregateDef* aggregate) { EngineBag.Set(aggregate, "locked", true); }
        private static unsafe bool LcGrAggregateDef_GetIsLocked(global::LcGrAggregateDef* aggregate) { return EngineBag.Get(aggregate, "locked", false); }
        private static unsafe sbyte* LcGrAggregateDef_GetName(global::LcGrAggregateDef* aggregate) { return EngineBag.Ansi(EngineBag.Get(aggregate, "name", "")); }
        private static unsafe int LcGrAggregateDef_GetNumSubModels(global::LcGrAggregateDef* aggregate) { return LcGrAggregateModels.Of(aggregate).Count; }
        private static unsafe global::LcOaUnit.Linear LcGrAggregateDef_GetSubModelHintUnits(global::LcGrAggregateDef* aggregate, int idx) { return (global::LcOaUnit.Linear)(int)LcGrAggregateModels.Of(aggregate)[idx].HintUnits; }
        private static unsafe global::LcOaUnit.Linear LcGrAggregateDef_GetWorldUnits(global::LcGrAggregateDef* aggregate) { return EngineBag.Get(aggregate, "world_units", default(global::LcOaUnit.Linear)); }
        private static unsafe void LcGrAggregateDef_SetWorldUnits(global::LcGrAggregateDef* aggregate, global::LcOaUnit.Linear units) { EngineBag.Set(aggregate, "world_units", units); }
        private static unsafe bool LcGrAggregateDef_HasWorldUnits(global::LcGrAggregateDef* aggregate) { return EngineBag.Get<object>(aggregate, "world_units") != null; }
        private static unsafe bool LcGrAggregateDef_HasWorldUp(global::LcGrAggregateDef* aggregate) { return EngineBag.Get<object>(aggregate, "world_up") != null; }
        private static unsafe bool LcGrAggregateDef_HasWorldFront(global::LcGrAggregateDef* aggregate) { return EngineBag.Get<object>(aggregate, "world_front") != null; }
        private static unsafe bool LcGrAggregateDef_HasWorldNorth(global::LcGrAggregateDef* aggregate) { return EngineBag.Get<object>(aggregate, "world_north") != null; }
        private static unsafe bool LcGrAggregateDef_GetIdsForSubModel(global::LcGrAggregateDef* aggregate, int idx, global::LcGrUriDesc* ids) { return LcGrAggregateModels.IdsFor(aggregate, idx, ids); }
    }

    public partial class LcGrChangeDesc
    {
        private static unsafe global::LcGrChangeDesc.DataType LcGrChangeDesc_DataType(global::LcGrChangeDesc* change) { return EngineBag.Get(change, "data_type", default(global::LcGrChangeDesc.DataType)); }
        private static unsafe global::LcGrChangeDesc.ChangeType LcGrChangeDesc_ChangeType(global::LcGrChangeDesc* change) { return EngineBag.Get(change, "change_type", default(global::LcGrChangeDesc.ChangeType)); }
        private static unsafe sbyte* LcGrChangeDesc_StringId(global::LcGrChangeDesc* change) { return EngineBag.Ansi(EngineBag.Get(change, "string_id", "")); }
        private static unsafe int LcGrChangeDesc_SerialNumber(global::LcGrChangeDesc* change) { return EngineBag.Get(change, "serial", 0); }
        private static unsafe bool LcGrChangeDesc_ValueEquals(global::LcGrChangeDesc* change, global::LcGrChangeDesc* rhs) { return EngineBag.SameValues(change, rhs); }
    }

    public partial class LcGrDataLock
    {
        // One lock is the same lock as itself only.
        private static unsafe bool LcGrDataLock_IsSameLock(global::LcGrDataLock* dataLock, global::LcGrDataLock* other) { return dataLock == other; }
    }
}
