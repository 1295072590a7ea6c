// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpFindCacheEnumValidateMode, whether the find cache
// re-reads the document (Always) or answers from what it read before (Never).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpFindCacheEnumValidateMode
    {
        Lc_FCVM_Never,
        Lc_FCVM_Always,
        VALIDATE_OFF,
        FIND_RESULT_PROPERTIES_FROM_CACHE_EMPTY_IF_NONE,
        Approximate,
        Actual,
        eNoFindsNoFailuresToFailures,
        eFindFailures,

        // The clash grouping's names: re-read strictly, or only when the cache is out of date.
        Lc_enum_find_cache_strict = Lc_FCVM_Always,
        eFindCacheValidateSystemIfNecessary = Lc_FCVM_Never
    }
}
