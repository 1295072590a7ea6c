// Engine stand-in: native functions behind 035's calls (the search directory a resource section's
// current entry lies in).
using System;
using System.IO;

internal static unsafe partial class NativeMethods
{
    // The first resource directory (LcUResource::SearchDir order) that holds the entry's file;
    // eNUM_DIRS when none does.
    internal static int __NWUNITS__clrwrappers_LcUResourceSectionHandle_GetCurrentSearchDir(global::LcUResourceSectionHandle* section)
    {
        EngineResourceSection state = NativeObjects.State<EngineResourceSection>(section);
        if (state.Index >= state.Entries.Count)
            return (int)global::LcUResource.SearchDir.eNUM_DIRS;
        string file = Path.GetFullPath(state.Entries[state.Index]);
        for (int which = 0; which < (int)global::LcUResource.SearchDir.eNUM_DIRS; which++)
        {
            string root = EngineResources.SearchDir(which);
            if (string.IsNullOrEmpty(root))
                continue;
            root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (file.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                return which;
        }
        return (int)global::LcUResource.SearchDir.eNUM_DIRS;
    }
}
