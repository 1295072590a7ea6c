// Engine stand-in: the native functions that the wrappers call. Each part's calls are in a partial
// file beside this one (NativeMethods.<part>.cs).
internal static unsafe partial class NativeMethods
{
}
