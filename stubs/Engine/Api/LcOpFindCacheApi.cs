// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpFindCacheApi, the engine's find cache: the element
// class a watcher watches to learn that the cache was invalidated.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOpFindCacheApi
    {
        private static unsafe global::LcOpElementClass* s_class;

        public static unsafe PelvoTor.clr.LcOpElementClass GetElementClass()
        {
            if (s_class == null)
                s_class = NativeObjects.New<global::LcOpElementClass>();
            return new PelvoTor.clr.LcOpElementClass(new PelvoTor.clr.NWInit(s_class, PelvoTor.clr.NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
