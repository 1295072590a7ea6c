// Engine stand-in: the native LcOpSavedItem object (opaque; its type, GUI state and, for groups, children
// are kept in NativeObjects state) and its GUI state flags.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 28)]
public partial struct LcOpSavedItem
{
    public enum GuiState { eFLAG_GUI_EXPAND_NOT_SET = 0, eFLAG_GUI_EXPANDED = 268435456, eFLAG_GUI_COLLAPSED = 536870912, eFLAG_GUI_BITMASK = 805306368 }

    private int vtable;
    private int name;
}
