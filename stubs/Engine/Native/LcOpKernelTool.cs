// Engine stand-in: the native LcOpKernelTool object: the current tool and gizmo type at the byte offsets
// the wrapper reads (836 and 840).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 844)]
public struct LcOpKernelTool
{
    public enum Tool { }
    public enum GizmoType { }

    [FieldOffset(836)] private int m_tool;
    [FieldOffset(840)] private int m_gizmo_type;

    public void SetTool(Tool tool, int flags) { m_tool = (int)tool; }
    public void SetGizmoType(GizmoType gizmo_type, int flags) { m_gizmo_type = (int)gizmo_type; }
}
