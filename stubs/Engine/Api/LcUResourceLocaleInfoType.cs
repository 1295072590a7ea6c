// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUResourceLocaleInfoType, which form of a language
// name the engine's resource lookups return. No file holds it; members are the ones callers name.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUResourceLocaleInfoType
    {
        Abbreviated,
        LcUResourceLocaleInfoTypeAbbreviatedWindowsLanguageCode,
    }
}
