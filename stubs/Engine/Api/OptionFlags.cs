// Engine stand-in: Autodesk.Pelvotor.Api.Interop.OptionFlags, the option-tree flags 031's options
// editor reads from an option set's own flags and its options' flags (a deprecated option is left
// out of the tree; a set whose sub-sets the tree sorts by name). Their bits lie above every
// LcUOptionSet flag, so only an option defined with them carries them.
namespace Autodesk.Pelvotor.Api.Interop
{
    [System.Flags]
    public enum OptionFlags
    {
        OPTION_FLAG_DEPRECATED = 0x10000,
        OPTION_FLAG_AUTO_SORT_SUB_OPTIONS = 0x20000,
    }
}
