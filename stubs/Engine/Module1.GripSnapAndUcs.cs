// Engine stand-in: the native functions of 025's grip snap manager and UCS wrappers
// (LcFcGripSnapManager, LcFcUCS) behind Module1. The single grip snap manager keeps its snap type,
// observer and in-snap state, a UCS its temporary flag (EngineBag); the snap GUI and the snap
// properties' defaults are the engine's and give the empty value.
using System;

internal partial class Module1
{
    // ---- LcFcGripSnapManager ----

    internal static unsafe global::LcFcGripSnapManager* _GetInstance() { return EngineBag.Singleton<global::LcFcGripSnapManager>("LcFcGripSnapManager"); }
    internal static unsafe void _BeginGripSnap(global::LcFcGripSnapManager* manager) { EngineBag.Set(manager, "in_snap", true); }
    internal static unsafe void _EndGripSnap(global::LcFcGripSnapManager* manager) { EngineBag.Set(manager, "in_snap", false); }
    internal static unsafe bool _IsInGripSnap(global::LcFcGripSnapManager* manager) { return EngineBag.Get(manager, "in_snap", false); }
    internal static unsafe void _SetIsInGripSnap(global::LcFcGripSnapManager* manager, bool isInSnap) { EngineBag.Set(manager, "in_snap", isInSnap); }
    internal static unsafe global::LcFcGripSnapManager.GripSnapType _GetGripSnapType(global::LcFcGripSnapManager* manager) { return EngineBag.Get(manager, "type", default(global::LcFcGripSnapManager.GripSnapType)); }
    internal static unsafe void _SetGripSnapType(global::LcFcGripSnapManager* manager, global::LcFcGripSnapManager.GripSnapType type) { EngineBag.Set(manager, "type", type); }
    internal static unsafe void _SetObserver(global::LcFcGripSnapManager* manager, global::LcFcGripSnapObserver* observer) { EngineBag.Set(manager, "observer", (IntPtr)observer); }
    internal static unsafe bool _IsObserverSetted(global::LcFcGripSnapManager* manager) { return EngineBag.Get(manager, "observer", IntPtr.Zero) != IntPtr.Zero; }
    internal static unsafe void _InvokeGUI(global::LcFcGripSnapManager* manager, bool isPointSnap, int x, int y) { }
    internal static unsafe void _ResetGripSnapProps(global::LcFcGripSnapManager* manager) { EngineBag.Clear(manager, "type"); }

    // ---- LcFcUCS ----

    internal static unsafe sbyte* _GetName(global::LcFcUCS* ucs) { return EngineBag.Ansi(EngineBag.Get(ucs, "name", "")); }
    internal static unsafe bool _IsTemp(global::LcFcUCS* ucs) { return EngineBag.Get(ucs, "temp", false); }
    internal static unsafe void _SetTemp(global::LcFcUCS* ucs, bool temp) { EngineBag.Set(ucs, "temp", temp); }
}
