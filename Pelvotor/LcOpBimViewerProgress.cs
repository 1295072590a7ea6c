/// <summary>
/// 72-byte native C++ value exposed to managed code only as raw storage.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
internal struct LcOpBimViewerProgress
{
	private long value;
}
