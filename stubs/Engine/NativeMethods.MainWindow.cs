// Engine stand-in: the native functions the main window's wrappers call (021), beside the other parts'.
internal static unsafe partial class NativeMethods
{
    // The registry's string under section and key (SetString keeps it); null when none is kept.
    internal static string LcUSysRegistry_GetWideString(sbyte* section, sbyte* key)
    {
        return RegistryGet(section, key) as string;
    }
}
