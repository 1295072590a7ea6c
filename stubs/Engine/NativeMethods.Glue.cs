// Engine stand-in: the native identifier calls of 028's Glue wrappers (LcGr*) behind NativeMethods.
// There is no Glue server here, so descriptors only hold what a caller stores in them: a URI
// descriptor's ids (EngineBag), the interface instance; a file's or aggregate's URI descriptor is
// one native object of its own; every other id is the empty Guid.
using System;

internal static unsafe partial class NativeMethods
{
    public static Guid LcGrUriDescGetProjectId(global::LcGrUriDesc* uri) { return EngineBag.Get(uri, "project", Guid.Empty); }
    public static void LcGrUriDescSetProjectId(global::LcGrUriDesc* uri, Guid value) { EngineBag.Set(uri, "project", value); }
    public static Guid LcGrUriDescGetResourceId(global::LcGrUriDesc* uri) { return EngineBag.Get(uri, "resource", Guid.Empty); }
    public static void LcGrUriDescSetResourceId(global::LcGrUriDesc* uri, Guid value) { EngineBag.Set(uri, "resource", value); }
    public static Guid LcGrUriDescGetVersionId(global::LcGrUriDesc* uri) { return EngineBag.Get(uri, "version", Guid.Empty); }
    public static void LcGrUriDescSetVersionId(global::LcGrUriDesc* uri, Guid value) { EngineBag.Set(uri, "version", value); }
    public static Guid LcGrUriDescGetParentId(global::LcGrUriDesc* uri) { return EngineBag.Get(uri, "parent", Guid.Empty); }
    public static void LcGrUriDescSetParentId(global::LcGrUriDesc* uri, Guid value) { EngineBag.Set(uri, "parent", value); }
    public static void LcGrUriDescSetAccountId(global::LcGrUriDesc* uri, string value) { EngineBag.Set(uri, "account", value ?? ""); }

    // The URI descriptor an object owns, made on first use.
    private static global::LcGrUriDesc* OwnedUri(void* owner)
    {
        var uri = EngineBag.Get(owner, "uri", IntPtr.Zero);
        if (uri == IntPtr.Zero && owner != null)
            EngineBag.Set(owner, "uri", uri = (IntPtr)NativeObjects.New<global::LcGrUriDesc>());
        return (global::LcGrUriDesc*)uri;
    }

    public static Guid LcGrFileDescGetId(global::LcGrFileDesc* file) { return EngineBag.Get(file, "id", Guid.Empty); }
    public static Guid LcGrFileDescGetProjectId(global::LcGrFileDesc* file) { return EngineBag.Get(file, "project", Guid.Empty); }
    public static Guid LcGrFileDescGetParentId(global::LcGrFileDesc* file) { return EngineBag.Get(file, "parent", Guid.Empty); }
    public static Guid LcGrFileDescGetVersionId(global::LcGrFileDesc* file) { return EngineBag.Get(file, "version", Guid.Empty); }
    public static global::LcGrUriDesc* LcGrFileDescGetUriDesc(global::LcGrFileDesc* file) { return OwnedUri(file); }
    public static Guid LcGrProjectDescGetId(global::LcGrProjectDesc* project) { return EngineBag.Get(project, "id", Guid.Empty); }
    public static global::LcGrUriDesc* LcGrAggregateDefGetIds(global::LcGrAggregateDef* aggregate) { return OwnedUri(aggregate); }
    public static Guid LcGrAccountDescGetGuid(global::LcGrAccountDesc* account) { return EngineBag.Get(account, "guid", Guid.Empty); }
    public static Guid LcGrChangeDescGetGuidId(global::LcGrChangeDesc* change) { return EngineBag.Get(change, "guid", Guid.Empty); }
    public static Guid LcGrChangeDescGetParentId(global::LcGrChangeDesc* change) { return EngineBag.Get(change, "parent", Guid.Empty); }
    public static Guid LcGrChangeDescGetProjectId(global::LcGrChangeDesc* change) { return EngineBag.Get(change, "project", Guid.Empty); }

    public static void LcGrInterfaceSetInstance(global::LcGrInterface* instance) { EngineBag.SetSingleton("LcGrInterface", instance); }
}
