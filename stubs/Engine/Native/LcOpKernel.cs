// Engine stand-in: the native LcOpKernel object. The stand-in kernel holds no model of its own: it is empty
// while the host document has no model, and nothing is modified or can be revoked. 844 bytes: kernels are wrapped as LcOpKernelTool too, which reads
// the tool and gizmo type at bytes 836 and 840.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 844)]
public struct LcOpKernel
{
    private long value;

    public int Empty() { return Autodesk.Pelvotor.Api.Application.MainDocument == null || Autodesk.Pelvotor.Api.Application.MainDocument.Models.Count == 0 ? 1 : 0; }
    public int RevokeOk() { return 0; }
    public int Modified() { return 0; }
}
