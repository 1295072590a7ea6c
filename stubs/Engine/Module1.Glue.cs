// Engine stand-in: the native functions of 028's Glue wrappers (LcGr*: error, file, project and URI
// descriptors, the Glue interface) behind Module1. There is no Glue server: the descriptors hold no
// server data (empty strings, zero times and states), a URI descriptor keeps its account, type and
// parent id, the interface its server location and instance, and Initialise/Terminate a switch; a
// descriptor made by its constructor (LcGr.Constructors.cs) reads back what it was made with. The loaded scene as
// an aggregate is made from the main document's models (stubs/Engine/LcGrInterface.cs).
using System;

internal partial class Module1
{
    private static unsafe sbyte* Text(void* p, string key) { return EngineBag.Ansi(EngineBag.Get(p, key, "")); }

    // A native time value is its tick count (UTC).
    internal static long uk(long time) { return time; }

    // ---- LcGrErrorDesc ----
    internal static unsafe sbyte* rr(global::LcGrErrorDesc* error) { return Text(error, "task"); }
    internal static unsafe sbyte* rs(global::LcGrErrorDesc* error) { return Text(error, "job"); }
    internal static unsafe sbyte* rt(global::LcGrErrorDesc* error) { return Text(error, "description"); }
    internal static unsafe sbyte* ru(global::LcGrErrorDesc* error) { return Text(error, "details"); }
    internal static unsafe int rv(global::LcGrErrorDesc* error) { return EngineBag.Get(error, "state", 0); }
    internal static unsafe long rw(global::LcGrErrorDesc* error) { return EngineBag.Get(error, "created", 0L); }
    internal static unsafe bool sa(global::LcGrErrorDesc* error, global::LcGrErrorDesc* rhs) { return EngineBag.SameValues(error, rhs); }

    // ---- LcGrFileDesc ----
    internal static unsafe sbyte* qt(global::LcGrFileDesc* file) { return Text(file, "name"); }
    internal static unsafe int qv(global::LcGrFileDesc* file) { return EngineBag.Get(file, "type", 0); }
    internal static unsafe sbyte* qw(global::LcGrFileDesc* file) { return Text(file, "account"); }
    internal static unsafe int qy(global::LcGrFileDesc* file) { return EngineBag.Get(file, "status", 0); }
    internal static unsafe int ra(global::LcGrFileDesc* file) { return EngineBag.Get(file, "version_num", 0); }
    internal static unsafe long rc(global::LcGrFileDesc* file) { return EngineBag.Get(file, "modified", 0L); }
    internal static unsafe long rd(global::LcGrFileDesc* file) { return EngineBag.Get(file, "created", 0L); }
    internal static unsafe sbyte* re(global::LcGrFileDesc* file) { return Text(file, "created_by"); }
    internal static unsafe bool rf(global::LcGrFileDesc* file, global::LcGrFileDesc* rhs) { return EngineBag.SameValues(file, rhs); }

    // ---- LcGrProjectDesc ----
    internal static unsafe sbyte* rk(global::LcGrProjectDesc* project) { return Text(project, "name"); }
    internal static unsafe sbyte* rm(global::LcGrProjectDesc* project) { return Text(project, "account"); }
    internal static unsafe bool rn(global::LcGrProjectDesc* project, global::LcGrProjectDesc* rhs) { return EngineBag.SameValues(project, rhs); }

    // ---- LcGrUriDesc: account id, type, parent id ----
    internal static unsafe sbyte* ob(global::LcGrUriDesc* uri) { return Text(uri, "account"); }
    internal static unsafe bool ol(global::LcGrUriDesc* uri) { return EngineBag.Get(uri, "parent", Guid.Empty) != Guid.Empty; }
    internal static unsafe void om(global::LcGrUriDesc* uri) { EngineBag.Clear(uri, "parent"); }
    internal static unsafe global::LcGrUriDesc.UriType oo(global::LcGrUriDesc* uri) { return EngineBag.Get(uri, "type", default(global::LcGrUriDesc.UriType)); }
    internal static unsafe void op(global::LcGrUriDesc* uri, global::LcGrUriDesc.UriType type) { EngineBag.Set(uri, "type", type); }
    internal static unsafe bool oq(global::LcGrUriDesc* uri, global::LcGrUriDesc* rhs) { return EngineBag.SameValues(uri, rhs); }

    // ---- LcGrInterface ----
    internal static void ug() { EngineBag.Initialise("LcGrInterface"); }
    internal static void uf() { EngineBag.Terminate("LcGrInterface"); }
    internal static bool ue() { return EngineBag.IsInitialised("LcGrInterface"); }
    internal static unsafe global::LcGrInterface* sd() { return EngineBag.Singleton<global::LcGrInterface>("LcGrInterface"); }
    internal static unsafe global::LcGrInterface.ServerType uc(global::LcGrInterface* glue) { return default(global::LcGrInterface.ServerType); }
    internal static unsafe global::LcGrInterface.ServerGeo ub(global::LcGrInterface* glue) { return EngineBag.Get(glue, "geo", default(global::LcGrInterface.ServerGeo)); }
    internal static unsafe void ua(global::LcGrInterface* glue, global::LcGrInterface.ServerGeo geo) { EngineBag.Set(glue, "geo", geo); }
    internal static unsafe global::LcGrAggregateDef.ConversionResult tw(global::LcGrInterface* glue, global::LcOpKernel* kernel, global::LcGrAggregateDef* aggregate) { return Autodesk.Pelvotor.Api.Interop.LcGrInterface.LoadedSceneAsAggregate(glue, kernel, aggregate); }
    internal static unsafe void tv(global::LcGrInterface* glue, bool blocking) { Autodesk.Pelvotor.Api.Interop.LcGrInterface.DispatchProcess(glue, false); }
    internal static unsafe void tu(global::LcGrInterface* glue) { Autodesk.Pelvotor.Api.Interop.LcGrInterface.DispatchProcess(glue, true); }
    internal static unsafe void tt(global::LcGrInterface* glue, global::LcOpKernel* kernel) { }
    internal static unsafe global::LcGrInterface.SavableStatus tr(global::LcGrInterface* glue, global::LcOpKernel* kernel) { return default(global::LcGrInterface.SavableStatus); }
    internal static unsafe bool tq(global::LcGrInterface* glue, global::LcOpKernel* kernel) { return false; }
    internal static unsafe bool tk(global::LcGrInterface* glue) { return false; }
}
